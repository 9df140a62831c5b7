using UnityEngine;

/// <summary>
/// The GUI root of the first scene, built in code for SceneSetup: a SimpleGUI with every panel that
/// the code shows by tag, and in each panel the elements its handler's fields point to. Sizes and
/// positions are screen fractions (relPos from the upper left). Panels other than the opening text
/// start hidden.
/// </summary>
public class SceneSetupGui
{
	public static string PREFAB_LIST_ENTRY = "Gui/ListEntry";
	public static string PREFAB_LIST_BUTTON = "Gui/ListButton";
	public static string PREFAB_STATUS_TEXT = "Gui/StatusText";

	protected static SimpleGUI gui;

	// elements that the managers and the player interface point to, wired once those exist
	protected static SimpleQuad elemGameMessage;
	protected static SimpleText txtGameMessage;
	protected static ActionWheel actionWheel;
	protected static SimpleGUIElement actionBtn;
	protected static SimpleGUIElement btnDodge;
	protected static SimpleGUIElement btnInventory;
	protected static SimpleGUIElement stick;
	protected static SimpleGUIElement elemCompass;
	protected static GameObject objGameMenu;
	protected static GuiProgressBar progressBar;

	/// <summary>
	/// The GUI root with all panels; needs the main camera and the text style prefabs.
	/// </summary>
	public static SimpleGUI buildGui()
	{
		GameObject entry = Resources.newPrefab(PREFAB_LIST_ENTRY);
		SimpleQuad entryQuad = entry.AddComponent<SimpleQuad>();
		entryQuad.sizeIsScreenRel = true;
		entryQuad.size = new Vector2(0.4f, 0.07f);

		GameObject entryButton = Resources.newPrefab(PREFAB_LIST_BUTTON);
		SimplePushButton entryBtn = entryButton.AddComponent<SimplePushButton>();
		entryBtn.sizeIsScreenRel = true;
		entryBtn.size = new Vector2(0.5f, 0.07f);
		Resources.newPrefab(PREFAB_STATUS_TEXT).AddComponent<SimpleText>();

		gui = new GameObject("SimpleGUI").AddComponent<SimpleGUI>();

		buildBackgroundFade();
		buildCutSequence();
		buildLanguageChoice();
		buildMainMenu();
		buildCharacterCreation();
		buildGame();
		buildGameMenu();
		buildConfirmDialog();
		buildMapOverlay();
		buildDialogOptions();
		buildLoot();
		buildStationPanels();
		buildItemInfo();
		buildInventory();
		buildTrade();
		buildTraining();
		buildTradeSpecial();
		buildStats();
		buildGameOver();
		buildCustomizeFace();
		return gui;
	}

	/// <summary>
	/// The full-screen quad MyGameMgr fades with (found by name).
	/// </summary>
	protected static void buildBackgroundFade()
	{
		SimpleQuad fade = quad(gui.gameObject, "BackgroundFade", MyGameMgr.TAG_GUI_UNTAGGED, Vector2.zero, Vector2.one);
		fade.gameObject.AddComponent<GuiFader>();
		fade.guiLayer = 3;
		fade.isEnabled = false;
	}

	/// <summary>
	/// The cut scene text panel: a tap anywhere continues the running scene. Shown at the start,
	/// since the opening's "Tap to begin" asks for it before the GUI has registered its elements.
	/// </summary>
	protected static void buildCutSequence()
	{
		SimpleGUIContainer panel = container("CutSequence", CutScene.TAG_GUI_CUT_SEQUENCE, Vector2.zero, Vector2.one);
		panel.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		GuiCutSequence handler = panel.gameObject.AddComponent<GuiCutSequence>();
		SimplePushButton tapAnywhere = button(panel.gameObject, "TapAnywhere", "Continue", null, Vector2.one, 0, panel.gameObject);
		tapAnywhere.useAutoLayout = false;
		handler.txtTitle = text(panel.gameObject, "Title", "", new Vector2(0.5f, 0.65f));
		handler.txtMain = text(panel.gameObject, "Text", "", new Vector2(0.5f, 0.8f));
	}

	/// <summary>
	/// The language choice of a first start (EvtWaitForLang): a button for each language, sending
	/// its code to BtnLanguageChoose.
	/// </summary>
	protected static void buildLanguageChoice()
	{
		SimpleGUIContainer panel = container("ChooseLanguage", "GuiLanguage", new Vector2(0.35f, 0.15f), new Vector2(0.3f, 0.7f));
		for (int i = 0; i < LanguageMgr.Languages.Length; i++) {
			button(panel.gameObject, "BtnLanguage" + i, LanguageMgr.Languages[i], LanguageMgr.LanguageDesc[i], new Vector2(0.3f, 0.1f), i, null).gameObject.AddComponent<BtnLanguageChoose>();
		}
		hideAll(panel);
	}

	/// <summary>
	/// The main menu and the list of saved games to load.
	/// </summary>
	protected static void buildMainMenu()
	{
		SimpleGUIContainer menu = container("MainMenu", MyGameMgr.TAG_GUI_MAIN_MENU, new Vector2(0.35f, 0.3f), new Vector2(0.3f, 0.4f));
		GuiMainMenu handler = menu.gameObject.AddComponent<GuiMainMenu>();
		button(menu.gameObject, "BtnNewGame", "NewGame", "New Game", new Vector2(0.3f, 0.1f), 0, menu.gameObject);
		button(menu.gameObject, "BtnLoadGame", "LoadGame", "Load Game", new Vector2(0.3f, 0.1f), 1, menu.gameObject);
		hideAll(menu);

		SimpleGUIContainer list = listContainer("LoadGameList", GuiMainMenu.TAG_GUI_LOAD_GAME, new Vector2(0.05f, 0.1f), new Vector2(0.45f, 0.8f));
		GuiGameList gameList = list.gameObject.AddComponent<GuiGameList>();
		handler.gameList = gameList;
		hideAll(list);

		SimpleGUIContainer side = container("LoadGameButtons", GuiMainMenu.TAG_GUI_LOAD_GAME, new Vector2(0.6f, 0.1f), new Vector2(0.35f, 0.8f));
		side.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		gameList.txtInfo = text(side.gameObject, "Info", "", new Vector2(0.15f, 0.02f));
		gameList.quadScreenshot = screenshotQuad(side.gameObject, new Vector2(0.0f, 0.12f));
		gameList.elemLoadButton = fixedButton(side.gameObject, "BtnLoad", "Load", "Load", new Vector2(0.0f, 0.35f), menu.gameObject);
		gameList.elemDeleteButton = fixedButton(side.gameObject, "BtnDelete", "DeleteGame", "Delete", new Vector2(0.0f, 0.45f), list.gameObject);
		gameList.elemUploadButton = fixedButton(side.gameObject, "BtnUpload", "UploadGame", "Upload", new Vector2(0.0f, 0.55f), list.gameObject);
		gameList.elemDownloadButton = fixedButton(side.gameObject, "BtnDownload", "DownloadGame", "Download", new Vector2(0.0f, 0.65f), list.gameObject);
		fixedButton(side.gameObject, "BtnBack", "Back", "Back", new Vector2(0.0f, 0.75f), menu.gameObject);
		hideAll(side);
	}

	/// <summary>
	/// The character creation steps: race, class, customise, name. Each list panel has its Next and
	/// Prev buttons (and description) in a second panel of the same tag, so a button press does not
	/// count as a choice in the list.
	/// </summary>
	protected static void buildCharacterCreation()
	{
		SimpleGUIContainer races = listContainer("ChooseRace", "GuiChooseRace", new Vector2(0.05f, 0.1f), new Vector2(0.45f, 0.6f));
		PanelChooseRace panelRace = races.gameObject.AddComponent<PanelChooseRace>();
		panelRace.txtDesc = stepButtons("ChooseRaceButtons", "GuiChooseRace", races.gameObject, false);
		hideAll(races);

		SimpleGUIContainer classes = listContainer("ChooseClass", "GuiChooseClass", new Vector2(0.05f, 0.1f), new Vector2(0.45f, 0.6f));
		PanelChooseClass panelClass = classes.gameObject.AddComponent<PanelChooseClass>();
		panelClass.txtDesc = stepButtons("ChooseClassButtons", "GuiChooseClass", classes.gameObject, true);
		hideAll(classes);

		SimpleGUIContainer customize = container("Customize", "GuiCustomize", new Vector2(0.05f, 0.1f), new Vector2(0.45f, 0.6f));
		PanelCustomize panelCustomize = customize.gameObject.AddComponent<PanelCustomize>();
		panelCustomize.txtDesc = stepButtons("CustomizeButtons", "GuiCustomize", customize.gameObject, true);
		hideAll(customize);

		SimpleGUIContainer name = container("ChooseName", "GuiChooseName", new Vector2(0.3f, 0.3f), new Vector2(0.4f, 0.4f));
		PanelChooseName panelName = name.gameObject.AddComponent<PanelChooseName>();
		SimplePushButton enterName = button(name.gameObject, "BtnEnterName", "EnterName", "Player", new Vector2(0.4f, 0.1f), 0, null);
		enterName.gameObject.AddComponent<BtnKeyboardInput>();
		panelName.elemEnterName = enterName;
		button(name.gameObject, "BtnDone", "Done", "Done", new Vector2(0.2f, 0.08f), 1, name.gameObject);
		button(name.gameObject, "BtnPrev", "Prev", "Back", new Vector2(0.2f, 0.08f), 2, name.gameObject);
		hideAll(name);
	}

	/// <summary>
	/// A panel with the step's description and its Next (and Prev) buttons, sending to handlerObj.
	/// </summary>
	protected static SimpleText stepButtons(string name, string guiTag, GameObject handlerObj, bool withPrev)
	{
		SimpleGUIContainer panel = container(name, guiTag, new Vector2(0.55f, 0.1f), new Vector2(0.4f, 0.8f));
		panel.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		SimpleText desc = text(panel.gameObject, "Desc", "", new Vector2(0.2f, 0.05f));
		fixedButton(panel.gameObject, "BtnNext", "Next", "Next", new Vector2(0.05f, 0.6f), handlerObj);
		if (withPrev) {
			fixedButton(panel.gameObject, "BtnPrev", "Prev", "Back", new Vector2(0.05f, 0.7f), handlerObj);
		}
		hideAll(panel);
		return desc;
	}

	/// <summary>
	/// The play GUI (tag GuiGame): menu button, action wheel and buttons, movement stick, compass,
	/// frame counter, game message, event log and the swipe-to-look area.
	/// </summary>
	protected static void buildGame()
	{
		SimpleGUIContainer hud = container("GameHud", MyGameMgr.TAG_GUI_GAME, Vector2.zero, Vector2.one);
		hud.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		GameObject objMenu = hud.gameObject;
		objMenu.AddComponent<GuiGameMenu>();
		objGameMenu = objMenu;
		fixedButton(objMenu, "BtnMenu", "Menu", "Menu", new Vector2(0.85f, 0.02f), objMenu);
		actionBtn = fixedActorButton(objMenu, "BtnAttack", "Attack", new Vector2(0.85f, 0.75f), PlayerInterface.PlayerCommand.Attack);
		btnDodge = fixedActorButton(objMenu, "BtnDodge", "Dodge", new Vector2(0.7f, 0.85f), PlayerInterface.PlayerCommand.Dodge);
		btnInventory = fixedButton(objMenu, "BtnInventory", "Inventory", "Inventory", new Vector2(0.02f, 0.02f), objMenu);
		stick = fixedQuad(objMenu, "Stick", new Vector2(0.05f, 0.7f), new Vector2(0.15f, 0.2f));
		// the compass turns with the player, its heading written over it; a tap on it opens the map
		SimplePushButton compass = fixedButton(objMenu, "Compass", "Map", null, new Vector2(0.465f, 0.02f), objMenu);
		compass.size = new Vector2(0.07f, 0.093f);
		compass.gameObject.AddComponent<GuiCompassMap>();
		elemCompass = compass;
		text(objMenu, "Heading", "", new Vector2(0.5f, 0.05f)).gameObject.AddComponent<GuiCompass>();
		text(objMenu, "Fps", "", new Vector2(0.92f, 0.11f)).gameObject.AddComponent<GuiFpsCounter>();
		hideAll(hud);

		SimpleGUIContainer wheel = container("ActionButtons", MyGameMgr.TAG_GUI_GAME, new Vector2(0.3f, 0.88f), new Vector2(0.4f, 0.1f));
		wheel.layoutMode = SimpleGUIContainer.LayoutMode.HORIZONTAL;
		SimpleGUIElement[] buttons = new SimpleGUIElement[6];
		for (int i = 0; i < buttons.Length; i++) {
			SimplePushButton btn = button(wheel.gameObject, "ActionBtn" + i, string.Empty, null, new Vector2(0.06f, 0.08f), i, null);
			btn.gameObject.AddComponent<BtnActorAction>();
			// Its renderer is there from the scene, before the GUI initialises: the player's
			// OnLevelWasLoaded sets the wheel's alpha on it when a play scene is the first loaded.
			btn.gameObject.AddComponent<MeshRenderer>();
			buttons[i] = btn;
		}
		hideAll(wheel);
		actionWheel = new GameObject("ActionWheel").AddComponent<ActionWheel>();
		actionWheel.transform.parent = gui.transform;
		actionWheel.tag = MyGameMgr.TAG_GUI_GAME;
		actionWheel.actionButtons = buttons;
		actionWheel.elemInfo = quad(gui.gameObject, "ActionInfo", MyGameMgr.TAG_GUI_UNTAGGED, new Vector2(0.4f, 0.7f), new Vector2(0.2f, 0.05f));
		actionWheel.elemHilight = quad(gui.gameObject, "ActionHilight", MyGameMgr.TAG_GUI_UNTAGGED, new Vector2(0.4f, 0.7f), new Vector2(0.06f, 0.08f));
		actionWheel.isEnabled = false;
		actionWheel.elemInfo.isEnabled = false;
		actionWheel.elemHilight.isEnabled = false;

		SimpleText txtMessageLabel = text(gui.gameObject, "GameMessageText", "", Vector2.zero);
		elemGameMessage = quad(gui.gameObject, "GameMessage", MyGameMgr.TAG_GUI_UNTAGGED, new Vector2(0.3f, 0.3f), new Vector2(0.4f, 0.08f));
		elemGameMessage.guiLayer = 2;
		txtMessageLabel.transform.parent = elemGameMessage.transform;
		hideAll(elemGameMessage);
		txtGameMessage = text(gui.gameObject, "TxtGameMessage", "", new Vector2(0.5f, 0.2f));
		txtGameMessage.guiLayer = 2;
		txtGameMessage.isEnabled = false;

		// The loot bar (GuiProgressBar): the bar grows over its background, both shown while in use.
		progressBar = quad(gui.gameObject, "ProgressBar", MyGameMgr.TAG_GUI_UNTAGGED, new Vector2(0.35f, 0.6f), new Vector2(0.3f, 0.03f)).gameObject.AddComponent<GuiProgressBar>();
		progressBar.quadBackground = quad(gui.gameObject, "ProgressBackground", MyGameMgr.TAG_GUI_UNTAGGED, new Vector2(0.35f, 0.6f), new Vector2(0.3f, 0.03f));
		hideAll(progressBar.GetComponent<SimpleQuad>());
		hideAll(progressBar.quadBackground);

		SimpleGUIContainer log = container("GameEventLog", MyGameMgr.TAG_GUI_GAME, new Vector2(0.02f, 0.15f), new Vector2(0.3f, 0.3f));
		GameEventLog eventLog = log.gameObject.AddComponent<GameEventLog>();
		eventLog.texEmpty = new Texture2D(4, 4);
		eventLog.elemEvents = new SimpleGUIElement[3];
		// One slot a line, each under the one before: GameEventLog slides a message in to its slot's place.
		for (int i = 0; i < eventLog.elemEvents.Length; i++) {
			eventLog.elemEvents[i] = quad(log.gameObject, "Event" + i, MyGameMgr.TAG_GUI_GAME, new Vector2(0f, i * 0.06f), new Vector2(0.05f, 0.05f));
		}
		hideAll(log);

		SwipeLook swipeLook = new GameObject("SwipeLook").AddComponent<SwipeLook>();
		swipeLook.transform.parent = gui.transform;
		swipeLook.tag = MyGameMgr.TAG_GUI_GAME;
		swipeLook.labelLookAt = text(gui.gameObject, "LookAtLabel", "", new Vector2(0.5f, 0.45f));
		swipeLook.labelLookAt.isEnabled = false;
	}

	/// <summary>
	/// The in-game menu: the tabs (resume, main menu), the game page (save), the list of saves and
	/// the options page with its toggles.
	/// </summary>
	protected static void buildGameMenu()
	{
		SimpleGUIContainer tabs = container("MenuTabs", GuiCommon.TAG_GUI_MENU_TABS, new Vector2(0.05f, 0.02f), new Vector2(0.9f, 0.1f));
		tabs.layoutMode = SimpleGUIContainer.LayoutMode.HORIZONTAL;
		tabs.gameObject.AddComponent<GuiGameMenu>();
		button(tabs.gameObject, "BtnResume", "Resume", "Resume", new Vector2(0.14f, 0.08f), 0, tabs.gameObject);
		button(tabs.gameObject, "BtnGame", "Menu", "Game", new Vector2(0.14f, 0.08f), 1, tabs.gameObject);
		button(tabs.gameObject, "BtnOptions", "Options", "Options", new Vector2(0.14f, 0.08f), 2, null).gameObject.AddComponent<BtnGameOptions>();
		button(tabs.gameObject, "BtnInventoryTab", "Inventory", "Inventory", new Vector2(0.14f, 0.08f), 3, tabs.gameObject);
		button(tabs.gameObject, "BtnStats", "Stats", "Stats", new Vector2(0.14f, 0.08f), 4, tabs.gameObject);
		button(tabs.gameObject, "BtnShop", "Shop", "Shop", new Vector2(0.14f, 0.08f), 5, tabs.gameObject);
		hideAll(tabs);

		SimpleGUIContainer page = container("GameMenu", GuiGameMenu.TAG_GUI_GAME_MENU, new Vector2(0.35f, 0.3f), new Vector2(0.3f, 0.4f));
		page.gameObject.AddComponent<GuiGameMenu>();
		button(page.gameObject, "BtnSaveGame", "SaveGame", "Save Game", new Vector2(0.3f, 0.1f), 0, page.gameObject);
		button(page.gameObject, "BtnMainMenu", "MainMenu", "Main Menu", new Vector2(0.3f, 0.1f), 1, page.gameObject);
		hideAll(page);

		SimpleGUIContainer list = listContainer("SaveGameList", GuiGameMenu.TAG_GUI_SAVE_GAME, new Vector2(0.05f, 0.15f), new Vector2(0.45f, 0.8f));
		GuiGameListSave saveList = list.gameObject.AddComponent<GuiGameListSave>();
		hideAll(list);
		SimpleGUIContainer side = container("SaveGameButtons", GuiGameMenu.TAG_GUI_SAVE_GAME, new Vector2(0.6f, 0.15f), new Vector2(0.35f, 0.8f));
		side.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		saveList.txtInfo = text(side.gameObject, "Info", "", new Vector2(0.15f, 0.02f));
		saveList.quadScreenshot = screenshotQuad(side.gameObject, new Vector2(0.0f, 0.12f));
		saveList.elemSaveButton = fixedButton(side.gameObject, "BtnSave", "Save", "Save", new Vector2(0.0f, 0.5f), list.gameObject);
		fixedButton(side.gameObject, "BtnCancel", "Cancel", "Cancel", new Vector2(0.0f, 0.6f), list.gameObject);
		hideAll(side);

		SimpleGUIContainer options = container("OptionsGame", "GuiOptionsGame", new Vector2(0.35f, 0.2f), new Vector2(0.3f, 0.65f));
		options.gameObject.AddComponent<GuiOptionsPanel>();
		// Each toggle keeps its setting in PlayerPrefs and labels itself with the current value.
		button(options.gameObject, "BtnLightingQuality", "LightingQuality", "", new Vector2(0.3f, 0.07f), 0, null).gameObject.AddComponent<BtnLightingQualityToggle>();
		button(options.gameObject, "BtnDetailLevel", "DetailLevel", "", new Vector2(0.3f, 0.07f), 1, null).gameObject.AddComponent<BtnDetailLevelToggle>();
		button(options.gameObject, "BtnActionStyle", "ActionStyle", "", new Vector2(0.3f, 0.07f), 2, null).gameObject.AddComponent<BtnActionStyleToggle>();
		button(options.gameObject, "BtnInvertY", "InvertY", "", new Vector2(0.3f, 0.07f), 3, null).gameObject.AddComponent<BtnInvertYToggle>();
		button(options.gameObject, "BtnLanguage", "Language", "", new Vector2(0.3f, 0.07f), 4, null).gameObject.AddComponent<BtnLanguageToggle>();
		button(options.gameObject, "BtnApply", "Apply", "Done", new Vector2(0.3f, 0.1f), 5, null).gameObject.AddComponent<BtnApplyOptions>();
		hideAll(options);
	}

	/// <summary>
	/// The yes/no dialog (GuiConfirmDialog), e.g. before a save overwrites another.
	/// </summary>
	protected static void buildConfirmDialog()
	{
		SimpleGUIContainer panel = container("ConfirmDialog", GuiConfirmDialog.TAG_GUI_CONFIRM, new Vector2(0.3f, 0.35f), new Vector2(0.4f, 0.3f));
		panel.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		panel.guiLayer = 2;
		GuiConfirmDialog dialog = panel.gameObject.AddComponent<GuiConfirmDialog>();
		dialog.elemBackground = fixedQuad(panel.gameObject, "Background", Vector2.zero, new Vector2(0.4f, 0.3f));
		dialog.txtConfirmMsg = text(panel.gameObject, "Msg", "", new Vector2(0.2f, 0.05f));
		dialog.btnOK = fixedButton(panel.gameObject, "BtnOK", "OK", "OK", new Vector2(0.02f, 0.18f), panel.gameObject);
		dialog.btnCancel = fixedButton(panel.gameObject, "BtnCancel", "Cancel", "Cancel", new Vector2(0.2f, 0.18f), panel.gameObject);
		dialog.btnOK.guiLayer = 2;
		dialog.btnCancel.guiLayer = 2;
		hideAll(panel);
	}

	/// <summary>
	/// The local map overlay (opened by the compass) with Done back to play; PlayerDataMgr gives it
	/// the map of a loaded game.
	/// </summary>
	protected static void buildMapOverlay()
	{
		SimpleGUIContainer panel = container("MapOverlay", "GuiMap", new Vector2(0.2f, 0.1f), new Vector2(0.6f, 0.8f));
		panel.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		// the place names it lists over the map
		panel.prefabPoolGuiElement = (GameObject)Resources.Load(PREFAB_LIST_ENTRY);
		GuiMapLocalOverlay overlay = panel.gameObject.AddComponent<GuiMapLocalOverlay>();
		overlay.mapElem = quad(panel.gameObject, "Map", "GuiMap", Vector2.zero, new Vector2(0.6f, 0.8f));
		overlay.playerElem = quad(panel.gameObject, "MapPlayer", "GuiMap", Vector2.zero, new Vector2(0.02f, 0.02f));
		overlay.questMarkerElem = quad(panel.gameObject, "MapQuest", "GuiMap", Vector2.zero, new Vector2(0.02f, 0.02f));
		overlay.elemTime = text(panel.gameObject, "MapTime", "", new Vector2(0.3f, 0.75f));
		hideAll(panel);
		// apart from the map, which moves to centre the player
		SimpleGUIContainer buttons = container("MapButtons", "GuiMap", new Vector2(0.85f, 0.02f), new Vector2(0.15f, 0.1f));
		buttons.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		fixedButton(buttons.gameObject, "BtnMapDone", "Resume", "Done", Vector2.zero, objGameMenu);
		hideAll(buttons);
	}

	/// <summary>
	/// The NPC dialog's options (pooled buttons), with Bye, Trade and Train shown by the panel itself.
	/// </summary>
	protected static void buildDialogOptions()
	{
		SimpleGUIContainer panel = container("DialogOptions", MyGameMgr.TAG_GUI_DIALOG_OPTIONS, new Vector2(0.25f, 0.45f), new Vector2(0.5f, 0.45f));
		panel.prefabPoolGuiElement = (GameObject)Resources.Load(PREFAB_LIST_BUTTON);
		// each option button sends its tap to the panel
		panel.prefabPoolGuiElement.GetComponent<SimplePushButton>().objHandler = panel.gameObject;
		GuiDialogOptionPanel options = panel.gameObject.AddComponent<GuiDialogOptionPanel>();
		hideAll(panel);
		options.quadBackground = quad(gui.gameObject, "DialogBackground", MyGameMgr.TAG_GUI_UNTAGGED, new Vector2(0.25f, 0.45f), new Vector2(0.5f, 0.45f));
		options.quadBackground.isEnabled = false;
		options.elemBye = button(gui.gameObject, "BtnBye", "Bye", "Bye", new Vector2(0.15f, 0.07f), 0, panel.gameObject);
		options.elemBye.relPos = new Vector2(0.8f, 0.8f);
		options.elemBye.isEnabled = false;
		options.elemTrade = button(gui.gameObject, "BtnTrade", "Trade", "Trade", new Vector2(0.15f, 0.07f), 0, panel.gameObject);
		options.elemTrade.relPos = new Vector2(0.8f, 0.7f);
		options.elemTrade.isEnabled = false;
		options.elemTrain = button(gui.gameObject, "BtnTrain", "Train", "Train", new Vector2(0.15f, 0.07f), 0, panel.gameObject);
		options.elemTrain.relPos = new Vector2(0.8f, 0.6f);
		options.elemTrain.isEnabled = false;
	}

	/// <summary>
	/// The loot window: the container's items and the player's backpack, with take and put.
	/// </summary>
	protected static void buildLoot()
	{
		SimpleGUIContainer loot = listContainer("Loot", MyGameMgr.TAG_GUI_LOOT, new Vector2(0.05f, 0.15f), new Vector2(0.3f, 0.7f));
		GuiInventoryLoot guiLoot = loot.gameObject.AddComponent<GuiInventoryLoot>();
		hideAll(loot);
		// left of the item details, where Take and Put are placed
		guiLoot.containerBackpack = listContainer("LootBackpack", MyGameMgr.TAG_GUI_LOOT, new Vector2(0.38f, 0.15f), new Vector2(0.3f, 0.7f));
		hideAll(guiLoot.containerBackpack);
		SimpleGUIContainer title = container("LootTitle", MyGameMgr.TAG_GUI_LOOT, new Vector2(0.05f, 0.02f), new Vector2(0.9f, 0.1f));
		title.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		guiLoot.txtTitle = text(title.gameObject, "Title", "", new Vector2(0.45f, 0.02f));
		fixedButton(title.gameObject, "BtnDone", "Resume", "Done", new Vector2(0.75f, 0.0f), objGameMenu);
		hideAll(title);
		// The action row is emptied on each selection and given the button that applies.
		guiLoot.actionContainer = actionRow("LootActions", MyGameMgr.TAG_GUI_LOOT);
		guiLoot.btnTake = actionButton("BtnTake", "TakeItem", "Take", loot.gameObject);
		guiLoot.btnPut = actionButton("BtnPut", "PutItem", "Put", loot.gameObject);
		guiLoot.filterContainer = filterBar("LootFilter", MyGameMgr.TAG_GUI_LOOT, new Vector2(0.05f, 0.88f));
	}

	/// <summary>
	/// The panels that world objects open: crafting at a station (with its recipe filters), resting
	/// at a bed, reading a book, the play GUI's floating status texts; and the store manager the karma
	/// panel buys through.
	/// </summary>
	protected static void buildStationPanels()
	{
		SimpleGUIContainer station = container("CraftingStation", "GuiCraftingStation", new Vector2(0.55f, 0.15f), new Vector2(0.4f, 0.7f));
		station.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		GuiCraftStationPanel stationPanel = station.gameObject.AddComponent<GuiCraftStationPanel>();
		stationPanel.txtStation = text(station.gameObject, "Station", "", new Vector2(0.2f, 0.0f));
		SimpleGUIContainer recipes = listContainer("CraftRecipes", "GuiCraftingStation", new Vector2(0.05f, 0.15f), new Vector2(0.45f, 0.7f));
		GuiCraftRecipePanel recipePanel = recipes.gameObject.AddComponent<GuiCraftRecipePanel>();
		recipePanel.txtRecipeInfo = text(station.gameObject, "RecipeInfo", "", new Vector2(0.2f, 0.1f));
		fixedButton(station.gameObject, "BtnCraft", "Craft", "Craft", new Vector2(0.0f, 0.6f), recipes.gameObject);
		fixedButton(station.gameObject, "BtnClose", "Close", "Close", new Vector2(0.2f, 0.6f), station.gameObject);
		// the recipe filters: all, or the recipes of one skill
		string[] filterAtts = { string.Empty, "ALCHEMY", "COOKING" };
		string[] filterLabels = { "All", "Alchemy", "Cooking" };
		for (int i = 0; i < filterAtts.Length; i++) {
			SimplePushButton filter = fixedButton(station.gameObject, "BtnFilter" + filterLabels[i], filterAtts[i], filterLabels[i], new Vector2(0.13f * i, 0.5f), null);
			filter.size = new Vector2(0.12f, 0.07f);
			filter.gameObject.AddComponent<BtnCraftingFilter>().guiToFilter = recipePanel;
		}
		stationPanel.guiRecipes = recipePanel;
		hideAll(station);
		hideAll(recipes);

		SimpleGUIContainer rest = container("Rest", "GuiRest", new Vector2(0.3f, 0.3f), new Vector2(0.4f, 0.4f));
		rest.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		GuiRestPanel restPanel = rest.gameObject.AddComponent<GuiRestPanel>();
		restPanel.txtHours = text(rest.gameObject, "Hours", "", new Vector2(0.2f, 0.05f));
		restPanel.txtTime = text(rest.gameObject, "Time", "", new Vector2(0.2f, 0.12f));
		fixedButton(rest.gameObject, "BtnAddHour", "AddHour", "+", new Vector2(0.0f, 0.2f), rest.gameObject);
		fixedButton(rest.gameObject, "BtnSubtractHour", "SubtractHour", "-", new Vector2(0.2f, 0.2f), rest.gameObject);
		fixedButton(rest.gameObject, "BtnRest", "Rest", "Rest", new Vector2(0.0f, 0.3f), rest.gameObject);
		fixedButton(rest.gameObject, "BtnCancel", "Cancel", "Cancel", new Vector2(0.2f, 0.3f), rest.gameObject);
		hideAll(rest);

		SimpleGUIContainer read = container("Read", "GuiRead", new Vector2(0.2f, 0.15f), new Vector2(0.6f, 0.7f));
		read.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		GuiReadPanel readPanel = read.gameObject.AddComponent<GuiReadPanel>();
		readPanel.txtPage = text(read.gameObject, "Page", "", new Vector2(0.3f, 0.05f));
		readPanel.txtPageNumber = text(read.gameObject, "PageNumber", "", new Vector2(0.3f, 0.5f));
		fixedButton(read.gameObject, "BtnPrevPage", "PrevPage", "<", new Vector2(0.0f, 0.58f), read.gameObject);
		fixedButton(read.gameObject, "BtnNextPage", "NextPage", ">", new Vector2(0.45f, 0.58f), read.gameObject);
		fixedButton(read.gameObject, "BtnClose", "Close", "Close", new Vector2(0.22f, 0.58f), read.gameObject);
		hideAll(read);

		SimpleGUIContainer status = container("GamePanel", MyGameMgr.TAG_GUI_GAME, Vector2.zero, Vector2.one);
		status.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		status.prefabPoolGuiElement = (GameObject)Resources.Load(PREFAB_STATUS_TEXT);
		status.gameObject.AddComponent<GamePanel>();
		hideAll(status);

		new GameObject("IAPMgr").AddComponent<IAPMgr>().transform.parent = gui.transform;
	}

	/// <summary>
	/// The item details the inventory panels share (ItemInfoPanel): name and icon, the item's text,
	/// and up to three icons for its talent, rune and enchantment. Shown by the panels themselves.
	/// </summary>
	protected static void buildItemInfo()
	{
		SimpleGUIContainer panel = container("ItemInfo", MyGameMgr.TAG_GUI_UNTAGGED, new Vector2(0.68f, 0.22f), new Vector2(0.3f, 0.6f));
		panel.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		ItemInfoPanel info = panel.gameObject.AddComponent<ItemInfoPanel>();
		info.quadBackground = fixedQuad(panel.gameObject, "Background", Vector2.zero, new Vector2(0.3f, 0.6f));
		info.elemIcon = fixedQuad(panel.gameObject, "Icon", new Vector2(0.01f, 0.01f), new Vector2(0.06f, 0.08f));
		// under the icon: the panels place their action row at this text's left edge
		info.txt = text(panel.gameObject, "Info", "", new Vector2(0.01f, 0.12f));
		info.elemMiscText = text(panel.gameObject, "Misc", "", new Vector2(0.15f, 0.5f));
		info.elemIcon2 = fixedQuad(panel.gameObject, "Icon2", new Vector2(0.01f, 0.3f), new Vector2(0.06f, 0.08f));
		info.elemIcon3 = fixedQuad(panel.gameObject, "Icon3", new Vector2(0.01f, 0.38f), new Vector2(0.06f, 0.08f));
		info.elemIcon4 = fixedQuad(panel.gameObject, "Icon4", new Vector2(0.01f, 0.46f), new Vector2(0.06f, 0.08f));
		hideAll(panel);
	}

	/// <summary>
	/// The inventory (GuiInventoryEquip, opened by the portrait button and the menu tab): the item
	/// list, its category filter and action row, the ten equip slots with gold, weight and armor,
	/// and what the apply and link actions show (slot picker, slot names, slot highlight).
	/// </summary>
	protected static void buildInventory()
	{
		SimpleGUIContainer list = listContainer("Inventory", GuiGameMenu.TAG_GUI_INVENTORY, new Vector2(0.05f, 0.22f), new Vector2(0.3f, 0.7f));
		GuiInventoryEquip equip = list.gameObject.AddComponent<GuiInventoryEquip>();
		hideAll(list);
		GameObject objLight = new GameObject("InventoryLight");
		objLight.transform.parent = list.transform;
		equip.inventoryLight = objLight.AddComponent<Light>();
		equip.inventoryLight.enabled = false;
		equip.relPosEquipModel = new Vector2(0.52f, 0.5f);
		equip.filterContainer = filterBar("InventoryFilter", GuiGameMenu.TAG_GUI_INVENTORY, new Vector2(0.05f, 0.13f));
		equip.actionContainer = actionRow("InventoryActions", GuiGameMenu.TAG_GUI_INVENTORY);
		equip.btnAction = actionButton("BtnItemAction", string.Empty, "Use", list.gameObject);
		equip.btnAction2 = actionButton("BtnItemAction2", string.Empty, "Link", list.gameObject);

		SimpleGUIContainer slots = container("EquipSlots", GuiGameMenu.TAG_GUI_INVENTORY, new Vector2(0.38f, 0.22f), new Vector2(0.28f, 0.75f));
		slots.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		equip.elemHead = slotButton(slots.gameObject, equip, Inventory.EquipSlot.HEAD, new Vector2(0.0f, 0.0f));
		equip.elemChest = slotButton(slots.gameObject, equip, Inventory.EquipSlot.CHEST, new Vector2(0.0f, 0.1f));
		equip.elemPrimary = slotButton(slots.gameObject, equip, Inventory.EquipSlot.PRIMARY, new Vector2(0.0f, 0.2f));
		equip.elemHands = slotButton(slots.gameObject, equip, Inventory.EquipSlot.GLOVES, new Vector2(0.0f, 0.3f));
		equip.elemLegs = slotButton(slots.gameObject, equip, Inventory.EquipSlot.PANTS, new Vector2(0.0f, 0.4f));
		equip.elemNeck = slotButton(slots.gameObject, equip, Inventory.EquipSlot.NECK, new Vector2(0.2f, 0.0f));
		equip.elemBack = slotButton(slots.gameObject, equip, Inventory.EquipSlot.SHOULDERS, new Vector2(0.2f, 0.1f));
		equip.elemSecondary = slotButton(slots.gameObject, equip, Inventory.EquipSlot.SECONDARY, new Vector2(0.2f, 0.2f));
		equip.elemFinger = slotButton(slots.gameObject, equip, Inventory.EquipSlot.RING, new Vector2(0.2f, 0.3f));
		equip.elemFeet = slotButton(slots.gameObject, equip, Inventory.EquipSlot.BOOTS, new Vector2(0.2f, 0.4f));
		equip.elemGold = text(slots.gameObject, "Gold", "", new Vector2(0.0f, 0.55f));
		equip.elemPlayerWeight = text(slots.gameObject, "Weight", "", new Vector2(0.0f, 0.62f));
		equip.elemPlayerArmor = text(slots.gameObject, "Armor", "", new Vector2(0.0f, 0.69f));
		hideAll(slots);

		// shown by the panel itself, so not tagged with it
		equip.elemChooseSlot = text(gui.gameObject, "ChooseSlot", "Choose a slot", new Vector2(0.5f, 0.1f));
		equip.elemSlotName = text(gui.gameObject, "SlotName", "", Vector2.zero);
		equip.quadHilightSlot = fixedQuad(gui.gameObject, "SlotHilight", Vector2.zero, new Vector2(0.08f, 0.08f));
		GameObject objSlotSelect = new GameObject("SlotSelect");
		objSlotSelect.transform.parent = gui.transform;
		equip.controllerSlotSelect = objSlotSelect.AddComponent<SimplePushButtonSlotSelect>();
		equip.controllerSlotSelect.sizeIsScreenRel = true;
		equip.controllerSlotSelect.size = new Vector2(0.08f, 0.08f);
		equip.controllerSlotSelect.objHandler = list.gameObject;
		hideAll(equip.elemChooseSlot);
		hideAll(equip.elemSlotName);
		hideAll(equip.quadHilightSlot);
		hideAll(equip.controllerSlotSelect);
	}

	/// <summary>
	/// An equip slot: shows the item in the slot and filters the list to it, or picks the slot as
	/// the target of an item being applied.
	/// </summary>
	protected static SimplePushButton slotButton(GameObject parent, GuiInventoryEquip equip, Inventory.EquipSlot slot, Vector2 relPos)
	{
		SimplePushButton btn = fixedButton(parent, "Slot" + slot, "Slot", null, relPos, null);
		btn.size = new Vector2(0.08f, 0.08f);
		BtnSlotFilter filter = btn.gameObject.AddComponent<BtnSlotFilter>();
		filter.guiInventory = equip;
		filter.slot = slot;
		return btn;
	}

	/// <summary>
	/// Trading with a merchant (GuiInventoryTrade, shown by EvtNpcTrade): the merchant's stock, the
	/// player's backpack, buy and sell with the price, and Done.
	/// </summary>
	protected static void buildTrade()
	{
		SimpleGUIContainer shop = listContainer("Trade", MyGameMgr.TAG_GUI_TRADE, new Vector2(0.05f, 0.15f), new Vector2(0.3f, 0.7f));
		GuiInventoryTrade trade = shop.gameObject.AddComponent<GuiInventoryTrade>();
		trade.shopInventory = newInventory("ShopInventory", shop.gameObject);
		hideAll(shop);
		trade.containerBackpack = listContainer("TradeBackpack", MyGameMgr.TAG_GUI_TRADE, new Vector2(0.38f, 0.15f), new Vector2(0.3f, 0.7f));
		hideAll(trade.containerBackpack);
		SimpleGUIContainer title = container("TradeTitle", MyGameMgr.TAG_GUI_TRADE, new Vector2(0.05f, 0.02f), new Vector2(0.9f, 0.1f));
		title.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		trade.txtTitle = text(title.gameObject, "Title", "Trade", new Vector2(0.45f, 0.02f));
		fixedButton(title.gameObject, "BtnDone", DialogOption.CMD_TRADE_DONE, "Done", new Vector2(0.75f, 0.0f), shop.gameObject);
		hideAll(title);
		trade.actionContainer = actionRow("TradeActions", MyGameMgr.TAG_GUI_TRADE);
		trade.btnTake = actionButton("BtnBuy", DialogOption.CMD_BUY, "Buy", shop.gameObject);
		trade.btnPut = actionButton("BtnSell", DialogOption.CMD_SELL, "Sell", shop.gameObject);
		// the price, laid out in the action row before Buy or Sell
		trade.elemTradeValue = quad(gui.gameObject, "TradeValue", MyGameMgr.TAG_GUI_UNTAGGED, Vector2.zero, new Vector2(0.1f, 0.07f));
		hideAll(trade.elemTradeValue);
		trade.filterContainer = filterBar("TradeFilter", MyGameMgr.TAG_GUI_TRADE, new Vector2(0.05f, 0.88f));
	}

	/// <summary>
	/// Training with a trainer (GuiTraining, shown by EvtNpcTrain): the attributes he teaches with the
	/// player's values, and Done.
	/// </summary>
	protected static void buildTraining()
	{
		SimpleGUIContainer list = listContainer("Training", MyGameMgr.TAG_GUI_TRAINING, new Vector2(0.05f, 0.15f), new Vector2(0.4f, 0.7f));
		GuiTraining training = list.gameObject.AddComponent<GuiTraining>();
		hideAll(list);
		SimpleGUIContainer title = container("TrainingTitle", MyGameMgr.TAG_GUI_TRAINING, new Vector2(0.05f, 0.02f), new Vector2(0.9f, 0.1f));
		title.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		training.txtTitle = text(title.gameObject, "Title", "", new Vector2(0.45f, 0.02f));
		fixedButton(title.gameObject, "BtnDone", "Done", "Done", new Vector2(0.75f, 0.0f), list.gameObject);
		hideAll(title);
	}

	/// <summary>
	/// The karma shop (GuiInventoryTradeSpecial, menu tab Shop) and the karma store it sends the
	/// player to (GuiPanelBuyKarma): three karma packs by product index.
	/// </summary>
	protected static void buildTradeSpecial()
	{
		SimpleGUIContainer shop = listContainer("TradeSpecial", MyGameMgr.TAG_GUI_TRADE_SPECIAL, new Vector2(0.05f, 0.22f), new Vector2(0.4f, 0.7f));
		GuiInventoryTradeSpecial special = shop.gameObject.AddComponent<GuiInventoryTradeSpecial>();
		special.shopInventory = newInventory("KarmaShopInventory", shop.gameObject);
		hideAll(shop);
		SimpleGUIContainer side = container("TradeSpecialInfo", MyGameMgr.TAG_GUI_TRADE_SPECIAL, new Vector2(0.5f, 0.13f), new Vector2(0.45f, 0.1f));
		side.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		special.elemKarma = text(side.gameObject, "Karma", "", new Vector2(0.1f, 0.02f));
		special.btnGetKarma = fixedButton(side.gameObject, "BtnGetKarma", "GetKarma", "Get Karma", new Vector2(0.25f, 0.0f), shop.gameObject);
		hideAll(side);
		special.actionContainer = actionRow("TradeSpecialActions", MyGameMgr.TAG_GUI_TRADE_SPECIAL);
		special.btnAction = actionButton("BtnPurchase", "PurchaseItem", "Purchase", shop.gameObject);
		special.btnAction2 = actionButton("BtnPurchase2", string.Empty, string.Empty, shop.gameObject);

		SimpleGUIContainer karma = container("BuyKarma", "GuiBuyKarma", new Vector2(0.35f, 0.2f), new Vector2(0.3f, 0.5f));
		GuiPanelBuyKarma buy = karma.gameObject.AddComponent<GuiPanelBuyKarma>();
		buy.elemKarma = text(karma.gameObject, "Karma", "", new Vector2(0.15f, 0.0f));
		float[] amounts = { 1000, 3000, 7500 };
		for (int i = 0; i < amounts.Length; i++) {
			SimplePushButton btn = button(karma.gameObject, "BtnBuyKarma" + i, "BuyKarma", amounts[i] + " Karma", new Vector2(0.25f, 0.08f), i + 1, karma.gameObject);
			btn.elemInt = i;
			btn.elemFloat = amounts[i];
		}
		hideAll(karma);
	}

	/// <summary>
	/// The stats page (menu tab Stats) with the button to spend attribute points, shown while there
	/// are points; and the panel that spends them (GuiIncreaseAttsPanel) on the primary attributes.
	/// </summary>
	protected static void buildStats()
	{
		SimpleGUIContainer stats = container("Stats", GuiGameMenu.TAG_GUI_STATS, new Vector2(0.35f, 0.3f), new Vector2(0.3f, 0.4f));
		stats.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		fixedButton(stats.gameObject, "BtnAttPoints", "IncreaseAtts", "Attribute Points", new Vector2(0.0f, 0.0f), objGameMenu).gameObject.AddComponent<BtnAttPointsListener>();
		hideAll(stats);

		SimpleGUIContainer atts = listContainer("IncreaseAtts", GuiGameMenu.TAG_GUI_INCREASE_ATTS, new Vector2(0.05f, 0.22f), new Vector2(0.4f, 0.6f));
		GuiIncreaseAttsPanel panel = atts.gameObject.AddComponent<GuiIncreaseAttsPanel>();
		panel.atts = new Attribute.AttributeId[] { Attribute.AttributeId.STRENGTH, Attribute.AttributeId.AGILITY, Attribute.AttributeId.ENDURANCE, Attribute.AttributeId.INTELLECT, Attribute.AttributeId.SPIRIT };
		hideAll(atts);
		SimpleGUIContainer side = container("IncreaseAttsInfo", GuiGameMenu.TAG_GUI_INCREASE_ATTS, new Vector2(0.5f, 0.22f), new Vector2(0.45f, 0.6f));
		side.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		panel.txtAttDesc = text(side.gameObject, "Desc", "", new Vector2(0.2f, 0.05f));
		panel.txtPointsRemaining = text(side.gameObject, "Points", "", new Vector2(0.2f, 0.4f));
		panel.elemBtnIncrease = fixedButton(side.gameObject, "BtnIncrease", "IncreaseAtt", "+", new Vector2(0.0f, 0.0f), atts.gameObject);
		hideAll(side);
	}

	/// <summary>
	/// The game over panel: continue from the most recent save, or stay.
	/// </summary>
	protected static void buildGameOver()
	{
		SimpleGUIContainer panel = container("GameOver", MyGameMgr.TAG_GUI_GAME_OVER, new Vector2(0.3f, 0.3f), new Vector2(0.4f, 0.4f));
		panel.layoutMode = SimpleGUIContainer.LayoutMode.FIXED;
		GameOverPanel gameOver = panel.gameObject.AddComponent<GameOverPanel>();
		gameOver.txtAction = text(panel.gameObject, "Action", "You have died.", new Vector2(0.2f, 0.05f));
		fixedButton(panel.gameObject, "BtnContinue", "Continue", "Continue", new Vector2(0.0f, 0.2f), panel.gameObject);
		fixedButton(panel.gameObject, "BtnCancel", "Cancel", "Cancel", new Vector2(0.2f, 0.2f), panel.gameObject);
		hideAll(panel);
	}

	/// <summary>
	/// The face sliders of the customise step (PanelCustomizeFace), shown with it.
	/// </summary>
	protected static void buildCustomizeFace()
	{
		SimpleGUIContainer panel = container("CustomizeFace", "GuiCustomize", new Vector2(0.05f, 0.72f), new Vector2(0.45f, 0.26f));
		PanelCustomizeFace face = panel.gameObject.AddComponent<PanelCustomizeFace>();
		face.sliderBrow = faceSlider(panel.gameObject, "Brow", 0);
		face.sliderNose = faceSlider(panel.gameObject, "Nose", 1);
		face.sliderMouth = faceSlider(panel.gameObject, "Mouth", 2);
		face.sliderJawWidth = faceSlider(panel.gameObject, "JawWidth", 3);
		face.sliderJawLength = faceSlider(panel.gameObject, "JawLength", 4);
		hideAll(panel);
	}

	protected static BtnMeshModSlider faceSlider(GameObject parent, string name, int order)
	{
		GameObject obj = new GameObject("Slider" + name);
		obj.tag = parent.tag;
		obj.transform.parent = parent.transform;
		BtnMeshModSlider handler = obj.AddComponent<BtnMeshModSlider>();
		SimpleSlider slider = obj.AddComponent<SimpleSlider>();
		slider.sizeIsScreenRel = true;
		slider.size = new Vector2(0.3f, 0.04f);
		slider.containerOrder = order;
		return handler;
	}

	/// <summary>
	/// Gives MyGameMgr the game message elements and the loot bar.
	/// </summary>
	public static void wireGameManager(MyGameMgr mgr)
	{
		mgr.elemGameMessage = elemGameMessage;
		mgr.txtGameMessage = txtGameMessage;
		mgr.guiProgressBar = progressBar;
	}

	public static void wirePlayerInterface(PlayerInterface pi)
	{
		pi.actionWheel = actionWheel;
		pi.actionBtn = actionBtn;
		pi.btnDodge = btnDodge;
		pi.btnInventory = btnInventory;
		pi.stick = stick;
		pi.elemCompass = elemCompass;
	}

	//
	// element helpers
	//

	/// <summary>
	/// A top-level panel (child of the GUI root) with the tag that shows it.
	/// </summary>
	public static SimpleGUIContainer container(string name, string guiTag, Vector2 relPos, Vector2 relSize)
	{
		GameObject obj = new GameObject(name);
		obj.tag = guiTag;
		obj.transform.parent = gui.transform;
		SimpleGUIContainer c = obj.AddComponent<SimpleGUIContainer>();
		c.relPos = relPos;
		c.relSize = relSize;
		c.vRelPadding = new Vector2(0.01f, 0.01f);
		return c;
	}

	/// <summary>
	/// A panel listing pooled entries, one of which can be selected.
	/// </summary>
	public static SimpleGUIContainer listContainer(string name, string guiTag, Vector2 relPos, Vector2 relSize)
	{
		SimpleGUIContainer c = container(name, guiTag, relPos, relSize);
		c.prefabPoolGuiElement = (GameObject)Resources.Load(PREFAB_LIST_ENTRY);
		c.enableSelection = true;
		return c;
	}

	/// <summary>
	/// A push button with a label, sending its events to the handlers on handlerObj (and its own).
	/// </summary>
	public static SimplePushButton button(GameObject parent, string name, string data, string label, Vector2 relSize, int order, GameObject handlerObj)
	{
		// The label is made first: SimpleGUI initialises elements in the order they were made, and a
		// button measures its label as it initialises.
		SimpleText txtLabel = null;
		if (label != null) {
			txtLabel = text(parent, name + "Label", label, Vector2.zero);
		}
		GameObject obj = new GameObject(name);
		obj.tag = parent.tag;
		obj.transform.parent = parent.transform;
		if (txtLabel != null) {
			txtLabel.transform.parent = obj.transform;
		}
		SimplePushButton btn = obj.AddComponent<SimplePushButton>();
		btn.sizeIsScreenRel = true;
		btn.size = relSize;
		btn.elemData1 = data;
		btn.containerOrder = order;
		btn.objHandler = handlerObj;
		return btn;
	}

	/// <summary>
	/// A button placed at relPos inside a panel that does not lay out its elements.
	/// </summary>
	public static SimplePushButton fixedButton(GameObject parent, string name, string data, string label, Vector2 relPos, GameObject handlerObj)
	{
		SimplePushButton btn = button(parent, name, data, label, new Vector2(0.15f, 0.08f), 0, handlerObj);
		btn.useAutoLayout = false;
		btn.relPos = relPos;
		return btn;
	}

	protected static SimplePushButton fixedActorButton(GameObject parent, string name, string label, Vector2 relPos, PlayerInterface.PlayerCommand command)
	{
		SimplePushButton btn = fixedButton(parent, name, string.Empty, label, relPos, null);
		btn.gameObject.AddComponent<BtnActorAction>().command = command;
		return btn;
	}

	/// <summary>
	/// A row of category buttons for an inventory panel (all, weapons, armor, other); the panel
	/// points their BtnInventoryFilter at itself.
	/// </summary>
	protected static SimpleGUIContainer filterBar(string name, string guiTag, Vector2 relPos)
	{
		SimpleGUIContainer bar = container(name, guiTag, relPos, new Vector2(0.6f, 0.08f));
		bar.layoutMode = SimpleGUIContainer.LayoutMode.HORIZONTAL;
		string[] labels = { "All", "Weapons", "Armor", "Other" };
		for (int i = 0; i < labels.Length; i++) {
			SimplePushButton btn = button(bar.gameObject, name + labels[i], "Filter", labels[i], new Vector2(0.12f, 0.07f), i, null);
			btn.elemInt = i - 1;
			btn.gameObject.AddComponent<BtnInventoryFilter>();
		}
		hideAll(bar);
		return bar;
	}

	/// <summary>
	/// The row under an item's details that an inventory panel fills with the buttons that apply.
	/// </summary>
	protected static SimpleGUIContainer actionRow(string name, string guiTag)
	{
		SimpleGUIContainer row = container(name, guiTag, new Vector2(0.68f, 0.85f), new Vector2(0.3f, 0.08f));
		row.layoutMode = SimpleGUIContainer.LayoutMode.HORIZONTAL;
		hideAll(row);
		return row;
	}

	/// <summary>
	/// A button that a panel moves into its action row: untagged, so it shows only from there.
	/// </summary>
	protected static SimplePushButton actionButton(string name, string data, string label, GameObject handlerObj)
	{
		SimplePushButton btn = button(gui.gameObject, name, data, label, new Vector2(0.1f, 0.07f), 0, handlerObj);
		hideAll(btn);
		return btn;
	}

	/// <summary>
	/// The stock of a shop panel.
	/// </summary>
	protected static Inventory newInventory(string name, GameObject parent)
	{
		GameObject obj = new GameObject(name);
		obj.transform.parent = parent.transform;
		return obj.AddComponent<Inventory>();
	}

	protected static SimpleQuad fixedQuad(GameObject parent, string name, Vector2 relPos, Vector2 relSize)
	{
		SimpleQuad q = quad(parent, name, parent.tag, relPos, relSize);
		q.useAutoLayout = false;
		return q;
	}

	public static SimpleQuad quad(GameObject parent, string name, string guiTag, Vector2 relPos, Vector2 relSize)
	{
		GameObject obj = new GameObject(name);
		obj.tag = guiTag;
		obj.transform.parent = parent.transform;
		SimpleQuad q = obj.AddComponent<SimpleQuad>();
		q.sizeIsScreenRel = true;
		q.size = relSize;
		q.relPos = relPos;
		return q;
	}

	/// <summary>
	/// A quad whose material holds a texture that a saved game's screenshot is loaded into.
	/// </summary>
	protected static SimpleQuad screenshotQuad(GameObject parent, Vector2 relPos)
	{
		SimpleQuad q = fixedQuad(parent, "Screenshot", relPos, new Vector2(0.26f, 0.2f));
		q.mat = new Material(Shader.Find("Unlit/Texture"));
		q.mat.mainTexture = new Texture2D(256, 192);
		return q;
	}

	public static SimpleText text(GameObject parent, string name, string txt, Vector2 relPos)
	{
		GameObject obj = new GameObject(name);
		obj.tag = parent.tag;
		obj.transform.parent = parent.transform;
		SimpleText t = obj.AddComponent<SimpleText>();
		t.text = txt;
		t.relPos = relPos;
		t.useAutoLayout = false;
		return t;
	}

	/// <summary>
	/// Marks a panel and everything in it hidden until it is shown.
	/// </summary>
	public static void hideAll(SimpleGUIElement panel)
	{
		foreach (SimpleGUIElement elem in panel.GetComponentsInChildren<SimpleGUIElement>(true)) {
			elem.isEnabled = false;
		}
	}
}
