using UnityEngine;
using Xunit;

/// <summary>
/// Cut scenes, dialogs and tutorials as the game plays them: a scene's event components queue their
/// events, the scene plays them over the frame loop, a dialog with an NPC shows its options and a
/// chosen option's rewards and quest step take effect, a tutorial moves through its steps.
/// </summary>
public class CutSceneTests : GameTest
{
	const string DATA_ITEMS = "<Items><Item id='T_key' name='Test Key' type='GENERIC' slot='NONE'/></Items>";
	const string DATA_QUESTS = "<Quests><Quest id='T_quest' name='Test Quest'><Step name='ask'/><Step name='fetch'/></Quest></Quests>";
	const string DATA_DIALOGS = "<Dialogs><Dialog id='T_hello'><Section><Text>Hello there.</Text></Section>"
		+ "<Option><Text>Any work?</Text><Action actionId='ADD_GOLD' sData='50'/>"
		+ "<Action actionId='QUEST_STEP_ACTIVE' sData='T_quest' sData2='fetch'/>"
		+ "<Dialog id='T_work' enableBye='true'><Section><Text>Fetch my hammer.</Text></Section></Dialog></Option>"
		+ "</Dialog></Dialogs>";
	const string DATA_NPCS = "<Npcs><Npc id='T_smith' name='Test Smith' minLevel='1' maxLevel='1' autoLevelFactor='0' lootId=''>"
		+ "<DialogConfig id='T_hello'/></Npc></Npcs>";

	GameActor player;

	void startWorld()
	{
		player = loadWorld();
		DefinitionLoader.parseItemXML(DATA_ITEMS);
		DefinitionLoader.parseQuestXML(DATA_QUESTS);
	}

	GameObject addStep(GameObject scene, string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = scene.transform;
		return obj;
	}

	[Fact]
	public void walkingIntoASceneTriggerPlaysItsEventsInNameOrder()
	{
		startWorld();
		GameObject door = new GameObject("T_door");
		door.SetActive(false);

		// As the scene file holds it: inactive while its step objects are put under it.
		GameObject scene = new GameObject("T_scene");
		scene.SetActive(false);
		scene.transform.position = player.myTransform.position;
		BoxCollider trigger = scene.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(4, 4, 4);
		CutSceneSimple cs = scene.AddComponent<CutSceneSimple>();
		cs.objFinalEvents = new GameObject[0];
		addStep(scene, "Step03").AddComponent<EventAddItem>().itemId = "T_key";
		addStep(scene, "Step02").AddComponent<EventActivate>().objTarget = door;
		addStep(scene, "Step01").AddComponent<EventDelay>().duration = 1.0f;
		// Steps naming an actor who is not in the scene do nothing.
		addStep(scene, "Step00a").AddComponent<EventPlayAnimatorState>().actorNameToAnimate = "T_absent";
		addStep(scene, "Step00b").AddComponent<EventAttachModel>().actorName = "T_absent";
		scene.SetActive(true);

		Player.runFrames(3);
		Assert.True(CutScene.cutSceneIsRunning);
		Assert.Same(cs, CutScene.currentCutScene);
		Assert.False(door.activeSelf);
		Player.runFrames(20);
		Assert.False(door.activeSelf);
		Assert.True(CutScene.cutSceneIsRunning);

		Player.runFrames(15);
		Assert.True(door.activeSelf);
		Assert.NotNull(player.inventory.findItembyId("T_key"));
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.Null(CutScene.currentCutScene);
		// Played once: staying in the trigger does not start it again.
		Player.runFrames(5);
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.Equal(1, player.inventory.getItemCount("T_key"));
	}

	[Fact]
	public void dialogOptionGivesItsGoldAndQuestStepThenByeEndsTheTalk()
	{
		startWorld();
		DefinitionLoader.parseDialogXML(DATA_DIALOGS);
		DefinitionLoader.parseNpcXML(DATA_NPCS);
		QuestMgr questMgr = PlayerDataMgr.instance.questMgr;
		questMgr.addQuest("T_quest");
		Assert.True(questMgr.isStepActive("T_quest", "ask"));

		GameActorNpc npc = placeNpc("T_smith", player.myTransform.position + player.myTransform.forward * 2, FactionMgr.FactionId.PLAYER);
		int gold = player.inventory.getGold();

		tap(npc);
		tap(npc);
		Assert.True(CutScene.cutSceneIsRunning);
		Assert.Same(npc, CutSceneDialog.instance.currentNpc);
		play("frames 20");
		string talk = screen();
		Assert.Contains("\"Hello there.\"", talk);
		Assert.Contains("\"Test Smith\"", talk);
		// A tap on the text goes on to the options.
		play("tap 512 384");

		tap("Any work?");
		Assert.Equal(gold + 50, player.inventory.getGold());
		Assert.Contains("\"Fetch my hammer.\"", screen());
		play("tap 512 384");
		Assert.Contains("\"You received 50 gold.\"", screen());
		play("tap 512 384");
		Assert.True(questMgr.isStepActive("T_quest", "fetch"));

		tap("Bye");
		play("frames 60");
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.Equal(CutSceneState.WAITING, CutSceneDialog.instance.state);
		Assert.True(PlayerDataMgr.instance.achievementMgr.verifyAchievement("DIALOG_T_hello"));
	}

	/// <summary>
	/// Brom's options from Resources/Data, each tapped: his work starts the wolf quest, a drink is
	/// refused without 5 gold and costs 5 with it, and the wolves' hand-in pays 50 gold and 2 potions.
	/// </summary>
	[Fact]
	public void tappedTraderOptionsStartHisQuestPourADrinkForGoldAndPayTheHandIn()
	{
		startWorld();
		GameActorNpc trader = placeNpc("N1_trader", player.myTransform.position + player.myTransform.forward * 2, FactionMgr.FactionId.PLAYER);
		QuestMgr quests = PlayerDataMgr.instance.questMgr;
		Inventory inv = player.inventory;
		inv.modifyGold(-inv.getGold());

		tap(trader);
		tap(trader);
		play("frames 20");
		Assert.Contains("\"Welcome to my shop, traveller. What can I do for you?\"", screen());
		play("tap 512 384");
		tap("Do you have any work for me?");
		Assert.Contains("\"Wolves have been killing my sheep. Kill three of them and come back to me.\"", screen());
		play("tap 512 384");
		Assert.True(quests.isStarted("Q1_wolves"));
		tap("Pour me a drink. (Pay 5 gold)");
		Assert.Contains("\"Not enough gold\"", screen());
		// It shows for 3 seconds, and the talk ends.
		play("frames 120");
		Assert.False(CutScene.cutSceneIsRunning);

		// Three wolves killed, as their deaths count them; and some gold.
		for (int i = 0; i < 3; i++) {
			PlayerDataMgr.instance.achievementMgr.incrementAchievement("KILL_N2_wolf");
		}
		quests.onNpcKilled("N2_wolf");
		inv.modifyGold(12);
		tap(trader);
		play("frames 20", "tap 512 384");
		tap("Pour me a drink. (Pay 5 gold)");
		Assert.Equal(7, inv.getGold());
		play("tap 512 384", "tap 512 384");
		tap("The wolves are dead.");
		Assert.True(quests.isComplete("Q1_wolves"));
		Assert.Equal(57, inv.getGold());
		Assert.Equal(2, inv.getItemCount("I240"));
	}

	[Fact]
	public void tutorialShowsEachStepUntilItsTimeIsUpAndIsRecordedWhenDone()
	{
		startWorld();
		TutorialFishing tutorial = new GameObject("T_tutorial").AddComponent<TutorialFishing>();
		Player.runFrames(2);
		Assert.Contains("You can catch fish and use them in recipes.", screen());
		Player.runFrames((int)(TutorialStep.DEFAULT_DURATION * 30) - 10);
		Assert.Contains("You can catch fish and use them in recipes.", screen());
		Player.runFrames(12);
		Assert.Contains("Equip your fishing pole", screen());

		Player.runFrames((int)(TutorialStep.DEFAULT_DURATION * 30) * 2 + 5);
		Assert.Null(tutorial.getCurrentStep());
		Assert.True(PlayerDataMgr.instance.achievementMgr.verifyAchievement("TutorialFishing"));
	}
}
