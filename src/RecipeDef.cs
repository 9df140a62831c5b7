using System.Collections.Generic;

/// <summary>
/// How to craft an item: the item made, the skill it needs (cooking or alchemy) and its minimum,
/// and the ingredients with their quantities.
/// </summary>
public class RecipeDef
{
	/// <summary>
	/// One ingredient of a recipe.
	/// </summary>
	public class RecipeItem
	{
		public string itemId;
		public int quantity;

		public RecipeItem(string itemId, int quantity)
		{
			this.itemId = itemId;
			this.quantity = quantity;
		}
	}

	public string itemId;
	public int minSkill;
	public Attribute.AttributeId attId;
	public List<RecipeItem> listRecipeItems = new List<RecipeItem>();

	public RecipeDef(string itemId, int minSkill, Attribute.AttributeId attId)
	{
		this.itemId = itemId;
		this.minSkill = minSkill;
		this.attId = attId;
	}

	public void addItemRecipeId(string itemId, int quantity)
	{
		listRecipeItems.Add(new RecipeItem(itemId, quantity));
	}
}
