using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives NPCs (one found by name, or all with a tag) data for a state and, with processImmediately,
/// puts them in it at once; otherwise the state becomes the one they go back to when idle.
/// </summary>
public class EvtNpcState : CutSceneEvent {
	protected string npcName;
	protected bool nameIsTag;
	protected bool processImmediately;
	protected ActorState.StateId stateId;
	protected ActorStateDataSimple stateData;

	public EvtNpcState() {
	}

	public static EvtNpcState create(string npcName, bool nameIsTag, bool processImmediately, ActorState.StateId stateId, ActorStateDataSimple stateData) {
		EvtNpcState evt = (EvtNpcState) ScriptableObject.CreateInstance(typeof(EvtNpcState));
		evt.npcName = npcName;
		evt.nameIsTag = nameIsTag;
		evt.processImmediately = processImmediately;
		evt.stateId = stateId;
		evt.stateData = stateData;
		return evt;
	}

	/// <summary>
	/// The active NPCs with that object name, or every active NPC with that tag.
	/// </summary>
	public static List<GameActorNpc> findNpcs(string npcName, bool nameIsTag) {
		List<GameActorNpc> list = new List<GameActorNpc>();
		if (!Util.isValid(npcName)) {
			return list;
		}
		if (nameIsTag) {
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(npcName)) {
				GameActorNpc npc = go.GetComponent<GameActorNpc>();
				if (npc != null) {
					list.Add(npc);
				}
			}
		} else {
			GameObject go = GameObject.Find(npcName);
			if (go != null && go.GetComponent<GameActorNpc>() != null) {
				list.Add(go.GetComponent<GameActorNpc>());
			}
		}
		return list;
	}

	public override void onActivate(CutScene cs) {
		foreach (GameActorNpc npc in findNpcs(npcName, nameIsTag)) {
			ActorStateMgr stateMgr = npc.getStateMgr();
			stateMgr.setStateData(stateId, stateData);
			if (processImmediately) {
				stateMgr.readyState(stateId);
			} else {
				stateMgr.defaultStateId = stateId;
			}
		}
		setComplete();
	}
}
