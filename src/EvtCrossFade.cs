/*
 * Runs as a cut scene step that waits delay seconds of game time, finds its target either from a
 * given object or by actor name, and cross-fades that target's Animator over BLEND_TIME seconds
 * before completing.
 */
using UnityEngine;

/// <summary>
/// Blends an actor's model, or an object, into a state of its Animator after a delay.
/// </summary>
public class EvtCrossFade : CutSceneEvent {
	public static float BLEND_TIME = 0.25f;

	protected string stateName;
	protected string actorNameToAnimate;
	protected GameObject objToAnimate;
	protected bool useGameModelIfFound;
	protected float delay;
	protected float timeStart;

	public EvtCrossFade() {
	}

	public static EvtCrossFade create(string stateName, string actorNameToAnimate, bool useGameModelIfFound, float delay) {
		EvtCrossFade evt = (EvtCrossFade) ScriptableObject.CreateInstance(typeof(EvtCrossFade));
		evt.stateName = stateName;
		evt.actorNameToAnimate = actorNameToAnimate;
		evt.useGameModelIfFound = useGameModelIfFound;
		evt.delay = delay;
		return evt;
	}

	public static EvtCrossFade create(string stateName, GameObject objToAnimate, bool useGameModelIfFound, float delay) {
		EvtCrossFade evt = (EvtCrossFade) ScriptableObject.CreateInstance(typeof(EvtCrossFade));
		evt.stateName = stateName;
		evt.objToAnimate = objToAnimate;
		evt.useGameModelIfFound = useGameModelIfFound;
		evt.delay = delay;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		// Calling onUpdate right after stamping the start means a delay of zero or less
		// cross-fades on the activation frame itself.
		timeStart = Time.time;
		onUpdate(cs);
	}

	public override void onUpdate(CutScene cs) {
		if (Time.time - timeStart < delay) {
			return;
		}
		GameObject go = EvtPlayAnimation.findTarget(objToAnimate, actorNameToAnimate, false);
		GameActor actor = null;
		// The GameActor is looked up only when useGameModelIfFound is set; otherwise actor stays
		// null and findAnimator works from the object alone.
		if (go != null && useGameModelIfFound) {
			actor = go.GetComponent<GameActor>();
		}
		Animator animator = EvtPlayAnimatorState.findAnimator(actor, go);
		if (animator != null && Util.isValid(stateName)) {
			animator.CrossFade(stateName, BLEND_TIME);
		}
		// Completes whether or not an Animator or state was found.
		setComplete();
	}
}
