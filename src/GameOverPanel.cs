using UnityEngine;

/** This class handles the event(continue, restart) from GuiGameOver panel     */
public class GameOverPanel : SimpleEventHandler
{

	/// <summary>
	/// Handles Continue and Cancel on the game-over screen. Continue fades out and then loads the
	/// most recent local save.
	/// </summary>
	public SimpleText txtAction;
	
	protected string filenameToLoad;
	
	/* This function handles gui events <p>	*/
	public override void onEvent (SimpleGUIElement elem)
	{
		if (elem.elemData1 == "Continue") {
			// Continue
			filenameToLoad = FileMgr.instance.getMostRecentFileLocal ();
			initGame ();
		} else if (elem.elemData1 == "Cancel") {
			// Quit
			filenameToLoad = null;
			// Quitting just shows the game-over GUI again and loads nothing.
			SimpleGUI.instance.showOnlyElementsWithTag (MyGameMgr.TAG_GUI_GAME_OVER);
		}
	}
	
	public void initGame ()
	{
		SimpleGUI.instance.hideAllElements ();
		// gameObject is passed as the fade target, and it receives the onFadeOutStart and
		// onFadeOutComplete callbacks.
		GuiFadeMgr.instance.fadeOut (0.0f, 2.0f, gameObject);
	}
	
	// Events from GuiFadeMgr
	public void onFadeOutStart ()
	{
	}
	
	public void onFadeOutComplete ()
	{
		MyGameMgr.globalState = MyGameMgr.GlobalState.LOADING;
		SimpleGUI.instance.hideAllElements ();
		MyGameMgr.getInstance ().notifyChangeScene ();
		// The field is copied to a local and then cleared, so a second completion callback cannot
		// load the same file again.
		string filenameToLoad = this.filenameToLoad;
		this.filenameToLoad = null;
		GameConfig.loadGame (filenameToLoad);
		// These objects must live through the scene change: the game manager, the player actor and
		// the main camera.
		DontDestroyOnLoad (MyGameMgr.getInstance ().gameObject);
		// Need access to the player so that we can access the avatar to slap a weapon on it.
		DontDestroyOnLoad (PlayerInterface.instance.currentActor.gameObject);
		DontDestroyOnLoad (Camera.main.gameObject);
		
		GameConfig.launchGameLoader ();
	}

}
