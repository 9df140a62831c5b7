/*
 * Static registry of loot tables keyed by id, with two tables built in code: "Empty" with no gold
 * or items, and "All" with exactly 100 gold and one entry per item definition. verifyLootItems
 * cross-checks every referenced item id against ItemDefMgr. As a component, Start also sets up an
 * auto-expanding pool of loot container objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootDefMgr : MonoBehaviour {
	public static string[] resourceFiles = new string[] {
		"lootDatabase",
		"lootOther" };
	
	public static string POOL_LOOT_CONTAINER = "LootContainer";
	private static Dictionary<string, LootDef> dictLootDef = new Dictionary<string, LootDef>();
	
	public LootDefMgr()
	{
	}

	public static void clearDefs() {
		// empty dictionary
		dictLootDef.Clear();
	}

	void Start() {
		GameObject prefab = Resources.Load( "Prefabs/LootContainer" ) as GameObject;
		ObjectPool pool = ObjectPoolMgr.instance.createObjectPool( POOL_LOOT_CONTAINER, prefab, 3 );
		pool.autoExpand = true;
		pool.reset();
	}

	public static void createCustomLootDefs() {
		LootDef def = new LootDef( "Empty", 0, 0 );
		addLootDef( def );

		def = new LootDef( "All", 100, 100 );
		// Item definitions must already be loaded, or "All" gets no entries.
		ItemDefMgr.fillAll( def );
		addLootDef( def );
	}

	public static void addLootDef( LootDef def ) {
		if( dictLootDef.ContainsKey(def.id) ) {
			print( "Loot definition already exists for Loot " + def.id );
		}
		else {
			dictLootDef.Add( def.id, def );
		}
	}

	public static LootDef getLootDef( string id ) {
		if( id == null || id == string.Empty ) {
			return null;
		}

		// The indexer throws KeyNotFoundException for an unknown non-empty id instead of returning
		// null.
		return dictLootDef[id];
	}

	// checks that every item referenced by a loot definition exists
	public static bool verifyLootItems() {
		foreach( KeyValuePair<string, LootDef> entry in dictLootDef ) {
			foreach( LootItemDef lootItemDef in entry.Value.listLootItems ) {
				foreach( string itemDefId in lootItemDef.itemDefIds ) {
					ItemDef itemDef = ItemDefMgr.getItemDef( itemDefId );
					if( itemDef == null ) {
						// Stops at the first missing item; getItemDef also prints that id.
						return false;
					}
				}
			}
		}
		return true;
	}
}
