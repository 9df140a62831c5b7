/*
 * Each LateUpdate turns the named bone about axis toward the current actor, measured on the flat
 * ground plane, by angle times a blend t. timeStart climbs toward 1 at one unit per second while
 * the actor is within maxAngle of this object's forward and falls toward 0 otherwise, which fades
 * the turn in and out.
 */
using UnityEngine;

public class BoneSwivel : MonoBehaviour {
	public Vector3 axis = Vector3.up;
	public string boneName;
	protected Transform myTransform;
	protected Transform tBone;
	public float maxAngle = 45f;
	protected float angle;
	protected Vector3 dir;
	protected float timeStart;
	protected float t;

	void Start() {
		myTransform = this.transform;
		tBone = GameUtil.FindTFromBase(gameObject, boneName);
	}

	void LateUpdate() {
		if (PlayerInterface.instance.currentActor == null) {
			return;
		}

		dir = (PlayerInterface.instance.currentActor.myTransform.position - myTransform.position);
		dir.y = 0;
		dir = dir.normalized;
		angle = Vector3.Angle(myTransform.forward, dir);
		
		// t is read before timeStart changes, so the blend trails by one frame.
		t = timeStart / 1;
		if (angle < maxAngle) {
			timeStart += Time.deltaTime;
			if (timeStart > 1) {
				timeStart = 1;
			}
			if (t > 1) {
				t = 1;
			}
		} else {
			timeStart -= Time.deltaTime;
			if (timeStart < 0) {
				timeStart = 0;
			}
		}
		
		// A negative local x means the actor is to this object's left, which picks the sign of the
		// turn.
		if (myTransform.InverseTransformDirection(dir).x < 0) {
			tBone.Rotate(axis, angle * t, Space.Self);
		} else {
			tBone.Rotate(axis, -angle * t, Space.Self);
		}
	}
}
