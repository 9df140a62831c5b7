/*
 * Acts as the game's central manager, a subclass of GameMgr. It holds the shared static settings:
 * layer numbers, the physics masks built from them, PlayerPrefs option keys, GUI tags and the
 * tick-based game clock. Awake builds the masks and finds required scene objects, Start applies
 * stored options, and each scene load captures fog defaults and, in PLAY, restores effect data.
 * The overridden GameMgr hooks (onFrame, onGameTick, onGameSave, onGameLoad, onSceneChange,
 * onPause, onUnpause) forward to gameEffectMgr and manage message, camera and NPC visibility
 * state. The static gameTick drives every time-of-day query, and globalState decides when
 * autosaves and per-level restores happen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MyGameMgr : GameMgr {

	// Player Interface
	public static LightingQuality lightingQuality;
	public static DetailLevel detailLevel;

	/// <summary>
	/// Holds one of ATTACK_STYLE_BUTTON (0) or ATTACK_STYLE_SWIPE (1), which also index
	/// ATTACK_STYLE_DESC.
	/// </summary>
	public static int ATTACK_STYLE;

	// collision layer masks
	public static int layerMaskActivatable;
	/// <summary>
	/// Every mask below stays 0 until Awake runs, so any raycast made with them before then hits
	/// nothing.
	/// </summary>
	public static int layerMaskWorldWithDefault;
	public static int layerMaskWorldWithDefaultAndPlayerModel;
	public static int layerMaskWorld;
	public static int layerMaskWorldOnly;
	public static int layerMaskWorldAndWater;
	public static int layerMaskWorldAndActivatable;
	public static int layerMaskWorldAndActivatableWithDefault;
	public static int layerMaskWorldAndActivatableWithWater;
	public static int layerMaskWorldPhysics;
	public static int layerMaskActor;
	public static int layerMaskActorAndWorld;
	public static int layerMaskWorldAndDefaultAndWater;
	public static int layerMaskClimbable;
	public static int layerMaskSingleTap;
	public static int layerMaskCancelAutoMove;
	public static int layerMaskWater;

	public static int layerMaskWaterAndWorld;

	// String Ids
	public static string 
	GAME_MGR_TABLE = "GameMgrDataTable";

	protected static string 
	PROP_TICK_COUNT = "TickCount";				
	
	protected static string 
	PROP_ID_PREFIX = "IDPrefix"; // for world

	public static string OPTION_SENSITIVITY = "Sensitivity";
	public static string OPTION_MUSIC_VOLUME = "MusicVolume";
	public static string OPTION_INVERT_Y = "InvertY";
	public static string OPTION_VIRTUAL_BUTTONS = "VirtualButtons";
	public static string OPTION_ACTION_WHEEL_FIXED = "ActionWheelFixed";
	public static string OPTION_LIGHTING_QUALITY = "LightingQuality";
	public static string OPTION_DETAIL_LEVEL = "DetailLevel";
	public static string OPTION_LANGUAGE = "Language";

	public static bool optionVirtualButtons = false;
	public static bool optionActionWheelFixed = false;
	public static bool optionInvertY = false;

	public static int ATTACK_STYLE_BUTTON = 0;
	public static int ATTACK_STYLE_SWIPE = 1;

	/// <summary>
	/// Indexed by the attack style value, so entry 0 matches ATTACK_STYLE_BUTTON and entry 1
	/// matches ATTACK_STYLE_SWIPE; the order must stay in step with those constants.
	/// </summary>
	public static string[] ATTACK_STYLE_DESC = { "Virtual Button", "Tap To Attack" };

	public static string 
	LOG_GAME = "Game",
	LOG_DATA = "Data",
	LOG_COMBAT = "Combat",
	LOG_SYSTEM = "System";
	
	public static string 
	PROP_KARMA = "Karma";
	//==================
	// GLOBAL STATE
	public enum GlobalState {
		MAIN_MENU,
		LOADING,
		PLAY,
	};
	
	/// <summary>
	/// LOADING is set just before every scene load this class starts. PLAY is checked by
	/// OnLevelWasLoaded, the autosave hooks and nothing else here, so another class must set PLAY
	/// for those paths to run.
	/// </summary>
	public static GlobalState globalState = GlobalState.MAIN_MENU;
	
	//==================

	// simpleGUI element tags
	public static string
	TAG_GUI_GAME = "GuiGame",
	TAG_GUI_UNTAGGED = "Untagged",
	TAG_GUI_MAIN_MENU = "GuiMainMenu",
	TAG_GUI_GAME_OVER = "GuiGameOver",
	TAG_GUI_DIALOG_NPC = "GuiDialogNpc",
	TAG_GUI_DIALOG_OPTIONS = "GuiDialogOptions",
	TAG_GUI_TRADE = "GuiTrade",
	TAG_GUI_LOOT = "GuiLoot",
	TAG_GUI_TRAINING = "GuiTraining",
	TAG_GUI_LOCKPICK = "GuiLockpick",
	
	TAG_WAKE_ON_FORCE = "WakeOnForce",
	TAG_GUI_TRADE_SPECIAL = "GuiTradeSpecial",
	TAG_GUI_REWARD = "GuiReward";

	// tags for sounds
	public static string 
	TAG_FOOTSTEPS_STONE = "FootstepsStone",
	TAG_FOOTSTEPS_WOOD = "FootstepsWood",
	TAG_FOOTSTEPS_SAND = "FootstepsSand",
	TAG_PET = "Pet";
	
	public static float DIFFICULTY = 0.8f;
	public static float DEFAULT_NPC_RANGE = 60;

	/// <summary>
	/// updateNearbyNpcs compares each NPC's distance to the player against this value, so raising
	/// it keeps more NPC models on the visible layer.
	/// </summary>
	public static float maxNpcRange = DEFAULT_NPC_RANGE;

	// layer constants

	public static int LAYER_DEFAULT				= 0;
	/// <summary>
	/// Each layer number is a bit index into a 32-bit mask: Awake shifts 1 left by it, so
	/// LAYER_WORLD 14 adds 16384 and LAYER_WORLD_OBJECT 15 adds 32768.
	/// </summary>
	public static int LAYER_WATER               = 4;
	public static int LAYER_ACTOR				= 8;
	public static int LAYER_ACTOR_PHYSICS		= 9;
	public static int LAYER_DEAD				= 11;
	public static int LAYER_PLAYER_MODEL		= 12;
	public static int LAYER_NPC_MODEL			= 13;
	public static int LAYER_WORLD				= 14;
	public static int LAYER_WORLD_OBJECT		= 15;
	public static int LAYER_WORLD_DETAIL_OBJECT = 16;
	public static int LAYER_WORLD_PHYSICS		= 17;
	public static int LAYER_HIDDEN				= 19;
	public static int LAYER_CLIMBABLE			= 20;
	public static int LAYER_ACTIVATABLE			= 21;
	public static int LAYER_PROJECTILE			= 22;
	public static int LAYER_SIMPLE_SHADOW = 23;
	public static int LAYER_GUI0				= 24;
	public static int LAYER_WORLD_OVERLAY		= 28;
	public static int LAYER_GUI_TEXTURE = 29;
	public static int LAYER_POST_GUI = 30;
	// Shader values
	public static int SHADER_LOD_HIGH = 500;
	public static int SHADER_LOD_LOW = 100;


	public enum LightingQuality {
		Very_Low,
		Low,
		Medium,
		High,
		Very_High,
	}
	
	public enum DetailLevel {
		Very_Low,
		Low,
		Medium,
		High,
		Very_High,
	}
	
	public bool defaultIsFog { get; set; }
	public Color defaultFogColor { get; set; }
	public float defaultFogStart { get; set; }
	public float defaultFogFar { get; set; }
	public FogMode defaultFogMode { get; set; }
	public float defaultFar { get; set; }
	
	protected CameraMgr.Mode savedCamMode = CameraMgr.Mode.Third;
	/// <summary>
	/// Cached by getInstance on first use and never cleared here, so a destroyed manager stays
	/// cached until Unity reports the reference as null.
	/// </summary>
	private static MyGameMgr myInstance;
	public static IconConfigMgr gameIconMgr;
	
	/// <summary>
	/// The master clock: onGameTick adds one, onGameLoad restores it, and every hour, day and
	/// percent calculation below is derived from it.
	/// </summary>
	public static int gameTick = 0;
	public InputHandler.InputMode editorInputMode; // for running game in editor

	/// <summary>
	/// Created lazily by addGarbage as a child of this manager and released as a whole by
	/// disposeGarbage.
	/// </summary>
	protected GameObject garbageRoot;
	
	
	/// <summary>
	/// Searches the scene once and reuses the result. It returns null when no MyGameMgr exists, and
	/// the search runs again on the next call.
	/// </summary>
	public static MyGameMgr getInstance() {
		if (myInstance == null) {
			myInstance = (MyGameMgr)FindObjectOfType(typeof(MyGameMgr));;
		}
		return myInstance;
	}

	// dangerous, this moves gameobjects to DontDestroyOnLoad, which means that
	// we need to destroy them manually or they will never go away
	public void addGarbage(GameObject obj) {
		// The root is created on first use. Every parked object is deactivated and reparented
		// under it, so destroying the root later removes them all together.
		if (garbageRoot == null) {
			garbageRoot = new GameObject("_Garbage");
			garbageRoot.transform.parent = transform;
		}
		
		if (obj != null && obj.transform != null) {
			obj.SetActive(false);
			obj.transform.parent = garbageRoot.transform;
		}
		
		DontDestroyOnLoad(garbageRoot);
	}
	
	/// <summary>
	/// Destroying the root takes every parked child with it. Resetting the field lets the next
	/// addGarbage call build a fresh root.
	/// </summary>
	public void disposeGarbage() {
		if (garbageRoot != null) {
			Destroy(garbageRoot);
			garbageRoot = null;
		}
	}
		
	/// <summary>
	/// Always records Third rather than the camera's current mode, so popCameraMode restores either
	/// Ride or Third.
	/// </summary>
	public void pushCameraMode() {
		savedCamMode = CameraMgr.Mode.Third;
	}

	/// <summary>
	/// The riding check is made at restore time, so a player who mounted or dismounted while paused
	/// gets the matching mode.
	/// </summary>
	public void popCameraMode() {
		if (PlayerInterface.instance.currentActor.isRiding) {
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Ride;
		} else {
			CameraMgr.instance.cameraModeId = savedCamMode;
		}
		
	}

	//------------------------------------
	public AudioListener audioListener;
	public SimpleGUIElement elemGameMessage;
	public WorldIcon worldIcon;
	public WorldText worldText;
	public KGFMapSystem mapSystem;
	public ProgressBarGuiTexture progress;
	public GuiProgressBar guiProgressBar;
	public Shader shaderHidden;
	public Shader shaderTransparent;
	public Shader shaderStealth;
	public Shader shaderLeaves;
	public MobileBloomOptimized bloomEffect;
	public Texture2D iconTexEmpty;
	public Texture2D iconTexCoins;
	public Texture2D iconTexXP;
	public Texture2D iconTexQuest;
	public Texture2D iconCraft;
	public Material shadowBlobMaterial;
	public AudioClip clipBlock;
	public AudioClip clipParry;
	public AudioClip clipSheatheMelee;
	public AudioClip clipUnsheatheMelee;
	public AudioClip clipTake;
	public AudioClip clipCoins;
	public AudioClip clipSelect;
	public AudioClip clipDoorway;
	public AudioClip clipLockpick;
	public AudioClip[] clipRunGrass;
	public AudioClip[] clipRunSand;
	public AudioClip[] clipRunRock;
	public AudioClip[] clipRunWood;
	public AudioClip[] clipRunWater;
	public Material matEnhancement;
	public Material matFrozen;
	public Material matOutline;
	public Texture2D iconTexNpc;
	public Texture2D iconTexZone;
	
	public GameEffectMgr gameEffectMgr;
	public SimpleText txtGameMessage;

	public Light[] specialLights;

	
	//------------------------------
	public static bool isWaiting = false;
	
	

	/// <summary>
	/// The order matters. Masks are computed before initAwake and before any other script can use
	/// them, and the lookups at the end need objects named GameIconMgr and BackgroundFade in the
	/// scene, plus a camera tagged main.
	/// </summary>
	private void Awake() {
		print("MyGameMgr Awake()");
		
		detectDeviceGen();
		SimpleGUI.setGuiInitCallback(new onGuiInitialized(onGuiInitialized));
		
		//-------------------------------------
		// apply layer masks
		Screen.sleepTimeout = -1; // dont allow sleep

		initSocial();
		
		// Masks combine layers with OR. For example, layerMaskWorld ends up as 16384 | 32768 =
		// 49152, the World and WorldObject layers.
		layerMaskActivatable = 1 << LAYER_ACTIVATABLE;

		layerMaskWorldWithDefault = 1 << LAYER_DEFAULT;
		layerMaskWorldWithDefault |= 1 << LAYER_WORLD;
		layerMaskWorldWithDefault |= 1 << LAYER_WORLD_OBJECT;
		
		layerMaskWorldWithDefaultAndPlayerModel = layerMaskWorldWithDefault;
		layerMaskWorldWithDefaultAndPlayerModel |= 1 << LAYER_PLAYER_MODEL;
		
		layerMaskWorldOnly = 1 << LAYER_WORLD;
		
		layerMaskWorld = 1 << LAYER_WORLD;
		layerMaskWorld |= 1 << LAYER_WORLD_OBJECT;
		
		layerMaskWorldAndWater = layerMaskWorld;
		layerMaskWorldAndWater |= 1 << LAYER_WATER;
		
		layerMaskWorldAndActivatable = layerMaskWorld;
		layerMaskWorldAndActivatable |= 1 << LAYER_ACTIVATABLE;
		
		layerMaskWorldAndActivatableWithDefault = layerMaskWorldAndActivatable;
		// Bit 0 is LAYER_DEFAULT, so this mask is world, world objects, activatables and the
		// default layer.
		layerMaskWorldAndActivatableWithDefault |= 1 << 0;
		
		layerMaskWorldAndActivatableWithWater = layerMaskWorldAndActivatable;
		layerMaskWorldAndActivatableWithWater |= 1 << LAYER_WATER;
		
		layerMaskActorAndWorld = layerMaskWorldWithDefault;
		layerMaskActorAndWorld |= 1 << LAYER_ACTOR;
		
		layerMaskWorldAndDefaultAndWater = 1 << LAYER_DEFAULT;
		layerMaskWorldAndDefaultAndWater |= 1 << LAYER_WORLD;
		layerMaskWorldAndDefaultAndWater |= 1 << LAYER_WORLD_OBJECT;
		layerMaskWorldAndDefaultAndWater |= 1 << LAYER_WATER;
		
		layerMaskActor = 1 << LAYER_ACTOR;
		
		layerMaskWorldPhysics = 1 << LAYER_WORLD_PHYSICS;

		// Same layers as layerMaskSingleTap below: default, world, world object, actor and
		// activatable.
		layerMaskCancelAutoMove = 1 << LAYER_DEFAULT;
		layerMaskCancelAutoMove |= 1 << LAYER_WORLD;
		layerMaskCancelAutoMove |= 1 << LAYER_WORLD_OBJECT;
		layerMaskCancelAutoMove |= 1 << LAYER_ACTOR;
		layerMaskCancelAutoMove |= 1 << LAYER_ACTIVATABLE;
		
		// water related
		layerMaskWater = 1 << LAYER_WATER;
		layerMaskWaterAndWorld = 1 << LAYER_WATER;
		layerMaskWaterAndWorld |= 1 << LAYER_WORLD;
		
		layerMaskClimbable = 1 << LAYER_CLIMBABLE;
		
		layerMaskSingleTap = 1 << LAYER_WORLD;
		layerMaskSingleTap |= 1 << LAYER_WORLD_OBJECT;
		layerMaskSingleTap |= 1 << LAYER_DEFAULT;
		layerMaskSingleTap |= 1 << LAYER_ACTOR;
		layerMaskSingleTap |= 1 << LAYER_ACTIVATABLE;
		
		//------------
		initAwake();
		//------------
		
		objMainCam = Camera.main.gameObject;
		
		// The icon manager goes into a static field, so every class can reach it through
		// MyGameMgr.gameIconMgr without an instance.
		GameObject objGameIconMgr = GameObject.Find("GameIconMgr");
		gameIconMgr = objGameIconMgr.GetComponent<IconConfigMgr>();
		
		GameObject objFader = GameObject.Find("BackgroundFade");
		fader = objFader.GetComponent<GuiFader>();
		
		// The loading bar starts hidden; doLoad shows it only for the length of an async load.
		GameUtil.setActiveState(progress.gameObject, false);
	}
	
	/// <summary>
	/// Runs after every Awake, so applyOptions can find the SwipeLook object that another script
	/// may set up.
	/// </summary>
	private void Start() {
		applyOptions();
	}
	
	/// <summary>
	/// At Very_Low the scene's fog is turned off before the defaults are captured, so the captured
	/// default is also fog off.
	/// </summary>
	private void OnLevelWasLoaded(int index) {
		if (lightingQuality == MyGameMgr.LightingQuality.Very_Low) {
			RenderSettings.fog = false;
		}
		
		// Every point light in the newly loaded scene loses its shadows and has its render mode
		// set to Auto, whatever the quality setting.
		Light[] lights = FindObjectsOfType(typeof(Light)) as Light[];
		for (int i = 0; i < lights.Length; i++) {
			if (lights[i].type == LightType.Point) {
				lights[i].shadows = LightShadows.None;
				lights[i].renderMode = LightRenderMode.Auto;
			}
		}
		
		// get default fog type
		defaultIsFog = RenderSettings.fog;
		// These captured values are what applyDefaultFog restores, so leaving a custom fog always
		// returns to the scene's own settings as they stood after the Very_Low check.
		defaultFogMode = RenderSettings.fogMode;
		defaultFogColor = RenderSettings.fogColor;
		defaultFogStart = RenderSettings.fogStartDistance;
		defaultFogFar =  RenderSettings.fogEndDistance;
		defaultFar = CameraMgr.instance.camMain.farClipPlane;
		isCustomFog = false;
		
		// Effect data and lighting are only restored during play. Loading the main menu skips
		// this, and the table is created if it does not exist yet.
		if (globalState == MyGameMgr.GlobalState.PLAY) {
			DataTable table = GameDataMgr.dataMgr.getDataTable(GAME_MGR_TABLE, true);
			gameEffectMgr.restoreData(table);
			
			updateLightingQuality();

			WorldLightMgr.instance.updateLighting();
		}
		
		worldText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Undoes applyCustomFog from the values captured in OnLevelWasLoaded. Called before any level
	/// has loaded, it applies default field values.
	/// </summary>
	public void applyDefaultFog() {
		RenderSettings.fog = defaultIsFog;
		RenderSettings.fogMode = defaultFogMode;
		RenderSettings.fogColor = defaultFogColor;
		RenderSettings.fogStartDistance = defaultFogStart;
		RenderSettings.fogEndDistance = defaultFogFar;
		CameraMgr.instance.camMain.farClipPlane = defaultFar;
		CameraMgr.instance.camMain.backgroundColor = Color.black;
		isCustomFog = false;
	}

	/// <summary>
	/// The far clip plane is set equal to the fog end distance, and the camera background takes the
	/// fog colour. For example, near 10 and far 80 draw nothing past 80 units.
	/// </summary>
	public void applyCustomFog(Color c, float near, float far) {
		RenderSettings.fog = true;
		RenderSettings.fogMode = FogMode.Linear;
		RenderSettings.fogColor = c;
		RenderSettings.fogStartDistance = near;
		RenderSettings.fogEndDistance = far;
		
		CameraMgr.instance.camMain.farClipPlane = far;
		CameraMgr.instance.camMain.backgroundColor = c;
		isCustomFog = true;
	}

	public bool isCustomFog { get; set; }

	/// <summary>
	/// The main camera is destroyed together with the manager, because onPause may have left it
	/// inactive and it would otherwise outlive this object.
	/// </summary>
	private void OnDestroy() {
		if (objMainCam != null) {
			Destroy(objMainCam);	
		}
	}
	
	
	// another layer for android, called when we hit the back key
	private void OnApplicationQuit() {
		// No autosave happens while a cut scene runs. On quit, saving only happens in the editor;
		// devices save in OnApplicationPause instead.
		if (CutScene.cutSceneIsRunning) {
			return;
		}
		
		if (Application.isEditor && globalState == GlobalState.PLAY) {
			GameState.saveGame(FileMgr.instance.getAutoSaveFilename());
		}
	}
	
	private void OnApplicationPause(bool pauseState) {
		if (CutScene.cutSceneIsRunning) {
			return;
		}
		
		// Only the move into pause (pauseState true) outside the editor saves, and only during
		// PLAY.
		if (!Application.isEditor && pauseState && globalState == GlobalState.PLAY) {
			GameState.saveGame(FileMgr.instance.getAutoSaveFilename());
		}
	}

	/// <summary>
	/// An absolute realtimeSinceStartup value, so the message still expires while Time.timeScale is
	/// 0.
	/// </summary>
	protected float timeHideMessage;
	protected GuiFader fader;
	protected GameObject objFader;

	protected float distNpc;
	protected GameObject objMainCam;
	/// <summary>
	/// Set by travelToLocation and read by onFadeOutComplete, so a fade that completes without a
	/// prior travelToLocation call has no target.
	/// </summary>
	protected LocationDef defTravelTarget;
	
	// messages...
	public void showMessage (String s) {
		// Default display time is 2 seconds of real time.
		showMessage(s, 2);
	}
	
	/// <summary>
	/// The backing quad is sized from the measured text rect with padding: a 100x20 pixel label
	/// gives a 130x48 screen-size quad, converted to world size before the mesh is rebuilt.
	/// </summary>
	public void showMessage (String s, float duration) {
		elemGameMessage.setLabelText(s);
		SimpleQuad q = (SimpleQuad) elemGameMessage;
		elemGameMessage.textLabel.calcScreenRect();
		Vector2 vecScreenSize = new Vector2( (elemGameMessage.textLabel.r.getWidth() * 1.3f), (elemGameMessage.textLabel.r.getHeight() * 2.4f));
		q.setSize(q.screenSizeToWorldSize(vecScreenSize));
		q.updateMesh();
		elemGameMessage.show(true);
		// onFrame compares against this time and clears the text once it has passed.
		timeHideMessage = Time.realtimeSinceStartup + duration;
	}
	
	/// <summary>
	/// Starts an independent coroutine on each call, so two overlapping calls both drive the same
	/// text's alpha.
	/// </summary>
	public void showMessageWithFade(string s, float duration) {
		StartCoroutine(doShowMessageFade(s, duration));
	}

	private IEnumerator doShowMessageFade(string s, float duration) {

		// Alpha is zeroed before the text changes and one frame passes before showing, so the new
		// text never appears at the old opacity.
		txtGameMessage.setTextAlpha(0);
		txtGameMessage.setText(s);

		yield return null;

		txtGameMessage.show(true);

		float alpha = 0.01f;
		float timeElapsed = 0;
		bool done = false;

		// fade in text
		while (!done) {

			// The done flag is checked before time is added, so this phase runs one extra frame
			// after duration. Alpha reaches 1 after 0.5 seconds; with duration 3 the text holds at
			// full opacity for about 2.5 seconds.
			if (timeElapsed >= duration) {
				done = true;
			}
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			alpha = timeElapsed / 0.5f;
			if (alpha >= 1) {
				alpha = 1;
			}
			txtGameMessage.setTextAlpha(alpha);
			
			yield return null;
		}

		// Fade out is linear over 1 second: alpha is 1 minus elapsed time, clamped once elapsed
		// reaches 1.
		timeElapsed = 0;
		done = false;
		while (!done) {

			float t = (timeElapsed / 1.0f);
			if (t >= 1) {
				t = 1;
				done = true;
			}
			timeElapsed += SimpleGUI.instance.timeDeltaReal;
			txtGameMessage.setTextAlpha(1 - t);

			yield return null;
		}

		yield return null;
		yield return null;

		// Hiding only when alpha is still 0 leaves the text showing if another call has started
		// fading it back in during the last frames.
		if (txtGameMessage.getTextAlpha() == 0) {
			txtGameMessage.hide(true);
		}

	}

	// camera layers
	
	public static void cullLayer(Camera cam, int layer) {
		// XOR would toggle the bit, so this check makes the call only ever remove the layer, never
		// add it back.
		if ((cam.cullingMask & (1 << layer)) != 0) {
			cam.cullingMask ^= (1 << layer);
		}
	}
	
	/// <summary>
	/// Messages shown by showMessage are hidden here once their real-time deadline passes, and
	/// effects then get their per-frame update.
	/// </summary>
	public override void onFrame() {
		// process messages
		if (elemGameMessage.isEnabled && Time.realtimeSinceStartup > timeHideMessage) {
			elemGameMessage.getTextElement().setText(string.Empty);
			elemGameMessage.hide(true);
		}

		gameEffectMgr.onFrame();
	}
	
	/// <summary>
	/// Each tick advances the clock, refreshes NPC visibility (skipped during cut scenes) and then
	/// lets effects tick.
	/// </summary>
	public override void onGameTick() {
		gameTick++;

		updateNearbyNpcs(false);

		gameEffectMgr.onGameTick();
	}

	/// <summary>
	/// Left untouched during cut scenes, so any targets a scene sets survive.
	/// </summary>
	public void clearAllNpcTargets () {
		
		if (!CutScene.cutSceneIsRunning) {
			foreach (GameActorNpc n in GameActorNpc.listAllNpc) {
				n.actorTarget = null;
			}
		}
	}
	
	/// <summary>
	/// Passing true ignores the cut scene check. The layer is only changed when it differs, so NPCs
	/// already on the right layer are not walked recursively every tick.
	/// </summary>
	public void updateNearbyNpcs(bool forceUpdate) {
		if (!CutScene.cutSceneIsRunning || forceUpdate) {
			foreach (GameActorNpc npc in GameActorNpc.listAllNpc) {
				distNpc = Vector3.Distance(PlayerInterface.instance.currentActor.myTransform.position, npc.myTransform.position);
				
				// Inside range (60 by default) the model goes to LAYER_NPC_MODEL; beyond it, to
				// LAYER_HIDDEN.
				if (distNpc <= maxNpcRange) {
					if (npc.gameModel != null && npc.gameModel.gameObject.layer != LAYER_NPC_MODEL) {
						GameUtil.setLayerRecursively(npc.gameModel.gameObject, LAYER_NPC_MODEL);
					}
				} else {
					if (npc.gameModel != null && npc.gameModel.gameObject.layer != LAYER_HIDDEN) {
						GameUtil.setLayerRecursively(npc.gameModel.gameObject, LAYER_HIDDEN);
					}
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// Creates the table if needed. The saved ID prefix lets onGameLoad restore
	/// GameBehaviourPersistent.ID_PREFIX, defaulting to an empty string when it is missing.
	/// </summary>
	public override void onGameSave() {
		DataTable dt = GameDataMgr.dataMgr.getDataTable(GAME_MGR_TABLE, true);
		dt.setInt(PROP_TICK_COUNT, gameTick);
		dt.setString(PROP_ID_PREFIX, GameBehaviourPersistent.ID_PREFIX);
		
		gameEffectMgr.saveData(dt);
	}
	
	/// <summary>
	/// Effect data is not read here; OnLevelWasLoaded restores it through gameEffectMgr.restoreData
	/// once the level is up.
	/// </summary>
	public override void onGameLoad() {
		DataTable dt = GameDataMgr.dataMgr.getDataTable(GAME_MGR_TABLE);
		gameTick = dt.getInt(PROP_TICK_COUNT);
		GameBehaviourPersistent.ID_PREFIX = dt.getString(PROP_ID_PREFIX, string.Empty);
	}
	
	/// <summary>
	/// Pooled objects go back to their pool and all effects are cleared before the scene unloads.
	/// The fetched table is not used afterwards.
	/// </summary>
	public override void onSceneChange() {
		ObjectPoolMgr.instance.returnAllPending();

		DataTable tableGameMgr = GameDataMgr.dataMgr.getDataTable(GAME_MGR_TABLE);
		
		gameEffectMgr.clearAll();
	}

	// Lots of chicken and egg here, but the method to calculate level
	// requirements is separate from actual player level requirements
	public static int getXpForLevel(int level) {
		// Returns cumulative XP by recursing down to level 1, which gives 0. Level 2 needs 100 × 2
		// = 200. Level 3 adds 200 × 2 for 600, level 4 adds 300 × 2 for 1200, and level 10 adds
		// 900 × 4.
		if (level <= 1) {
			return 0;
		}

		// From level 10 up the factor is 2 + level/5 in integer division, so level 10 uses 4 and
		// level 15 uses 5.
		int factor = 2 + (level / 5); // default

		if (level == 1) {
			factor = 2;
		} else if (level == 2) {
			factor = 2;
		} else if (level < 10) {
			factor = 1 + (level / 3);
		}


		// Base XP is taken one level lower, so reaching level n costs a multiple of the kill XP
		// earned at level n-1.
		int base1 = getBaseKillXp(level - 1);
		int xpReq = (base1 * factor); // one level less because we need level 1
									  // to calculate level 2
		
		return xpReq + getXpForLevel(level - 1);
	}
	
	// base kill xp is based on player level
	public static int getBaseKillXp(int level) {
		
		return level * 100;
	}
	
	// Xp for killing an NPC is based on the level of the NPC and player
	// if the NPC is higher level, there is additional xp gained
	// player higher level less xp
	public static int calcXpNpcKill ( int playerLevel, int npcLevel) {
		
		// Player level 5 gives a base of 500. Killing a level 7 NPC applies factor 1.6 for 800 XP;
		// a level 3 NPC applies 1/1.6 = 0.625 for 312 XP.
		float baseKillXp = getBaseKillXp(playerLevel);
		
		print("base kill xp: " + baseKillXp + " (Player: " + playerLevel+ " Npc: " + npcLevel + ")");

		float xpFactor = 0;
		// The bonus grows 0.3 per level of difference and is capped at 2, so four or more levels
		// above give the same double XP.
		if (npcLevel > playerLevel) { 
			xpFactor = 1 + (npcLevel - playerLevel) * .3f;
			if (xpFactor > 2) {
				xpFactor = 2;
			}
			
		} else {
			// The penalty divides instead of subtracting, so it never reaches zero; the 0.1 floor
			// only applies beyond a 30-level gap. Equal levels give exactly 1.
			xpFactor = 1 / (1 + (playerLevel - npcLevel) * 0.3f);
			if (xpFactor < 0.1f) {
				xpFactor = 0.1f;
			}
		}
		Debug.Log("XP Factor: " + xpFactor);
		return (int)(xpFactor * baseKillXp);
	}
	
	// Skills maxed at actor level * 5
	public static int getMaxSkillLevel(int actorLevel) {
		// For example, a level 4 actor caps its skills at 20.
		return actorLevel * 5;
	}
	
	public static float getSkillRatio(GameActor actor, Attribute.AttributeId attId) {
		// The value is converted to float before dividing, so a value below the maximum keeps its
		// fraction. A level 0 actor has a maximum of 0, which gives a non-finite ratio.
		return (float)actor.attMgr.getAttributeValue(attId) / getMaxSkillLevel(actor.level);
	}
	
	
	
	/// <summary>
	/// Each attribute point adds 20 percent: a value of 3 gives 1.6. The Max keeps zero or negative
	/// values at 1.
	/// </summary>
	public static float getSkillPower(GameActor actor, Attribute.AttributeId attId) {
		return Mathf.Max(1 + actor.attMgr.getAttributeValue(attId) * .2f, 1);
	}
	
	/// <summary>
	/// A value of 5 gives 10.
	/// </summary>
	public static float getCoreAttributePower(GameActor actor, Attribute.AttributeId attId) {
		return actor.attMgr.getAttributeValue(attId) * 2;
	}
	
	// Pausing
	public override void onPause() {
		// The camera mode is recorded and the main camera deactivated. onUnpause reverses these
		// steps in the opposite order.
		pushCameraMode();

		WarmupCam.instance.warmUp();
		
		objMainCam.SetActive(false);
		
		PlayerInterface.instance.actionWheel.hide(true);
		
	}

	/// <summary>
	/// The camera is reactivated before its mode is restored, and the action wheel's release
	/// handler is cleared before the icons are refreshed.
	/// </summary>
	public override void onUnpause() {
		objMainCam.SetActive(true);
		popCameraMode();
		PlayerInterface.instance.actionWheel.releaseHandler = null;
		
		PlayerInterface.instance.updateGuiIcons(true);
	}
	
	//-----------------------------
	
	public GuiFader getGuiFader() {
		return fader;
	}

	/// <summary>
	/// Base 100 with variance 0.2 gives 80 here and 120 from getMaxValue; the cast truncates toward
	/// zero.
	/// </summary>
	public static int getMinValue(float baseVal, float variance) {
		return (int)(baseVal - (variance * baseVal));
	}
	
	
	public static int getMaxValue(float baseVal, float variance) {
		return (int)(baseVal + (variance * baseVal));
	}
	
	//------------------
	
	public void returnToMainMenu() {
		// The GUI object is kept across the load, and the game is unpaused so the next scene does
		// not start paused.
		DontDestroyOnLoad(SimpleGUI.instance.gameObject);
		
		unpauseGame();

		globalState = GlobalState.LOADING;
		SimpleGUI.instance.hideAllElements();
		notifyChangeScene();
		Application.LoadLevel("MainMenu");
	}

	public void travelToLocation(LocationDef def) {
		travelToLocation (def, 1f);
	}

	/// <summary>
	/// Only stores the target and starts the fade with this object passed in. The save and scene
	/// load happen in onFadeOutComplete.
	/// </summary>
	public void travelToLocation(LocationDef def, float fadeTime) {
		print ("travel to location: " + def.getText ());
		
		defTravelTarget = def;
		DontDestroyOnLoad(SimpleGUI.instance.gameObject);
		GuiFadeMgr.instance.fadeOut(0, fadeTime, gameObject);

	}
	
	/// <summary>
	/// Shared by the raycast helpers below, so a result is only valid until the next helper call.
	/// </summary>
	private RaycastHit hitInfo;
	private RaycastHit hitInfo2;
	
	/// <summary>
	/// Returns true only when a water surface lies at or above worldPos. waterDepth is the surface
	/// height minus the ground height below, and both outputs are 0 otherwise.
	/// </summary>
	public bool isWater(Vector3 worldPos, out float waterDepth, out float surfaceY) {
		waterDepth = 0;
		surfaceY = 0;
		
		// The water ray starts 16 units up and reaches 4 units below worldPos.
		if (Physics.Raycast(worldPos + (Vector3.up * 16), -Vector3.up, out hitInfo, 20, layerMaskWater)) {
			
			// The ground ray starts 1 unit up, so ground more than 1 unit above worldPos is
			// missed. Water surface at 5 and ground at 1 give a depth of 4.
			if (Physics.Raycast(worldPos + (Vector3.up), -Vector3.up, out hitInfo2, 20, layerMaskWorld)) {
				if (worldPos.y <= hitInfo.point.y) {
					waterDepth = hitInfo.point.y - hitInfo2.point.y;
					surfaceY = hitInfo.point.y;
					return true;
				}
			}
		}
		
		return false;
	}
	
	public bool getWorldHeight(Vector3 worldPos, out float h) {
		return getWorldHeight(10f, worldPos, out h);
	}
	
	/// <summary>
	/// The ray spans from offsetHeight above down 20 units: with the default 10 that is 10 above to
	/// 10 below. A hit returns 0.05 above the surface; a miss returns worldPos.y and false.
	/// </summary>
	public bool getWorldHeight(float offsetHeight, Vector3 worldPos, out float h) {
		
		if (UnityEngine.Physics.Raycast(worldPos + Vector3.up * offsetHeight, -Vector3.up, out hitInfo, 20, layerMaskWorld)) {
			h = hitInfo.point.y + .05f;
			return true;
		} else {
			h = worldPos.y;
		}
		
		return false;
	}
	
	/// <summary>
	/// Like the overload above, but with a caller-chosen length and mask; it also reports the hit
	/// collider's layer, or -1 on a miss.
	/// </summary>
	public bool getWorldHeight(float offsetHeight, Vector3 worldPos, float distance, 
			int layerMask, out float h, out int layerHit) {
		
		if (UnityEngine.Physics.Raycast(worldPos + Vector3.up * offsetHeight, -Vector3.up, out hitInfo, distance, layerMask)) {
			layerHit = hitInfo.collider.gameObject.layer;
			h = hitInfo.point.y + .05f;
			return true;
		} else {
			h = worldPos.y;
			layerHit = -1;
		}
		
		return false;
	}

	/// <summary>
	/// Only probes from 1 unit above to 1 unit below the point, and falls back to straight up on a
	/// miss.
	/// </summary>
	public bool getWorldNormal(Vector3 worldPos, out Vector3 normal) {
		if (UnityEngine.Physics.Raycast(worldPos + Vector3.up, -Vector3.up, out hitInfo, 2f, layerMaskWorldAndActivatable)) {
			normal = hitInfo.normal;
			return true;
		} else {
			normal = Vector3.up;
		}
		
		return false;
	}
	
	public void onFadeOutStart() {
		
	}
	
	/// <summary>
	/// The autosave is written before the scene and link target change, so it records the scene
	/// being left.
	/// </summary>
	public void onFadeOutComplete() {
		
		GameState.saveGame(FileMgr.instance.getAutoSaveFilename());
		
		PlayerDataMgr.instance.currentScene = defTravelTarget.sceneName;
		GameConfig.setLinkTarget(defTravelTarget.targetObjectName);
		
		globalState = GlobalState.LOADING;

		// clear player activatables
		PlayerInterface.instance.currentActor.isSwimming = false;
		// Movement states are cleared so the player does not arrive in the new scene still flagged
		// as swimming, underwater or sneaking.
		PlayerInterface.instance.currentActor.isUnderwater = false;
		PlayerInterface.instance.currentActor.isSneaking = false;
		
		unpauseGame();
		SimpleGUI.instance.hideAllElements();
		notifyChangeScene();
		Application.LoadLevel("GameLoader");
	}
	
	public void loadScene(string sceneName) {
		StartCoroutine(doLoad(sceneName));
	}
	
	/// <summary>
	/// Freezes game time for the length of the load; Time.timeScale returns to 1 only after the bar
	/// has filled.
	/// </summary>
	private IEnumerator doLoad(string levelName) {
		
		Time.timeScale = 0;
		
		/* Remember when I said don't tread lightly?
		 * This method is great, but since it moves the entire gameobject including
		 * all the components to the next scene, Don't store references to any gameobjects or you will be in trouble
		 */
		DontDestroyOnLoad(SimpleGUI.instance.gameObject);
		GameUtil.setActiveState(progress.gameObject, true);

		progress.setProgress(0);
		
		yield return null;
		
		// Yielding once first gives the bar a frame to draw at 0 before loading starts.
		AsyncOperation async = Application.LoadLevelAsync(levelName);
		
		float value = 0;
		
		while (!async.isDone)
		{
			if (progress != null) {
				value = async.progress;
				progress.setProgress(value);
			}
			
			yield return null;
		}
		
		// Fills the bar from wherever the load left it to 1.0 in steps of 0.1 per frame: from 0.5
		// this takes 5 frames. A null bar ends the loop at once.
		bool done = false;
		
		while (!done)
		{
			if (progress == null) {
				done = true;
			} else {
				value += 0.1f;
				if (value >= 1.0f)
				{
					value = 1.0f;
					done = true;
				}
				
				progress.setProgress(value);
			}
			
			yield return null;
		}

		if (progress != null) {
			progress.setProgress(0);
			GameUtil.setActiveState(progress.gameObject, false);
		}
		
		Time.timeScale = 1;
		
		yield return null;
		
	}
	
	public void bulletTime(float duration) {
		StartCoroutine(doBulletTime(duration));
	}
	
	/// <summary>
	/// Runs the game at one fifth speed with a 0.005 fixed step, then restores 1 and 0.03.
	/// </summary>
	private IEnumerator doBulletTime(float duration) {
		
		Time.timeScale = 0.2f;
		Time.fixedDeltaTime = (0.005f);
		float timeElapsed = 0;
		bool done = false;
		
		while (!done) {
			// Time is only counted while the game is not paused, so a pause stretches the
			// slow-motion period rather than using it up.
			if (!isGamePaused()) {
				
				timeElapsed += SimpleGUI.instance.timeDeltaReal;
				if (timeElapsed >= duration) {
					Time.timeScale = 1;
					Time.fixedDeltaTime = (0.03f);
					done = true;
				}
			}
			yield return null;
		}
		
	}
	

	//-----------------------
	// properties
	public static void resetOptions() {
		// Writes every default straight into PlayerPrefs; nothing changes in play until
		// applyOptions reads them back.
		PlayerPrefs.SetInt(OPTION_LIGHTING_QUALITY, getOptionDefaultInt(OPTION_LIGHTING_QUALITY));
		PlayerPrefs.SetInt(OPTION_DETAIL_LEVEL, getOptionDefaultInt(OPTION_DETAIL_LEVEL));
		
		PlayerPrefs.SetInt(OPTION_VIRTUAL_BUTTONS, getOptionDefaultInt(OPTION_VIRTUAL_BUTTONS));
		PlayerPrefs.SetInt(OPTION_INVERT_Y, getOptionDefaultInt(OPTION_INVERT_Y));
		PlayerPrefs.SetInt(OPTION_ACTION_WHEEL_FIXED, getOptionDefaultInt(OPTION_ACTION_WHEEL_FIXED));
		
		PlayerPrefs.SetFloat(OPTION_SENSITIVITY, getOptionDefaultFloat(OPTION_SENSITIVITY));
		PlayerPrefs.SetFloat(OPTION_MUSIC_VOLUME, getOptionDefaultFloat(OPTION_MUSIC_VOLUME));
	}
	
	/// <summary>
	/// Needs an object named SwipeLook with a SwipeLook component and an AudioSource on this
	/// object. Each option falls back to its default when PlayerPrefs has no value.
	/// </summary>
	public void applyOptions() {
		print("applying Options");
		
		SwipeLook swipeLook = GameObject.Find("SwipeLook").GetComponent<SwipeLook>();
		float prefSens = PlayerPrefs.GetFloat(OPTION_SENSITIVITY, getOptionDefaultFloat(OPTION_SENSITIVITY));
		print("***Pref Sensitivity: " + prefSens);
		
		float sens;
		// The stored 0 to 1 value maps to a different range per platform. The default 0.3 gives
		// 1.9 in the editor, 2.2 on Android and 0.95 elsewhere.
		if (Application.isEditor) {
			sens = 1 + prefSens * 3f; 
		} else if (Application.platform == RuntimePlatform.Android) {
			sens = 1 + prefSens * 4;
		} else {
			sens = 0.5f + prefSens * 1.5f;
		}
		
		swipeLook.sensitivity = sens;
		
		float musicVolume = PlayerPrefs.GetFloat(OPTION_MUSIC_VOLUME, getOptionDefaultFloat(OPTION_MUSIC_VOLUME));
		print("***Pref Music Volume: " + musicVolume);
		
		gameObject.GetComponent<AudioSource>().volume = musicVolume;
		
		// Stored as ints in PlayerPrefs and turned into booleans by convertIntToBool.
		optionVirtualButtons = GameUtil.convertIntToBool(PlayerPrefs.GetInt(OPTION_VIRTUAL_BUTTONS, getOptionDefaultInt(OPTION_VIRTUAL_BUTTONS)));
		optionActionWheelFixed = GameUtil.convertIntToBool(PlayerPrefs.GetInt(OPTION_ACTION_WHEEL_FIXED, getOptionDefaultInt(OPTION_ACTION_WHEEL_FIXED)));
		optionInvertY = GameUtil.convertIntToBool(PlayerPrefs.GetInt(OPTION_INVERT_Y, getOptionDefaultInt(OPTION_INVERT_Y)));
		
		// The stored int is cast straight to the enum, so its value must match the declared order,
		// Very_Low = 0 through Very_High = 4.
		lightingQuality = (LightingQuality) PlayerPrefs.GetInt(OPTION_LIGHTING_QUALITY, getOptionDefaultInt(OPTION_LIGHTING_QUALITY));
		updateLightingQuality();
		
		detailLevel = (DetailLevel) PlayerPrefs.GetInt(OPTION_DETAIL_LEVEL, getOptionDefaultInt(OPTION_DETAIL_LEVEL));
		updateDetailLevel();
		
		
	}
	
	/// <summary>
	/// Lighting defaults to High when DEVICE_GEN is at least DEVICE_GEN5 and to Medium otherwise.
	/// Unknown ids, like invert Y, return 0.
	/// </summary>
	public static int getOptionDefaultInt(string optionId) {
		if (optionId == OPTION_LIGHTING_QUALITY) {
			if (DEVICE_GEN >= DEVICE_GEN5) {
				return (int)LightingQuality.High;
			}
			else {
				return (int)LightingQuality.Medium;
			}
		} else if (optionId == OPTION_DETAIL_LEVEL) {
			return (int)DetailLevel.Medium;
		} else if (optionId == OPTION_VIRTUAL_BUTTONS) {
			return 1;
		} else if (optionId == OPTION_ACTION_WHEEL_FIXED) {
			return 1;
		} else if (optionId == OPTION_INVERT_Y) {
			return 0;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Unknown ids return 0.
	/// </summary>
	public static float getOptionDefaultFloat(string optionId) {
		if (optionId == OPTION_SENSITIVITY) {
			return 0.3f;
		} else if (optionId == OPTION_MUSIC_VOLUME) {
			return .4f;
		}
		
		return 0;
	}
	
	/// <summary>
	/// Shadow distance goes from 0 at Very_Low and Low to 30, 40 and 60. Every level sets the
	/// leaves shader's maximumLOD to 200. A value outside the enum leaves every setting unchanged.
	/// </summary>
	protected void updateLightingQuality() {
		
		int LOD_LOW = 500;
		int LOD_HIGH = 200;
		
		if (lightingQuality == LightingQuality.Very_Low) {
			
			QualitySettings.shadowDistance = 0;
			QualitySettings.pixelLightCount = 0;
			shaderLeaves.maximumLOD = LOD_HIGH;
			bloomEffect.enabled = false;
			
		} else if (lightingQuality == LightingQuality.Low) {
			
			QualitySettings.pixelLightCount = 0;
			QualitySettings.shadowDistance = 0;
			
			shaderLeaves.maximumLOD = LOD_HIGH;
			bloomEffect.enabled = false;
			
		} else if (lightingQuality == LightingQuality.Medium) {
			
			QualitySettings.pixelLightCount = 0;
			
			QualitySettings.shadowDistance = 30;
			shaderLeaves.maximumLOD = LOD_HIGH;
			bloomEffect.enabled = false;
			
		} else if (lightingQuality == LightingQuality.High) {
		
			// Android gets one pixel light at High and Very_High; other platforms always get none.
			if (Application.platform == RuntimePlatform.Android) {
				QualitySettings.pixelLightCount = 1;
			} else {
				QualitySettings.pixelLightCount = 0;
			}

			QualitySettings.shadowDistance = 40;
			shaderLeaves.maximumLOD = LOD_HIGH;
			bloomEffect.enabled = false;
			
		} else if (lightingQuality == LightingQuality.Very_High) {
			
			if (Application.platform == RuntimePlatform.Android) {
				QualitySettings.pixelLightCount = 1;
			} else {
				QualitySettings.pixelLightCount = 0;
			}
			
			QualitySettings.shadowDistance = 60;
			shaderLeaves.maximumLOD = LOD_HIGH;
			
			// Bloom is only ever enabled at Very_High and never on Android.
			if (Application.platform == RuntimePlatform.Android) {
				bloomEffect.enabled = false;
			} else {
				bloomEffect.enabled = true;
			}
		}
	}
	
	protected void updateDetailLevel() {
		
		if (detailLevel == DetailLevel.Very_Low) {
			
			
		} else if (detailLevel == DetailLevel.Low) {
			
			
		} else if (detailLevel == DetailLevel.Medium) {
			
			
		} else if (detailLevel == DetailLevel.High) {
			
		} else if (detailLevel == DetailLevel.Very_High) {
			
		}
	}
	
	public void onGuiInitialized() {
	}
	
	public bool isCrimeWitnessed() {
		return false;
	}
	
	public bool isExactGameHour(int hour) {
		
		// True only on the first tick of an hour. With 30 ticks per hour, tick 390 passes (390 %
		// 30 = 0) and belongs to hour 13.
		int tickIntoHour = gameTick % TICKS_PER_HOUR;
		
		if (tickIntoHour != 0) {
			return false;
		}
		
		int tickHour = getGameHour(gameTick);
		
		if (tickHour == hour) {
			return true;
		}
		
		return false;
	}
	
	protected bool isExactGameHour(int tick, int hour) {
		
		int tickIntoHour = tick % TICKS_PER_HOUR;
		
		if (tickIntoHour != 0) {
			return false;
		}
		
		int tickHour = getGameHour(tick);
		
		if (tickHour == hour) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Walks back one tick at a time from the current tick, so its cost grows with gameTick. It
	/// returns 0 when no earlier tick falls on that hour.
	/// </summary>
	public int getLastTickAtHour(int hour) {
		
		for (int i = gameTick; i >= 0; i--) {
			if (isExactGameHour(i, hour)) {
				return i;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Hours count from noon (see getTimeDesc), so the window of hours 6 to 17 runs from 6 PM to 5
	/// AM.
	/// </summary>
	public bool isNightTime() {
		return isInTimeWindow(6, 18);
	}
	
	/// <summary>
	/// The end hour is exclusive. For a wrapping window from 20 to 4, hour 21 passes the first
	/// test, hour 2 passes through the +24 shift (26 falls in 20 to 28), and hours 4 and 10 return
	/// false.
	/// </summary>
	public bool isInTimeWindow(int hourStart, int hourEnd) {
		
		int hour = getGameHour(gameTick);
		
		if (hourStart <= hourEnd) { // normal "positive" window
			
			if (hour >= hourStart && hour < hourEnd) {
				return true;
			} else {
				return false;
			}
			
			
		} else { 		// Negative window, shop closed at 10 pm, open 8 am
						// an hour of 9 is positive, 23 is negative
			
			if (hour >= hourStart && hour > hourEnd) {
				return true;
			}
			
			// add 24 to hourEnd, it should never go beyond 48
			int end = hourEnd + 24;
			int value = hour + 24;
			
			if (value >= hourStart && value < end) {
				return true;
			} 
			
			return false;
		}
	}

	/// <summary>
	/// Only used by ticksToMinutes, so it is separate from the in-game hour length.
	/// </summary>
	private static int TICKS_PER_MINUTE_REAL_TIME = 30;
	public static int TICKS_PER_HOUR = 30;
	private static int TICKS_PER_DAY = 24 * TICKS_PER_HOUR;
	
	public static int getTicksPerHour() {
		return TICKS_PER_HOUR;
	}
	
	/// <summary>
	/// Updates TICKS_PER_DAY as well, so change the hour length through this method rather than by
	/// assigning the public field.
	/// </summary>
	public static void setTicksPerHour(int ticks) {
		TICKS_PER_HOUR = ticks;
		TICKS_PER_DAY = 24 * TICKS_PER_HOUR;	
	}
	
	/// <summary>
	/// Day 1 covers the first half day of ticks, and each later day starts half a day in. With 720
	/// ticks per day, tick 400 is day 2 and tick 1080 is day 3.
	/// </summary>
	public static int getGameDay(int tick) {
		
		if (tick < (TICKS_PER_DAY / 2)) {
			return 1;
		}
		
		return 2 + (tick - (TICKS_PER_DAY / 2)) / TICKS_PER_DAY;
		
	}
	
	/// <summary>
	/// Hour 0 is the first hour of each day's tick range; with 30 ticks per hour, tick 400 is hour
	/// 13.
	/// </summary>
	public static int getGameHour(int tick) {
		
		return (tick % TICKS_PER_DAY) / TICKS_PER_HOUR;
		
	}
	
	/// <summary>
	/// For example, 900 ticks gives 30.
	/// </summary>
	public static int ticksToMinutes(int ticks) {
		return ticks / TICKS_PER_MINUTE_REAL_TIME;
	}
	
	public static float getPercentDay() {
		return getPercentDay(gameTick);
	}
	
	/// <summary>
	/// Adds half the seconds since timeLastTick as a fractional tick. Tick 360 with 1 second
	/// elapsed gives (360 + 0.5) / 720 ≈ 0.5007.
	/// </summary>
	public static float getPercentDay(int tick) {
		
		float localTick = (float) (tick % TICKS_PER_DAY);
		
		return (localTick + ((Time.time - timeLastTick) / 2.0f)) / TICKS_PER_DAY;
	}
	
	public static int getTotalTicksForHours(int hours) {
		return TICKS_PER_HOUR * hours;
	}
	
	public static float getTickPercentStep() {
		return 1.0f / TICKS_PER_DAY;
	}
	
	/// <summary>
	/// Whole ticks times TICK_DURATION, plus the real seconds since the last tick.
	/// </summary>
	public static float gameTimeSeconds {
		get {
			return gameTick * TICK_DURATION + (Time.time - timeLastTick);
		}
	}
	
	/// <summary>
	/// Hour 0 is labelled noon and hour 12 midnight. Tick 400 (hour 13, day 2) reads "Day 2, 1 AM".
	/// </summary>
	public static string getTimeDesc(int tick) {
		int hour = getGameHour(tick);
		
		string suffix = null;
		// we say noon, not 12 pm
		if (hour == 0) {
			suffix = "Noon";
		} else if (hour == 12) {
			suffix = "Midnight";
		} else if (hour > 12) {
			hour -= 12;
			suffix = hour + " AM";
		} else {
			suffix = hour + " PM";
		}
		
		return "Day " + getGameDay(tick) + ", " + suffix;
	}

	/// <summary>
	/// Runs every tick of the wait at once inside this call: waiting 2 hours calls tick() 60 times.
	/// isWaiting is true only for the duration of that loop.
	/// </summary>
	public void wait(int hours) {
		isWaiting = true;
		for (int i = hours * TICKS_PER_HOUR, ii = 0; ii < i; ii++) {
			tick();
		}
		isWaiting = false;		
	}

}
