using UnityEngine;
using Xunit;

/// <summary>
/// Cut scenes, dialogs and actor steering: a step on the scene object itself plays once, a flyer climbs
/// to a perch above it, and options that end a talk still start or complete their quest.
/// </summary>
public class CutSceneAndSteeringTests : GameTest
{
	const string DATA_ITEMS = "<Items><Item id='T_key' name='Test Key' type='GENERIC' slot='NONE'/></Items>";

	GameActor player;

	void startWorld()
	{
		player = loadWorld();
		DefinitionLoader.parseItemXML(DATA_ITEMS);
		DefinitionLoader.parseNpcXML("<Npcs><Npc id='T_bat' name='Test Bat' minLevel='1' maxLevel='1' lootId=''/></Npcs>");
	}

	/// <summary>
	/// A step component on the scene object itself is collected with the steps under it, and each
	/// step plays once: the key is given once, not again for the scene object's own step.
	/// </summary>
	[Fact]
	public void simpleSceneWithAStepOnItsOwnObjectPlaysEachStepOnce()
	{
		startWorld();
		GameObject scene = new GameObject("T_scene");
		scene.SetActive(false);
		scene.transform.position = player.myTransform.position;
		BoxCollider trigger = scene.AddComponent<BoxCollider>();
		trigger.isTrigger = true;
		trigger.size = new Vector3(4, 4, 4);
		CutSceneSimple cs = scene.AddComponent<CutSceneSimple>();
		cs.objFinalEvents = new GameObject[0];
		scene.AddComponent<EventDelay>().duration = 0.1f;
		GameObject step = new GameObject("Step01");
		step.transform.parent = scene.transform;
		step.AddComponent<EventAddItem>().itemId = "T_key";
		scene.SetActive(true);

		Player.runFrames(30);
		Assert.False(CutScene.cutSceneIsRunning);
		Assert.Equal(1, player.inventory.getItemCount("T_key"));
	}

	/// <summary>
	/// A flyer sent to a perch straight above it climbs to it, rather than counting itself arrived
	/// because it is there on the ground plane.
	/// </summary>
	[Fact]
	public void flyerSentToAPerchStraightAboveClimbsToIt()
	{
		startWorld();
		GameObject obj = new GameObject("T_bat");
		obj.SetActive(false);
		obj.layer = MyGameMgr.LAYER_ACTOR;
		obj.transform.position = player.myTransform.position + player.myTransform.forward * 3f;
		CharacterController cc = obj.AddComponent<CharacterController>();
		cc.radius = 0.25f;
		cc.height = 1.8f;
		cc.center = new Vector3(0, 0.9f, 0);
		ActorStateMgr stateMgr = obj.AddComponent<ActorStateMgr>();
		GameActorNpc npc = obj.AddComponent<GameActorNpc>();
		obj.AddComponent<ActorControllerFlyer>();
		npc.npcId = "T_bat";
		npc.defaultModelId = player.defaultModelId;
		obj.SetActive(true);
		Player.runFrames(2);

		npc.isFlying = true;
		float startY = npc.myTransform.position.y;
		GameObject perch = new GameObject("T_perch");
		perch.transform.position = npc.myTransform.position + Vector3.up * 5f;
		ActorStateDataSimple data = new ActorStateDataSimple();
		data.tTarget = perch.transform;
		stateMgr.setStateData(ActorState.StateId.MOVE_TO_POS, data);
		stateMgr.readyState(ActorState.StateId.MOVE_TO_POS);
		Player.runFrames(60);
		Assert.True(npc.myTransform.position.y > startY + 3f, "height " + (npc.myTransform.position.y - startY));
	}

	/// <summary>
	/// Talks to the NPC targeted by a first tap: a tap on him, a tap on his text on to the options,
	/// the option with that text, and a tap on the closing text ends the talk.
	/// </summary>
	void talk(GameActorNpc npc, string optionText)
	{
		tap(npc);
		play("frames 20");
		tap("TapAnywhere");
		tap(optionText);
		play("frames 10");
		tap("TapAnywhere");
		play("frames 60");
		Assert.False(CutScene.cutSceneIsRunning);
	}

	/// <summary>
	/// An option that starts or completes a quest and leads to a closing dialog (no options after
	/// it) still starts or completes the quest.
	/// </summary>
	[Fact]
	public void questStartedAndCompletedByOptionsThatEndTheTalk()
	{
		startWorld();
		DefinitionLoader.parseQuestXML("<Quests><Quest id='T_quest' name='Test Quest'><Step name='ask'/></Quest></Quests>");
		DefinitionLoader.parseDialogXML("<Dialogs><Dialog id='T_hello'><Section><Text>Hello there.</Text></Section>"
			+ "<Option><Text>Any work?</Text><Condition type='QUEST_STARTED' sData='T_quest' testValue='false'/>"
			+ "<Action actionId='QUEST_STARTED' sData='T_quest'/>"
			+ "<Dialog endDialog='true'><Section><Text>Ask around.</Text></Section></Dialog></Option>"
			+ "<Option><Text>Done.</Text><Condition type='QUEST_STARTED' sData='T_quest'/>"
			+ "<Action actionId='QUEST_COMPLETED' sData='T_quest'/>"
			+ "<Dialog endDialog='true'><Section><Text>Thanks.</Text></Section></Dialog></Option></Dialog></Dialogs>");
		DefinitionLoader.parseNpcXML("<Npcs><Npc id='T_smith' name='Test Smith' minLevel='1' maxLevel='1' lootId=''>"
			+ "<DialogConfig id='T_hello'/></Npc></Npcs>");
		GameActorNpc npc = placeNpc("T_smith", player.myTransform.position + player.myTransform.forward * 2, FactionMgr.FactionId.PLAYER);
		QuestMgr questMgr = PlayerDataMgr.instance.questMgr;

		// A first tap targets him.
		tap(npc);
		talk(npc, "Any work?");
		Assert.True(questMgr.isStarted("T_quest"));
		talk(npc, "Done.");
		Assert.True(questMgr.isComplete("T_quest"));
	}
}
