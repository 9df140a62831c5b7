using UnityEngine;

/// <summary>
/// The main menu's buttons: NewGame starts a new game, LoadGame shows the saved games, Load loads the
/// game selected in that list and Back returns to the menu. Starting or loading fades out first, then
/// sets the game up and launches the game loader.
/// </summary>
public class GuiMainMenu : SimpleEventHandler
{
	/// <summary>
	/// Tag of the saved games list and its buttons.
	/// </summary>
	public static string TAG_GUI_LOAD_GAME = "GuiLoadGame";

	public GuiGameList gameList;

	protected bool newGame;
	protected string filenameToLoad;

	public override void onEvent(SimpleGUIElement elem)
	{
		if (elem.elemData1 == "NewGame") {
			newGame = true;
			startGame();
		} else if (elem.elemData1 == "LoadGame") {
			SimpleGUI.instance.showOnlyElementsWithTag(TAG_GUI_LOAD_GAME);
		} else if (elem.elemData1 == "Load") {
			SimpleGUIElement selection = gameList.getCurrentSelection();
			if (selection == null || !Util.isValid(selection.elemData2)) {
				return;
			}
			newGame = false;
			filenameToLoad = selection.elemData2;
			startGame();
		} else if (elem.elemData1 == "Back") {
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_MAIN_MENU);
		}
	}

	protected void startGame()
	{
		SimpleGUI.instance.hideAllElements();
		GuiFadeMgr.instance.fadeOut(0.0f, 2.0f, gameObject);
	}

	// Events from GuiFadeMgr
	public void onFadeOutStart()
	{
	}

	public void onFadeOutComplete()
	{
		MyGameMgr.globalState = MyGameMgr.GlobalState.LOADING;
		SimpleGUI.instance.hideAllElements();
		MyGameMgr.getInstance().notifyChangeScene();
		if (newGame) {
			GameConfig.createNewGame();
		} else {
			GameConfig.loadGame(filenameToLoad);
		}
		GameConfig.launchGameLoader();
	}
}
