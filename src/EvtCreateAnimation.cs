using UnityEngine;

/// <summary>
/// Builds a clip that moves an object to a destination's pose over a duration, and plays it when
/// autoPlay is set.
/// </summary>
public class EvtCreateAnimation : CutSceneEvent {
	protected string animName;
	protected float duration;
	protected GameObject objToAnimate;
	protected GameObject objDestination;
	protected bool autoPlay;

	public EvtCreateAnimation() {
	}

	public static EvtCreateAnimation create(string animName, float duration, GameObject objToAnimate, GameObject objDestination, bool autoPlay) {
		EvtCreateAnimation evt = (EvtCreateAnimation) ScriptableObject.CreateInstance(typeof(EvtCreateAnimation));
		evt.animName = animName;
		evt.duration = duration;
		evt.objToAnimate = objToAnimate;
		evt.objDestination = objDestination;
		evt.autoPlay = autoPlay;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		// A missing object or destination makes no clip.
		if (objToAnimate != null && objDestination != null) {
			GameUtil.createAnimation(animName, duration, objToAnimate, objDestination, autoPlay);
		}
		setComplete();
	}
}
