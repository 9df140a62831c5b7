using UnityEngine;
using Xunit;

/// <summary>
/// Models, camera, light and object pools, through the game's own classes.
/// </summary>
public class ModelTests : GameTest
{
	/// <summary>
	/// The game menu pauses the game and Resume unpauses it: the play camera comes back as third
	/// person, whatever mode it had (the player is not riding).
	/// </summary>
	[Fact]
	public void resumingFromTheGameMenuRestoresTheThirdPersonCamera()
	{
		loadWorld();
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		play("frames 30");
		CameraMgr.instance.cameraModeId = CameraMgr.Mode.First;
		tap("Menu");
		Assert.True(GameMgr.instance.isGamePaused());
		tap("Resume");
		Assert.False(GameMgr.instance.isGamePaused());
		Assert.Equal(CameraMgr.Mode.Third, CameraMgr.instance.cameraModeId);
		Assert.IsType<CameraModeThird>(CameraMgr.instance.cameraMode);
	}

	[Fact]
	public void objectPoolHandsOutTakesBackAndReusesAnInstance()
	{
		loadWorld();
		ObjectPoolMgr pool = ObjectPoolMgr.instance;

		GameObject spark = pool.retrieveAutoObject("particles/LevelUp");
		Assert.True(spark.activeInHierarchy);
		Assert.Null(spark.transform.parent);
		GameObject second = pool.retrieveAutoObject("particles/LevelUp");
		Assert.NotSame(spark, second);

		pool.returnObject(spark);
		Assert.False(spark.activeInHierarchy);
		Assert.Same(pool.tPoolRoot, spark.transform.parent);
		Assert.Same(spark, pool.retrieveAutoObject("particles/LevelUp"));

		// A delayed return stays out of the pool until its time is up.
		pool.returnObject(spark, 1.0f);
		Player.runFrames(3);
		Assert.NotSame(spark, pool.retrieveAutoObject("particles/LevelUp"));
		Player.runFrames(40);
		Assert.False(spark.activeInHierarchy);
		Assert.Same(spark, pool.retrieveAutoObject("particles/LevelUp"));
	}

	[Fact]
	public void aRightButtonDragTurnsTheViewAndAWheelStepZoomsIn()
	{
		GameActor player = loadWorld();
		play("frames 30");
		Vector3 facing = Camera.main.transform.forward;
		play("rdrag 400 400 600 400");
		Assert.True(Vector3.Angle(facing, Camera.main.transform.forward) > 30);

		float distance = Vector3.Distance(Camera.main.transform.position, player.myTransform.position);
		play("wheel 1", "frames 30");
		Assert.True(Vector3.Distance(Camera.main.transform.position, player.myTransform.position) < distance - 0.2f);
	}

	/// <summary>
	/// Enters a play scene as the game does: MyGameMgr, CameraMgr, MusicMgr, WorldLightMgr and
	/// PlayerInterface with the player (CharacterController, tag Player) come from the scene setup.
	/// </summary>
	private void enterPlayScene()
	{
		Program.run(new System.IO.StringReader("frames 10\n"));
		// A new game, as the main menu starts it: the loader then loads the Intro scene.
		GameConfig.createNewGame();
		GameConfig.launchGameLoader();
		Player.runFrames(20);
	}

	[Fact]
	public void indoorAreaSwitchesToIndoorModeWhilePlayerIsInsideAndBackOnLeaving()
	{
		enterPlayScene();
		GameActor player = PlayerInterface.instance.currentActor;
		GameObject area = new GameObject("Cellar");
		area.transform.position = player.myTransform.position + new Vector3(20, 0, 0);
		area.AddComponent<BoxCollider>().isTrigger = true;
		area.AddComponent<IndoorLightingArea>();
		Player.runFrames(2);
		Assert.Equal(WorldLightMgr.WorldLightMode.OUTDOOR, WorldLightMgr.instance.worldLightMode);

		player.myTransform.position = area.transform.position;
		Player.runFrames(2);
		Assert.Equal(WorldLightMgr.WorldLightMode.INDOOR, WorldLightMgr.instance.worldLightMode);

		player.myTransform.position = area.transform.position + new Vector3(20, 0, 0);
		Player.runFrames(2);
		Assert.Equal(WorldLightMgr.WorldLightMode.OUTDOOR, WorldLightMgr.instance.worldLightMode);
	}
}
