/*
 * Builds the opening tutorial: a welcome step, then movement, look and activation steps tied to
 * the movement stick or the swipe-look instance, worded for controller or touch. Only the touch
 * movement and look steps get highlights, one offset (0, -0.1) from the stick and one fixed at
 * (0.75, 0.7). Nothing is queued when GameMgr.instance is null.
 */
using UnityEngine;

public class TutorialIntro : Tutorial {

	void Start () {
		if(GameMgr.instance == null) {
			return;
		}
		TutorialStep step = null;
		step = new TutorialStep("Welcome", "Welcome to\nAralon: Forge and Flame");
		listSteps.Add(step);

		if(InputHandler.hasController) {
			step = new TutorialStepShowGuiElement("MovementStick", "Use the Left Stick to move forward, backward, left, and right.", PlayerInterface.instance.stick);
			listSteps.Add(step);
			step = new TutorialStepShowGuiElement("Look", "Use the Right Stick to adjust your view.", SwipeLook.instance);
			listSteps.Add(step);
			step = new TutorialStepShowGuiElement("Activation", "Press A to activate a hilighted object.", SwipeLook.instance);
			listSteps.Add(step);
		}
		else {
			step = new TutorialStepShowGuiElement("MovementStick", "Touch and swipe the lower left side of the screen to move forward, backward, left, and right.", PlayerInterface.instance.stick);
			step.setHilightInfo(PlayerInterface.instance.stick.relPos+new Vector2(0,-0.1f));
			listSteps.Add(step);
			step = new TutorialStepShowGuiElement("SwipeToLook", "Touch and swipe the view area to look around.", SwipeLook.instance);
			step.setHilightInfo(new Vector2(0.75f,0.7f));
			listSteps.Add(step);
			step = new TutorialStepShowGuiElement("Activation", "Tap a hilighted object to activate it.", SwipeLook.instance);
			listSteps.Add(step);
		}
	}

	/// <summary>
	/// Runs when the tutorial begins. The autosave is written before the attack and dodge buttons
	/// are hidden and talents are trained. The class id is compared exactly against five names,
	/// each of which trains two talents with arguments 1,0 and 1,1; any other class trains nothing.
	/// </summary>
	protected override void onStartTutorial() {
		GameState.saveGame(FileMgr.instance.getAutoSaveFilename());
		PlayerInterface.instance.actionBtn.hide(true);
		PlayerInterface.instance.btnDodge.hide(true);
		if(PlayerDataMgr.instance.mainActor.classId == "Warrior") {
			PlayerDataMgr.instance.autoTrainTalent("power_attack",1,0);
			PlayerDataMgr.instance.autoTrainTalent("charge",1,1);
		}
		else if(PlayerDataMgr.instance.mainActor.classId == "Paladin") {
			PlayerDataMgr.instance.autoTrainTalent("holy_wrath",1,0);
			PlayerDataMgr.instance.autoTrainTalent("divine_aura",1,1);
		}
		else if(PlayerDataMgr.instance.mainActor.classId == "Mage") {
			PlayerDataMgr.instance.autoTrainTalent("fireball",1,0);
			PlayerDataMgr.instance.autoTrainTalent("frostbolt",1,1);
		}
		else if(PlayerDataMgr.instance.mainActor.classId == "Ranger") {
			PlayerDataMgr.instance.autoTrainTalent("steady_shot",1,0);
			PlayerDataMgr.instance.autoTrainTalent("entangle",1,1);
		}
		else if(PlayerDataMgr.instance.mainActor.classId == "Rogue") {
			PlayerDataMgr.instance.autoTrainTalent("stealth",1,0);
			PlayerDataMgr.instance.autoTrainTalent("backstab",1,1);
		}
	}
}
