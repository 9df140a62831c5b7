/*
 * One loot entry: the candidate item ids, how many to draw, and the percent chance that the entry
 * drops at all. Every constructor sets quantity to 1 and, unless one is given, the chance to 100.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootItemDef : DataDef {
	public int quantity;
	public int percentChance;
	
	public List<string> itemDefIds = new List<string>();
	
	public LootItemDef () {
		quantity = 1;
		percentChance = 100;
	}
	
	public LootItemDef( string itemDefId ) {
		addItemDefId( itemDefId );
		quantity = 1;
		percentChance = 100;
	}
	
	public LootItemDef( string itemDefId, int percentChance ) {
		addItemDefId( itemDefId );
		quantity = 1;
		this.percentChance = percentChance;
	}
	
	public void addItemDefId( string id ) {
		itemDefIds.Add( id );
	}
}
