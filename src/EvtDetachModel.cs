using UnityEngine;

/// <summary>
/// Takes a model attached by EvtAttachModel off its actor and leaves it in the world where it is.
/// </summary>
public class EvtDetachModel : CutSceneEvent {
	protected Transform tObject;

	public EvtDetachModel() {
	}

	public static EvtDetachModel create(Transform tObject) {
		EvtDetachModel evt = (EvtDetachModel) ScriptableObject.CreateInstance(typeof(EvtDetachModel));
		evt.tObject = tObject;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		if (tObject != null) {
			tObject.parent = null;
		}
		setComplete();
	}
}
