using UnityEngine;
using Xunit;

/// <summary>
/// Fighting, NPC states, equipment, quests and reputation through the actor classes as the game joins
/// them, in a world scene built by the project's scene setup, with test definitions read by the game's
/// own DefinitionLoader.
/// </summary>
public class ActorTests : GameTest
{
	const string DATA_ITEMS = "<Items>"
		+ "<Item id='T_sword' name='Test Sword' type='LONG_BLADE' slot='PRIMARY' power='20' variance='0' range='2.5'><Prefab name='shortSword' mount='Primary'/></Item>"
		+ "<Item id='T_ring' name='Test Ring' type='GENERIC' slot='RING'><AttEffect att='STRENGTH' value='3'/></Item>"
		+ "</Items>";
	const string DATA_NPCS = "<Npcs><Npc id='T_bandit' name='Test Bandit' minLevel='5' maxLevel='5' autoLevelFactor='0' lootId=''/></Npcs>";
	const string DATA_QUESTS = "<Quests><Quest id='T_quest' name='Test Quest' autoComplete='true'>"
		+ "<Step name='kill'><Condition type='KILL' sData='T_bandit' nData='1'/></Step>"
		+ "</Quest></Quests>";
	const string DATA_TALENTS = "<Talents><Talent id='T_heal' name='Test Heal' tag='Test' targetType='Self' effectId='Heal'"
		+ " minPower='10' maxPower='10' cooldown='1' action='Cast'><TalentLevel/></Talent></Talents>";

	GameActor player;

	/// <summary>
	/// Loads the world, the test definitions, and arms the player with the test sword.
	/// </summary>
	void startWorld()
	{
		player = loadWorld();
		DefinitionLoader.parseItemXML(DATA_ITEMS);
		DefinitionLoader.parseNpcXML(DATA_NPCS);
		DefinitionLoader.parseQuestXML(DATA_QUESTS);
		player.primaryFaction = FactionMgr.FactionId.PLAYER;
		player.level = 1;
		player.xp = 0;
		player.equipItem(player.inventory.addItemInstance(ItemDefMgr.getItemDef("T_sword")));
		Player.runFrames(2);
	}

	/// <summary>
	/// A bandit NPC at this offset from the player.
	/// </summary>
	GameActorNpc spawnBandit(Vector3 offset)
	{
		return placeNpc("T_bandit", player.myTransform.position + offset, FactionMgr.FactionId.BANDIT);
	}

	[Fact]
	public void attackTakesHealthByTheRulesAndAKillGivesXpAndALevel()
	{
		startWorld();
		GameActorNpc npc = spawnBandit(player.myTransform.forward * 1.5f);
		Assert.Equal(5, npc.level);
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		tap(npc);
		Assert.Same(npc, player.actorTarget);

		int before = npc.currentHealth;
		Vector2 range;
		GameEventMgr.getDamageRange(player.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY), player, npc, out range);
		tap("Attack");
		// The hit lands at the Attack action's release.
		play("frames 7");
		int taken = before - npc.currentHealth;
		// A hit takes the rolled damage (twice that on a critical) unless the bandit parried.
		Assert.True(taken == 0 || (taken >= (int)range.x && taken <= 2 * (int)range.y), "damage " + taken);

		for(int i = 0; i < 60 && !npc.isDead; i++) {
			tap("Attack");
			play("frames 23");
		}
		Assert.True(npc.isDead);
		// Killing a level 5 NPC at level 1 gives 200 XP, exactly what level 2 needs.
		Assert.Equal(MyGameMgr.calcXpNpcKill(1, 5), player.xp);
		Assert.Equal(2, player.level);
		Assert.True(PlayerDataMgr.instance.achievementMgr.verifyAchievement("KILL_T_bandit"));
	}

	[Fact]
	public void hostileNpcGoesFromGuardToAttackingThePlayer()
	{
		startWorld();
		GameActorNpc npc = spawnBandit(new Vector3(6, 0, 0));
		ActorStateMgr stateMgr = npc.getStateMgr();
		Assert.Equal(ActorState.StateId.GUARD, stateMgr.getCurrentStateId());
		Player.runFrames(15);
		Assert.Equal(ActorState.StateId.ATTACK, stateMgr.getCurrentStateId());
		Assert.Same(player, npc.actorTarget);

		// Friendly again: the fight ends and the NPC goes back to guarding.
		FactionMgr.instance.setFactionRating(FactionMgr.FactionId.PLAYER, FactionMgr.FactionId.BANDIT, 0);
		npc.actorTarget = player;
		Player.runFrames(2);
		Assert.Equal(ActorState.StateId.GUARD, stateMgr.getCurrentStateId());
	}

	/// <summary>
	/// Bandits arm themselves from their loot, so once they turn on the player they hit, until the
	/// player dies and the game-over panel offers to continue.
	/// </summary>
	[Fact]
	public void banditsInAttackHitThePlayerUntilThePlayerDies()
	{
		startWorld();
		for (int i = 0; i < 3; i++) {
			placeNpc("N3_bandit", player.myTransform.position + new Vector3(3 + i, 0, 2), FactionMgr.FactionId.BANDIT);
		}
		int health = player.currentHealth;
		play("frames 60");
		Assert.True(player.currentHealth < health);

		play("frames 600");
		Assert.True(player.isDead);
		string shown = screen();
		Assert.Contains("text \"You have died.\"", shown);
		Assert.Contains("text \"Continue\"", shown);
	}

	[Fact]
	public void equippingAnItemChangesItsAttributeAndUnequippingRestoresIt()
	{
		startWorld();
		int strength = player.attMgr.getAttributeValue(Attribute.AttributeId.STRENGTH);
		ItemInstance ring = player.inventory.addItemInstance(ItemDefMgr.getItemDef("T_ring"));
		player.equipItem(ring);
		Assert.Equal(strength + 3, player.attMgr.getAttributeValue(Attribute.AttributeId.STRENGTH));
		player.unequipItem(ring);
		Assert.Equal(strength, player.attMgr.getAttributeValue(Attribute.AttributeId.STRENGTH));
	}

	[Fact]
	public void killingTheStepsNpcCompletesTheStepAndTheQuest()
	{
		startWorld();
		QuestMgr questMgr = PlayerDataMgr.instance.questMgr;
		questMgr.addQuest("T_quest");
		Assert.True(questMgr.isStepActive("T_quest", "kill"));
		GameActorNpc npc = spawnBandit(new Vector3(30, 0, 0));
		npc.applyHealthChange(-10000, player);
		Assert.True(npc.isDead);
		Assert.False(questMgr.isStepActive("T_quest", "kill"));
		Assert.Contains("kill", questMgr.getQuestInstance("T_quest").getListCompletedQuestSteps());
		Assert.True(questMgr.isComplete("T_quest"));
	}

	[Fact]
	public void reputationChangesAndIsSavedAndLoadedWithThePlayersData()
	{
		startWorld();
		FactionMgr.FactionId law = FactionMgr.FactionId.CALLAHEIM_LAW;
		Assert.False(FactionMgr.instance.isFactionHostile(FactionMgr.FactionId.PLAYER, law));
		// A quest reward of reputation, as a dialog gives it.
		new ActionDef(ActionDef.ADD_FACTION, law.ToString(), "-60").postProcessAction(null);
		Assert.Equal(-60, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, law));
		Assert.True(FactionMgr.instance.isFactionHostile(law, FactionMgr.FactionId.PLAYER));

		GameState.saveGame("actortest");
		FactionMgr.instance.reset();
		Assert.Equal(0, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, law));
		GameState.loadGame("actortest");
		Player.runFrames(3);
		Assert.Equal(-60, FactionMgr.instance.getFactionRating(FactionMgr.FactionId.PLAYER, law));
	}

	[Fact]
	public void playerWalksWhileAMovementKeyIsDownAndStaysOnTheGround()
	{
		startWorld();
		Vector3 start = player.myTransform.position;
		Vector3 forward = Camera.main.transform.forward;
		forward.y = 0;
		// A key command holds W for one frame of its five.
		for(int i = 0; i < 10; i++) {
			play("key W");
		}
		Vector3 walked = player.myTransform.position - start;
		float ahead = Vector3.Dot(walked, forward.normalized);
		Assert.True(ahead > 1.0f, "walked " + walked);
		Assert.True(player.getCharacterController().isGrounded);
		Assert.Equal(start.y, player.myTransform.position.y, 3);

		// Let go: the player stops where it is and does not sink.
		Vector3 stopped = player.myTransform.position;
		play("frames 30");
		Assert.Equal(stopped, player.myTransform.position);
		Assert.True(player.getCharacterController().isGrounded);
	}

	/// <summary>
	/// With the on-screen stick turned off in the options, a tap on the ground walks the player to the
	/// tapped point (SwipeLook) and it stops there; with the stick on, the default, a tap does not walk.
	/// </summary>
	[Fact]
	public void tapOnTheGroundWalksThePlayerThereWhenTheStickIsOff()
	{
		PlayerPrefs.SetInt(MyGameMgr.OPTION_VIRTUAL_BUTTONS, 0);
		startWorld();
		Vector3 start = player.myTransform.position;
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(512, 300, 0));
		float distance;
		Assert.True(new Plane(Vector3.up, start).Raycast(ray, out distance));
		Vector3 target = ray.GetPoint(distance);
		Assert.True(Vector3.Distance(start, target) > 3, "target " + target);

		play("tap 512 300");
		Assert.True(PlayerInterface.instance.autoMoveToPos);
		play("frames 60");
		Assert.False(PlayerInterface.instance.autoMoveToPos);
		Vector3 end = player.myTransform.position;
		end.y = target.y;
		Assert.True(Vector3.Distance(end, target) < 0.7f, "walked to " + end + ", tapped " + target);

		MyGameMgr.optionVirtualButtons = true;
		play("tap 512 200", "frames 30");
		Assert.False(PlayerInterface.instance.autoMoveToPos);
		Assert.Equal(end.z, player.myTransform.position.z, 3);
	}

	/// <summary>
	/// A talent with an action, used from an action wheel button, runs its action on the model and
	/// takes effect only when the action releases it.
	/// </summary>
	[Fact]
	public void talentFromTheActionWheelIsReleasedByItsActionAndHeals()
	{
		startWorld();
		DefinitionLoader.parseTalentXML(DATA_TALENTS);
		Assert.True(player.talentMgr.increaseTalentRank("T_heal"));
		int hurt = player.getMaxHealth() - 15;
		player.setCurrentHealth(hurt);
		SimpleGUIElement button = PlayerInterface.instance.actionWheel.actionButtons[0];
		PlayerInterface.instance.actionWheel.configureElement(button, PlayerInterface.PlayerCommand.Ability, "T_heal");
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		tap(button.name);
		Assert.True(player.isActivatingTalent());
		Assert.False(player.gameModel.animatorGameModel.isActionReadyState());
		Assert.Equal(hurt, player.currentHealth);
		Player.runFrames(15);
		Assert.False(player.isActivatingTalent());
		Assert.Equal(hurt + 10, player.currentHealth);
	}
}
