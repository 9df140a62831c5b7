using UnityEngine;

/// <summary>
/// Takes every item from the player (gold is kept).
/// </summary>
public class EvtClearInventory : CutSceneEvent {
	public EvtClearInventory() {
	}

	public static EvtClearInventory create() {
		EvtClearInventory evt = (EvtClearInventory) ScriptableObject.CreateInstance(typeof(EvtClearInventory));
		return evt;
	}

	public override void onActivate(CutScene cs) {
		PlayerInterface.instance.currentActor.inventory.clearItems();
		setComplete();
	}
}
