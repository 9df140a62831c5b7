using UnityEngine;

/**
 * This class holds the names for prefabs and maybe some common colors and images. 
 * 
 * When we have different prefabs that have the same general purpose, we want them to refer by the same name so at run-time a program can just
 * ask for dialog.showConfirmDialog No matter which dialog prefab is loaded, this method should trigger the show() method in whichever dialog.
 *
 * See SceneMgr.load*SceneDontDestroy();  Look at the onLevelWasLoaded for each GUI script (those implementing MonoBehaviour) that get loaded via DontDestroyOnLoad().
 */
public class GuiCommon
{

	/// <summary>
	/// These are tag names shared by the GUI prefabs. The tags on the prefabs must match these
	/// strings for show and hide by tag to find them.
	/// </summary>
	public static string TAG_GUI_MENU_TABS = "GuiMenuTabs";
	public static string TAG_GUI_QUESTS = "GuiQuests";
	public static string TAG_GUI_QUEST_STEPS = "GuiQuestSteps";
}
