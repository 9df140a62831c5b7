using System;
using UnityEngine;

/// <summary>
/// Runs a GameModel's Mecanim actions (hits, dodges, parries, using things) by crossfading to the
/// animator state named after the ActionID, keeps the action's timing, and feeds the actor's state
/// (moving, sneaking, swimming, ...) to the animator parameters every frame. The engine stand-in's
/// states have no clips, so this sends the model the events their clips carried, at the clip's
/// times: an attack's start and release, and the release of the talent the action was run for.
/// </summary>
[RequireComponent(typeof(Animator))]
public class AnimatorGameModel : MonoBehaviour
{
	/// <summary>
	/// Each value but NONE is also the name of the animator state that plays the action.
	/// </summary>
	public enum ActionID
	{
		NONE,
		Attack,
		Cast,
		Hit,
		HitForward,
		HitBig,
		HitBigForward,
		Knockdown,
		KnockdownForward,
		Stun,
		Interrupt,
		Dodge,
		JumpOver,
		Parry,
		Block,
		Grab,
		Use,
		Loot,
		StepActivate,
	}

	public static string PARAM_SPEED = "Speed";
	/// <summary>
	/// Scales how fast the actor may turn: 1 while free to act, lower during an action.
	/// </summary>
	public static string PARAM_TURN_SPEED = "TurnSpeed";
	public static string PARAM_SNEAKING = "Sneaking";
	public static string PARAM_SWIMMING = "Swimming";
	public static string PARAM_CLIMBING = "Climbing";
	public static string PARAM_FLYING = "Flying";
	public static string PARAM_FALLING = "Falling";
	public static string PARAM_COMBAT_READY = "CombatReady";
	public static string PARAM_DEAD = "Dead";

	public static string STATE_LOCOMOTION = "Locomotion";
	public static string STATE_SWIM = "Swim";
	public static string STATE_CLIMB = "Climb";
	public static string STATE_DEAD = "Dead";

	/// <summary>
	/// Full-path hashes of base layer states, as AnimatorStateInfo.nameHash gives them.
	/// </summary>
	public static string BASE_LAYER = "Base Layer.";
	public static readonly int STATE_HASH_STUN = Animator.StringToHash(BASE_LAYER + ActionID.Stun);
	public static readonly int STATE_HASH_KNOCKDOWN = Animator.StringToHash(BASE_LAYER + ActionID.Knockdown);
	public static readonly int STATE_HASH_KNOCKDOWN_FORWARD = Animator.StringToHash(BASE_LAYER + ActionID.KnockdownForward);

	/// <summary>
	/// Seconds an action whose state has no clip length holds the model before another may start
	/// (see isActionReadyState).
	/// </summary>
	public float actionTime = 0.8f;
	/// <summary>
	/// Seconds a knockdown or stun holds the model.
	/// </summary>
	public float actionTimeLong = 2.0f;
	public float turnSpeedInAction = 0.25f;
	/// <summary>
	/// Metres a second that the locomotion states carry the model at Speed 1: running, sneaking and
	/// swimming. The clips' root motion would give these; the engine stand-in has no clips.
	/// </summary>
	public float runSpeed = 4.0f;
	public float sneakSpeed = 1.5f;
	public float swimSpeed = 2.0f;

	protected Animator animator;
	protected GameModel gameModel;
	protected ActionID currentAction = ActionID.NONE;
	protected float timeLastAction = -1000.0f;
	protected float timeActionDone = -1000.0f;

	/// <summary>
	/// The timing of an action whose model has no clip tagged with the action's name.
	/// </summary>
	protected static readonly AnimConfig defaultAnimConfig = new AnimConfig(null);
	/// <summary>
	/// The action whose events are still to be sent (NONE: none), when, and whether it releases a
	/// talent.
	/// </summary>
	protected ActionID eventAction = ActionID.NONE;
	protected float timeEventReady;
	protected float timeEventRelease;
	protected bool eventReadySent;
	protected bool eventReleasesTalent;

	protected Transform tIKTarget;
	protected float timeIKStart;
	protected Vector3 vIKTime;
	protected float ikWeight;

	void Awake()
	{
		animator = GetComponent<Animator>();
		gameModel = GetComponent<GameModel>();
	}

	public bool runAction(ActionID actionId)
	{
		return runAction(actionId, false);
	}

	public bool runAction(ActionID actionId, bool force)
	{
		return runAction(actionId, force, 0.2f);
	}

	/// <summary>
	/// Starts the action unless the model is still busy with another one; force starts it anyway.
	/// Returns whether it started. NONE never starts.
	/// </summary>
	public bool runAction(ActionID actionId, bool force, float blendTime)
	{
		if (actionId == ActionID.NONE)
		{
			return false;
		}
		if (!force && !isActionReadyState())
		{
			return false;
		}
		currentAction = actionId;
		timeLastAction = Time.time;
		animator.speed = 1;
		animator.CrossFade(actionId.ToString(), blendTime);
		// The action lasts as long as its clip when the state has one, else as the model's clip
		// tagged with the action's name (e.g. "attack") says, else its default time.
		AnimConfig animConfig = (gameModel != null) ? gameModel.getAnimByTag(actionId.ToString().ToLower()) : null;
		float length = animator.GetCurrentAnimatorStateInfo(0).length;
		timeActionDone = Time.time + ((length > 0.0f) ? length : ((animConfig != null) ? animConfig.finishTime : getActionTime(actionId)));
		if (animConfig != null)
		{
			gameModel.playAnimSound(animConfig.name);
		}
		else
		{
			animConfig = defaultAnimConfig;
		}
		// A talent being prepared runs its action (TalentActivation.onPrepare); the action's
		// release releases it.
		eventAction = actionId;
		timeEventReady = Time.time + animConfig.readyTime;
		timeEventRelease = Time.time + animConfig.releaseTime;
		eventReadySent = false;
		eventReleasesTalent = gameModel != null && gameModel.actor != null && gameModel.actor.isActivatingTalent();
		return true;
	}

	/// <summary>
	/// Sends the running action's events once their time comes, as its clip would: an attack starts
	/// (GameModel.onAttackStart) at its ready time and is released (onAttackRelease) at its release
	/// time, when also the talent it was run for is released (onTalentRelease). Another action, or a
	/// reset, drops the events not yet sent.
	/// </summary>
	protected void sendActionEvents()
	{
		if (eventAction == ActionID.NONE)
		{
			return;
		}
		string slotName = Inventory.EquipSlot.PRIMARY.ToString();
		if (!eventReadySent && Time.time >= timeEventReady)
		{
			eventReadySent = true;
			if (eventAction == ActionID.Attack)
			{
				gameObject.SendMessage("onAttackStart", slotName, SendMessageOptions.DontRequireReceiver);
			}
		}
		if (eventReadySent && Time.time >= timeEventRelease)
		{
			// Cleared first: what the events set off may run another action.
			ActionID actionId = eventAction;
			eventAction = ActionID.NONE;
			if (actionId == ActionID.Attack)
			{
				gameObject.SendMessage("onAttackRelease", slotName, SendMessageOptions.DontRequireReceiver);
			}
			if (eventReleasesTalent)
			{
				gameObject.SendMessage("onTalentRelease", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Breaks off the current action (the attacker was parried or blocked) with a short stagger.
	/// </summary>
	public void runInterrupt()
	{
		runAction(ActionID.Interrupt, true, 0.1f);
	}

	/// <summary>
	/// True once the last action has run its time; a model that has run none is ready.
	/// </summary>
	public bool isActionReadyState()
	{
		if (currentAction == ActionID.NONE)
		{
			return true;
		}
		if (Time.time >= timeActionDone)
		{
			currentAction = ActionID.NONE;
			return true;
		}
		return false;
	}

	/// <summary>
	/// A hit may cut short any action but knockdowns, stuns, big hits, dodges, jumps and grabs.
	/// </summary>
	public bool canInterruptState()
	{
		if (isActionReadyState())
		{
			return true;
		}
		switch (currentAction)
		{
			case ActionID.Knockdown:
			case ActionID.KnockdownForward:
			case ActionID.Stun:
			case ActionID.HitBig:
			case ActionID.HitBigForward:
			case ActionID.Dodge:
			case ActionID.JumpOver:
			case ActionID.Grab:
				return false;
			default:
				return true;
		}
	}

	public bool hasTimeElapsedSinceAction(float time)
	{
		return Time.time - timeLastAction >= time;
	}

	/// <summary>
	/// Drops any running action and puts the animator in the base state that matches the actor:
	/// dead, swimming, climbing or moving about.
	/// </summary>
	public void resetAnimationState()
	{
		currentAction = ActionID.NONE;
		timeActionDone = Time.time;
		eventAction = ActionID.NONE;
		tIKTarget = null;
		ikWeight = 0;
		if (animator == null)
		{
			return;
		}
		animator.speed = 1;
		updateParams();
		animator.CrossFade(getBaseStateName(), 0.1f);
	}

	protected string getBaseStateName()
	{
		GameActor actor = (gameModel != null) ? gameModel.actor : null;
		if (actor == null)
		{
			return STATE_LOCOMOTION;
		}
		if (actor.isDead)
		{
			return STATE_DEAD;
		}
		if (actor.isSwimming)
		{
			return STATE_SWIM;
		}
		if (actor.isClimbing)
		{
			return STATE_CLIMB;
		}
		return STATE_LOCOMOTION;
	}

	protected float getActionTime(ActionID actionId)
	{
		switch (actionId)
		{
			case ActionID.Knockdown:
			case ActionID.KnockdownForward:
			case ActionID.Stun:
				return actionTimeLong;
			default:
				return actionTime;
		}
	}

	/// <summary>
	/// Moves the right hand onto tTarget: the weight rises from timeStart to timePeak and falls
	/// back to zero at timeEnd, in seconds from now.
	/// </summary>
	public void setIKTarget(Transform tTarget, float timeStart, float timePeak, float timeEnd)
	{
		tIKTarget = tTarget;
		timeIKStart = Time.time;
		vIKTime = new Vector3(timeStart, timePeak, timeEnd);
		ikWeight = 0;
	}

	void Update()
	{
		sendActionEvents();
		updateParams();
		updateIK();
	}

	protected void updateParams()
	{
		if (animator == null)
		{
			return;
		}
		animator.SetFloat(PARAM_TURN_SPEED, isActionReadyState() ? 1.0f : turnSpeedInAction);
		GameActor actor = (gameModel != null) ? gameModel.actor : null;
		if (actor == null || gameModel.isEquipModel)
		{
			return;
		}
		animator.SetFloat(PARAM_SPEED, actor.moveDir.magnitude);
		animator.SetBool(PARAM_SNEAKING, actor.isSneaking);
		animator.SetBool(PARAM_SWIMMING, actor.isSwimming);
		animator.SetBool(PARAM_CLIMBING, actor.isClimbing);
		animator.SetBool(PARAM_FLYING, actor.isFlying);
		animator.SetBool(PARAM_FALLING, actor.isFalling);
		animator.SetBool(PARAM_COMBAT_READY, actor.isCombatReady);
		animator.SetBool(PARAM_DEAD, actor.isDead);
	}

	/// <summary>
	/// Moves the actor's CharacterController once the animator has run, as root motion would: along
	/// moveDir by Speed times the locomotion speed of its state (none while an action plays), scaled
	/// by the actor's speedFactor (0, unset, counts as 1) and the animator's speed; plus the drift
	/// towards a ledge while climbing and the vertical speed moveY. Only the actor's own model moves
	/// it (not an equip preview or a mount), and only in play: in the menus and while loading the
	/// lasting player stays where it is (its saved position is restored there).
	/// </summary>
	void OnAnimatorMove()
	{
		GameActor actor = (gameModel != null) ? gameModel.actor : null;
		if (actor == null || actor.gameModel != gameModel || MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY || actor.getCharacterController() == null || !actor.getCharacterController().enabled)
		{
			return;
		}
		float speed = actor.isSwimming ? swimSpeed : (actor.isSneaking ? sneakSpeed : runSpeed);
		float factor = (actor.speedFactor > 0) ? actor.speedFactor : 1.0f;
		Vector3 motion = new Vector3(actor.moveDir.x, 0, actor.moveDir.z).normalized;
		motion *= isActionReadyState() ? animator.GetFloat(PARAM_SPEED) * speed * factor * animator.speed * Time.deltaTime : 0;
		if (actor.isClimbing)
		{
			motion += actor.climbMove;
		}
		motion.y += actor.moveY * Time.deltaTime;
		actor.getCharacterController().Move(motion);
	}

	protected void updateIK()
	{
		if (tIKTarget == null)
		{
			return;
		}
		float t = Time.time - timeIKStart;
		if (t < vIKTime.x)
		{
			ikWeight = 0;
		}
		else if (t < vIKTime.y)
		{
			ikWeight = (t - vIKTime.x) / Mathf.Max(vIKTime.y - vIKTime.x, 0.001f);
		}
		else if (t < vIKTime.z)
		{
			ikWeight = 1.0f - (t - vIKTime.y) / Mathf.Max(vIKTime.z - vIKTime.y, 0.001f);
		}
		else
		{
			ikWeight = 0;
			tIKTarget = null;
		}
	}

	void OnAnimatorIK(int layerIndex)
	{
		if (tIKTarget == null)
		{
			animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
			return;
		}
		animator.SetIKPositionWeight(AvatarIKGoal.RightHand, ikWeight);
		animator.SetIKPosition(AvatarIKGoal.RightHand, tIKTarget.position);
	}

	/// <summary>
	/// Matches the enum name without regard to case, so the data's "None" gives NONE; an unknown
	/// name also gives NONE.
	/// </summary>
	public static ActionID convertActionID(string s)
	{
		ActionID id;
		return Enum.TryParse(s, true, out id) ? id : ActionID.NONE;
	}
}
