/*
 * Queues a swim step and then a climb step, with D-Pad or on-screen arrow wording for swimming and
 * activate or tap wording for climbing; neither step has a highlight.
 */
using UnityEngine;

public class TutorialSwimAndClimb : Tutorial {

	void Start () {
		if(GameMgr.instance == null) {
			return;
		}
		TutorialStep step = null;
		if(InputHandler.hasController) {
			step = new TutorialStep("SwimTutorial", "Use the D-Pad arrows to swim up and down.");
			listSteps.Add(step);
			step = new TutorialStep("ClimbTutorial", "Activate a hilighted ledge to climb up.");
			listSteps.Add(step);
		}
		else {
			step = new TutorialStep("SwimTutorial", "Use the arrows to swim up and down.");
			listSteps.Add(step);
			step = new TutorialStep("ClimbTutorial", "Tap on hilighted ledges to climb up.");
			listSteps.Add(step);
		}
	}
}
