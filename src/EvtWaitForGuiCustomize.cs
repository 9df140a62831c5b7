/*
 * Holds the cut scene until other code sets the static isCustomizeDone.
 */
using UnityEngine;

public class EvtWaitForGuiCustomize : CutSceneEvent {
	public static bool isCustomizeDone = false;

	public EvtWaitForGuiCustomize() : base() {
	}

	public override void onActivate(CutScene cs) {
		// Resetting here stops a true value left over from an earlier run from skipping the wait.
		isCustomizeDone = false;
	}

	public override void onUpdate(CutScene cs) {
		if (isCustomizeDone) {
			setComplete();
		}
	}
}
