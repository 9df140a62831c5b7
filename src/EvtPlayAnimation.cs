/*
 * Resolves a target, either an object given directly or one found by name when the step runs, and
 * plays a clip on the Animation component on it or its children. The two create overloads share
 * init for the clip settings and differ only in how the target is given. Without waitTilFinished
 * the step completes in onActivate; otherwise onUpdate completes it once the clip stops. A missing
 * component or clip is logged and ends the step at once.
 */
using UnityEngine;

/// <summary>
/// Plays a legacy animation clip on an object (or on an actor's model), optionally waiting for its
/// end.
/// </summary>
public class EvtPlayAnimation : CutSceneEvent {
	protected string animName;
	protected string actorNameToAnimate;
	protected GameObject objToAnimate;
	protected bool waitTilFinished;
	protected int animLayer;
	protected float animSpeed;
	protected WrapMode animWrapMode;
	protected bool useActorModelIfFound;
	/// <summary>
	/// Set in onActivate and polled by onUpdate; it is nulled when the clip is missing, so any
	/// later onUpdate completes straight away.
	/// </summary>
	protected Animation anim;

	public EvtPlayAnimation() {
	}

	public static EvtPlayAnimation create(string animName, GameObject objToAnimate, bool waitTilFinished, int animLayer, float animSpeed, WrapMode animWrapMode, bool useActorModelIfFound) {
		EvtPlayAnimation evt = (EvtPlayAnimation) ScriptableObject.CreateInstance(typeof(EvtPlayAnimation));
		evt.init(animName, waitTilFinished, animLayer, animSpeed, animWrapMode, useActorModelIfFound);
		evt.objToAnimate = objToAnimate;
		return evt;
	}

	/// <summary>
	/// The object is looked up by name when the step runs.
	/// </summary>
	public static EvtPlayAnimation create(string animName, string actorNameToAnimate, bool waitTilFinished, int animLayer, float animSpeed, WrapMode animWrapMode, bool useActorModelIfFound) {
		EvtPlayAnimation evt = (EvtPlayAnimation) ScriptableObject.CreateInstance(typeof(EvtPlayAnimation));
		evt.init(animName, waitTilFinished, animLayer, animSpeed, animWrapMode, useActorModelIfFound);
		evt.actorNameToAnimate = actorNameToAnimate;
		return evt;
	}

	protected void init(string animName, bool waitTilFinished, int animLayer, float animSpeed, WrapMode animWrapMode, bool useActorModelIfFound) {
		this.animName = animName;
		this.waitTilFinished = waitTilFinished;
		this.animLayer = animLayer;
		this.animSpeed = animSpeed;
		this.animWrapMode = animWrapMode;
		this.useActorModelIfFound = useActorModelIfFound;
	}

	/// <summary>
	/// The object itself, or with useModel the model of the actor on it.
	/// </summary>
	public static GameObject findTarget(GameObject obj, string objName, bool useModel) {
		// A given object wins; the name is looked up only when no object was passed.
		if (obj == null && Util.isValid(objName)) {
			obj = GameObject.Find(objName);
		}
		// If the object has no GameActor, or its actor has no model, the object itself is
		// returned.
		if (obj != null && useModel) {
			GameActor actor = obj.GetComponent<GameActor>();
			if (actor != null && actor.gameModel != null) {
				obj = actor.gameModel.gameObject;
			}
		}
		return obj;
	}

	public override void onActivate(CutScene cs) {
		GameObject go = findTarget(objToAnimate, actorNameToAnimate, useActorModelIfFound);
		if (go != null) {
			anim = go.GetComponent<Animation>();
			if (anim == null) {
				anim = go.GetComponentInChildren<Animation>();
			}
		}
		// A component without a clip of this name counts as missing too.
		if (anim == null || anim[animName] == null) {
			Debug.Log("EvtPlayAnimation: no animation " + animName);
			anim = null;
			setComplete();
			return;
		}
		// Layer, speed and wrap mode go on the clip's state before Play starts it.
		AnimationState state = anim[animName];
		state.layer = animLayer;
		state.speed = animSpeed;
		state.wrapMode = animWrapMode;
		anim.Play(animName);
		if (!waitTilFinished) {
			setComplete();
		}
	}

	public override void onUpdate(CutScene cs) {
		if (anim == null || !anim.IsPlaying(animName)) {
			setComplete();
		}
	}
}
