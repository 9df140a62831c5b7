using UnityEngine;

/// <summary>
/// Switches the camera mode; Free leaves the camera to the scene's own camera events.
/// </summary>
public class EvtCameraMode : CutSceneEvent {
	protected CameraMgr.Mode mode;

	public EvtCameraMode() {
	}

	public static EvtCameraMode create(CameraMgr.Mode mode) {
		EvtCameraMode evt = (EvtCameraMode) ScriptableObject.CreateInstance(typeof(EvtCameraMode));
		evt.mode = mode;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		CameraMgr.instance.cameraModeId = mode;
		setComplete();
	}
}
