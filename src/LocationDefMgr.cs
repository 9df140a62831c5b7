/*
 * Static registry of location definitions keyed by id. A repeated id is printed and the first one
 * kept, and lookups return null on a miss. Two queries copy matching definitions into a new list.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocationDefMgr {
	public static string[] resourceFiles = new string[] {
		"locations"
	};

	private static Dictionary<string, LocationDef> dictLocationDef = new Dictionary<string, LocationDef>();
	
	public LocationDefMgr()
	{
	}

	public static void clearDefs() {
		// empty dictionary
		dictLocationDef.Clear();
	}

	public static void addLocationDef( LocationDef def ) {
		if( dictLocationDef.ContainsKey(def.id) ) {
			MonoBehaviour.print( "Location definition already exists: " + def.id );
		}
		else {
			dictLocationDef.Add( def.id, def );
		}
	}
	
	public static LocationDef getLocationDef( string id ) {
		
		if( id == null || id == string.Empty ) {
			return null;
		}
		
		LocationDef def = null;
		if( dictLocationDef.TryGetValue( id, out def ) ) {
			return def;
		}
		
		Debug.Log ("Location def not found: " + id);
		return null;
	}
	
	/// <summary>
	/// Returns a fresh list on each call, so callers can change it without touching the registry.
	/// </summary>
	public static List<LocationDef> getAllLocationDefs() {
		List<LocationDef> list = new List<LocationDef>();
		
		foreach( KeyValuePair<string,LocationDef> entry in dictLocationDef ) {
			list.Add( entry.Value );
		}
		
		return list;
	}

	public static List<LocationDef> getLocationDefsByGroupId( string groupId ) {
		List<LocationDef> list = new List<LocationDef>();

		foreach( KeyValuePair<string,LocationDef> entry in dictLocationDef ) {
			// Uses string equality, so a null groupId returns the locations that have no group
			// set; order follows the dictionary's enumeration.
			if( entry.Value.groupId == groupId ) {
				list.Add( entry.Value );
			}
		}

		return list;
	}
}
