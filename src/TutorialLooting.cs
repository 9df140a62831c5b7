/*
 * Queues one looting step, worded for controller or touch, when GameMgr.instance exists.
 */
using UnityEngine;

public class TutorialLooting : Tutorial {

	void Start () {
		if(GameMgr.instance == null) {
			return;
		}
		TutorialStep step = null;
		if(InputHandler.hasController) {
			step = new TutorialStep("Looting", "Press the A button to to loot containers or dead enemies.");
			listSteps.Add(step);
		}
		else {
			step = new TutorialStep("Looting", "You can loot containers or dead enemies by tapping on them.");
			listSteps.Add(step);
		}
	}

	/// <summary>
	/// Refuses while there is no GameMgr, a cutscene is running, the tutorial has already started
	/// or tutorialId is already a verified achievement. Otherwise it starts only once the Bandit
	/// kill achievement verifies with argument 2.
	/// </summary>
	public override bool shouldStartTutorial() {
		if (GameMgr.instance == null) {
			return false;
		}
		if (CutScene.cutSceneIsRunning) {
			return false;
		}
		if (isStarted) {
			return false;
		}
		if (PlayerDataMgr.instance.achievementMgr.verifyAchievement(tutorialId)) {
			return false;
		}
		if(!PlayerDataMgr.instance.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL, "Bandit"),2)) {
			return false;
		}
		return true;
	}
}
