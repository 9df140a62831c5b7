/*
 * Each frame, eases this element, and elemOther when set, toward a Z rotation matching the current
 * actor's yaw while enabled.
 */
using UnityEngine;

public class GuiCompassMap : SimpleEventHandler {
	public SimpleGUIElement elemOther = null;
	protected SimpleGUIElement elem;
	protected float angle;
	
	public GuiCompassMap() {
	}

	void Awake() {
		this.elem = base.GetComponent<SimpleGUIElement> ();
	}

	void Update() {
		if (this.elem.isEnabled) {
			// Slerp with deltaTime times 2 eases rather than snaps, so at 60 fps each frame closes
			// about 3 percent of the remaining angle.
			this.transform.rotation = Quaternion.Slerp (
				this.transform.rotation, 
				Quaternion.Euler (0, 0, PlayerInterface.instance.currentActor.myTransform.eulerAngles.y),
				Time.deltaTime * 2);
		}
		if (this.elemOther != null && this.elemOther.isEnabled) {
			this.elemOther.transform.rotation = Quaternion.Slerp (
				this.elemOther.transform.rotation, 
				Quaternion.Euler (0, 0, PlayerInterface.instance.currentActor.myTransform.eulerAngles.y),
				Time.deltaTime * 2);
		}
	}
}
