using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Weapons: an area swing rolls damage against the actor it hits, and an enchantment shows its own
/// talent level and ends on its expiry tick.
/// </summary>
public class WeaponTests : GameTest
{
	const string DATA_ITEMS = "<Items>"
		+ "<Item id='T_sword' name='Test Sword' type='LONG_BLADE' slot='PRIMARY' power='20' variance='0' range='2.5'><Prefab name='shortSword' mount='Primary'/></Item>"
		+ "</Items>";
	const string DATA_NPCS = "<Npcs><Npc id='T_bandit' name='Test Bandit' minLevel='5' maxLevel='5' autoLevelFactor='0' lootId=''/></Npcs>";

	GameActor player;

	void startWorld()
	{
		player = loadWorld();
		DefinitionLoader.parseItemXML(DATA_ITEMS);
		DefinitionLoader.parseNpcXML(DATA_NPCS);
		player.primaryFaction = FactionMgr.FactionId.PLAYER;
		player.level = 1;
		player.equipItem(player.inventory.addItemInstance(ItemDefMgr.getItemDef("T_sword")));
		Player.runFrames(2);
	}

	/// <summary>
	/// An area swing hits an NPC the player has not targeted: the damage is rolled against that NPC's
	/// armor (GameEventMgr.onAttackHit), not against the attacker's (empty) target.
	/// </summary>
	[Fact]
	public void areaSwingRollsDamageAgainstTheActorItHits()
	{
		startWorld();
		GameActorNpc npc = placeNpc("T_bandit", player.myTransform.position + player.myTransform.forward * 1.5f, FactionMgr.FactionId.BANDIT);
		player.actorTarget = null;
		// Level 10 against the bandit's armor 15 gives the top ratio of 1.5; no armor gives 1.
		player.level = 10;
		ItemInstance sword = player.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		Vector2 range;
		GameEventMgr.getDamageRange(sword, player, npc, out range);
		Vector2 untargeted;
		GameEventMgr.getDamageRange(sword, player, null, out untargeted);
		Assert.Equal(30, (int)range.x);
		Assert.Equal(20, (int)untargeted.x);

		int before = npc.currentHealth;
		player.onAttackStart(Inventory.EquipSlot.PRIMARY);
		player.onAttackAreaRelease(Inventory.EquipSlot.PRIMARY, 0, new List<GameActor>());
		int taken = before - npc.currentHealth;
		// The unarmed bandit can neither parry nor block; a critical doubles the hit.
		Assert.True(taken == 30 || taken == 60, "damage " + taken + ", range " + range);
	}

	/// <summary>
	/// A weapon's enchantment: the item details list it with the enchantment's own talent level
	/// (ItemInfoPanel.showItemInfo), not the weapon's, and it ends on the tick it expires at
	/// (ItemEnchantment.isExpired: "at (or past)").
	/// </summary>
	[Fact]
	public void enchantmentShowsItsOwnLevelAndEndsOnItsExpiryTick()
	{
		startWorld();
		ItemInstance sword = player.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		ItemEnchantment enchantment = new ItemEnchantment();
		enchantment.enchantName = "Mighty Oil";
		enchantment.talentId = "power_attack";
		enchantment.talentLevel = 1;
		enchantment.resetDuration(90);
		sword.setEnchantment(enchantment);

		ItemInfoPanel.instance.showItemInfo(sword, GuiInventory.GOLD_FACTOR_SELL);
		Assert.Equal("Power Attack 1", ItemInfoPanel.instance.elemIcon2.getTextElement().text);

		MyGameMgr.gameTick = enchantment.gameTickExpire - 1;
		player.onGameTick();
		Assert.NotNull(sword.enchantment);
		MyGameMgr.gameTick = enchantment.gameTickExpire;
		player.onGameTick();
		Assert.Null(sword.enchantment);
	}
}
