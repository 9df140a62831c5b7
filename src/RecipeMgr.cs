using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The recipes the player has learnt, by the id of the item each one makes. Kept with the player's
/// data.
/// </summary>
public class RecipeMgr : MonoBehaviour
{
	public static string PROP_RECIPE_COUNT = "RecipeCount";

	protected List<string> listRecipeIds = new List<string>();

	/// <summary>
	/// A recipe is learnt once; learning it again does nothing.
	/// </summary>
	public void addRecipe(string itemId)
	{
		if(listRecipeIds.Contains(itemId)) return;
		listRecipeIds.Add(itemId);
	}

	public bool hasRecipe(string itemId)
	{
		return listRecipeIds.Contains(itemId);
	}

	public void clear()
	{
		listRecipeIds.Clear();
	}

	protected string getBaseDataId(int index)
	{
		return "Recipe." + index + ".id";
	}

	public void saveData(DataTable dt)
	{
		dt.setInt(PROP_RECIPE_COUNT, listRecipeIds.Count);
		for(int i = 0; i < listRecipeIds.Count; i++) {
			dt.setString(getBaseDataId(i), listRecipeIds[i]);
		}
	}

	public void loadData(DataTable dt)
	{
		listRecipeIds.Clear();
		int count = dt.getInt(PROP_RECIPE_COUNT, 0);
		for(int i = 0; i < count; i++) {
			addRecipe(dt.getString(getBaseDataId(i)));
		}
	}
}
