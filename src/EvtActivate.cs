using UnityEngine;

/// <summary>
/// Activates an object (and so shows it and starts its scripts).
/// </summary>
public class EvtActivate : CutSceneEvent {
	protected GameObject objTarget;

	public EvtActivate() {
	}

	public static EvtActivate create(GameObject objTarget) {
		EvtActivate evt = (EvtActivate) ScriptableObject.CreateInstance(typeof(EvtActivate));
		evt.objTarget = objTarget;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		// An empty slot activates nothing.
		if (objTarget != null) {
			GameUtil.setActiveState(objTarget, true);
		}
		setComplete();
	}
}
