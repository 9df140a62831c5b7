/*
 * Moves an attachment point between two parent transforms. Awake records its local pose under the
 * starting parent. setMode either reparents to tNormal and restores that pose, or reparents to
 * tBack with a zero offset and identity rotation and then runs MountInfoSheathed setup.
 * configureMountPoints applies one mode to each MountPointConfig in an object's hierarchy.
 */
using UnityEngine;

public class MountPointConfigInfo {
	public Vector3 pos;
	public Quaternion rot;
}

public class MountPointConfig : MonoBehaviour {

	public Transform tNormal;
	public Transform tBack;

	public enum MountPointMode {
		NORMAL,
		BACK
	};
	
	protected MountPointMode currentMode;
	protected Vector3 posOriginal;
	protected Quaternion rotOriginal;

	void Awake() {
		posOriginal = transform.localPosition;
		rotOriginal = transform.localRotation;
	}

	public void setMode(MountPointMode mode) {
		currentMode = mode;
		if(currentMode == MountPointMode.NORMAL) {
			transform.parent = tNormal;
			transform.localPosition = posOriginal;
			transform.localRotation = rotOriginal;
		}
		else if(currentMode == MountPointMode.BACK) {
			transform.parent = tBack;
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			MountInfoSheathed.configureIfExists(gameObject);
		}
	}

	public static void configureMountPoints(GameObject obj, MountPointMode mode) {
		MountPointConfig[] configs = obj.GetComponentsInChildren<MountPointConfig>();
		for(int i = 0; i < configs.Length; i++) {
			configs[i].setMode(mode);
		}
	}
}
