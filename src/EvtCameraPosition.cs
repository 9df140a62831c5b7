using UnityEngine;

/// <summary>
/// Puts the main camera at the position and rotation of an object found by name, or of a given
/// transform when no such object is active.
/// </summary>
public class EvtCameraPosition : CutSceneEvent {
	protected string objPositionName;
	protected Transform tPositionFallback;

	public EvtCameraPosition() {
	}

	public static EvtCameraPosition create(string objPositionName) {
		return create(objPositionName, null);
	}

	public static EvtCameraPosition create(string objPositionName, Transform tPositionFallback) {
		EvtCameraPosition evt = (EvtCameraPosition) ScriptableObject.CreateInstance(typeof(EvtCameraPosition));
		evt.objPositionName = objPositionName;
		evt.tPositionFallback = tPositionFallback;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		Transform tPos = tPositionFallback;
		if (Util.isValid(objPositionName)) {
			GameObject go = GameObject.Find(objPositionName);
			if (go != null) {
				tPos = go.transform;
			}
		}
		moveCamera(tPos);
		setComplete();
	}

	public static void moveCamera(Transform tPos) {
		Transform tCam = CameraMgr.instance.tCamMain;
		// A pan left on the camera would put it straight back.
		Animation anim = tCam.GetComponent<Animation>();
		if (anim != null) {
			anim.Stop();
		}
		tCam.position = tPos.position;
		tCam.rotation = tPos.rotation;
	}
}
