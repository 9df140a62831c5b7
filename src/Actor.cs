using UnityEngine;

/// <summary>
/// Base of every character in the world: the cached transform and character controller, range and
/// view tests, and the movement state that footsteps and effects read. Driven by GameMgr like any
/// persistent GameBehaviour, so it keeps a data table under its ID.
/// </summary>
public class Actor : GameBehaviourPersistent
{
	/// <summary>
	/// What the actor is doing with its feet. Only NORMAL counts as walking on the ground.
	/// </summary>
	public enum MoveState
	{
		NORMAL,
		AIRBORNE,
		SWIMMING,
		CLIMBING,
		RIDING,
		FLYING,
		DEAD,
	}

	public Transform myTransform { get; set; }
	public CharacterController controller { get; set; }

	protected Vector3 tmpPos;

	public CharacterController getCharacterController()
	{
		return controller;
	}

	/// <summary>
	/// Dead, riding, swimming, climbing and flying win over airborne; an actor without a controller
	/// counts as on the ground.
	/// </summary>
	public MoveState moveStateBase
	{
		get {
			GameActor actor = this as GameActor;
			if(actor != null) {
				if(actor.isDead) return MoveState.DEAD;
				if(actor.isRiding) return MoveState.RIDING;
				if(actor.isSwimming) return MoveState.SWIMMING;
				if(actor.isClimbing) return MoveState.CLIMBING;
				if(actor.isFlying) return MoveState.FLYING;
			}
			if(controller != null && controller.isGrounded == false) {
				return MoveState.AIRBORNE;
			}
			return MoveState.NORMAL;
		}
	}

	/// <summary>
	/// True when pos lies in front of the actor: the flat direction to it makes a dot of at least
	/// minDot with the actor's forward (0.85 is about 32 degrees either side). A position on top of
	/// the actor is always in view.
	/// </summary>
	public bool isPositionInView(Vector3 pos, float minDot)
	{
		tmpPos = pos - myTransform.position;
		tmpPos.y = 0;
		if(tmpPos.magnitude < 0.01f) {
			return true;
		}
		Vector3 forward = myTransform.forward;
		forward.y = 0;
		if(Vector3.Dot(tmpPos.normalized, forward.normalized) >= minDot) {
			return true;
		}
		return false;
	}

	public bool isInRangePosition(Vector3 pos, float range)
	{
		if(Vector3.Distance(myTransform.position, pos) <= range) return true;
		return false;
	}

	/// <summary>
	/// Same as isInRangePosition, measured on the ground plane only.
	/// </summary>
	public bool isInRangePositionIgnoreY(Vector3 pos, float range)
	{
		tmpPos = pos;
		tmpPos.y = myTransform.position.y;
		if(Vector3.Distance(myTransform.position, tmpPos) <= range) return true;
		return false;
	}
}
