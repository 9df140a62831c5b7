/*
 * One particle effect: a prefab name under the particles/ resource folder plus a mount mode that
 * says where its instances go. The actor overload handles the modes tied to a character and
 * attaches pooled objects to mount points on its model. The position overload handles the two
 * world modes. Each overload returns an empty list for modes it does not handle. Objects come from
 * ObjectPoolMgr, and the returned list lets callers manage them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleDef {
	public static string RESOURCE_BASE = "particles/";

	public ParticleMount particleMount;
	public string particlePrefab;

	public ParticleDef( string prefab ) {
		particlePrefab = prefab;
	}

	public static ParticleDef.ParticleMount convertParticleMountName( string mountName ) {
		// Enum.Parse here is case-sensitive and throws on a name not in ParticleMount; "Hands"
		// parses but "hands" does not.
		return (ParticleDef.ParticleMount)System.Enum.Parse(typeof(ParticleDef.ParticleMount), mountName);
	}
	
	public List<GameObject> create( GameActor actor ) {
		List<GameObject> list = new List<GameObject>();
		
		if( particleMount == ParticleMount.Root ) {
			GameObject obj = ObjectPoolMgr.instance.retrieveStandaloneObject( RESOURCE_BASE + particlePrefab );
			actor.gameModel.attach( obj, GameModel.MountPointID.Root );
			list.Add( obj );
		}
		else if( particleMount == ParticleMount.Hands ) {
			GameObject obj = ObjectPoolMgr.instance.retrieveStandaloneObject( RESOURCE_BASE + particlePrefab );
			actor.gameModel.attach( obj, GameModel.MountPointID.Primary );
			list.Add( obj );
			
			obj = ObjectPoolMgr.instance.retrieveStandaloneObject( RESOURCE_BASE + particlePrefab );
			actor.gameModel.attach( obj, GameModel.MountPointID.Secondary );
			list.Add( obj );
		}
		else if( particleMount == ParticleMount.Weapon ) {
			GameObject obj = ObjectPoolMgr.instance.retrieveStandaloneObject( RESOURCE_BASE + particlePrefab );
			actor.gameModel.attach( obj, GameModel.MountPointID.Primary );
			list.Add( obj );
		}
		else if( particleMount == ParticleMount.Special ) {
			GameObject obj = ObjectPoolMgr.instance.retrieveStandaloneObject( RESOURCE_BASE + particlePrefab );
			actor.gameModel.attach( obj, GameModel.MountPointID.Special );
			list.Add( obj );
		}
		else if( particleMount == ParticleMount.CenterMount ) {
			GameObject obj = ObjectPoolMgr.instance.retrieveStandaloneObject( RESOURCE_BASE + particlePrefab );
			actor.gameModel.attach( obj, GameModel.MountPointID.Root );
			// Parented to the actor's root mount, then moved to the centre of its controller
			// bounds, so it sits at body centre while still attached.
			obj.transform.position = actor.getCharacterController().bounds.center;
			list.Add( obj );
		}

		else if( particleMount == ParticleMount.Center ) {
				// Spawned at body centre but not attached to any mount point, so it does not
				// follow the actor.
				GameObject obj = ObjectPoolMgr.instance.retrieveStandaloneObject( RESOURCE_BASE + particlePrefab, actor.getCharacterController().bounds.center, Quaternion.identity );
			list.Add( obj );
		}
		
		return list;
	}
	
	public List<GameObject> create( Vector3 pos ) {
		List<GameObject> list = new List<GameObject>();
		
		if( particleMount == ParticleMount.World ) {
			GameObject obj = ObjectPoolMgr.instance.retrieveStandaloneObject( RESOURCE_BASE + particlePrefab, pos, Quaternion.identity );
			// Cleared parent keeps the effect in world space.
			obj.transform.parent = null;
			list.Add( obj );
		}
		else if( particleMount == ParticleMount.WorldSurface ) {
		
			//find the y for the ground
			RaycastHit hit;
			Quaternion surfaceRotation = Quaternion.identity;
			// Casts down from one unit above pos over two units, so ground up to one unit above or
			// below is found; on a miss the effect spawns upright.
			if( Physics.Raycast( pos + Vector3.up, -Vector3.up, out hit, 2f, MyGameMgr.layerMaskWorldAndActivatableWithDefault ) ) {
				// Turns the effect's up axis to match the surface normal.
				surfaceRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
			}
		
			GameObject obj = ObjectPoolMgr.instance.retrieveStandaloneObject( RESOURCE_BASE + particlePrefab, pos, surfaceRotation );
			obj.transform.parent = null;
			list.Add( obj );
		}
		
		return list;
	}

	public enum ParticleMount {
			Root,
			Hands,
			Weapon,
			Special,
			CenterMount,
			Center,
			World,
			WorldSurface,
	};
}
