/*
 * Queues three plain text steps about fishing, all under the same Fishing id and in the order
 * shown, with no GUI element or highlight.
 */
using UnityEngine;

public class TutorialFishing : Tutorial {

	void Start () {
		if(GameMgr.instance == null) {
			return;
		}
		TutorialStep step = null;
		step = new TutorialStep("Fishing", "You can catch fish and use them in recipes.");
		listSteps.Add(step);
		step = new TutorialStep("Fishing", "Equip your fishing pole and press the attack button to cast your line into the water.");
		listSteps.Add(step);
		step = new TutorialStep("Fishing", "When you see ripples near your line, press the Attack button to reel in the fish.");
		listSteps.Add(step);
	}
}
