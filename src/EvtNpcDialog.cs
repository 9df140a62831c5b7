using UnityEngine;

/// <summary>
/// Opens a dialog with an NPC: the NPC becomes the scene's NPC and the dialog's sections and
/// options are queued to play next. With auto-configure (the default) the option panel is set up
/// for this scene first; CutSceneDialog has done that already and turns it off.
/// </summary>
public class EvtNpcDialog : CutSceneEvent {
	protected GameActorNpc npc;
	protected string npcName;
	protected string dialogId;
	protected bool autoPositionCamera = true;
	protected bool autoConfigure = true;

	public EvtNpcDialog() {
	}

	public static EvtNpcDialog create(GameActorNpc npc, string dialogId) {
		EvtNpcDialog evt = (EvtNpcDialog) ScriptableObject.CreateInstance(typeof(EvtNpcDialog));
		evt.npc = npc;
		evt.dialogId = dialogId;
		return evt;
	}

	/// <summary>
	/// The NPC is looked up by name when the step runs; an empty dialog id takes the NPC's
	/// current dialog.
	/// </summary>
	public static EvtNpcDialog create(string npcName, string dialogId, bool autoPositionCamera) {
		EvtNpcDialog evt = (EvtNpcDialog) ScriptableObject.CreateInstance(typeof(EvtNpcDialog));
		evt.npcName = npcName;
		evt.dialogId = dialogId;
		evt.autoPositionCamera = autoPositionCamera;
		return evt;
	}

	public void setAutoConfigure(bool b) {
		autoConfigure = b;
	}

	public override void onActivate(CutScene cs) {
		GameActorNpc actor = npc;
		if (actor == null && Util.isValid(npcName)) {
			GameObject go = GameObject.Find(npcName);
			if (go != null) {
				actor = go.GetComponent<GameActorNpc>();
			}
		}
		if (actor == null) {
			Debug.Log("EvtNpcDialog: no NPC " + npcName);
			setComplete();
			return;
		}
		cs.currentNpc = actor;
		if (autoConfigure && GuiDialogOptionPanel.instance != null) {
			GuiDialogOptionPanel.instance.configure(cs, actor.isMerchant(), true);
		}
		string id = dialogId;
		if (!Util.isValid(id) && actor.getNpcDef() != null) {
			id = actor.getNpcDef().getCurrentDialogId();
		}
		DialogDef def = DialogDefMgr.getDialogDef(id);
		if (def != null) {
			def.createCutSceneEvents(cs, actor, autoPositionCamera, true);
		}
		setComplete();
	}
}
