/*
 * A cut-scene event that shakes a named object with a fresh TransformShaker configured from its
 * pulse count, power and duration. It completes at once and does not wait for the shake.
 */
using UnityEngine;

public class EvtTransformShaker : CutSceneEvent {
	protected string objName;
	protected int numPulses;
	protected float pulsePower;
	protected float pulseDuration;

	public EvtTransformShaker() {
	}

	public static EvtTransformShaker create(string objName, int numPulses, float pulsePower, float pulseDuration) {
		EvtTransformShaker evt = (EvtTransformShaker) ScriptableObject.CreateInstance(typeof(EvtTransformShaker));
		evt.objName = objName;
		evt.numPulses = numPulses;
		evt.pulsePower = pulsePower;
		evt.pulseDuration = pulseDuration;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		GameObject go = GameObject.Find(objName);
		if (go != null) {
			TransformShaker ts = go.GetComponent<TransformShaker>();
			// Any shaker already on the object is destroyed before the new one is added.
			if (ts != null) {
				Destroy(ts);
			}
			ts = go.AddComponent<TransformShaker>();
			ts.numPulses = numPulses;
			ts.pulseDuration = pulseDuration;
			ts.pulsePower = pulsePower;
		}
		setComplete();
	}
}
