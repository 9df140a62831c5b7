/*
 * Static registry of particle system definitions keyed by id. A repeated id is printed and
 * ignored, and lookups return null for null or empty ids.
 */
using UnityEngine;
using System.Collections.Generic;

// knows nothing of models or game classes to stay general.

public class ParticleSystemDefMgr : MonoBehaviour {
	public static string[] resourceFiles = new string[] {
		"particleSystems" };

	private static Dictionary<string, ParticleSystemDef> dict = new Dictionary<string, ParticleSystemDef>();

	public ParticleSystemDefMgr () {
	}


	public static void clearDefs() {
		// empty dictionary
		dict.Clear();
	}

	public static void addParticleSystemDef( ParticleSystemDef def ) {
		if( dict.ContainsKey(def.id) ) {
			print( "Particle system definition already exists: " + def.id );
		}
		else {
			dict.Add( def.id, def );
		}
	}
	
	public static ParticleSystemDef getParticleSystemDef( string id ) {
		if( id == null || id == string.Empty ) {
			return null;
		}
		
		// An unknown non-empty id throws KeyNotFoundException here instead of returning null.
		return dict[id];
	}

}
