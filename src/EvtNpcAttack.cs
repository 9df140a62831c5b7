using UnityEngine;

/// <summary>
/// Turns NPCs (one found by name, or all with a tag) on the player.
/// </summary>
public class EvtNpcAttack : CutSceneEvent {
	protected string npcName;
	protected bool nameIsTag;

	public EvtNpcAttack() {
	}

	public static EvtNpcAttack create(string npcName, bool nameIsTag) {
		EvtNpcAttack evt = (EvtNpcAttack) ScriptableObject.CreateInstance(typeof(EvtNpcAttack));
		evt.npcName = npcName;
		evt.nameIsTag = nameIsTag;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		GameActor player = PlayerInterface.instance.currentActor;
		foreach (GameActorNpc npc in EvtNpcState.findNpcs(npcName, nameIsTag)) {
			if (npc.getStateMgr() == null || npc.isDead) {
				continue;
			}
			npc.actorTarget = player;
			npc.getStateMgr().readyState(ActorState.StateId.ATTACK);
		}
		setComplete();
	}
}
