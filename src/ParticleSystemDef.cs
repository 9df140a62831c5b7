/*
 * A named group of particle effects fired together with one camera shake. Both overloads shake the
 * camera first, then collect each effect's objects in list order. Effects whose mount mode doesn't
 * match the overload add nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleSystemDef {
	public string id;
	public float shakePower;
	public float shakeDuration;
	
	public List<ParticleDef> listParticleDefs = new List<ParticleDef>();
	
	public ParticleSystemDef (string id) {
		this.id = id;
	}
	
	
	public List<GameObject> createParticles( GameActor actor ) {
		
		CameraMgr.instance.shakeCamera( actor.myTransform.position, shakePower, shakeDuration );
		
		List<GameObject> list = new List<GameObject>();
		foreach( ParticleDef def in listParticleDefs ) {
			list.AddRange( def.create( actor ) );
		}
		return list;
	}


	public List<GameObject> createParticles( Vector3 pos ) {
		
		CameraMgr.instance.shakeCamera( pos, shakePower, shakeDuration );
		
		List<GameObject> list = new List<GameObject>();
		foreach( ParticleDef def in listParticleDefs ) {
			list.AddRange( def.create( pos ) );
		}
		return list;
	}
	
}
