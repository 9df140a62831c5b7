using UnityEngine;

/// <summary>
/// Starts a quest, moves it to a step, or completes it, as a dialog option asked.
/// </summary>
public class EvtQuest : CutSceneEvent {
	protected string questId;
	protected string stepName;
	protected bool complete;

	public EvtQuest() {
	}

	/// <summary>
	/// A null step starts the quest; a step makes it the active one.
	/// </summary>
	public static EvtQuest create(string questId, string stepName) {
		return create(questId, stepName, false);
	}

	public static EvtQuest create(string questId, string stepName, bool complete) {
		EvtQuest evt = (EvtQuest) ScriptableObject.CreateInstance(typeof(EvtQuest));
		evt.questId = questId;
		evt.stepName = stepName;
		evt.complete = complete;
		return evt;
	}

	public override void onActivate(CutScene cs) {
		QuestMgr questMgr = PlayerDataMgr.instance.questMgr;
		if (complete) {
			questMgr.setComplete(questId);
		} else {
			if (!questMgr.isStarted(questId)) {
				questMgr.addQuest(questId);
			}
			QuestInstance qi = questMgr.getQuestInstance(questId);
			if (qi != null && Util.isValid(stepName)) {
				qi.setActiveStep(stepName);
				questMgr.showQuestUpdateMsg(qi);
			}
		}
		setComplete();
	}
}
