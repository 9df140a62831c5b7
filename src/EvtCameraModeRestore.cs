using UnityEngine;

/// <summary>
/// Goes back to the camera mode the player had when the scene started.
/// </summary>
public class EvtCameraModeRestore : CutSceneEvent {
	public EvtCameraModeRestore() {
	}

	public static EvtCameraModeRestore create() {
		EvtCameraModeRestore evt = (EvtCameraModeRestore) ScriptableObject.CreateInstance(typeof(EvtCameraModeRestore));
		return evt;
	}

	public override void onActivate(CutScene cs) {
		if (CameraMgr.instance != null) {
			CameraMgr.Mode mode = cs.cameraModeRestore;
			// A scene started in free mode (the menu) hands back the play camera.
			if (mode == CameraMgr.Mode.Free) {
				mode = CameraMgr.Mode.Third;
			}
			CameraMgr.instance.cameraModeId = mode;
		}
		setComplete();
	}
}
