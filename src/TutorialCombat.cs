/*
 * Builds the attack and dodge combat steps, each tied to its on-screen button. With a controller,
 * the text names face buttons. On touch, each highlight is placed at the button's relative
 * position plus (0, 0.15). Nothing is queued when GameMgr.instance is null.
 */
using UnityEngine;

public class TutorialCombat : Tutorial {

	void Start () {
		if(GameMgr.instance == null) {
			return;
		}
		TutorialStep step = null;
		if(InputHandler.hasController) {
			step = new TutorialStepShowGuiElement("AttackButton", "Press the X button to draw your weapon and attack.", PlayerInterface.instance.actionBtn);
			listSteps.Add(step);
			step = new TutorialStepShowGuiElement("DodgeButton", "Press the Y button to perform a roll. ", PlayerInterface.instance.btnDodge);
			listSteps.Add(step);
		}
		else {
			step = new TutorialStepShowGuiElement("AttackButton", "Tap the attack button to draw your weapon and attack.", PlayerInterface.instance.actionBtn);
			step.setHilightInfo(PlayerInterface.instance.actionBtn.relPos+new Vector2(0f,0.15f));
			listSteps.Add(step);
			step = new TutorialStepShowGuiElement("DodgeButton", "Tap the Dodge button to perform a roll. ", PlayerInterface.instance.btnDodge);
			step.setHilightInfo(PlayerInterface.instance.btnDodge.relPos+new Vector2(0f,0.15f));
			listSteps.Add(step);
		}
	}
}
