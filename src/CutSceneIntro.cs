/*
 * Intro cut scene: it hides the game GUI, frees the camera, places it at ViewStart, builds a pan
 * animation on the main camera toward Intro1 and Intro2, plays it once and waits one second. At
 * the end the camera goes to third-person mode and the GUI returns.
 */
using UnityEngine;

/*
==================
CutSceneIntro
==================
*/
[AddComponentMenu("CutScenes/CutSceneIntro")]
public class CutSceneIntro : CutScene
{
//  ==================================================
	public CutSceneIntro() { }
	
//  ==================================================
	protected override void onBeginCutScene()
	{
		this.hideGameGui();

		this.addEvent(EvtCameraMode.create(CameraMgr.Mode.Free));
		this.addEvent(EvtCameraPosition.create("ViewStart"));
		EvtCreateMultiAnimation evtPutPanAnimOnCam = EvtCreateMultiAnimation.create("pan", Camera.main.gameObject, false, false); 
		// Key times 2 and 4; both objects are found by name and must be active.
		evtPutPanAnimOnCam.addDestKey(GameObject.Find("Intro1"), 2.0f);
		evtPutPanAnimOnCam.addDestKey(GameObject.Find("Intro2"), 4.0f);
		this.addEvent(evtPutPanAnimOnCam);
		// Plays the clip built above by its "pan" name, so the creation step must come first.
		this.addEvent(EvtPlayAnimation.create("pan", Camera.main.gameObject, false, 0, 1, WrapMode.Once, false));
		
		this.addEvent(EvtDelay.create(1.0f));
	}

//  ==================================================
	protected override void onEndCutScene()
	{
		CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
		this.showGameGui();
	}
}
