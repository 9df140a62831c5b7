/*
 * Queues one talking step, with A-button or tap wording, when GameMgr.instance exists.
 */
using UnityEngine;

public class TutorialTalking : Tutorial {

	void Start () {
		if(GameMgr.instance == null) {
			return;
		}
		TutorialStep step = null;
		if(InputHandler.hasController) {
			step = new TutorialStep("Talking", "You can talk to friendly characters by pressing the A button.");
			listSteps.Add(step);
		}
		else {
			step = new TutorialStep("Talking", "You can talk to friendly characters by tapping on them.");
			listSteps.Add(step);
		}
	}

	/// <summary>
	/// Uses the same gate as the looting tutorial. It checks in order for a GameMgr, a running
	/// cutscene, an earlier start and an already recorded tutorialId, then waits for the Bandit
	/// kill achievement to verify with argument 2.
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
