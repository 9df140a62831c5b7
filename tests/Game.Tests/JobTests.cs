using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs of the in-game menus played as a user does: trading with the trader, spending attribute
/// points, equipping and using from the inventory, the karma shop, the compass and its map, the
/// frame counter, the event log, the options and the way back to the main menu.
/// </summary>
public class JobTests : GameTest
{
	GameActor player;

	/// <summary>
	/// The debug world with the play GUI up, as the player's arrival in play shows it.
	/// </summary>
	void startWorld()
	{
		player = loadWorld();
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		play("frames 30");
	}

	[Fact]
	public void buyingFromTheTraderCostsThePriceAndSellingPaysTheSellPrice()
	{
		startWorld();
		// Brom the trader (N1_trader, selling his TraderStock) in front of the player.
		GameActorNpc trader = placeNpc("N1_trader", player.myTransform.position + player.myTransform.forward * 2, FactionMgr.FactionId.PLAYER,
			npc => npc.merchantLootDefId = "TraderStock");
		Inventory inv = player.inventory;
		inv.modifyGold(500);
		int gold = inv.getGold();
		int price = ItemDefMgr.getItemDef("I1_short_sword").getGoldValue();

		// A first tap targets him, a second talks to him: a merchant's talk opens his wares.
		tap(trader);
		tap(trader);
		play("frames 30");
		Assert.True(GuiInventoryTrade.instanceTrade.isTrading());
		tap("Short Sword");
		Assert.Contains("\"" + price + " gold\"", screen());
		tap("Buy");
		tap("OK");
		Assert.Equal(gold - price, inv.getGold());
		Assert.Equal(1, inv.getItemCount("I1_short_sword"));

		// The sword is now in the backpack list beside his.
		tap("Short Sword");
		tap("Sell");
		Assert.Equal(gold - price + (int)(price * GuiInventory.GOLD_FACTOR_SELL), inv.getGold());
		Assert.Equal(0, inv.getItemCount("I1_short_sword"));

		tap("Done");
		play("frames 60");
		Assert.False(CutScene.cutSceneIsRunning);
	}

	/// <summary>
	/// Brom teaches Alchemy up to 20: his talk shows Train; in the training panel a tap on Alchemy
	/// asks to buy a point, OK raises it by one for 10 gold a point of the new value, at 20 he
	/// refuses and says why, and Done goes back to the talk.
	/// </summary>
	[Fact]
	public void trainingWithATrainerRaisesTheAttributeForItsPriceUpToHisMax()
	{
		startWorld();
		GameActorNpc brom = placeNpc("N1_trader", player.myTransform.position + player.myTransform.forward * 2, FactionMgr.FactionId.PLAYER);
		player.attMgr.setAttribute(Attribute.AttributeId.ALCHEMY, 19);
		player.inventory.modifyGold(500);
		int gold = player.inventory.getGold();

		tap(brom);
		tap(brom);
		play("frames 30");
		tap("TapAnywhere");
		play("frames 30");
		tap("Train");
		tap("Alchemy  19");
		Assert.Contains("\"Train Alchemy to 20 for 200 gold?\"", screen());
		tap("OK");
		Assert.Equal(20, player.attMgr.getAttributeValueInt(Attribute.AttributeId.ALCHEMY));
		Assert.Equal(gold - 200, player.inventory.getGold());

		tap("Alchemy  20");
		Assert.Contains("\"Brom can teach no more than 20 Alchemy.\"", screen());
		Assert.Equal(gold - 200, player.inventory.getGold());
		tap("Done");
		play("frames 30");
		Assert.Contains("Welcome to my shop", screen());
	}

	[Fact]
	public void spendingAnAttributePointRaisesTheChosenAttribute()
	{
		startWorld();
		AttributeMgr atts = player.attMgr;
		// What a level gained gives.
		atts.attributePointsToSpend = 2;
		int agility = (int)atts.getAttribute(Attribute.AttributeId.AGILITY).getBaseValue();

		tap("Menu");
		tap("Stats");
		tap("Attribute Points");
		tap("AGILITY  " + agility);
		tap("+");

		Assert.Equal(agility + 1, (int)atts.getAttribute(Attribute.AttributeId.AGILITY).getBaseValue());
		Assert.Equal(1, atts.attributePointsToSpend);
		Assert.Contains("AGILITY  " + (agility + 1), screen());
	}

	[Fact]
	public void equippingFromTheInventoryPanelPutsTheItemInItsSlot()
	{
		startWorld();
		ItemInstance sword = player.inventory.addItemInstance(ItemDefMgr.getItemDef("I1_short_sword"));

		tap("Inventory");
		tap("Short Sword");
		tap("Equip");

		Assert.True(player.inventory.isEquipped(sword));
		Assert.Contains("\"Unequip\"", screen());
		// The sword hangs on the model's Primary mount (the right hand), not at the scene root.
		Transform mount = player.gameModel.getItemInstancePrefab(sword).transform.parent;
		Assert.Equal("Primary", mount.name);
		Assert.True(mount.IsChildOf(player.gameModel.transform));
	}

	[Fact]
	public void bodyArmourFromTheInventoryPanelChangesArmorAndTheInventoryReopens()
	{
		startWorld();
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("I10_leather_vest"));
		int armor = (int)player.inventory.getTotalArmor();

		tap("Inventory");
		tap("Leather Vest");
		tap("Equip");
		Assert.Contains("\"Armor: " + (armor + 2) + "\"", screen());
		Assert.StartsWith("leatherVest", player.gameModel.getSkinnedMeshRenderer().sharedMaterial.name);
		tap("Unequip");
		Assert.Contains("\"Armor: " + armor + "\"", screen());

		tap("Equip");
		tap("Resume");
		tap("Inventory");
		Assert.Contains("\"Armor: " + (armor + 2) + "\"", screen());
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void useTappedOnAPotionDrinksIt()
	{
		startWorld();
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("I240"));
		player.currentHealth = 1;

		tap("Inventory");
		tap("Simple Potion of Healing");
		// its talent row lowers the action row under the item's details
		tap("Use");

		Assert.Equal(0, player.inventory.getItemCount("I240"));
		Assert.True(player.currentHealth > 1);
	}

	[Fact]
	public void purchaseInTheKarmaShopWithoutKarmaAsksForMore()
	{
		startWorld();
		tap("Menu");
		tap("Shop");
		tap("Minor Potion of Healing");
		tap("200 Karma");

		Assert.Contains("\"You need more Karma to purchase that item.\"", screen());
		Assert.Equal(0, GuiInventoryTradeSpecial.getKarma());
		Assert.Equal(0, player.inventory.getItemCount("I250"));
	}

	[Fact]
	public void compassShowsTheHeadingAndATapOnItOpensTheLocalMapUntilDone()
	{
		startWorld();
		Assert.Contains("text \"N\" ", screen());
		player.myTransform.rotation = Quaternion.Euler(0, 90, 0);
		play("frames 15");
		Assert.Contains("text \"E\" ", screen());

		tap("Compass");
		string map = screen();
		Assert.Contains("MapPlayer", map);
		Assert.DoesNotContain("BtnAttack", map);
		tap("Done");
		Assert.Contains("BtnAttack", screen());
	}

	[Fact]
	public void theHudShowsTheFramesOfTheLastSecond()
	{
		startWorld();
		Match fps = Regex.Match(screen(), "text \"FPS: (\\d+)\"");
		Assert.True(fps.Success);
		Assert.InRange(int.Parse(fps.Groups[1].Value), 25, 35);
	}

	/// <summary>
	/// The event log shows each message on a line of its own: a wolf's pelt and bite, taken together
	/// from an auto chest, stand one under the other, and slide away after their time.
	/// </summary>
	[Fact]
	public void messagesArrivingTogetherShowOnTheirOwnLinesAndGoAfterTheirTime()
	{
		startWorld();
		LootChestAuto chest = place<LootChestAuto>(placeActivatable("Chest", Vector3.one));
		chest.lootId = "Wolf";
		chest.gameObject.SetActive(true);
		Player.runFrames(2);
		tap("WorldIcon");
		play("frames 60");
		string log = screen();
		Match pelt = Regex.Match(log, "text \"Wolf Pelt\" \\d+ (\\d+) \\d+ (\\d+)");
		Match bite = Regex.Match(log, "text \"Wolf Bite\" \\d+ (\\d+)");
		Assert.True(pelt.Success && bite.Success, log);
		// The bite's line lies wholly below the pelt's.
		Assert.True(int.Parse(bite.Groups[1].Value) + int.Parse(pelt.Groups[2].Value) <= int.Parse(pelt.Groups[1].Value), log);

		play("frames 300");
		Assert.DoesNotContain("Wolf", screen());
	}

	[Fact]
	public void anOptionToggledIsKeptAndAppliedWhenTheOptionsAreDone()
	{
		startWorld();
		float shadows = QualitySettings.shadowDistance;

		tap("Menu");
		tap("Options");
		// Lighting, at its default High
		tap("High");
		Assert.Contains("\"Very High\"", screen());
		Assert.Equal((int)MyGameMgr.LightingQuality.Very_High, PlayerPrefs.GetInt(MyGameMgr.OPTION_LIGHTING_QUALITY, -1));
		// Applied only as the options are left.
		Assert.Equal(shadows, QualitySettings.shadowDistance);
		tap("Done");
		Assert.Equal(60, QualitySettings.shadowDistance);
		Assert.Contains("\"Main Menu\"", screen());

		// A fresh start on the same device keeps it.
		restart();
		loadWorld();
		Assert.Equal(60, QualitySettings.shadowDistance);
	}

	/// <summary>
	/// Options, Language: each tap switches to the next language, and the labels on screen are
	/// translated again at once; a restart keeps the choice.
	/// </summary>
	[Fact]
	public void theLanguageToggledInTheOptionsTranslatesTheLabelsAtOnceAndIsKept()
	{
		startWorld();
		tap("Menu");
		tap("Options");
		tap("English");
		string options = screen();
		Assert.Contains("\"Deutsch\"", options);
		Assert.Contains("\"Fertig\"", options);
		Assert.Contains("\"Optionen\"", options);
		tap("Deutsch");
		Assert.Contains("\"Hecho\"", screen());

		restart();
		startWorld();
		Assert.Contains("\"Menú\"", screen());
	}

	[Fact]
	public void pausingTheAppInPlayWritesTheAutosaveThatTheLoadListShows()
	{
		startWorld();
		play("pause", "resume");
		tap("Menu");
		tap("Main Menu");
		play("frames 60");
		tap("English");
		tap("Tap to begin . . .");
		tap("Load Game");
		Assert.Contains("(Auto Save)", screen());
	}

	[Fact]
	public void mainMenuFromTheGameMenuGoesBackToTheOpeningAndTheMainMenu()
	{
		startWorld();
		tap("Menu");
		Assert.True(GameMgr.instance.isGamePaused());
		tap("Main Menu");
		play("frames 60");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.NotEqual(MyGameMgr.GlobalState.PLAY, MyGameMgr.globalState);
		Assert.False(GameMgr.instance.isGamePaused());
		Assert.DoesNotContain("BtnAttack", screen());

		// No language was picked yet on this device.
		tap("English");
		tap("Tap to begin . . .");
		play("frames 10");
		string menu = screen();
		Assert.Contains("\"New Game\"", menu);
		Assert.Contains("\"Load Game\"", menu);
	}
}
