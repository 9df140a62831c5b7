using UnityEngine;
using Xunit;

/// <summary>
/// The crafting, reading, resting and karma panels in the world scene that the project's scene setup
/// builds, reached the way the player reaches them: a tap on a station or bed, a book read from the
/// inventory, the karma panel's buy button.
/// </summary>
public class PanelTests : GameTest
{
	GameActor player;

	void startWorld()
	{
		player = loadWorld();
		// Stations and beds ignore activations in the first second of play.
		Player.runFrames(31);
	}

	static string gameMessage()
	{
		return MyGameMgr.getInstance().elemGameMessage.getTextElement().text;
	}

	/// <summary>
	/// Opens the work table's panel with a tap on the table and selects the healing potion's recipe in
	/// its list.
	/// </summary>
	void openWorkTableAtHealingPotion()
	{
		PlayerDataMgr.instance.recipeMgr.addRecipe("I240");
		// The scene was loaded without a new game: the skill a new game starts with (initForNewNormalGame).
		player.attMgr.setAttribute(Attribute.AttributeId.ALCHEMY, 1);
		CraftingStation station = place<CraftingStation>(placeActivatable("station", Vector3.one));
		station.type = CraftingStation.StationType.WorkTable;
		station.isLit = true;
		station.gameObject.SetActive(true);
		Player.runFrames(2);
		tap("WorldIcon");

		GuiCraftRecipePanel recipes = GuiCraftStationPanel.instance.guiRecipes;
		SimpleGUIContainer list = recipes.GetComponent<SimpleGUIContainer>();
		Assert.True(list.isEnabled);
		SimpleGUIElement entry = list.getChildren().Find(e => e.getDataObject() is RecipeDef && ((RecipeDef)e.getDataObject()).itemId == "I240");
		Assert.NotNull(entry);
		// A cooking recipe is not listed at the work table.
		Assert.DoesNotContain(list.getChildren(), e => e.getDataObject() is RecipeDef && ((RecipeDef)e.getDataObject()).attId == Attribute.AttributeId.COOKING);
		tap("Simple Potion of Healing");
	}

	[Fact]
	public void craftingTakesTheIngredientsAndAddsTheProduct()
	{
		startWorld();
		Inventory inv = player.inventory;
		inv.addItemInstances(ItemDefMgr.getItemDef("I17_willow_leaf"), 3);
		inv.addItemInstance(ItemDefMgr.getItemDef("I19_water_flask"));
		int potions = inv.getItemCount("I240");

		openWorkTableAtHealingPotion();
		tap("Craft");

		Assert.Equal(1, inv.getItemCount("I17_willow_leaf"));
		Assert.Equal(0, inv.getItemCount("I19_water_flask"));
		Assert.Equal(potions + 1, inv.getItemCount("I240"));
	}

	[Fact]
	public void craftingWithAnIngredientMissingIsRefusedWithAMessage()
	{
		startWorld();
		Inventory inv = player.inventory;
		inv.addItemInstances(ItemDefMgr.getItemDef("I17_willow_leaf"), 2);
		int potions = inv.getItemCount("I240");

		openWorkTableAtHealingPotion();
		tap("Craft");

		Assert.Equal("You need 1 Flask of Water.", gameMessage());
		Assert.Equal(2, inv.getItemCount("I17_willow_leaf"));
		Assert.Equal(potions, inv.getItemCount("I240"));
	}

	[Fact]
	public void aCraftingFilterShowsOnlyItsKindOfRecipeAndAllShowsThemAgain()
	{
		startWorld();
		openWorkTableAtHealingPotion();
		Assert.Contains("\"Simple Potion of Healing\"", screen());

		tap("Cooking");
		Assert.DoesNotContain("\"Simple Potion of Healing\"", screen());
		tap("All");
		Assert.Contains("\"Simple Potion of Healing\"", screen());
	}

	[Fact]
	public void readingABookShowsItsTextPageByPage()
	{
		startWorld();
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("I900_book_aralon"));
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		tap("Inventory");
		tap("A History of Aralon");
		Assert.Equal("ReadItem", Object.FindObjectOfType<GuiInventoryEquip>().btnAction.elemData1);

		tap("Read");

		GuiReadPanel read = GuiReadPanel.instance;
		Assert.StartsWith("A History of Aralon.", read.txtPage.text);
		Assert.True(read.txtPage.isEnabled);
		tap(">");
		Assert.StartsWith("The elves of the west", read.txtPage.text);
	}

	[Fact]
	public void restingMovesTheGameClockByTheChosenHoursAndHeals()
	{
		startWorld();
		place<Bed>(placeActivatable("bed", Vector3.one)).gameObject.SetActive(true);
		Player.runFrames(2);
		tap("WorldIcon");
		tap("+");
		tap("+");
		tap("+");
		player.currentHealth = 1;
		int tick = MyGameMgr.gameTick;

		tap("Rest");

		Assert.Equal(tick + 4 * MyGameMgr.getTicksPerHour(), MyGameMgr.gameTick);
		Assert.True(player.currentHealth > 1);
	}

	[Fact]
	public void karmaIsGrantedOnlyForAPurchaseTheStoreAnswersPaid()
	{
		startWorld();
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		int karma = GuiInventoryTradeSpecial.getKarma();
		tap("Menu");
		tap("Shop");
		tap("Get Karma");

		tap("1000 Karma");
		Assert.Equal(karma, GuiInventoryTradeSpecial.getKarma());
		Assert.Equal("Purchase not completed", gameMessage());

		StoreBilling.markPaid(IAPMgr.instance.productIds[0]);
		tap("1000 Karma");
		Assert.Equal(karma + IAPMgr.instance.productKarma[0], GuiInventoryTradeSpecial.getKarma());
		// The mark served one purchase: the next is unpaid again.
		tap("Get Karma");
		tap("1000 Karma");
		Assert.Equal(karma + IAPMgr.instance.productKarma[0], GuiInventoryTradeSpecial.getKarma());
	}
}
