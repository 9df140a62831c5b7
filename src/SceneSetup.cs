using UnityEngine;

/// <summary>
/// Builds, in code, the scenes that the game loads by name, in place of the engine's scene files: only
/// the objects that the game's code looks up or dereferences, and no art.
/// StartGame makes the objects that live through every load (the managers, the main camera, the GUI
/// root with its panels, the player); MainMenu, GameLoader, Intro and the location scenes hold only
/// their own objects. A play scene loaded without the start (tests) makes the lasting objects first.
/// </summary>
public class SceneSetup
{
	/// <summary>
	/// Half the width of the ground under a play scene.
	/// </summary>
	public static float GROUND_SIZE = 2000.0f;

	/// <summary>
	/// Called by Application.LoadLevel once the old scene's objects are gone.
	/// </summary>
	public static void build(string sceneName)
	{
		if (sceneName == "StartGame") {
			buildStartGame();
		} else if (sceneName == "MainMenu") {
			buildMainMenu();
		} else if (sceneName == "GameLoader") {
			buildGameLoader();
		} else if (sceneName == GameConfig.INTRO_SCENE) {
			buildIntro();
		} else if (sceneName != null && GameConfig.getSceneInfo(sceneName) != null) {
			buildLocation(sceneName);
		} else {
			Debug.Log("Scene " + sceneName + " has no setup: loaded empty");
		}
	}

	/// <summary>
	/// The first scene: the lasting objects, the menu's camera views and the "Tap to begin" opening.
	/// </summary>
	protected static void buildStartGame()
	{
		if (MyGameMgr.getInstance() == null) {
			buildPersistent();
		}
		buildMenuViews();
		CutSceneMenu menu = newObject("CutSceneMenu").AddComponent<CutSceneMenu>();
		menu.startOnLoad = true;
		menu.playOnce = false;
	}

	/// <summary>
	/// Back from play (MyGameMgr.returnToMainMenu): the lasting objects are still there, so only the
	/// menu's views and the opening again.
	/// </summary>
	protected static void buildMainMenu()
	{
		buildStartGame();
	}

	/// <summary>
	/// The loading scene: GameLoader starts play and loads the player's current scene.
	/// </summary>
	protected static void buildGameLoader()
	{
		if (MyGameMgr.getInstance() == null) {
			buildPersistent();
		}
		newObject("GameLoader").AddComponent<GameLoader>();
	}

	/// <summary>
	/// The first play scene: the camera views of the opening, character creation played by
	/// CutSceneIntro before its own camera pan, then the intro tutorial.
	/// </summary>
	protected static void buildIntro()
	{
		float groundY = buildPlayScene(GameConfig.INTRO_SCENE);
		Vector3 pos = GameConfig.INTRO_START_POS;
		pos.y = groundY;
		Quaternion facing = Quaternion.Euler(0, GameConfig.INTRO_START_FACING, 0);
		Vector3 front = facing * Vector3.forward;

		newObject("ViewStart", pos + front * 8 + Vector3.up * 3, Quaternion.LookRotation(-front));
		newObject("Intro1", pos + front * 5 + Vector3.up * 2, Quaternion.LookRotation(-front));
		newObject("Intro2", pos - front * 4 + Vector3.up * 2.5f, facing);
		newObject("ViewCreateCharacter3", pos + front * 3.5f + Vector3.up * 1.2f, Quaternion.LookRotation(-front));
		GameObject face = newObject("ViewCreateCharacter4", pos + front * 1.2f + Vector3.up * 1.7f, Quaternion.LookRotation(-front));
		GameObject faceLight = newObject("FaceLight");
		faceLight.transform.parent = face.transform;
		faceLight.transform.localPosition = Vector3.zero;
		Light light = faceLight.AddComponent<Light>();
		light.type = LightType.Point;
		light.enabled = false;

		CutSceneIntro intro = newObject("CutSceneIntro").AddComponent<CutSceneIntro>();
		intro.startOnLoad = true;
		intro.addEvent(EvtCameraMode.create(CameraMgr.Mode.Free));
		intro.addEvent(EvtCameraPosition.create("ViewCreateCharacter3"));
		intro.addEvent(EvtShowGui.create("GuiChooseRace", true));
		intro.addEvent(ScriptableObject.CreateInstance<EvtWaitForGuiCustomize>());
		newObject("TutorialIntro").AddComponent<TutorialIntro>();
	}

	/// <summary>
	/// A location scene (GameConfig's scene table): ground and the link targets that
	/// Resources/Data/locations names for it.
	/// </summary>
	protected static void buildLocation(string sceneName)
	{
		buildPlayScene(sceneName);
	}

	/// <summary>
	/// What every play scene holds: the ground (World layer) under the player's saved position, or
	/// at height 0 when the player is to be placed at a link target, and the link targets of the
	/// locations in this scene. Returns the ground's height.
	/// </summary>
	protected static float buildPlayScene(string sceneName)
	{
		if (MyGameMgr.getInstance() == null) {
			buildPersistent();
			// Entered without the start and the loader (tests): play at once, in this scene as the
			// player's current one, without the opening's tap-anywhere panel over the game.
			MyGameMgr.globalState = MyGameMgr.GlobalState.PLAY;
			Object.FindObjectOfType<PlayerDataMgr>().currentScene = sceneName;
			SceneSetupGui.hideAll(GameObject.Find("CutSequence").GetComponent<SimpleGUIContainer>());
			if (sceneName == GameConfig.DEBUG_GAME_START_SCENE) {
				PlayerInterface.instance.currentActor.transform.position = GameConfig.DEBUG_GAME_START_POS;
			}
		}
		Vector3 playerPos = PlayerInterface.instance.currentActor.transform.position;
		float groundY = GameConfig.linkToTarget ? 0 : playerPos.y;

		GameObject ground = newObject("Ground", new Vector3(playerPos.x, groundY - 0.5f, playerPos.z), Quaternion.identity);
		ground.layer = MyGameMgr.LAYER_WORLD;
		ground.AddComponent<BoxCollider>().size = new Vector3(GROUND_SIZE * 2, 1, GROUND_SIZE * 2);

		int n = 0;
		foreach (LocationDef def in LocationDefMgr.getAllLocationDefs()) {
			if (def.sceneName == sceneName && Util.isValid(def.targetObjectName) && GameObject.Find(def.targetObjectName) == null) {
				newObject(def.targetObjectName, new Vector3(playerPos.x + n * 10, groundY, playerPos.z), Quaternion.identity);
				n++;
			}
		}
		return groundY;
	}

	/// <summary>
	/// The menu's camera stops: CameraPosition, where the menu rests, and the 14 views the opening
	/// pans through.
	/// </summary>
	protected static void buildMenuViews()
	{
		newObject("CameraPosition", new Vector3(0, 5, -10), Quaternion.Euler(15, 0, 0));
		for (int i = 1; i <= 14; i++) {
			float angle = i * 360.0f / 14;
			Quaternion rot = Quaternion.Euler(10, angle, 0);
			newObject("CameraView" + i, rot * new Vector3(0, 0, -12) + Vector3.up * 5, rot);
		}
	}

	/// <summary>
	/// The objects that live through every load: cameras, the GUI root, the managers, the player and
	/// its data, the player interface.
	/// </summary>
	protected static void buildPersistent()
	{
		registerPrefabs();

		GameObject objCam = keep(newObject("Main Camera", new Vector3(0, 5, -10), Quaternion.identity));
		objCam.tag = "MainCamera";
		Camera cam = objCam.AddComponent<Camera>();
		cam.depth = 0;
		objCam.AddComponent<AudioListener>();
		CameraMgr cameraMgr = objCam.AddComponent<CameraMgr>();
		cameraMgr.camMain = cam;
		MobileBloomOptimized bloom = objCam.AddComponent<MobileBloomOptimized>();
		bloom.enabled = false;

		keep(newObject("CamControl"));
		GameObject objGuiTexCam = keep(newObject("CameraGuiTexture"));
		Camera camGuiTex = objGuiTexCam.AddComponent<Camera>();
		camGuiTex.depth = 100;
		camGuiTex.clearFlags = CameraClearFlags.Depth;
		camGuiTex.cullingMask = 1 << MyGameMgr.LAYER_GUI_TEXTURE;

		GameObject objWarmup = keep(newObject("WarmupCam"));
		objWarmup.AddComponent<Camera>();
		objWarmup.AddComponent<WarmupCam>();
		GameObject objCapture = keep(newObject("CaptureRenderTex"));
		objCapture.AddComponent<Camera>();
		objCapture.AddComponent<CaptureRenderTex>();

		SimpleGUI gui = SceneSetupGui.buildGui();
		keep(gui.gameObject);

		GameObject objMgr = keep(newObject("GameMgr"));
		objMgr.AddComponent<FileMgr>();
		objMgr.AddComponent<GameDataMgr>();
		objMgr.AddComponent<LanguageMgr>();
		objMgr.AddComponent<AudioSource>();
		MyGameMgr mgr = objMgr.AddComponent<MyGameMgr>();
		mgr.gameEffectMgr = objMgr.AddComponent<GameEffectMgr>();
		mgr.shaderLeaves = Shader.Find("Leaves");
		mgr.bloomEffect = bloom;
		mgr.specialLights = new Light[0];
		mgr.iconTexEmpty = new Texture2D(4, 4);
		mgr.iconTexCoins = new Texture2D(4, 4);
		mgr.iconTexXP = new Texture2D(4, 4);
		mgr.iconTexQuest = new Texture2D(4, 4);
		mgr.iconCraft = new Texture2D(4, 4);
		mgr.iconTexNpc = new Texture2D(4, 4);
		mgr.iconTexZone = new Texture2D(4, 4);
		mgr.clipRunGrass = new AudioClip[] { new AudioClip() };
		mgr.clipRunSand = new AudioClip[] { new AudioClip() };
		mgr.clipRunRock = new AudioClip[] { new AudioClip() };
		mgr.clipRunWood = new AudioClip[] { new AudioClip() };
		mgr.clipRunWater = new AudioClip[] { new AudioClip() };
		objMgr.AddComponent<MusicMgr>();
		objMgr.AddComponent<SoundPoolMgr>();
		objMgr.AddComponent<MaterialPoolMgr>();
		objMgr.AddComponent<FactionMgr>();
		objMgr.AddComponent<CutSceneDialog>();
		objMgr.AddComponent<WorldLightMgr>().outdoorLights = new Light[0];
		GuiFadeMgr fadeMgr = objMgr.AddComponent<GuiFadeMgr>();
		fadeMgr.fadeTex = new Texture2D(4, 4);
		fadeMgr.pixelInset = new Rect(0, 0, Screen.width, Screen.height);

		GameObject objPool = keep(newObject("ObjectPoolMgr"));
		objPool.AddComponent<ObjectPoolMgr>().prefabWarmup = new GameObject[0];
		GameObject objPoolTemp = keep(newObject("ObjectPoolMgrTemp"));
		objPoolTemp.AddComponent<ObjectPoolMgrTemp>().prefabWarmup = new GameObject[0];

		keep(newObject("GameIconMgr")).AddComponent<IconConfigMgr>().icons = new Texture2D[0];
		GameObject objProgress = keep(newObject("Progress"));
		mgr.progress = objProgress.AddComponent<ProgressBarGuiTexture>();
		mgr.worldText = buildWorldText();
		mgr.worldIcon = buildWorldIcon();
		SceneSetupGui.wireGameManager(mgr);

		GameObject objPlayer = keep(newObject("Player"));
		objPlayer.tag = "Player";
		objPlayer.layer = MyGameMgr.LAYER_ACTOR;
		CharacterController cc = objPlayer.AddComponent<CharacterController>();
		cc.radius = 0.25f;
		cc.height = 1.8f;
		cc.center = new Vector3(0, 0.9f, 0);
		objPlayer.AddComponent<AudioSource>();
		GameActorPlayer player = objPlayer.AddComponent<GameActorPlayer>();
		player.defaultModelId = "humanMale";
		player.primaryFaction = FactionMgr.FactionId.PLAYER;

		GameObject objData = keep(newObject("PlayerDataMgr"));
		objData.AddComponent<PlayerDataMgr>().texPortraitImage = new Texture2D(4, 4);
		objData.AddComponent<QuestMgr>();
		objData.AddComponent<AchievementMgr>();
		objData.AddComponent<RecipeMgr>();

		GameObject objInterface = keep(newObject("PlayerInterface"));
		PlayerInterface pi = objInterface.AddComponent<PlayerInterface>();
		SceneSetupGui.wirePlayerInterface(pi);
		pi.tCamControl = GameObject.Find("CamControl").transform;
	}

	/// <summary>
	/// The floating world label MyGameMgr keeps (hidden on every load).
	/// </summary>
	protected static WorldText buildWorldText()
	{
		GameObject obj = keep(newObject("WorldText"));
		WorldText worldText = obj.AddComponent<WorldText>();
		GameObject objText = newObject("Text");
		objText.transform.parent = obj.transform;
		objText.AddComponent<MeshRenderer>();
		worldText.txtMesh = objText.AddComponent<TextMesh>();
		GameObject objShadow = newObject("Shadow");
		objShadow.transform.parent = obj.transform;
		objShadow.AddComponent<MeshRenderer>();
		worldText.txtMeshShadow = objShadow.AddComponent<TextMesh>();
		GameObject objIcon = newObject("Icon");
		objIcon.transform.parent = obj.transform;
		worldText.objIcon = objIcon;
		return worldText;
	}

	/// <summary>
	/// The icon MyGameMgr shows over a looked-at object: a renderer and a caption.
	/// </summary>
	protected static WorldIcon buildWorldIcon()
	{
		GameObject obj = keep(newObject("WorldIcon"));
		obj.AddComponent<MeshRenderer>();
		WorldIcon worldIcon = obj.AddComponent<WorldIcon>();
		worldIcon.texDefault = new Texture2D(4, 4);
		worldIcon.texAlternate = new Texture2D(4, 4);
		GameObject objCaption = newObject("Caption");
		objCaption.transform.parent = obj.transform;
		objCaption.AddComponent<MeshRenderer>();
		objCaption.AddComponent<TextMesh>();
		obj.SetActive(false);
		return worldIcon;
	}

	/// <summary>
	/// Prefabs the code loads by path: the GUI's text styles, the actor models named in
	/// Resources/Data/actorModels and the equipped items' models.
	/// </summary>
	protected static void registerPrefabs()
	{
		for (int i = 1; i <= 5; i++) {
			GameObject text = Resources.newPrefab("Framework/Prefabs/TextStyle" + i + "HighRez");
			text.AddComponent<MeshRenderer>();
			TextMesh tm = text.AddComponent<TextMesh>();
			tm.fontSize = 32;
			tm.characterSize = 0.1f;
		}
		string[] models = { "humanMale", "humanFemale", "elfMale", "elfFemale", "trollMale", "wolf", "bandit" };
		foreach (string modelId in models) {
			if (Resources.Load(GameModel.RESOURCE_BASE + modelId) != null) {
				continue;
			}
			GameObject model = Resources.newPrefab(GameModel.RESOURCE_BASE + modelId);
			model.AddComponent<Animator>();
			model.AddComponent<AnimatorGameModel>();
			GameModel gameModel = model.AddComponent<GameModel>();
			gameModel.footsteps = true;
			GameObject body = new GameObject("Body");
			body.transform.parent = model.transform;
			// the slot that body armour's material replaces
			body.AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			// the bone a ledge climb asks the animator for, holding the hand's mount, and the other
			// mounts that items and particles attach to
			Transform hand = newChild(model.transform, "RightHand", new Vector3(0.3f, 1.0f, 0));
			gameModel.mountPrimary = newChild(hand, "Primary", Vector3.zero);
			gameModel.mountSecondary = newChild(model.transform, "Secondary", new Vector3(-0.3f, 1.0f, 0));
			gameModel.mountHead = newChild(model.transform, "Head", new Vector3(0, 1.7f, 0));
		}
		// what body armour puts on the model (the Material names in Resources/Data/itemsDatabase)
		string[] armour = { "leatherVest" };
		foreach (string matName in armour) {
			if (Resources.Load(GameModel.MATERIAL_RESOURCE_DIR + matName) == null) {
				Material mat = new Material(Shader.Find("Diffuse"));
				mat.name = matName;
				Resources.register(GameModel.MATERIAL_RESOURCE_DIR + matName, mat);
			}
		}
		// what an equipped item shows on the model (the Prefab names in Resources/Data/items*)
		string[] equips = { "shortSword", "longSword", "battleAxe", "huntingBow", "oakStaff", "ironHelm", "woodenShield", "wolfBite" };
		foreach (string prefabName in equips) {
			if (Resources.Load(ItemDefMgr.RESOURCE_BASE_EQUIP + prefabName) == null) {
				Resources.newPrefab(ItemDefMgr.RESOURCE_BASE_EQUIP + prefabName).AddComponent<ItemModel>();
			}
		}
		if (Resources.Load("particles/LevelUp") == null) {
			Resources.newPrefab("particles/LevelUp");
		}
	}

	//
	// small helpers
	//

	public static GameObject newObject(string name)
	{
		return new GameObject(name);
	}

	public static GameObject newObject(string name, Vector3 pos, Quaternion rot)
	{
		GameObject obj = new GameObject(name);
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		return obj;
	}

	/// <summary>
	/// A blank child of parent at localPos.
	/// </summary>
	protected static Transform newChild(Transform parent, string name, Vector3 localPos)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		t.localPosition = localPos;
		return t;
	}

	/// <summary>
	/// Keeps a root object through scene loads.
	/// </summary>
	protected static GameObject keep(GameObject obj)
	{
		Object.DontDestroyOnLoad(obj);
		return obj;
	}
}
