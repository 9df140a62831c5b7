using System.Collections.Generic;
using UnityEngine;

public class RecipeDefMgr {
	public static string[] resourceFiles = new string[] {
		"recipeDatabase" };

	/// <summary>
	/// Keyed by the id of the item the recipe makes.
	/// </summary>
	private static Dictionary<string, RecipeDef> dictRecipeDef = new Dictionary<string, RecipeDef>();

	public RecipeDefMgr()
	{
	}

	public static void clearDefs() {
		// empty dictionary
		dictRecipeDef.Clear();
	}

	/// <summary>
	/// A duplicate item id is only logged. The first recipe stays.
	/// </summary>
	public static void addRecipeDef( RecipeDef def ) {
		if( dictRecipeDef.ContainsKey(def.itemId) ) {
			MonoBehaviour.print( "Recipe definition already exists for item " + def.itemId );
		}
		else {
			dictRecipeDef.Add( def.itemId, def );
		}
	}

	/// <summary>
	/// Returns a new list, so changing it leaves the registry untouched.
	/// </summary>
	public static List<RecipeDef> getAllRecipes() {
		return new List<RecipeDef>( dictRecipeDef.Values );
	}
}
