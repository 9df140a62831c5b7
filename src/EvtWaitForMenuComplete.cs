/*
 * Holds the cut scene until CutSceneMenu.isComplete turns true; activation resets the flag first
 * so a stale true cannot end the wait at once.
 */
using UnityEngine;

public class EvtWaitForMenuComplete : CutSceneEvent {
	public EvtWaitForMenuComplete() {
	}

	public static EvtWaitForMenuComplete create() {
		EvtWaitForMenuComplete evt = (EvtWaitForMenuComplete) ScriptableObject.CreateInstance(typeof(EvtWaitForMenuComplete));
		return evt;
	}

	public override void onActivate(CutScene cs) {
		CutSceneMenu.isComplete = false;
	}

	public override void onUpdate(CutScene cs) {
		if (CutSceneMenu.isComplete) {
			setComplete();
		}
	}
}
