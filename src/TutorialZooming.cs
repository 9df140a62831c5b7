/*
 * Queues the camera view steps. With a controller, there is one LB step for first person view; on
 * touch, a pinch-zoom step comes first, followed by a first person step.
 */
using UnityEngine;

public class TutorialZooming : Tutorial {

	void Start () {
		if(GameMgr.instance == null) {
			return;
		}
		TutorialStep step = null;
		if(InputHandler.hasController) {
			step = new TutorialStep("First Person", "Press LB to switch between first and third person view.");
			listSteps.Add(step);
		}
		else {
			step = new TutorialStep("Camera Zoom", "You can pinch with two fingers to zoom the camera in and out.");
			listSteps.Add(step);
			step = new TutorialStep("First Person", "Zoom all the way in to switch to first person view.");
			listSteps.Add(step);
		}
	}
}
