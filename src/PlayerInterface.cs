using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's side of the game: which actor the player controls, the game GUI's action wheel and
/// buttons, the camera distance, moving the actor from the keys or to a tapped position, and the
/// commands the buttons give (attack, dodge, use an item or a talent). Listens to the actor it
/// controls, and shows the game-over panel when that actor dies.
/// </summary>
public class PlayerInterface : MonoBehaviour, ActorListener
{
	/// <summary>
	/// What an action button does. Saved as its number, so new commands go at the end.
	/// </summary>
	public enum PlayerCommand
	{
		None,
		Item,
		Ability,
		Attack,
		Dodge,
	}

	public static float MIN_CAMERA_DISTANCE = 1.5f;
	public static float MAX_CAMERA_DISTANCE = 12.0f;
	/// <summary>
	/// Seconds between the player's weapon attacks.
	/// </summary>
	public static float ATTACK_INTERVAL = 1.0f;

	private static PlayerInterface myInstance;

	public ActionWheel actionWheel;
	public SimpleGUIElement actionBtn;
	public SimpleGUIElement btnDodge;
	public SimpleGUIElement btnInventory;
	public SimpleGUIElement stick;
	public SimpleGUIElement elemCompass;
	public Transform tCamControl;

	public float cameraDistance = 5.0f;
	public float targetCameraDistance = 5.0f;
	public bool targetLock { get; set; }
	public bool autoMoveToPos { get; set; }

	protected GameActor m_currentActor;
	protected Vector3 autoMovePos;
	protected bool autoAttack;

	public static PlayerInterface instance
	{
		get {
			if(myInstance == null) {
				myInstance = (PlayerInterface)FindObjectOfType(typeof(PlayerInterface));
			}
			return myInstance;
		}
	}

	/// <summary>
	/// The actor the player controls; unless set, the actor of the object tagged Player. The player
	/// interface listens to it.
	/// </summary>
	public GameActor currentActor
	{
		get {
			if(m_currentActor == null) {
				GameObject obj = GameObject.FindWithTag("Player");
				if(obj != null) {
					m_currentActor = obj.GetComponent<GameActor>();
				}
				if(m_currentActor != null) {
					m_currentActor.addListener(this);
				}
			}
			return m_currentActor;
		}
		set {
			m_currentActor = value;
			if(value != null) {
				value.addListener(this);
			}
		}
	}

	void Awake()
	{
		myInstance = this;
	}

	public Transform getCamControlTransform()
	{
		return tCamControl;
	}

	void Update()
	{
		targetCameraDistance = Mathf.Clamp(targetCameraDistance, MIN_CAMERA_DISTANCE, MAX_CAMERA_DISTANCE);
		cameraDistance = Mathf.Lerp(cameraDistance, targetCameraDistance, Mathf.Min(1, Time.deltaTime * 5));

		GameActor actor = currentActor;
		if(actor == null || MyGameMgr.globalState != MyGameMgr.GlobalState.PLAY) return;
		if(actor.isDead || CutScene.cutSceneIsRunning) {
			stopMovement();
			return;
		}

		Vector3 keyDir = getKeyMoveDir();
		if(keyDir != Vector3.zero) {
			clearAutoMove();
			actor.moveDir = keyDir;
		}else if(autoMoveToPos) {
			updateAutoMove(actor);
		}else{
			actor.moveDir = Vector3.zero;
		}
	}

	/// <summary>
	/// W, A, S, D or the arrow keys, turned to the camera's view on the ground plane.
	/// </summary>
	protected Vector3 getKeyMoveDir()
	{
		float x = 0, z = 0;
		if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow)) z += 1;
		if(Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow)) z -= 1;
		if(Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)) x += 1;
		if(Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)) x -= 1;
		if(x == 0 && z == 0) return Vector3.zero;

		Vector3 forward = Vector3.forward;
		Vector3 right = Vector3.right;
		if(Camera.main != null) {
			forward = Camera.main.transform.forward;
			forward.y = 0;
			forward = forward.normalized;
			right = new Vector3(forward.z, 0, -forward.x);
		}
		Vector3 dir = forward * z + right * x;
		return dir.normalized;
	}

	protected void updateAutoMove(GameActor actor)
	{
		if(autoAttack && actor.actorTarget != null) {
			autoMovePos = actor.actorTarget.myTransform.position;
			if(GameEventMgr.isInWeaponRange(actor, actor.actorTarget)) {
				clearAutoMove();
				onPlayerCommand(PlayerCommand.Attack);
				return;
			}
		}
		if(actor.isInRangePositionIgnoreY(autoMovePos, 0.6f)) {
			clearAutoMove();
			return;
		}
		actor.updateMoveDir(autoMovePos);
	}

	/// <summary>
	/// Walks the actor to pos until it is within 0.6 units or other movement is given.
	/// </summary>
	public void processAutoMoveToPosition(Vector3 pos)
	{
		autoMovePos = pos;
		autoMoveToPos = true;
		autoAttack = false;
	}

	public void clearAutoMove()
	{
		autoMoveToPos = false;
		autoAttack = false;
		currentActor.moveDir = Vector3.zero;
	}

	public void stopMovement()
	{
		clearAutoMove();
	}

	/// <summary>
	/// Faces the target, if any, when the model looks up.
	/// </summary>
	public void onLook()
	{
		if(currentActor.actorTarget != null) {
			currentActor.faceTargetPos();
		}
	}

	/// <summary>
	/// Shows the action wheel again (restarting its hide timer) while playing.
	/// </summary>
	public void readyActionWheel()
	{
		if(CutScene.cutSceneIsRunning) return;
		actionWheel.show(false);
	}

	/// <summary>
	/// Shows the action and dodge buttons when the actor can use them (not dead, swimming or riding)
	/// and hides them otherwise.
	/// </summary>
	public void updateGuiIcons(bool immediate)
	{
		GameActor actor = currentActor;
		bool canFight = !actor.isDead && !actor.isSwimming && !actor.isRiding;
		setShown(actionBtn, canFight, immediate);
		setShown(btnDodge, canFight, immediate);
	}

	protected void setShown(SimpleGUIElement elem, bool shown, bool immediate)
	{
		if(shown) {
			if(!elem.isEnabled) elem.show(immediate);
		}else{
			if(elem.isEnabled) elem.hide(immediate);
		}
	}

	public void onPlayerCommand(PlayerCommand cmd)
	{
		onPlayerCommand(cmd, null);
	}

	/// <summary>
	/// Carries out a command for the current actor. sData is the item or talent id for Item and
	/// Ability.
	/// </summary>
	public void onPlayerCommand(PlayerCommand cmd, string sData)
	{
		GameActor actor = currentActor;
		if(actor.isDead) return;
		switch(cmd) {
		case PlayerCommand.Attack:
			commandAttack(actor);
			break;
		case PlayerCommand.Dodge:
			actor.dodge();
			break;
		case PlayerCommand.Ability:
			commandAbility(actor, sData);
			break;
		case PlayerCommand.Item:
			commandItem(actor, sData);
			break;
		}
	}

	/// <summary>
	/// Attacks the target with the equipped weapon, picking the nearest enemy in targetRange when
	/// there is no target. Out of reach, the actor walks to the target and attacks on arrival.
	/// </summary>
	protected void commandAttack(GameActor actor)
	{
		if(!actor.hasWeaponEquipped()) {
			MyGameMgr.getInstance().showMessage("You have no weapon equipped.");
			return;
		}
		if(actor.actorTarget == null || actor.actorTarget.isDead) {
			actor.actorTarget = findNearestEnemy(actor);
			if(actor.actorTarget == null) return;
			targetLock = true;
		}
		actor.isCombatReady = true;
		actor.timeInCombat = Time.time + 7f;
		if(!GameEventMgr.isInWeaponRange(actor, actor.actorTarget)) {
			processAutoMoveToPosition(actor.actorTarget.myTransform.position);
			autoAttack = true;
			return;
		}
		if(!actor.hasTimeElapsedSinceAttack(ATTACK_INTERVAL)) return;
		actor.faceTargetPos();
		ActorStateMgr.attackTarget(actor);
	}

	protected GameActor findNearestEnemy(GameActor actor)
	{
		GameActor best = null;
		float bestDist = actor.targetRange;
		foreach(GameActorNpc npc in GameActorNpc.listAllNpc) {
			if(npc == null || npc.isDead) continue;
			if(!FactionMgr.instance.isFactionHostile(actor.primaryFaction, npc.primaryFaction) && !actor.isEnemy(npc)) continue;
			float dist = Vector3.Distance(actor.myTransform.position, npc.myTransform.position);
			if(dist < bestDist) {
				best = npc;
				bestDist = dist;
			}
		}
		return best;
	}

	/// <summary>
	/// Uses the trained rank of the talent.
	/// </summary>
	protected void commandAbility(GameActor actor, string talentId)
	{
		if(!Util.isValid(talentId)) return;
		TalentDef def = TalentDefMgr.getTalentDef(talentId);
		int rank = actor.talentMgr.getTalentRank(talentId);
		if(def == null || rank < 1 || def.talentLevels.Count == 0) {
			MyGameMgr.getInstance().showMessage("You have not learned that.");
			return;
		}
		actor.prepareTalentActivation(def.talentLevels[Mathf.Min(rank, def.talentLevels.Count) - 1]);
	}

	/// <summary>
	/// An item with a talent is used (and a charge spent); equipment is put on, or taken off when
	/// already worn.
	/// </summary>
	protected void commandItem(GameActor actor, string itemId)
	{
		if(!Util.isValid(itemId)) return;
		ItemInstance item = actor.inventory.findItembyId(itemId);
		if(item == null) {
			MyGameMgr.getInstance().showMessage("You don't have that.");
			return;
		}
		if(item.def.hasTalentActivation()) {
			if(!item.isReady()) {
				MyGameMgr.getInstance().showMessage("Item isn't ready yet.");
				return;
			}
			actor.prepareTalentActivation(TalentDefMgr.getTalentDef(item.def.talentId).talentLevels[item.def.talentLevel], item.def.id);
			if(item.def.charges != -1) {
				actor.inventory.consumeItemInstance(item);
			}
		}else if(item.def.slot != Inventory.EquipSlot.NONE) {
			if(actor.inventory.isEquipped(item)) {
				actor.unequipItem(item);
			}else{
				actor.equipItem(item);
			}
		}
	}

	public void onActorFrame(GameActor actor)
	{
	}

	public void onActorUpdate(GameActor actor)
	{
	}

	public void onActorTargetChanged(GameActor actor, GameActor previousTarget)
	{
	}

	/// <summary>
	/// The player's actor has died: only the game-over panel shows (continue from the most recent
	/// save, or stay).
	/// </summary>
	public void onDeath(GameActor actor)
	{
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_GAME_OVER);
	}
}
