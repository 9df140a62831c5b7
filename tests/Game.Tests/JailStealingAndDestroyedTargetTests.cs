using System;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The jail, stealing and world targets: the jail takes the lockpicks without a chest, a confirmed theft
/// takes a world item, and a destroyed target's activator shows its object again after a load.
/// </summary>
public class JailStealingAndDestroyedTargetTests : GameTest
{
	GameActor player;

	void startWorld()
	{
		player = loadWorld();
		Player.runFrames(31);
	}

	/// <summary>
	/// Sent to jail without a jail chest, the player still loses the lockpicks (the item the locks
	/// ask for), so the cell cannot be picked.
	/// </summary>
	[Fact]
	public void jailWithoutAChestTakesTheLockpicks()
	{
		startWorld();
		Jail jail = place<Jail>(new GameObject("Jail"));
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("I714"));

		jail.onSendToJail();
		Assert.Equal(0, player.inventory.getItemCount("I714"));
	}

	/// <summary>
	/// Stealing an item lying in the world asks first; confirming takes it, marked stolen.
	/// </summary>
	[Fact]
	public void confirmingToStealAWorldItemTakesIt()
	{
		startWorld();
		LootWorld ring = place<LootWorld>(placeActivatable("ring", Vector3.one * 0.3f));
		ring.itemId = "I13_silver_ring";
		ring.isStealing = true;
		ring.gameObject.SetActive(true);
		Player.runFrames(2);

		tap("WorldIcon");
		Assert.True(GuiConfirmDialog.instance.isDialogEnabled());
		Assert.Equal(0, player.inventory.getItemCount("I13_silver_ring"));
		tap("OK");
		Assert.Equal(1, player.inventory.getItemCount("I13_silver_ring"));
		Assert.True(player.inventory.findItembyId("I13_silver_ring").isStolen);
		Assert.False(ring.gameObject.activeSelf);
	}

	/// <summary>
	/// A target that a scene's event destroyed comes back destroyed in a saved game loaded after a
	/// fresh start, and its activator shows again the object that the destruction uncovered.
	/// </summary>
	[Fact]
	public void destroyedTargetsActivatorShowsItsObjectAgainAfterLoad()
	{
		startWorld();
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		Vector3 pos = player.myTransform.position + new Vector3(0, 0, 6);
		GameObject bridge = new GameObject("Bridge");
		bridge.SetActive(false);
		WorldTarget wall = placeWall(pos, bridge);
		// The scene's trigger beside the player brings the wall down.
		GameObject scene = placeObject("Collapse", player.myTransform.position + new Vector3(5, 0, 0));
		BoxCollider trigger = scene.AddComponent<BoxCollider>();
		trigger.size = new Vector3(3, 3, 1);
		trigger.isTrigger = true;
		place<CutSceneSimple>(scene);
		GameObject step = new GameObject("Step01");
		step.transform.parent = scene.transform;
		place<EventDestroyWorldTarget>(step).targetsToDestroy = new WorldTarget[] { wall };
		scene.SetActive(true);
		Player.runFrames(2);
		player.getCharacterController().Move(new Vector3(5, 0, 0));
		play("frames 30");
		Assert.False(wall.gameObject.activeSelf);
		Assert.True(bridge.activeSelf);

		tap("Menu");
		tap("Save Game");
		tap("[New Save]");
		tap("Save");
		restart();
		Program.run(new System.IO.StringReader("frames 60"));
		tap("English");
		tap("Tap to begin . . .");
		tap("Load Game");
		tap("Player / Day 1, Noon");
		tap("Load");
		play("frames 150");
		// The scene places the wall and its hidden bridge again.
		GameObject bridge2 = new GameObject("Bridge");
		bridge2.SetActive(false);
		WorldTarget again = placeWall(pos, bridge2);
		Player.runFrames(2);
		Assert.False(again.gameObject.activeSelf);
		Assert.True(bridge2.activeSelf);
	}

	static WorldTarget placeWall(Vector3 pos, GameObject bridge)
	{
		GameObject go = placeObject("Wall", pos);
		go.AddComponent<BoxCollider>().size = new Vector3(3, 3, 1);
		WorldTarget target = place<WorldTarget>(go);
		target.hitsToDestroy = 1;
		place<WorldTargetActivator>(go).objToActivate = bridge;
		go.SetActive(true);
		return target;
	}
}
