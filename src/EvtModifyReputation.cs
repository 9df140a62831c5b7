using UnityEngine;

/// <summary>
/// Changes the player's standing with the faction of the scene's NPC.
/// </summary>
public class EvtModifyReputation : CutSceneEvent {
	protected int amount;

	public EvtModifyReputation() {
	}

	public static EvtModifyReputation create(int amount) {
		EvtModifyReputation evt = (EvtModifyReputation) ScriptableObject.CreateInstance(typeof(EvtModifyReputation));
		evt.amount = amount;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		// Without an NPC there is no faction to change.
		if (cs.currentNpc != null) {
			FactionMgr.instance.modifyFactionRating(FactionMgr.FactionId.PLAYER, cs.currentNpc.primaryFaction, amount);
		}
		setComplete();
	}
}
