/*
 * On start, switches the camera from ride mode to third-person and logs a refusal message.
 */
using UnityEngine;

public class DisableMounts : MonoBehaviour {
	public static DisableMounts instance;

	public DisableMounts() {
	}

	void Awake() {
		DisableMounts.instance = this;
	}

	void Start() {
		this.doCheck();
	}

	protected void doCheck() {
		// Only the ride mode is changed; other camera modes stay as they are.
		if (CameraMgr.instance.cameraModeId == CameraMgr.Mode.Ride) {
			CameraMgr.instance.cameraModeId = CameraMgr.Mode.Third;
			GameEventLog.instance.onGameEvent("You can't ride here.");
		}
	}
}
