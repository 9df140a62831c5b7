using UnityEngine;

/// <summary>
/// Puts an actor's model, or an object, into a state of its Animator.
/// </summary>
public class EvtPlayAnimatorState : CutSceneEvent {
	protected GameActor actor;
	protected GameObject obj;
	protected string animName;

	public EvtPlayAnimatorState() {
	}

	public static EvtPlayAnimatorState create(GameActor actor, string animName) {
		EvtPlayAnimatorState evt = (EvtPlayAnimatorState) ScriptableObject.CreateInstance(typeof(EvtPlayAnimatorState));
		evt.actor = actor;
		evt.animName = animName;
		return evt;
	}

	public static EvtPlayAnimatorState create(GameObject obj, string animName) {
		EvtPlayAnimatorState evt = (EvtPlayAnimatorState) ScriptableObject.CreateInstance(typeof(EvtPlayAnimatorState));
		evt.obj = obj;
		evt.animName = animName;
		return evt;
	}

	/// <summary>
	/// An actor's model animator, else the first Animator on or below the object.
	/// </summary>
	public static Animator findAnimator(GameActor actor, GameObject obj) {
		if (actor != null) {
			if (actor.gameModel != null && actor.gameModel.animator != null) {
				return actor.gameModel.animator;
			}
			obj = actor.gameObject;
		}
		if (obj == null) {
			return null;
		}
		return obj.GetComponentInChildren<Animator>();
	}

	public override void onActivate(CutScene cs) {
		Animator animator = findAnimator(actor, obj);
		if (animator != null && Util.isValid(animName)) {
			animator.Play(animName);
		}
		setComplete();
	}
}
