/*
 * Cut scene step that completes once duration seconds of Time.time have passed since activation,
 * so it pauses while the time scale is zero.
 */
using UnityEngine;

/// <summary>
/// Waits a number of seconds of game time.
/// </summary>
public class EvtDelay : CutSceneEvent {
	protected float duration;
	protected float timeStart;

	public EvtDelay() {
	}

	public static EvtDelay create(float duration) {
		EvtDelay evt = (EvtDelay) ScriptableObject.CreateInstance(typeof(EvtDelay));
		evt.duration = duration;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		timeStart = Time.time;
		// A zero or negative duration completes on activation without waiting for an update.
		if (duration <= 0) {
			setComplete();
		}
	}

	public override void onUpdate(CutScene cs) {
		if (Time.time - timeStart >= duration) {
			setComplete();
		}
	}
}
