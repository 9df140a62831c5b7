/*
 * Tests that build world objects in code inside a loaded world scene, step the frame loop with
 * Player.runFrames, drive the player's actor by moving its character controller, tapping on-screen
 * elements or sending keys, and then assert on the objects' and the player's state. Most tests
 * first call startWorld, which fills the shared player field. They then place each object
 * inactive, set its fields, and only afterwards call SetActive(true), so the components start with
 * their fields already set. Small static helpers (marker, box, placeGate, wolfPrefab,
 * placeIceBarrier, longClip) build the pieces that several tests share.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The objects a world scene places (gates, locks, chests, spawners, doorways, switches, water, ...) in the
/// world that the project's scene setup builds, driven by the frame loop while the player's actor walks into
/// their triggers and the player taps them where SwipeLook shows its look icon over them.
/// </summary>
public class WorldTests : GameTest
{
	/// <summary>
	/// The actor loadWorld returns, set by startWorld; the screenshot and lone-scene tests at the
	/// end never call startWorld and leave it unset.
	/// </summary>
	GameActor player;

	void startWorld()
	{
		player = loadWorld();
		// 31 frames take play just past its first second, so the taps and trigger entries the
		// tests make next are not ignored as early activations.
		Player.runFrames(31);
	}

	/// <summary>
	/// A bare GameObject used only for its transform, as a named position: a waypoint, a spawn
	/// point or a door's open spot. Callers parent it where it must move with an object.
	/// </summary>
	static Transform marker(string name, Vector3 pos)
	{
		Transform t = new GameObject(name).transform;
		t.position = pos;
		return t;
	}

	static GameObject box(GameObject go, Vector3 size, bool trigger)
	{
		// With trigger true the box only reports overlaps (plates, doorways, water); with false it
		// is solid and blocks or carries things. The same GameObject is returned so calls can be
		// chained.
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.size = size;
		b.isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// The player's actor walks to pos with its character controller, and a few frames pass.
	/// </summary>
	void walkTo(Vector3 pos)
	{
		// Move takes a displacement, not a target, hence the difference from the current position;
		// walls on the way can stop the controller short. The three frames let trigger enter and
		// exit callbacks run.
		player.getCharacterController().Move(pos - player.myTransform.position);
		Player.runFrames(3);
	}

	static string gameMessage()
	{
		// The text of the on-screen game message, which the tests read after a refused action.
		return MyGameMgr.getInstance().elemGameMessage.getTextElement().text;
	}

	/// <summary>
	/// A gate whose door slides 3 up to its open marker; still inactive.
	/// </summary>
	static Gate placeGate(Vector3 pos)
	{
		// A solid 2 by 3 by 0.5 gate. Its door marker starts at pos and its open marker sits 3
		// higher; both are children of the gate so they stay with it. Callers may add more
		// components or change the layer before they activate it.
		GameObject go = box(placeObject("CellarGate", pos), new Vector3(2, 3, 0.5f), false);
		GatePiece piece = new GatePiece();
		piece.tObj = marker("Door", pos);
		piece.tObj.parent = go.transform;
		piece.tOpen = marker("DoorOpen", pos + Vector3.up * 3);
		piece.tOpen.parent = go.transform;
		Gate gate = place<Gate>(go);
		gate.gatePieces = new GatePiece[] { piece };
		return gate;
	}

	[Fact]
	public void walkingIntoTheTriggerOpensTheGateAndTheSavedGameKeepsItOpen()
	{
		startWorld();
		// The gate stands 8 along x and its plate 4, so the walk onto the plate never reaches the
		// gate itself.
		Vector3 at = player.myTransform.position + new Vector3(8, 0, 0);
		Gate gate = placeGate(at);
		gate.gameObject.SetActive(true);
		GateTrigger trigger = place<GateTrigger>(box(new GameObject("GatePlate"), new Vector3(2, 4, 2), true));
		trigger.transform.position = player.myTransform.position + new Vector3(4, 0, 0);
		trigger.gate = gate;
		Player.runFrames(2);
		Assert.False(gate.isOpen);

		walkTo(trigger.transform.position);
		// 35 frames give the door time to slide all the way to its open marker.
		Player.runFrames(35);
		Assert.True(gate.isOpen);
		Assert.Equal(at + Vector3.up * 3, gate.gatePieces[0].tObj.position);
		Assert.False(gate.GetComponent<Collider>().enabled);

		GameState.saveGame("worldtest");
		// The live gate is destroyed before loading, so the open state seen afterwards can only
		// come from the save.
		UnityEngine.Object.Destroy(gate.gameObject);
		// Unity runs Destroy at the end of the frame, so one frame passes before the load.
		Player.runFrames(1);
		Assert.True(GameState.loadGame("worldtest"));
		// The scene places the same gate again on the next visit: it comes up open at once.
		Gate again = placeGate(at);
		again.gameObject.SetActive(true);
		Player.runFrames(2);
		Assert.True(again.isOpen);
		Assert.Equal(at + Vector3.up * 3, again.gatePieces[0].tObj.position);
	}

	[Fact]
	public void aHeavyStoneOnThePlateHoldsTheTempleGateOpenAndALightOneDoesNot()
	{
		startWorld();
		Vector3 pos = player.myTransform.position + new Vector3(0, 0, 15);
		Gate gate = placeGate(pos + new Vector3(0, 0, 5));
		gate.gameObject.SetActive(true);
		GateTriggerTemple plate = place<GateTriggerTemple>(box(new GameObject("Plate"), new Vector3(2, 1, 2), true));
		plate.transform.position = pos;
		plate.gate = gate;
		// Pebble of mass 2 and boulder of mass 20: the plate holds the gate open for one but not
		// the other. Both start 10 units away and are later moved onto the plate by setting their
		// position.
		Rigidbody light = box(new GameObject("Pebble"), Vector3.one * 0.3f, false).AddComponent<Rigidbody>();
		light.mass = 2;
		Rigidbody heavy = box(new GameObject("Boulder"), Vector3.one, false).AddComponent<Rigidbody>();
		heavy.mass = 20;
		// Both are put on the world-object layer, the layer the plate reacts to here.
		light.gameObject.layer = heavy.gameObject.layer = MyGameMgr.LAYER_WORLD_OBJECT;
		light.transform.position = heavy.transform.position = pos + new Vector3(10, 0, 0);
		Player.runFrames(2);

		light.transform.position = pos;
		Player.runFrames(3);
		Assert.False(gate.isOpen);
		heavy.transform.position = pos;
		Player.runFrames(3);
		Assert.True(gate.isOpen);
		// Lifting the boulder off again closes the gate, so the plate holds it open only while the
		// weight stays on it.
		heavy.transform.position = pos + new Vector3(10, 0, 0);
		Player.runFrames(3);
		Assert.False(gate.isOpen);
	}

	[Fact]
	public void lockedDoorRefusesWithoutTheKeyAndOpensWithIt()
	{
		startWorld();
		Gate door = placeGate(player.myTransform.position + player.myTransform.forward * 1.2f);
		// On the activatable layer the door gets a look icon, so a tap on WorldIcon activates it.
		door.gameObject.layer = MyGameMgr.LAYER_ACTIVATABLE;
		KeyLock keyLock = place<KeyLock>(door.gameObject);
		keyLock.keyItemId = "I902_cellar_key";
		keyLock.consumeKey = true;
		door.gameObject.SetActive(true);
		Player.runFrames(2);

		tap("WorldIcon");
		// The waits between taps let each activation run its course before the next tap.
		Player.runFrames(40);
		Assert.False(door.isOpen);
		Assert.Equal("You need a lockpick or a key.", gameMessage());

		player.inventory.addItemInstance(ItemDefMgr.getItemDef("I902_cellar_key"));
		// The key turns in the lock and is used up; the next activation opens the door.
		tap("WorldIcon");
		// One tap only unlocks: the door is still shut until the next activation.
		Assert.False(keyLock.isLocked());
		Assert.Equal(0, player.inventory.getItemCount("I902_cellar_key"));
		Assert.False(door.isOpen);
		Player.runFrames(40);
		tap("WorldIcon");
		Player.runFrames(35);
		Assert.True(door.isOpen);
	}

	/// <summary>
	/// A locked chest in front of the player, tapped where its look icon shows: without a pick it
	/// asks for one, an Impossible lock refuses, and a pick opens an Average lock at the end of the
	/// Use action and is used up.
	/// </summary>
	[Fact]
	public void tappingALockedChestWithALockpickOpensIt()
	{
		startWorld();
		// The game GUI is shown so that the chest's label and the Use action can be seen and
		// checked.
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		GameObject go = placeActivatable("Old Chest", Vector3.one);
		place<LootChest>(go).lootId = "Chest";
		KeyLock keyLock = place<KeyLock>(go);
		go.SetActive(true);
		Player.runFrames(2);

		tap("WorldIcon");
		Assert.Equal("You need a lockpick.", gameMessage());
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("I714"));
		keyLock.lockLevel = KeyLock.LockLevel.Impossible;
		// An Impossible lock refuses even with a pick, and the pick stays in the inventory.
		tap("WorldIcon");
		play("frames 10");
		Assert.Equal("The door is sealed.", gameMessage());
		Assert.Equal(1, player.inventory.getItemCount("I714"));

		keyLock.lockLevel = KeyLock.LockLevel.Average;
		Assert.Contains("text \"Old Chest / (Locked)\"", screen());
		tap("WorldIcon");
		// Right after the tap the lock is still shut; it opens only when the Use action ends,
		// after the ten frames that follow.
		Assert.Equal("Locked (Average)", keyLock.getDesc());
		play("frames 10");
		Assert.False(keyLock.isLocked());
		Assert.Equal(0, player.inventory.getItemCount("I714"));
		// Once open, the label drops its "(Locked)" suffix.
		Assert.Contains("text \"Old Chest\"", screen());
	}

	[Fact]
	public void takeFromAChestMovesItsItemToTheInventoryStolenAndPutMovesOneBack()
	{
		startWorld();
		LootChest chest = place<LootChest>(placeActivatable("Old Chest", Vector3.one));
		chest.lootId = "Wolf";
		// Items taken from this chest are marked stolen.
		chest.itemsTakenAreStolen = true;
		chest.gameObject.SetActive(true);
		// a backpack with something in it, listed beside the chest's
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("I240"));
		Player.runFrames(2);
		// The count before the take, so the check holds whatever the inventory already held.
		int pelts = player.inventory.getItemCount("I901_wolf_pelt");

		tap("WorldIcon");
		tap("Wolf Pelt");
		tap("Take");
		Assert.Equal(pelts + 1, player.inventory.getItemCount("I901_wolf_pelt"));
		Assert.True(player.inventory.findItembyId("I901_wolf_pelt").isStolen);

		// The potion added earlier goes back through Put, and the chest's own Inventory component
		// receives it.
		tap("Simple Potion of Healing");
		tap("Put");
		Assert.Equal(0, player.inventory.getItemCount("I240"));
		Assert.Equal(1, chest.GetComponent<Inventory>().getItemCount("I240"));
	}

	[Fact]
	public void theGoldOfAChestTappedAfterAnItemShowsNoneOfTheItemsInfo()
	{
		startWorld();
		LootChest chest = place<LootChest>(placeActivatable("Old Chest", Vector3.one));
		chest.lootId = "Wolf";
		chest.gameObject.SetActive(true);
		Player.runFrames(2);
		// Gold is set after the chest has started, so it shows as a "5 gold pieces" entry next to
		// the pelt.
		chest.GetComponent<Inventory>().setGold(5);

		tap("WorldIcon");
		tap("Wolf Pelt");
		// The pelt's info shows its sell price; a later tap on the gold entry must clear it rather
		// than leave it on screen.
		Assert.Contains("Sell: 1 gold", screen());
		tap("5 gold pieces");
		Assert.DoesNotContain("Sell: 1 gold", screen());
	}

	[Fact]
	public void autoChestAndWorldItemGiveTheirLootOnce()
	{
		startWorld();
		LootChestAuto chest = place<LootChestAuto>(placeActivatable("Chest", Vector3.one));
		chest.lootId = "Wolf";
		chest.gameObject.SetActive(true);
		Player.runFrames(2);
		int pelts = player.inventory.getItemCount("I901_wolf_pelt");
		int berries = player.inventory.getItemCount("I18_red_berry");

		tap("WorldIcon");
		// 60 frames for the chest to open and hand over its loot on its own.
		Player.runFrames(60);
		Assert.Equal(pelts + 1, player.inventory.getItemCount("I901_wolf_pelt"));
		Assert.True(chest.isOpen);
		// Open, it is no longer offered to a tap.
		Assert.DoesNotContain("WorldIcon", screen());

		// The player moves 10 away so the berry, placed ahead of the new spot, is the one the look
		// icon points at instead of the open chest.
		walkTo(player.myTransform.position + new Vector3(10, 0, 0));
		LootWorld berry = place<LootWorld>(placeActivatable("berry", Vector3.one * 0.3f));
		berry.itemId = "I18_red_berry";
		berry.gameObject.SetActive(true);
		Player.runFrames(2);
		tap("WorldIcon");
		Assert.Equal(berries + 1, player.inventory.getItemCount("I18_red_berry"));
		Assert.False(berry.gameObject.activeSelf);
		// A second take on the used berry adds nothing, so its loot is given only once.
		berry.takeItem();
		Assert.Equal(berries + 1, player.inventory.getItemCount("I18_red_berry"));
	}

	/// <summary>
	/// A wolf as the npcs prefabs are made: its character controller, a state manager, the NPC (a
	/// monster, with the wolf model), then its controller.
	/// </summary>
	GameObject wolfPrefab()
	{
		GameObject prefab = Resources.newPrefab("npcs/T_wolf");
		prefab.layer = MyGameMgr.LAYER_ACTOR;
		addActorController(prefab);
		prefab.AddComponent<ActorStateMgr>();
		GameActorNpc npc = prefab.AddComponent<GameActorNpc>();
		prefab.AddComponent<ActorControllerDefault>();
		// The same id that countWolves and the spawner test look up.
		npc.npcId = "N2_wolf";
		npc.defaultModelId = "wolf";
		npc.primaryFaction = FactionMgr.FactionId.MONSTER;
		return prefab;
	}

	static int countWolves()
	{
		// Dead wolves are left out, so the count is of wolves that are still alive.
		return Array.FindAll(UnityEngine.Object.FindObjectsOfType<GameActorNpc>(), n => n.npcId == "N2_wolf" && !n.isDead).Length;
	}

	[Fact]
	public void spawnersMakeTheirNpcsUpToTheirLimit()
	{
		startWorld();
		Vector3 pos = player.myTransform.position + new Vector3(30, 0, 0);
		SpawnNpc spawner = place<SpawnNpc>(placeObject("WolfDen", pos));
		spawner.spawns = new GameObject[] { wolfPrefab() };
		spawner.gameObject.SetActive(true);
		// Three frames are enough for the den to spawn its wolf.
		Player.runFrames(3);

		GameActorNpc wolf = Array.Find(UnityEngine.Object.FindObjectsOfType<GameActorNpc>(), n => n.npcId == "N2_wolf");
		Assert.NotNull(wolf);
		Assert.Equal("Wolf", wolf.name);
		// Only x and z are compared; the wolf's height may differ from the den's.
		Assert.Equal(new Vector2(pos.x, pos.z), new Vector2(wolf.myTransform.position.x, wolf.myTransform.position.z));
		Assert.InRange(wolf.level, 1, 2);

		// An area keeps up to two alive, one more each game tick (2 s), at its spawn points.
		SpawnArea area = place<SpawnArea>(placeObject("WolfArea", pos + new Vector3(0, 0, 20)));
		area.spawns = spawner.spawns;
		area.maxActiveSpawns = 2;
		area.tSpawnPositions = new Transform[] { marker("p1", pos + new Vector3(-5, 0, 20)), marker("p2", pos + new Vector3(5, 0, 20)) };
		area.gameObject.SetActive(true);
		// About five game ticks at two seconds each. The expected 3 is the den's single wolf plus
		// the area's two, the area's limit.
		Player.runFrames(5 * 61);
		Assert.Equal(3, countWolves());
	}

	/// <summary>
	/// A spawner's wolf arms itself with its bite: a second tap attacks it (an unarmed NPC would be
	/// greeted), and it fights back until it dies.
	/// </summary>
	[Fact]
	public void spawnedWolfTappedTwiceIsAttackedUntilItDies()
	{
		startWorld();
		player.primaryFaction = FactionMgr.FactionId.PLAYER;
		// A sword in hand, the player's faction set, and the game GUI shown so that taps on the
		// wolf lead to an attack.
		player.equipItem(player.inventory.addItemInstance(ItemDefMgr.getItemDef("I1_short_sword")));
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
		SpawnNpc spawner = place<SpawnNpc>(placeObject("WolfDen", player.myTransform.position + player.myTransform.forward * 4));
		spawner.spawns = new GameObject[] { wolfPrefab() };
		spawner.gameObject.SetActive(true);
		Player.runFrames(3);
		// The actor the den spawned, the one the taps aim at.
		GameActor wolf = spawner.getSpawnedActor();

		tap(wolf);
		tap(wolf);
		// At most 20 rounds of 30 frames, each with a fresh tap to keep the attack going, so the
		// test ends even if the wolf never dies.
		for (int i = 0; i < 20 && !wolf.isDead; i++) {
			play("frames 30");
			tap(wolf);
		}
		Assert.True(wolf.isDead);
		// It bit back.
		Assert.True(player.currentHealth < player.getMaxHealth());
	}

	[Fact]
	public void walkingThroughADoorwaySavesAndLoadsItsScene()
	{
		startWorld();
		Vector3 pos = player.myTransform.position;
		ZoneConnection door = place<ZoneConnection>(box(placeObject("ShopDoor", pos + new Vector3(4, 0, 0)), new Vector3(2, 4, 2), true));
		door.targetSceneName = "taryn_shop";
		door.targetObjectName = "ShopEntrance";
		// The marker the player will be returned to on coming back, handed on as the world return
		// object.
		door.tSaveWorldPos = marker("ShopDoorReturn", pos + new Vector3(2, 0, 0));
		ZoneData loot = new ZoneData();
		loot.zoneTag = ZoneData.ZoneTag.LOOT1;
		loot.data = "Chest";
		// One zone data entry, LOOT1 with "Chest", which the next scene must be able to read.
		door.zoneData = new ZoneData[] { loot };
		door.gameObject.SetActive(true);
		Player.runFrames(2);

		// A doorway ignores the player for its first two seconds.
		walkTo(door.transform.position);
		Player.runFrames(30);
		// Walking out again without a scene change shows that the early entry was ignored.
		walkTo(pos);
		Assert.Equal(GameConfig.DEBUG_GAME_START_SCENE, Application.loadedLevelName);

		// By now well over two seconds have passed since the doorway started, so this entry
		// counts.
		Player.runFrames(40);
		walkTo(door.transform.position);
		Player.runFrames(60);
		Assert.Equal("taryn_shop", Application.loadedLevelName);
		// Going through the doorway writes the auto save before the shop scene loads.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, FileMgr.instance.getAutoSaveFilename())));
		// The doorway hands its zone data and the way back to the next scene.
		DataTable zone = GameDataMgr.dataMgr.getDataTable(MyGameMgr.GAME_MGR_TABLE, true);
		Assert.Equal("Chest", zone.getString("LOOT1"));
		Assert.Equal("ShopDoorReturn", zone.getString(ZoneData.PROP_WORLD_RETURN_OBJECT));
	}

	[Fact]
	public void levelTriggerLoadsItsLevelOnlyForThePlayer()
	{
		startWorld();
		LevelTrigger trigger = place<LevelTrigger>(box(placeObject("CaveMouth", player.myTransform.position + new Vector3(4, 0, 0)), new Vector3(2, 4, 2), true));
		trigger.levelToLoad = "T_cave";
		trigger.gameObject.SetActive(true);
		// A rock with a rigidbody is dropped into the trigger first; it must not load the level.
		GameObject rock = placeObject("rock", trigger.transform.position + Vector3.up * 10);
		rock.AddComponent<Rigidbody>();
		box(rock, Vector3.one, false).SetActive(true);
		Player.runFrames(2);
		rock.transform.position = trigger.transform.position;
		Player.runFrames(3);
		Assert.Equal(GameConfig.DEBUG_GAME_START_SCENE, Application.loadedLevelName);

		walkTo(trigger.transform.position);
		Assert.Equal("T_cave", Application.loadedLevelName);
	}

	[Fact]
	public void fallingOffTheWorldPutsThePlayerBackOnTheSafeSpot()
	{
		startWorld();
		Vector3 safe = player.myTransform.position + new Vector3(3, 0, 0);
		place<SafeSpot>(new GameObject("SafeSpot")).transform.position = safe;
		// Past the ground's edge by 50, so the player falls.
		walkTo(player.myTransform.position + new Vector3(SceneSetup.GROUND_SIZE + 50, 0, 0));
		Assert.True(player.myTransform.position.y < safe.y);
		// About six seconds of falling, after which the player must stand exactly on the safe
		// spot.
		Player.runFrames(6 * 30);
		Assert.Equal(safe, player.myTransform.position);
	}

	[Fact]
	public void leverMovesItsHandleAndRunsThePlatformUntilSwitchedOff()
	{
		startWorld();
		Vector3 pos = player.myTransform.position + new Vector3(0, 0, 10);
		MovingObject platform = place<MovingObject>(placeObject("Platform", pos));
		// The platform heads for "far" first and then "near", its own start.
		platform.t = new Transform[] { marker("far", pos + new Vector3(10, 0, 0)), marker("near", pos) };
		platform.gameObject.SetActive(true);

		GameObject go = placeActivatable("Lever", Vector3.one);
		Transform handle = marker("Handle", go.transform.position);
		MovingObjectSwitch lever = place<MovingObjectSwitch>(go);
		lever.tTarget = new Transform[] { handle };
		// The lever moves the handle marker to this spot over its animateTime of half a second.
		lever.tSwitchOn = new Transform[] { marker("HandleOn", go.transform.position + Vector3.up) };
		lever.animateTime = 0.5f;
		lever.movingObjects = new MovingObject[] { platform };
		// At moveSpeedOn 2 and about one second of running, the platform moves roughly 2, which
		// the range of 1.5 to 4 allows for.
		lever.moveSpeedOn = 2;
		GameObject light = new GameObject("LeverLight");
		// A light that the switch turns on while it is on.
		lever.objSwitchOn = new GameObject[] { light };
		go.SetActive(true);
		Player.runFrames(3);
		// Off at start: the platform stands and the light is out.
		Assert.Equal(pos, platform.transform.position);
		Assert.False(light.activeSelf);

		tap("WorldIcon");
		Player.runFrames(31);
		Assert.True(lever.state);
		Assert.Equal(go.transform.position + Vector3.up, handle.position);
		Assert.True(light.activeSelf);
		Player.runFrames(30);
		float moved = platform.transform.position.x - pos.x;
		Assert.InRange(moved, 1.5f, 4f);

		tap("WorldIcon");
		Player.runFrames(31);
		Assert.False(lever.state);
		Vector3 stopped = platform.transform.position;
		Player.runFrames(30);
		// Switched off, the platform stands where it stopped rather than going back.
		Assert.Equal(stopped, platform.transform.position);
	}

	[Fact]
	public void aFastPlatformReachesItsWaypointAndTurnsBack()
	{
		startWorld();
		Vector3 pos = player.myTransform.position + new Vector3(0, 0, 10);
		MovingObject platform = place<MovingObject>(placeObject("Platform", pos));
		platform.t = new Transform[] { marker("far", pos + new Vector3(2.1f, 0, 0)), marker("near", pos) };
		// 0.2 a frame, more than the 0.05 within which a waypoint counts as reached: the eleventh
		// step would pass the far waypoint by 0.1.
		platform.moveSpeed = 6;
		platform.gameObject.SetActive(true);
		Player.runFrames(20);
		// The platform counts the far waypoint as reached on the eleventh frame at 2.1 and turns,
		// so nine frames back at 0.2 leave it at 0.3, inside 0 to 1. Had it missed the waypoint it
		// would be well past 2.
		Assert.InRange(platform.transform.position.x - pos.x, 0f, 1f);
	}

	/// <summary>
	/// An ice barrier that needs a fire hit, and the bridge it uncovers.
	/// </summary>
	static WorldTarget placeIceBarrier(Vector3 pos, GameObject bridge)
	{
		GameObject go = box(placeObject("IceBarrier", pos), new Vector3(3, 3, 1), false);
		// The barrier gets a renderer with its own material alongside its collider.
		go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		WorldTarget target = place<WorldTarget>(go);
		// More hits than anyone lands: only melting destroys it.
		target.hitsToDestroy = 99;
		target.damageTypesRequired = new GameEventMgr.DamageType[] { GameEventMgr.DamageType.Fire };
		place<WorldTargetIceBarrier>(go);
		// The bridge is switched on when the barrier is destroyed.
		place<WorldTargetActivator>(go).objToActivate = bridge;
		go.SetActive(true);
		return target;
	}

	[Fact]
	public void fireMeltsTheIceBarrierAndUncoversTheBridge()
	{
		startWorld();
		Vector3 pos = player.myTransform.position + new Vector3(0, 0, 6);
		GameObject bridge = new GameObject("Bridge");
		bridge.SetActive(false);
		WorldTarget ice = placeIceBarrier(pos, bridge);
		Player.runFrames(2);

		// An ice hit is not the required damage type, so after 60 frames the barrier still stands.
		ice.onHit(pos, GameEventMgr.DamageType.Ice);
		Player.runFrames(60);
		Assert.True(ice.gameObject.activeSelf);

		ice.onHit(pos, GameEventMgr.DamageType.Fire);
		Player.runFrames(10);
		// The fire hit does not remove it at once: ten frames later it is still there, and it is
		// gone only after the full minute.
		Assert.True(ice.gameObject.activeSelf);
		Player.runFrames(50);
		Assert.False(ice.gameObject.activeSelf);
		Assert.True(bridge.activeSelf);
	}

	[Fact]
	public void climbingPutsThePlayerOnTheLadderAndDeepWaterMakesItSwim()
	{
		startWorld();
		Vector3 pos = player.myTransform.position;
		Climbable ladder = place<Climbable>(placeActivatable("Ladder", Vector3.one));
		// The climb start is 0.8 ahead and 0.5 up, turned 180 degrees, and the player must end up
		// at exactly that spot and rotation.
		ladder.tStart = marker("LadderStart", pos + new Vector3(0, 0.5f, 0.8f));
		ladder.tStart.rotation = Quaternion.Euler(0, 180, 0);
		ladder.gameObject.SetActive(true);
		Player.runFrames(2);
		tap("WorldIcon");
		Player.runFrames(3);
		Assert.True(player.isClimbing);
		Assert.Equal(ladder.tStart.rotation, player.myTransform.rotation);
		Assert.Equal(0f, Vector3.Distance(ladder.tStart.position, player.myTransform.position), 0);
		// The climb is ended by hand and gravity restored so the walk to the pool starts from
		// normal movement.
		player.isClimbing = false;
		player.gravity = GameActor.DEFAULT_GRAVITY;

		// A pool 3 deep over the ground, with a bank that rises to half a unit under its surface.
		Vector3 pool = pos + new Vector3(20, 0, 0);
		// The bank spans x from 3 to 5 of the pool and rises from the ground to 2.5, its centre at
		// 1.25.
		GameObject bank = box(placeObject("PoolBank", pool + new Vector3(4, 1.25f, 0)), new Vector3(2, 2.5f, 10), false);
		bank.layer = MyGameMgr.LAYER_WORLD;
		bank.SetActive(true);
		// Water box 4 high around y 1, so it spans from -1 to 3 and its surface is 3 above the
		// ground.
		GameObject water = box(placeObject("Pool", pool + Vector3.up), new Vector3(10, 4, 10), true);
		water.layer = MyGameMgr.LAYER_WATER;
		EnvironmentEffectWater effect = place<EnvironmentEffectWater>(water);
		effect.prefabWaterRing = Resources.newPrefab("T_waterRing");
		// The ring prefab gets a particle emitter for the water effect to use.
		effect.prefabWaterRing.AddComponent<ParticleEmitter>();
		water.SetActive(true);
		Player.runFrames(2);

		walkTo(pool);
		Player.runFrames(10);
		Assert.True(player.isSwimming);
		// Standing on the bank's top at 2.5, the player is out of the swim.
		walkTo(pool + new Vector3(4, 2.5f, 0));
		Player.runFrames(10);
		Assert.False(player.isSwimming);
	}

	[Fact]
	public void aTapOnALedgeAheadClimbsItAndThePlayerWalksOnFromItsTop()
	{
		startWorld();
		// A wall 2.5 high just ahead of the player, facing its way, whose top is the ledge.
		GameObject wall = box(placeObject("Ledge", player.myTransform.position + player.myTransform.forward * 1.6f + Vector3.up * 1.25f), Vector3.one, false);
		wall.transform.rotation = player.myTransform.rotation;
		// A unit box scaled to 4 by 2.5 by 2 and centred 1.25 up, so its top is at 2.5.
		wall.transform.localScale = new Vector3(4, 2.5f, 2);
		wall.layer = MyGameMgr.LAYER_CLIMBABLE;
		wall.AddComponent<MeshRenderer>();
		place<ClimbableLedge>(wall);
		wall.SetActive(true);
		Player.runFrames(2);

		// The tap names the wall itself rather than the look icon.
		tap("Ledge");
		play("frames 120");
		float top = wall.GetComponent<Collider>().bounds.max.y;
		Assert.False(player.isClimbing);
		Assert.Equal(GameActor.DEFAULT_GRAVITY, player.gravity);
		// After the climb the player stands on the collider's top, to three decimals, with
		// climbing over and normal gravity back.
		Assert.Equal(top, player.myTransform.position.y, 3);
		Vector3 onLedge = player.myTransform.position;
		play("key W", "key W", "key W");
		Assert.True(Vector3.Distance(onLedge, player.myTransform.position) > 0.3f);
		// Three steps forward keep the player on the ledge top rather than dropping off.
		Assert.Equal(top, player.myTransform.position.y, 3);
	}

	[Fact]
	public void conditionalObjectAppearsOnceTheConditionHolds()
	{
		startWorld();
		GameObject bridge = new GameObject("SecretBridge");
		ConditionalObject cond = place<ConditionalObject>(placeObject("BridgeCondition", Vector3.zero));
		cond.objTarget = bridge;
		cond.activeConditions = new ConditionDef[] { new ConditionDef(ConditionDef.ConditionType.HAS_ITEM_WITH_ID, "I902_cellar_key", null, 0) };
		cond.gameObject.SetActive(true);
		Player.runFrames(2);
		Assert.False(bridge.activeSelf);

		player.inventory.addItemInstance(ItemDefMgr.getItemDef("I902_cellar_key"));
		// 65 frames for the condition to be checked again after the key is added.
		Player.runFrames(65);
		Assert.True(bridge.activeSelf);
	}

	[Fact]
	public void jailTakesThePlayersItemsAndLocksTheCellUntilReleased()
	{
		startWorld();
		LootChest chest = place<LootChest>(placeObject("JailChest", player.myTransform.position + new Vector3(5, 0, 0)));
		chest.gameObject.SetActive(true);
		KeyLock cell = place<KeyLock>(placeObject("CellDoor", player.myTransform.position + new Vector3(3, 0, 0)));
		// The cell starts unlocked, so the Impossible level afterwards comes from the jail.
		cell.lockLevel = KeyLock.LockLevel.Unlocked;
		cell.gameObject.SetActive(true);
		Jail jail = place<Jail>(new GameObject("Jail"));
		jail.chest = chest;
		jail.cellLock = cell;
		Player.runFrames(2);
		// One stolen ring and one ordinary berry.
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("I13_silver_ring")).isStolen = true;
		player.inventory.addItemInstance(ItemDefMgr.getItemDef("I18_red_berry"));

		jail.onSendToJail();
		Assert.Equal(KeyLock.LockLevel.Impossible, cell.lockLevel);
		Assert.Equal(0, player.inventory.getAllItems().Count);
		// The stolen ring is gone; the rest waits in the jail chest until a cut scene's event hands it back.
		EvtTransferChestContents.create(chest, false).onActivate(null);
		Assert.Equal(1, player.inventory.getItemCount("I18_red_berry"));
		Assert.Equal(0, player.inventory.getItemCount("I13_silver_ring"));

		// A dialog option's action sets the player free.
		new ActionDef(ActionDef.RELEASE_JAIL, "", "").processAction(null);
		Assert.False(cell.isLocked());
	}

	[Fact]
	public void aMountNeedsItsDeedThenCarriesThePlayer()
	{
		startWorld();
		GameObject go = placeActivatable("Horse", Vector3.one);
		GameModelRidable horse = place<GameModelRidable>(go);
		horse.mountBack = marker("Saddle", go.transform.position + Vector3.up);
		horse.mountBack.parent = go.transform;
		Vehicle vehicle = place<Vehicle>(go);
		// The cellar key stands in as the mount's unlock item; a ride uses it up.
		vehicle.itemUnlock = "I902_cellar_key";
		go.SetActive(true);
		Player.runFrames(2);

		tap("WorldIcon");
		Player.runFrames(30);
		Assert.False(player.isRiding);
		Assert.Equal("You need to purchase a deed.", gameMessage());

		player.inventory.addItemInstance(ItemDefMgr.getItemDef("I902_cellar_key"));
		tap("WorldIcon");
		Player.runFrames(30);
		Assert.True(player.isRiding);
		Assert.Equal(0, player.inventory.getItemCount("I902_cellar_key"));
		// Once mounted, the horse records the player as its rider.
		Assert.Same(player, horse.actor);
	}

	/// <summary>
	/// A music clip longer than any test runs.
	/// </summary>
	static AudioClip longClip()
	{
		AudioClip clip = new AudioClip();
		// 300 seconds, well beyond the longest wait of twelve seconds, so no track ends during a
		// test.
		clip.length = 300;
		return clip;
	}

	[Fact]
	public void sceneMusicPlaysAndCombatMusicComesAndGoes()
	{
		startWorld();
		AudioClip town = longClip();
		AudioClip fight = MusicMgr.instance.clipCombatMusic = longClip();
		place<MusicConfig>(new GameObject("Music")).musicClip = town;
		// 65 frames for the music manager to pick up the scene's clip.
		Player.runFrames(65);
		AudioSource music = MusicMgr.instance.GetComponent<AudioSource>();
		Assert.Same(town, music.clip);
		Assert.True(music.isPlaying);

		// A swing puts the player in combat for 7 s; the next tick starts the fight music.
		player.recordAttackTime();
		// 130 frames give the tick time to come round and switch the track.
		Player.runFrames(130);
		Assert.Same(fight, music.clip);
		// Eight seconds after the combat time ends, the scene's clip is back.
		Player.runFrames(8 * 30);
		Assert.Same(town, music.clip);
	}

	[Fact]
	public void aFightStartingWhileTheSceneMusicFadesInEndsBackOnItAtItsVolume()
	{
		startWorld();
		AudioClip town = longClip();
		MusicMgr.instance.clipCombatMusic = longClip();
		AudioSource music = MusicMgr.instance.GetComponent<AudioSource>();
		// The volume before any music starts, which the scene's clip must have once the fight is
		// over.
		float volume = music.volume;
		// The fight starts on the next tick, while the scene's music is still fading in.
		place<MusicConfig>(new GameObject("Music")).musicClip = town;
		player.recordAttackTime();
		Player.runFrames(12 * 30);
		Assert.Same(town, music.clip);
		Assert.Equal(volume, music.volume);
	}

	[Fact]
	public void footstepsPlayTheirClipsInTurn()
	{
		startWorld();
		AudioClip left = new AudioClip(), right = new AudioClip();
		Footstep steps = place<Footstep>(new GameObject("Walker"));
		steps.clipsFootstep = new AudioClip[] { left, right };
		Player.runFrames(1);
		// The audio source sits on a child, so it is looked up one frame after the component
		// starts.
		AudioSource source = steps.GetComponentInChildren<AudioSource>();
		// Left, right, left shows that the clips alternate and wrap round to the first.
		foreach (AudioClip expected in new AudioClip[] { left, right, left }) {
			// The walk animation's event.
			steps.SendMessage("onFootstep");
			Assert.Same(expected, source.clip);
			Assert.True(source.isPlaying);
		}
	}

	[Fact]
	public void aWalkingPlayersFootstepPlaysTheClipOfTheGroundsKind()
	{
		startWorld();
		// Two steps forward get the player walking before the footstep event is sent.
		play("key W", "key W");
		// The walk animation's event.
		player.gameModel.SendMessage("onFootstep");
		AudioSource steps = player.gameModel.transform.Find("Footsteps").GetComponent<AudioSource>();
		// On the plain ground the grass clip plays.
		Assert.Same(MyGameMgr.getInstance().clipRunGrass[0], steps.clip);
		Assert.True(steps.isPlaying);

		// A wooden floor under the player, a little above the ground.
		GameObject floor = box(placeObject("Floor", player.myTransform.position - Vector3.up * 0.15f), new Vector3(4, 0.5f, 4), false);
		floor.layer = MyGameMgr.LAYER_WORLD;
		floor.tag = MyGameMgr.TAG_FOOTSTEPS_WOOD;
		floor.SetActive(true);
		play("key W");
		player.gameModel.SendMessage("onFootstep");
		Assert.Same(MyGameMgr.getInstance().clipRunWood[0], steps.clip);
		// Switching the surface must log no errors.
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void enteringAMapRegionTracksThePlayersPlaceOnTheLocalMap()
	{
		startWorld();
		Vector3 pos = player.myTransform.position;
		// A 40 by 40 region centred 10 ahead on x, so it spans x from -10 to 30 and z from -20 to
		// 20 around the start.
		GameObject go = box(placeObject("TownRegion", pos + new Vector3(10, 0, 0)), new Vector3(40, 10, 40), true);
		MapLocalRegion region = place<MapLocalRegion>(go);
		region.groupId = "aralon";
		go.SetActive(true);
		Player.runFrames(2);

		walkTo(pos + new Vector3(20, 0, 0));
		Player.runFrames(35);
		Assert.Equal(Application.loadedLevelName, PlayerDataMgr.instance.mapScene);
		// Standing 20 ahead, the player is 30 in from the region's edge on x, and 30 over 40 gives
		// 0.75. On z it is 20 in, so 20 over 40 gives 0.5, which the map stores as y.
		Assert.Equal(0.75f, PlayerDataMgr.instance.mapPos.x, 2);
		Assert.Equal(0.5f, PlayerDataMgr.instance.mapPos.y, 2);
	}

	[Fact]
	public void screenshotToolLeavesThePlayer()
	{
		GameObject cam = new GameObject("Main Camera");
		// A camera tagged MainCamera, with no world loaded, to carry the tool.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		ScreenshotTool tool = cam.AddComponent<ScreenshotTool>();
		Player.runFrames(2);
		// An editor tool: outside the editor it removes itself, and F1 takes nothing.
		Assert.True(tool == null);
		play("key F1");
		Assert.False(Directory.Exists(Application.dataPath + "/../screenshots"));
	}

	[Fact]
	public void aSceneOpenedOnItsOwnRecordsItsStartAndGoesToStartGame()
	{
		// Every public static field of GameConfig is saved here and restored at the end, because
		// the scene writes its start scene and position into them.
		FieldInfo[] config = typeof(GameConfig).GetFields(BindingFlags.Static | BindingFlags.Public);
		object[] kept = Array.ConvertAll(config, f => f.GetValue(null));
		try {
			// The builder makes the DebugGame marker only for the T_dungeon scene, with a start
			// level of 4.
			Player.sceneBuilder = name => {
				if (name == "T_dungeon") {
					GameObject marker = placeObject("DebugGame", new Vector3(5, 0, 7));
					place<DebugGame>(marker).startLevel = 4;
					marker.SetActive(true);
				}
			};
			Application.LoadLevel("T_dungeon");
			Player.runFrames(50);
			Assert.Equal("T_dungeon", GameConfig.DEBUG_GAME_START_SCENE);
			Assert.Equal(new Vector3(5, 0, 7), GameConfig.DEBUG_GAME_START_POS);
			Assert.Equal("T_dungeon", Application.loadedLevelName);
			// After recording its start, the scene goes on to StartGame by itself.
			Player.runFrames(60);
			Assert.Equal("StartGame", Application.loadedLevelName);
		} finally {
			for (int i = 0; i < config.Length; i++) {
				// Readonly and const fields cannot be set by reflection, so only the other fields
				// are restored.
				if (!config[i].IsInitOnly && !config[i].IsLiteral) {
					config[i].SetValue(null, kept[i]);
				}
			}
		}
	}
}
