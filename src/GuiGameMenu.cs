using UnityEngine;

/// <summary>
/// The in-game menu's buttons: Menu pauses the game and shows the menu tabs with the game page,
/// SaveGame shows the list of saves, Resume goes back to play and MainMenu returns to the main menu;
/// Inventory (also the portrait in play), Stats, IncreaseAtts and Shop show those pages with the tabs;
/// Map (the compass in play) pauses the game and shows the local map.
/// </summary>
public class GuiGameMenu : SimpleEventHandler
{
	/// <summary>
	/// Tags of the game page (also shown by BtnApplyOptions and GuiGameListSave) and of the saves list.
	/// </summary>
	public static string TAG_GUI_GAME_MENU = "GuiGameMenu";
	public static string TAG_GUI_SAVE_GAME = "GuiSaveGame";

	/// <summary>
	/// Tags of the inventory, the stats page and the attribute points panel (GuiIncreaseAttsPanel
	/// goes back to the stats page by its tag).
	/// </summary>
	public static string TAG_GUI_INVENTORY = "GuiInventory";
	public static string TAG_GUI_STATS = "GuiStats";
	public static string TAG_GUI_INCREASE_ATTS = "GuiIncreaseAtts";

	/// <summary>
	/// Tag of the local map (GuiMapLocalOverlay), opened by the compass in play.
	/// </summary>
	public static string TAG_GUI_MAP = "GuiMap";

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
		} else if (elem.elemData1 == "Inventory") {
			// the portrait in play, or the menu tab
			if (!GameMgr.instance.isGamePaused()) {
				GameMgr.instance.pauseGame();
			}
			SimpleGUI.instance.showOnlyElementsWithTags(GuiCommon.TAG_GUI_MENU_TABS, TAG_GUI_INVENTORY);
		} else if (elem.elemData1 == "Stats") {
			SimpleGUI.instance.showOnlyElementsWithTags(GuiCommon.TAG_GUI_MENU_TABS, TAG_GUI_STATS);
		} else if (elem.elemData1 == "IncreaseAtts") {
			SimpleGUI.instance.showOnlyElementsWithTags(GuiCommon.TAG_GUI_MENU_TABS, TAG_GUI_INCREASE_ATTS);
		} else if (elem.elemData1 == "Shop") {
			SimpleGUI.instance.showOnlyElementsWithTags(GuiCommon.TAG_GUI_MENU_TABS, MyGameMgr.TAG_GUI_TRADE_SPECIAL);
		} else if (elem.elemData1 == "Map") {
			if (!GameMgr.instance.isGamePaused()) {
				GameMgr.instance.pauseGame();
			}
			SimpleGUI.instance.showOnlyElementsWithTag(TAG_GUI_MAP);
		} else if (elem.elemData1 == "MainMenu") {
			MyGameMgr.getInstance().returnToMainMenu();
		}
	}
}
