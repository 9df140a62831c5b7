using UnityEngine;

/// <summary>
/// Puts the main camera in front of an object, range away and height up, looking at it.
/// </summary>
public class EvtCameraLookAtObject : CutSceneEvent {
	protected string objLookAtName;
	protected float height;
	protected float range;

	public EvtCameraLookAtObject() {
	}

	public static EvtCameraLookAtObject create(string objLookAtName, float height, float range) {
		EvtCameraLookAtObject evt = (EvtCameraLookAtObject) ScriptableObject.CreateInstance(typeof(EvtCameraLookAtObject));
		evt.objLookAtName = objLookAtName;
		evt.height = height;
		evt.range = range;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		GameObject go = GameObject.Find(objLookAtName);
		if (go != null) {
			lookAt(go.transform, height, range);
		}
		setComplete();
	}

	/// <summary>
	/// Camera range in front of t (along its forward) at height, aimed at t's point at that height.
	/// </summary>
	public static void lookAt(Transform t, float height, float range) {
		Transform tCam = CameraMgr.instance.tCamMain;
		Vector3 posLook = t.position + Vector3.up * height;
		tCam.position = posLook + t.forward * range;
		tCam.LookAt(posLook);
	}
}
