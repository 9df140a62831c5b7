/*
 * Keeps item definitions in one static dictionary keyed by id, shared by every caller. Definitions
 * are added one at a time; a repeated id is printed and dropped, so the first one added wins.
 * Lookups return null for a null or unknown id. The fill and list methods walk the whole
 * dictionary to seed an inventory, a loot table or a plain list, and clearDefs empties it so
 * definitions can be loaded again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// This manager is in charge of generating databases for inventory management.
// Items are defined in XML, loaded on startup, and stored in this class.
public class ItemDefMgr : MonoBehaviour {
	public static string[] resourceFiles = new string[] {
		"itemsDatabase",
		"itemsOther" };

	public static string RESOURCE_BASE_EQUIP = "itemsEquip/";
	public static string RESOURCE_GUI_BASE = "itemsGui/";
	public static string RESOURCE_WORLD_BASE = "itemsWorld/";
	public static string RESOURCE_BASE_ICONS = "icons/";

	/// <summary>
	/// Static, so every instance of the component and every static call reads the same set.
	/// </summary>
	private static Dictionary<string, ItemDef> dictItemDef = new Dictionary<string, ItemDef>();

	private void Awake ()
	{

	}

	/// <summary>
	/// Loads on each call; the as cast yields null if the asset is missing or is not a Texture.
	/// </summary>
	public static Texture getGuiIconTextureBlank() {
		return Resources.Load( RESOURCE_BASE_ICONS + "iconBlank") as Texture;
	}

	public static Texture getGuiIconTextureEmpty() {
		return Resources.Load( RESOURCE_BASE_ICONS + "iconEmpty") as Texture;
	}

	public static void clearDefs() {
		// empty dictionary
		dictItemDef.Clear();
	}

	public static void addItemDef( ItemDef def ) {
		// A repeated id is printed and skipped rather than thrown, so the earlier definition stays
		// in place.
		if( dictItemDef.ContainsKey(def.id) ) {
			print( "Item definition already exists for Item " + def.id );
		}
		else {
			dictItemDef.Add( def.id, def );
		}
	}
	
	public static ItemDef getItemDef( string id ) {

		// Empty weapon in weapon ID field
		if( id == null ) {
			return null;
		}
		
		ItemDef def = null;
		if( dictItemDef.TryGetValue( id, out def ) ) {
			return def;
		}

		// An unknown id logs a message and yields null, so callers must check the result.
		print ("no item definition found: " + id);
		return null;
	}

	public static void fillAll( Inventory inventory ) {
		foreach( KeyValuePair<string, ItemDef> entry in dictItemDef ) {
			inventory.addItemInstance( entry.Value );
		}
	}

	public static void fillAll( LootDef lootDef ) {
		foreach( KeyValuePair<string, ItemDef> entry in dictItemDef ) {
			// Each item becomes its own loot entry with quantity 1 and chance 100, from the
			// single-id LootItemDef constructor.
			lootDef.addLootItemDef( new LootItemDef(entry.Value.id) );
		}
	}

	public static void fillByType( LootDef lootDef, ItemDef.ItemType itemType ) {
		foreach( KeyValuePair<string, ItemDef> entry in dictItemDef ) {
			// Only definitions whose type equals itemType get an entry.
			if( entry.Value.type == itemType ) {
				lootDef.addLootItemDef( new LootItemDef(entry.Value.id) );
			}
		}
	}

	public static List<ItemDef> getAll() {
		// A new list on each call, so changing it does not touch the dictionary.
		List<ItemDef> listItemDef = new List<ItemDef>();

		foreach( KeyValuePair<string, ItemDef> entry in dictItemDef ) {
			listItemDef.Add( entry.Value );
		}
		
		return listItemDef;
	}
}
