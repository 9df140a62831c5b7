/*
 * Holds every actor model definition in one static dictionary keyed by id, shared by all callers.
 * ActorModel.init looks definitions up here by prefab name. A null, empty or unknown id gives
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActorModelDefMgr {
	public static string[] resourceFiles = new string[] {
		"actorModels" };

	private static Dictionary<string, ActorModelDef> dictActorModelDef = new Dictionary<string, ActorModelDef>();

	public ActorModelDefMgr()
	{
	}

	public static void clearDefs() {
		// empty dictionary
		dictActorModelDef.Clear();
	}

	public static void addActorModelDef( ActorModelDef def ) {
		// The first definition added under an id wins; a later one with the same id is only
		// reported and dropped.
		if( dictActorModelDef.ContainsKey(def.id) ) {
			MonoBehaviour.print( "Actor model definition already exists: " + def.id );
		}
		else {
			dictActorModelDef.Add( def.id, def );
		}
	}

	public static ActorModelDef getActorModelDef( string id ) {
		if( id == null || id == string.Empty ) {
			return null;
		}

		ActorModelDef def = null;
		if( dictActorModelDef.TryGetValue( id, out def ) ) {
			return def;
		}

		Debug.Log( "Actor model def not found: " + id );
		return null;
	}
}
