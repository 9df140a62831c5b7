using UnityEngine;

/// <summary>
/// Shows the training GUI (tag GuiTraining) for a trainer and waits until it has been closed, i.e.
/// none of its elements is shown any more; then the talk goes on. An NPC that trains nothing says
/// so.
/// </summary>
public class EvtNpcTrain : CutSceneEvent {
	protected GameActorNpc npc;

	public EvtNpcTrain() {
	}

	public static EvtNpcTrain create(GameActorNpc npc) {
		EvtNpcTrain evt = (EvtNpcTrain) ScriptableObject.CreateInstance(typeof(EvtNpcTrain));
		evt.npc = npc;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		if (npc == null || !npc.isTrainer()) {
			GameEventLog.instance.onGameEvent("There is nothing to learn here.");
			setComplete();
			return;
		}
		GuiTraining.instanceTraining.initTraining(npc);
		SimpleGUI.instance.showOnlyElementsWithTag(MyGameMgr.TAG_GUI_TRAINING);
	}

	public override void onUpdate(CutScene cs) {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(MyGameMgr.TAG_GUI_TRAINING)) {
			SimpleGUIElement elem = go.GetComponent<SimpleGUIElement>();
			if (elem != null && elem.isEnabled) {
				return;
			}
		}
		// Closed: the talk goes on with the trainer's current dialog.
		DialogDef def = DialogDefMgr.getDialogDef(npc.getNpcDef().getCurrentDialogId());
		if (def != null) {
			def.createCutSceneEvents(cs, npc, false, true);
		}
		setComplete();
	}
}
