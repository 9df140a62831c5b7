using UnityEngine;

/// <summary>
/// Fades the screen out and back in over the duration. While the screen is dark the camera can be
/// moved to a named object (e.g. "CamControl", the play camera's place), so the cut is hidden.
/// Without waitForFullDuration the step completes when the screen is dark, and the next steps run
/// during the fade in.
/// </summary>
public class EvtFade : CutSceneEvent {
	protected float duration;
	protected bool waitForFullDuration;
	protected string camPosName;
	protected float timeStart;
	protected bool isDark;

	public EvtFade() {
	}

	public static EvtFade create(float duration, bool waitForFullDuration, string camPosName) {
		EvtFade evt = (EvtFade) ScriptableObject.CreateInstance(typeof(EvtFade));
		evt.duration = duration;
		evt.waitForFullDuration = waitForFullDuration;
		evt.camPosName = camPosName;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		timeStart = Time.time;
		isDark = false;
		// The fade reports its start and end to the scene's object.
		GuiFadeMgr.instance.fadeOut(0, duration * 0.5f, cs.gameObject);
	}

	public override void onUpdate(CutScene cs) {
		float t = Time.time - timeStart;
		if (!isDark && t >= duration * 0.5f) {
			isDark = true;
			onDark(cs);
			if (!waitForFullDuration) {
				setComplete();
				return;
			}
		}
		if (t >= duration) {
			setComplete();
		}
	}

	protected void onDark(CutScene cs) {
		if (Util.isValid(camPosName)) {
			GameObject go = GameObject.Find(camPosName);
			if (go != null) {
				EvtCameraPosition.moveCamera(go.transform);
			}
		}
		GuiFadeMgr.instance.fadeIn(0, duration * 0.5f, cs.gameObject);
	}

	public override void onSkip(CutScene cs) {
		if (!isDark) {
			isDark = true;
			onDark(cs);
		}
	}
}
