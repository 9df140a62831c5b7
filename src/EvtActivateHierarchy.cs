using UnityEngine;

/// <summary>
/// Sets the active state of an object and of every object below it.
/// </summary>
public class EvtActivateHierarchy : CutSceneEvent {
	protected GameObject objRoot;
	protected bool activeState;

	public EvtActivateHierarchy() {
	}

	public static EvtActivateHierarchy create(GameObject objRoot, bool activeState) {
		EvtActivateHierarchy evt = (EvtActivateHierarchy) ScriptableObject.CreateInstance(typeof(EvtActivateHierarchy));
		evt.objRoot = objRoot;
		evt.activeState = activeState;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		if (objRoot != null) {
			GameUtil.setActiveRecursively(objRoot.transform, activeState);
		}
		setComplete();
	}
}
