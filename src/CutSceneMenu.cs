/*
 * Main menu cut scene. When a GameMgr exists, Start hides all GUI elements and shouldStart allows
 * the scene to run. The scene frees the camera, places it at CameraPosition and asks for a
 * language on a first start. It then waits for a tap while the camera moves through fifteen keyed
 * views, and finally shows the main menu GUI. isComplete is reset to false at each begin.
 */
using UnityEngine;

/*
==================
CutSceneMenu
==================
*/
[AddComponentMenu("CutScenes/CutSceneMenu")]
public class CutSceneMenu : CutScene
{
	/// <summary>
	/// Static, so all CutSceneMenu instances share this one flag.
	/// </summary>
	public static bool isComplete = false;

//  ==================================================
	private void Start()
	{
		// Without a GameMgr nothing is hidden, and shouldStart refuses for the same reason.
		if (GameMgr.instance == null)
		{
		    return;
		}
		SimpleGUI.instance.hideAllElements();
	}
	
//  ==================================================
	public override bool shouldStart()
	{
		if (GameMgr.instance == null)
		{
		    return false;
		}
		return true;
	}
	
//  ==================================================
	protected override void onBeginCutScene()
	{
		isComplete = false;
		
		this.hideGameGui();

		this.addEvent(EvtCameraMode.create(CameraMgr.Mode.Free));
		this.addEvent(EvtCameraPosition.create("CameraPosition"));
		
		// Until a language has been picked (a first start), its choice comes before the tap.
		if (PlayerPrefs.GetInt(LanguageMgr.FLAG_PICKED_LANG, 0) == 0)
		{
			this.addEvent(EvtWaitForLang.create("GuiLanguage", null));
		}
		
		// The leading spaces are part of the shown text. Keys are 12 apart from 24 to 192 and end
		// at CameraPosition, where the camera was first placed.
		EvtWaitForTap evtWaitForTap = EvtWaitForTap.create("                        Tap to begin . . . ", "MainMenuCamPath");
		// Each view is found by name and must be active, or GameObject.Find gives null for that
		// key.
		evtWaitForTap.addDestKey(GameObject.Find("CameraView1"), 24.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView2"), 36.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView3"), 48.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView4"), 60.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView5"), 72.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView6"), 84.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView7"), 96.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView8"), 108.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView9"), 120.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView10"), 132.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView11"), 144.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView12"), 156.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView13"), 168.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraView14"), 180.0f);
		evtWaitForTap.addDestKey(GameObject.Find("CameraPosition"), 192.0f);
		this.addEvent(evtWaitForTap);
		
		// Main menu should be here
		this.addEvent(EvtShowGui.create(MyGameMgr.TAG_GUI_MAIN_MENU, true));
	}

//  ==================================================
	protected override void onEndCutScene()
	{
	}

//  ==================================================
	public void notifyCutSceneComplete()
	{
	}
};
