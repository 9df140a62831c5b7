using UnityEngine;

/// <summary>
/// The in-game menu's buttons: Menu pauses the game and shows the menu tabs with the game page,
/// SaveGame shows the list of saves, Resume goes back to play and MainMenu returns to the main menu.
/// </summary>
public class GuiGameMenu : SimpleEventHandler
{
	/// <summary>
	/// Tags of the game page (also shown by BtnApplyOptions and GuiGameListSave) and of the saves list.
	/// </summary>
	public static string TAG_GUI_GAME_MENU = "GuiGameMenu";
	public static string TAG_GUI_SAVE_GAME = "GuiSaveGame";

	public override void onEvent(SimpleGUIElement elem)
	{
		if (elem.elemData1 == "Menu") {
			if (!GameMgr.instance.isGamePaused()) {
				GameMgr.instance.pauseGame();
			}
			SimpleGUI.instance.showOnlyElementsWithTags(GuiCommon.TAG_GUI_MENU_TABS, TAG_GUI_GAME_MENU);
		} else if (elem.elemData1 == "SaveGame") {
			SimpleGUI.instance.showOnlyElementsWithTags(GuiCommon.TAG_GUI_MENU_TABS, TAG_GUI_SAVE_GAME);
		} else if (elem.elemData1 == "Resume") {
			SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME);
			GameMgr.instance.unpauseGame();
		} else if (elem.elemData1 == "MainMenu") {
			MyGameMgr.getInstance().returnToMainMenu();
		}
	}
}
