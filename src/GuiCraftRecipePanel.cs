using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the recipes the player knows for the open station, one pooled quad a recipe, optionally
/// filtered to one attribute, shows the selected recipe's ingredients, and crafts it: the
/// ingredients leave the player's inventory and the product is added.
/// </summary>
public class GuiCraftRecipePanel : SimpleEventHandler,
ContainerListener {

	public SimpleText txtRecipeInfo;

	protected SimpleGUIContainer myContainer = null;
	protected SimpleGUIElement currentSelection = null;

	/// <summary>
	/// The station's attributes; empty shows the recipes of every attribute.
	/// </summary>
	protected List<Attribute.AttributeId> stationAtts = new List<Attribute.AttributeId>();
	protected bool isFiltered = false;
	protected Attribute.AttributeId filterAtt;

	void Awake() {
		myContainer = gameObject.GetComponent(typeof (SimpleGUIContainer)) as SimpleGUIContainer;
		myContainer.setContainerListener(this);
	}

	public void setStationAttributes(List<Attribute.AttributeId> atts) {
		stationAtts = new List<Attribute.AttributeId>(atts);
	}

	public void setFilterAttribute(Attribute.AttributeId attId) {
		isFiltered = true;
		filterAtt = attId;
	}

	public void clearFilter() {
		isFiltered = false;
	}

	#region ContainerListener implementation
	public void preShowContents(SimpleGUIContainer container) {
		clearFilter();
		refreshContents();
	}

	public void postShowContents(SimpleGUIContainer container) {
	}

	public void preHideContents(SimpleGUIContainer container) {
		currentSelection = null;
	}

	public void selectionChanged(SimpleGUIContainer container) {
		currentSelection = container.getSelection();
		showRecipeInfo();
	}
	#endregion

	/// <summary>
	/// The known recipes of the station's attributes and the filter, by product name.
	/// </summary>
	protected List<RecipeDef> getRecipesToShow() {
		List<RecipeDef> list = new List<RecipeDef>();
		RecipeMgr recipeMgr = PlayerDataMgr.instance.recipeMgr;
		foreach (RecipeDef recipe in RecipeDefMgr.getAllRecipes()) {
			if (!recipeMgr.hasRecipe(recipe.itemId)) { continue; }
			if (stationAtts.Count > 0 && !stationAtts.Contains(recipe.attId)) { continue; }
			if (isFiltered && recipe.attId != filterAtt) { continue; }
			list.Add(recipe);
		}
		Util.InsertionSort(list, CompareRecipes);
		return list;
	}

	protected static int CompareRecipes(RecipeDef r1, RecipeDef r2) {
		return ItemDefMgr.getItemDef(r1.itemId).name.CompareTo(ItemDefMgr.getItemDef(r2.itemId).name);
	}

	public void refreshContents() {
		myContainer.clearSelection();
		myContainer.resetGuiPool(false);
		currentSelection = null;

		int order = 0;
		foreach (RecipeDef recipe in getRecipesToShow()) {
			ItemDef def = ItemDefMgr.getItemDef(recipe.itemId);
			SimpleQuad quad = (SimpleQuad)myContainer.getGuiPoolElement();
			quad.GetComponent<Renderer>().material.mainTexture = def.getGuiIconTexture();
			quad.elemData1 = "Select";
			quad.setDataObject(recipe);
			quad.setLabelText(def.name);
			quad.containerOrder = order;
			quad.useAutoLayout = true;
			quad.show(true);
			order++;
		}
		myContainer.layout();
		showRecipeInfo();
	}

	protected RecipeDef getSelectedRecipe() {
		if (currentSelection == null) {
			return null;
		}
		return currentSelection.getDataObject() as RecipeDef;
	}

	/// <summary>
	/// The selected recipe's skill and ingredients, each with the count the player holds.
	/// </summary>
	protected void showRecipeInfo() {
		RecipeDef recipe = getSelectedRecipe();
		if (recipe == null) {
			txtRecipeInfo.setText(string.Empty);
			return;
		}
		Inventory inv = PlayerInterface.instance.currentActor.inventory;
		string s = ItemDefMgr.getItemDef(recipe.itemId).name + "\n" + Attribute.attInfo[recipe.attId].name + " " + recipe.minSkill;
		foreach (RecipeDef.RecipeItem ingredient in recipe.listRecipeItems) {
			s += "\n" + ItemDefMgr.getItemDef(ingredient.itemId).name + " " + inv.getItemCount(ingredient.itemId) + "/" + ingredient.quantity;
		}
		txtRecipeInfo.setText(s);
	}

	public override void onEvent(SimpleGUIElement elem) {
		if (elem.elemData1 == "Craft") {
			RecipeDef recipe = getSelectedRecipe();
			if (recipe == null) {
				MyGameMgr.getInstance().showMessage("Select a recipe.");
			} else {
				craft(recipe);
			}
		}
	}

	/// <summary>
	/// Needs the recipe's skill at its minimum and every ingredient in the quantity listed;
	/// otherwise nothing is taken and the message says what is missing.
	/// </summary>
	protected bool craft(RecipeDef recipe) {
		GameActor actor = PlayerInterface.instance.currentActor;
		Inventory inv = actor.inventory;

		if (actor.attMgr.getAttributeValue(recipe.attId) < recipe.minSkill) {
			MyGameMgr.getInstance().showMessage("Requires " + Attribute.attInfo[recipe.attId].name + " " + recipe.minSkill + ".");
			return false;
		}
		foreach (RecipeDef.RecipeItem ingredient in recipe.listRecipeItems) {
			if (inv.getItemCount(ingredient.itemId) < ingredient.quantity) {
				MyGameMgr.getInstance().showMessage("You need " + ingredient.quantity + " " + ItemDefMgr.getItemDef(ingredient.itemId).name + ".");
				return false;
			}
		}

		foreach (RecipeDef.RecipeItem ingredient in recipe.listRecipeItems) {
			for (int i = 0; i < ingredient.quantity; i++) {
				inv.consumeItemInstance(inv.findItembyId(ingredient.itemId));
			}
		}
		ItemDef product = ItemDefMgr.getItemDef(recipe.itemId);
		inv.addItemInstance(product);
		MyGameMgr.getInstance().showMessage("You made " + product.name + ".");
		showRecipeInfo();
		return true;
	}
}
