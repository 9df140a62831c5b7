using UnityEngine;

/// <summary>
/// Sends an NPC, found by name, walking to the player until it is within range; with
/// waitTilComplete the scene waits for it to arrive.
/// </summary>
public class EvtNpcMoveToPlayer : CutSceneEvent {
	protected string npcName;
	protected float range;
	protected bool waitTilComplete;
	protected float speedFactor;
	protected GameActorNpc npc;

	public EvtNpcMoveToPlayer() {
	}

	public static EvtNpcMoveToPlayer create(string npcName, float range, bool waitTilComplete, float speedFactor) {
		EvtNpcMoveToPlayer evt = (EvtNpcMoveToPlayer) ScriptableObject.CreateInstance(typeof(EvtNpcMoveToPlayer));
		evt.npcName = npcName;
		evt.range = range;
		evt.waitTilComplete = waitTilComplete;
		evt.speedFactor = speedFactor;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		GameActor player = PlayerInterface.instance.currentActor;
		npc = null;
		foreach (GameActorNpc found in EvtNpcState.findNpcs(npcName, false)) {
			npc = found;
		}
		if (npc == null || npc.getStateMgr() == null) {
			setComplete();
			return;
		}
		ActorStateDataSimple data = new ActorStateDataSimple();
		data.tTarget = player.myTransform;
		data.range = range;
		if (speedFactor > 0) {
			npc.speedFactor = speedFactor;
		}
		npc.getStateMgr().setStateData(ActorState.StateId.MOVE_TO_POS, data);
		npc.getStateMgr().readyState(ActorState.StateId.MOVE_TO_POS);
		if (!waitTilComplete) {
			setComplete();
		}
	}

	public override void onUpdate(CutScene cs) {
		GameActor player = PlayerInterface.instance.currentActor;
		// An NPC that died or was sent elsewhere no longer holds the scene.
		if (npc == null || npc.isDead || npc.getStateMgr().getCurrentStateId() != ActorState.StateId.MOVE_TO_POS) {
			setComplete();
			return;
		}
		if (Vector3.Distance(npc.myTransform.position, player.myTransform.position) <= Mathf.Max(range, 0.5f)) {
			setComplete();
		}
	}
}
