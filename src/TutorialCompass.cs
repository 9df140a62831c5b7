/*
 * Queues a compass step and then a map step, both highlighted at the compass element's relative
 * position plus (0.05, 0.2); only the map text differs between controller and touch. Nothing is
 * queued when GameMgr.instance is null.
 */
using UnityEngine;

public class TutorialCompass : Tutorial {

	void Start () {
		if(GameMgr.instance == null) {
			return;
		}
		TutorialStep step = null;
		step = new TutorialStep("CompassTutorial", "The compass shows your direction of travel.");
		step.setHilightInfo(PlayerInterface.instance.elemCompass.relPos+new Vector2(0.05f,0.2f));
		listSteps.Add(step);
		if(InputHandler.hasController) {
			step = new TutorialStep("MapTutorial", "Press RB toggle the local map of your surroundings.");
			step.setHilightInfo(PlayerInterface.instance.elemCompass.relPos+new Vector2(0.05f,0.2f));
			listSteps.Add(step);
		}
		else {
			step = new TutorialStep("MapTutorial", "Tap on the compass to see a detailed map of your surroundings.");
			step.setHilightInfo(PlayerInterface.instance.elemCompass.relPos+new Vector2(0.05f,0.2f));
			listSteps.Add(step);
		}
	}
}
