using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs an NPC's behaviour as states (see ActorState.StateId). The NPC starts in its default state
/// (guard or patrol), turns on enemies that come within aggroRange and on anyone who hurts it, chases
/// and fights its target, and falls back to its default state when the fight is over. It steers through the ActorController beside it.
/// </summary>
public class ActorStateMgr : GameBehaviour
{
	public ActorState.StateId defaultStateId = ActorState.StateId.GUARD;
	public BasicStateData[] basicStateData;
	public List<CustomStateData> listCustomStateData = new List<CustomStateData>();

	public float aggroRange = 12.0f;
	public float helpRange = 15.0f;
	public float attackInterval = 2.0f;

	protected GameActor m_actor;
	protected ActorController m_actorController;
	protected ActorState currentState;
	protected Dictionary<ActorState.StateId, ActorStateDataSimple> dictStateData = new Dictionary<ActorState.StateId, ActorStateDataSimple>();
	protected Vector3 homePos;
	protected bool homeSet;
	protected int routeIndex;
	protected float timeArrived = -1;
	protected Vector3 vScratch;

	void Awake()
	{
		GameMgr.registerGameBehaviour(this, 0.25f);
		updateFrame = true;
	}

	public GameActor actor
	{
		get {
			if(m_actor == null) m_actor = GetComponent<GameActor>();
			return m_actor;
		}
	}

	public ActorController getActorController()
	{
		if(m_actorController == null) m_actorController = GetComponent<ActorController>();
		return m_actorController;
	}

	public ActorState.StateId getCurrentStateId()
	{
		if(currentState == null) return ActorState.StateId.NONE;
		return currentState.id;
	}

	public void setStateData(ActorState.StateId stateId, ActorStateDataSimple data)
	{
		dictStateData[stateId] = data;
	}

	/// <summary>
	/// Data set for the state, else the custom data the NPC was spawned with, else null.
	/// </summary>
	public ActorStateDataSimple getStateData(ActorState.StateId stateId)
	{
		ActorStateDataSimple data;
		if(dictStateData.TryGetValue(stateId, out data) && data != null) {
			return data;
		}
		foreach(CustomStateData custom in listCustomStateData) {
			if(custom.stateId == stateId) return custom.data;
		}
		return null;
	}

	/// <summary>
	/// The spawner's range for the state when it gives one, else defaultRange.
	/// </summary>
	public float getStateRange(ActorState.StateId stateId, float defaultRange)
	{
		if(basicStateData != null) {
			foreach(BasicStateData basic in basicStateData) {
				if(basic != null && basic.stateId == stateId && basic.range > 0) return basic.range;
			}
		}
		return defaultRange;
	}

	/// <summary>
	/// Enters the state at once.
	/// </summary>
	public void setCurrentStateId(ActorState.StateId stateId)
	{
		if(currentState != null) {
			onExitState(currentState);
		}
		currentState = new ActorState(stateId, getStateData(stateId));
		onEnterState(currentState);
	}

	/// <summary>
	/// Back to the default state.
	/// </summary>
	public void readyState()
	{
		readyState(defaultStateId);
	}

	/// <summary>
	/// Moves to the state; a dead NPC stays dead.
	/// </summary>
	public void readyState(ActorState.StateId stateId)
	{
		if(getCurrentStateId() == ActorState.StateId.DEAD && stateId != ActorState.StateId.DEAD) {
			return;
		}
		if(actor.isDead && stateId != ActorState.StateId.DEAD) {
			return;
		}
		setCurrentStateId(stateId);
	}

	public bool isIdleState()
	{
		ActorState.StateId id = getCurrentStateId();
		return id == ActorState.StateId.GUARD || id == ActorState.StateId.PATROL || id == ActorState.StateId.NONE;
	}

	protected virtual void onEnterState(ActorState state)
	{
		timeArrived = -1;
		switch(state.id) {
		case ActorState.StateId.GREET:
			GameActor player = PlayerInterface.instance.currentActor;
			if(player != null) {
				actor.actorTarget = player;
				actor.facePos(player.myTransform.position);
			}
			GameActorNpc npc = actor as GameActorNpc;
			if(npc != null && CutSceneDialog.instance != null) {
				CutSceneDialog.instance.initDialog(npc);
			}
			break;
		case ActorState.StateId.DEAD:
			stopMoving();
			break;
		case ActorState.StateId.PATROL:
			routeIndex = 0;
			break;
		}
	}

	protected virtual void onExitState(ActorState state)
	{
		if(state.id == ActorState.StateId.GREET && actor.actorTarget != null && !actor.isEnemy(actor.actorTarget)) {
			actor.actorTarget = null;
		}
	}

	/// <summary>
	/// Makes the NPC fight back against who hurt it.
	/// </summary>
	public void onHit(GameActor srcActor, int amt)
	{
		if(srcActor == null || srcActor == actor || actor.isDead) return;
		ActorState.StateId id = getCurrentStateId();
		if(id == ActorState.StateId.DEAD || id == ActorState.StateId.EXIT_WORLD || srcActor.isDead) return;
		if(id != ActorState.StateId.ATTACK) {
			actor.actorTarget = srcActor;
			readyState(ActorState.StateId.ATTACK);
		}
	}

	/// <summary>
	/// Living NPCs of the same faction within helpRange that are not busy fighting turn on this
	/// NPC's attacker.
	/// </summary>
	public void callForHelp()
	{
		if(actor.primaryFaction == FactionMgr.FactionId.NONE) return;
		GameActor attacker = actor.actorTarget;
		if(attacker == null || attacker.isDead) return;
		foreach(GameActorNpc npc in GameActorNpc.listAllNpc) {
			if(npc == null || npc == actor || npc.isDead) continue;
			if(npc.primaryFaction != actor.primaryFaction) continue;
			if(!npc.isInRangePosition(actor.myTransform.position, helpRange)) continue;
			ActorStateMgr helper = npc.getStateMgr();
			if(helper == null || !helper.isIdleState()) continue;
			npc.actorTarget = attacker;
			helper.readyState(ActorState.StateId.ATTACK);
		}
	}

	/// <summary>
	/// Attacks start fights on their own unless the NPC is friendly.
	/// </summary>
	protected virtual bool isAggressive()
	{
		return true;
	}

	/// <summary>
	/// The nearest enemy within range, or null.
	/// </summary>
	public GameActor findEnemy(float range)
	{
		GameActor best = null;
		float bestDist = range;
		List<GameActor> candidates = new List<GameActor>();
		if(PlayerInterface.instance != null && PlayerInterface.instance.currentActor != null) {
			candidates.Add(PlayerInterface.instance.currentActor);
		}
		foreach(GameActorNpc npc in GameActorNpc.listAllNpc) {
			candidates.Add(npc);
		}
		foreach(GameActor other in candidates) {
			if(other == null || other == actor || !actor.isEnemy(other)) continue;
			float dist = Vector3.Distance(actor.myTransform.position, other.myTransform.position);
			if(dist > bestDist) continue;
			best = other;
			bestDist = dist;
		}
		return best;
	}

	/// <summary>
	/// Starts one melee (or ranged) attack of the attacker on its target with the weapon in its
	/// primary slot: the model runs its Attack action, whose start and release events
	/// (GameActor.onAttackStart/onAttackRelease) land the hit by the combat rules of GameEventMgr at
	/// the action's release time. False when it cannot attack: no weapon (or none on the model), no
	/// living target, out of weapon range, stunned, frozen or knocked down, or the model still busy
	/// with an action.
	/// </summary>
	public static bool attackTarget(GameActor attacker)
	{
		if(attacker == null || !attacker.canAttack()) return false;
		GameActor target = attacker.actorTarget;
		if(target == null || target.isDead) return false;
		ItemInstance weapon = attacker.inventory.getEquippedItem(Inventory.EquipSlot.PRIMARY);
		if(weapon == null || !weapon.def.isWeapon()) return false;
		if(!GameEventMgr.isInWeaponRange(attacker, target)) return false;
		GameModel model = attacker.gameModel;
		if(model == null || model.animatorGameModel == null || model.getItemInstancePrefab(weapon) == null) return false;

		if(!model.animatorGameModel.runAction(AnimatorGameModel.ActionID.Attack)) return false;
		attacker.isCombatReady = true;
		attacker.timeInCombat = Time.time + 7f;
		return true;
	}

	protected void setSeekPos(Vector3 pos)
	{
		ActorController ac = getActorController();
		if(ac != null) ac.seekPos = pos;
	}

	protected void stopMoving()
	{
		if(actor.myTransform != null) setSeekPos(actor.myTransform.position);
	}

	protected bool isAtSeekPos()
	{
		ActorController ac = getActorController();
		if(ac == null) return true;
		return ac.isAtSeekPos();
	}

	/// <summary>
	/// Looks for enemies at the update interval while the NPC is idle.
	/// </summary>
	public override void onUpdate()
	{
		if(actor.isDead || CutScene.cutSceneIsRunning) return;
		if(isIdleState() && isAggressive()) {
			GameActor enemy = findEnemy(getStateRange(getCurrentStateId(), aggroRange));
			if(enemy != null) {
				actor.actorTarget = enemy;
				readyState(ActorState.StateId.ATTACK);
			}
		}
	}

	public override void onFrame()
	{
		if(actor.myTransform == null) return;
		if(!homeSet) {
			homePos = actor.myTransform.position;
			homeSet = true;
		}
		if(currentState == null) {
			setCurrentStateId(defaultStateId);
		}
		if(actor.isDead && getCurrentStateId() != ActorState.StateId.DEAD) {
			setCurrentStateId(ActorState.StateId.DEAD);
		}
		// A scene holds every state but the ones it runs: the greeting's dialog, and walking where a
		// scene event sends the NPC (EvtNpcMoveToPlayer). Fights wait: no one is hurt during a scene.
		if(CutScene.cutSceneIsRunning && getCurrentStateId() != ActorState.StateId.GREET && getCurrentStateId() != ActorState.StateId.MOVE_TO_POS) {
			return;
		}
		switch(getCurrentStateId()) {
		case ActorState.StateId.GUARD:
			updateGuard();
			break;
		case ActorState.StateId.PATROL:
			updatePatrol();
			break;
		case ActorState.StateId.ATTACK:
			updateAttack();
			break;
		case ActorState.StateId.GREET:
			updateGreet();
			break;
		case ActorState.StateId.MOVE_TO_POS:
			updateMoveToPos();
			break;
		case ActorState.StateId.EXIT_WORLD:
			updateExitWorld();
			break;
		}
	}

	protected void updateGuard()
	{
		setSeekPos(homePos);
	}

	protected void updatePatrol()
	{
		ActorStateDataPatrol patrol = currentState.data as ActorStateDataPatrol;
		if(patrol == null || patrol.tRoutePoints == null || patrol.tRoutePoints.Length == 0) {
			updateGuard();
			return;
		}
		if(routeIndex >= patrol.tRoutePoints.Length) routeIndex = 0;
		setSeekPos(patrol.tRoutePoints[routeIndex].position);
		if(isAtSeekPos()) {
			if(timeArrived < 0) timeArrived = Time.time;
			if(Time.time - timeArrived >= patrol.waitSeconds) {
				routeIndex = (routeIndex + 1) % patrol.tRoutePoints.Length;
				timeArrived = -1;
			}
		}
	}

	/// <summary>
	/// Chases the target until within weapon range, then attacks every attackInterval seconds. A
	/// dead target, one that is no longer an enemy, or one that got three times aggroRange away ends
	/// the fight.
	/// </summary>
	protected void updateAttack()
	{
		GameActor target = actor.actorTarget;
		if(target == null || target.isDead || !actor.isEnemy(target) || actor.getDistance(target) > aggroRange * 3) {
			actor.actorTarget = null;
			readyState();
			return;
		}
		actor.isCombatReady = true;
		if(GameEventMgr.isInWeaponRange(actor, target)) {
			stopMoving();
			actor.turnTowardsTargetPos();
			if(actor.hasTimeElapsedSinceAttack(attackInterval)) {
				attackTarget(actor);
			}
		}else{
			setSeekPos(target.myTransform.position);
		}
	}

	/// <summary>
	/// Waits for the dialog; without one running it returns to the default state after a second.
	/// </summary>
	protected void updateGreet()
	{
		stopMoving();
		if(!CutScene.cutSceneIsRunning && currentState.getTimeInState() > 1.0f) {
			readyState();
		}
	}

	protected Vector3 getDataPos(ActorStateDataSimple data)
	{
		if(data == null) return homePos;
		if(data.tTarget != null) return data.tTarget.position;
		ActorStateDataPos dataPos = data as ActorStateDataPos;
		if(dataPos != null) return dataPos.pos1;
		return homePos;
	}

	/// <summary>
	/// Walks to the data's position; within the data's range of it (a range of 0: on it) the NPC has
	/// arrived and stays where it is, so one sent to the player stops beside the player.
	/// </summary>
	protected void updateMoveToPos()
	{
		vScratch = getDataPos(currentState.data);
		if(currentState.data != null && currentState.data.range > 0 && actor.isInRangePosition(vScratch, currentState.data.range)) {
			stopMoving();
		}else{
			setSeekPos(vScratch);
		}
		if(currentState.data != null && currentState.data.duration > 0 && currentState.getTimeInState() > currentState.data.duration) {
			readyState();
		}
	}

	/// <summary>
	/// Walks to the exit and leaves the world there.
	/// </summary>
	protected void updateExitWorld()
	{
		setSeekPos(getDataPos(currentState.data));
		if(isAtSeekPos()) {
			GameActorNpc npc = actor as GameActorNpc;
			setCurrentStateId(ActorState.StateId.NONE);
			if(npc != null) {
				npc.preRemoveFromWorld();
				npc.removeFromWorld();
			}
		}
	}
}
