/*
 * Queues a portrait status step and an inventory-open step tied to the inventory button. The
 * status step and the touch open step are highlighted at the inventory button's relative position
 * plus (0.05, 0.2); the controller open step has no highlight.
 */
using UnityEngine;

public class TutorialInventory : Tutorial {

	void Start () {
		if(GameMgr.instance == null) {
			return;
		}
		TutorialStep step = null;
		step = new TutorialStep("PortraitStatus", "Your portrait shows your health and mana levels.");
		step.setHilightInfo(PlayerInterface.instance.btnInventory.relPos+new Vector2(0.05f,0.2f));
		listSteps.Add(step);
		if(InputHandler.hasController) {
			step = new TutorialStepShowGuiElement("InventoryOpen", "Press the B button to view your inventory.", PlayerInterface.instance.btnInventory);
			listSteps.Add(step);
		}
		else {
			step = new TutorialStepShowGuiElement("InventoryOpen", "Tap your portrait to view your inventory.", PlayerInterface.instance.btnInventory);
			step.setHilightInfo(PlayerInterface.instance.btnInventory.relPos+new Vector2(0.05f,0.2f));
			listSteps.Add(step);
		}
	}
}
