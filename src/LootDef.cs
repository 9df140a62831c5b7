/*
 * A loot table made of a gold range plus a list of entries, each rolled on its own.
 * generateLootItemDefs turns the entries into a list of item ids, picking one id at random per
 * unit of quantity. generateGold rolls the gold and scales it by the current player's gold bonus.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootDef : DataDef {
	public string id;
	
	public int minGold;
	public int maxGold;
	
	public List<LootItemDef> listLootItems = new List<LootItemDef>();
	
	public LootDef ( string id, int minGold, int maxGold ) {
		this.id = id;
		this.minGold = minGold;
		this.maxGold = maxGold;
	}
	
	public void addLootItemDef( LootItemDef def ) {
		listLootItems.Add( def );
	}
	
	/// <summary>
	/// The integer Random.Range(0, 100) returns 0 to 99, so a percentChance of 100 always passes
	/// and 0 never does; for example, 25 passes on rolls 0 to 24.
	/// </summary>
	public List<string> generateLootItemDefs() {

		List<string> list = new List<string>();
		
		// create items in loot
		foreach( LootItemDef lootItemDef in listLootItems ) {
			// roll for chance
			if( UnityEngine.Random.Range( 0, 100 ) < lootItemDef.percentChance ) {
				
				// add a single item from the possibile list of item id
				if ( lootItemDef.itemDefIds.Count > 0 ) {
					for( int i=0; i<lootItemDef.quantity; i++ ) {
						// Each unit picks independently, so quantity 3 over ids a and b can yield
						// a, a, b.
						list.Add( lootItemDef.itemDefIds[UnityEngine.Random.Range(0, lootItemDef.itemDefIds.Count)] );
					}
				}
			}
		}
		
		return list;
	}
	
	/// <summary>
	/// Same as generateLootItemDefs but without the chance roll, so every entry with ids
	/// contributes.
	/// </summary>
	public List<string> generateDebugLootItemDefs() {
		
		List<string> list = new List<string>();
		
		foreach( LootItemDef lootItemDef in listLootItems ) {
				if ( lootItemDef.itemDefIds.Count > 0 ) {
					for( int i=0; i<lootItemDef.quantity; i++ ) {
						list.Add( lootItemDef.itemDefIds[UnityEngine.Random.Range(0, lootItemDef.itemDefIds.Count)] );
					}
				}
			
		}
		
		return list;
	}

	// get quantity of gold from definition
	public int generateGold() {
		// The integer Range excludes its upper bound, hence the +1: minGold 5 and maxGold 10 give
		// 5 to 10.
		int gold = UnityEngine.Random.Range( minGold, maxGold+1 );
		// The cast truncates: 7 gold with a factor of 1.5 is 10.5, which becomes 10.
		return (int) (gold * PlayerInterface.instance.currentActor.attMgr.getAttributeValueAsPercentFactor( Attribute.AttributeId.GOLD_BONUS ));
	}
}
