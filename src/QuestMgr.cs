using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's quests: starting them, moving their steps on when a step's conditions are met
/// (checked every game tick and at once when an NPC dies), ending them after the last step and
/// completing them when handed in, or on their own for auto-complete quests. Kept with the player's
/// data.
/// </summary>
public class QuestMgr : GameBehaviour
{
	public static string PROP_QUEST_COUNT = "QuestCount";

	protected List<QuestInstance> listQuests = new List<QuestInstance>();

	void Start()
	{
		GameMgr.registerGameBehaviour(this);
	}

	public override void onGameTick()
	{
		checkQuestSteps();
	}

	public QuestInstance getQuestInstance(string questId)
	{
		foreach(QuestInstance qi in listQuests) {
			if(qi.questId == questId) return qi;
		}
		return null;
	}

	/// <summary>
	/// Starts the quest at its first step. A quest already started, or without a definition, is
	/// left alone.
	/// </summary>
	public void addQuest(string questId)
	{
		if(getQuestInstance(questId) != null) return;
		QuestDef def = QuestDefMgr.getQuestDef(questId);
		if(def == null) return;
		QuestInstance qi = new QuestInstance(def);
		listQuests.Add(qi);
		if(def.listSteps.Count > 0) {
			qi.addActiveStep(def.listSteps[0].stepName);
		}
		showMessage("New quest: " + def.name);
		checkQuestSteps();
	}

	public bool isStarted(string questId)
	{
		return getQuestInstance(questId) != null;
	}

	/// <summary>
	/// All steps done; the quest may still wait to be handed in.
	/// </summary>
	public bool isEnded(string questId)
	{
		QuestInstance qi = getQuestInstance(questId);
		return qi != null && qi.isEnded;
	}

	public bool isComplete(string questId)
	{
		QuestInstance qi = getQuestInstance(questId);
		return qi != null && qi.isComplete;
	}

	public bool isStepActive(string questId, string stepName)
	{
		QuestInstance qi = getQuestInstance(questId);
		return qi != null && !qi.isComplete && qi.isStepActive(stepName);
	}

	/// <summary>
	/// Hands the quest in; a recipe reward is learnt here. Gold, XP, reputation and items come from
	/// the dialog's reward actions.
	/// </summary>
	public void setComplete(string questId)
	{
		QuestInstance qi = getQuestInstance(questId);
		if(qi == null || qi.isComplete) return;
		qi.setComplete();
		if(Util.isValid(qi.def.recipeId)) {
			PlayerDataMgr.instance.recipeMgr.addRecipe(qi.def.recipeId);
		}
		showMessage("Quest completed: " + qi.def.name);
	}

	/// <summary>
	/// Quest steps waiting on this kill are checked at once.
	/// </summary>
	public void onNpcKilled(string npcId)
	{
		checkQuestSteps();
	}

	/// <summary>
	/// Completes every active step that advances on its own and whose conditions are met, until
	/// nothing changes. An auto-complete quest that ends is completed with its gold, XP and items.
	/// </summary>
	public void checkQuestSteps()
	{
		bool changed = true;
		while(changed) {
			changed = false;
			foreach(QuestInstance qi in listQuests.ToArray()) {
				if(qi.isEnded || qi.isComplete) continue;
				foreach(string stepName in qi.getListActiveQuestSteps().ToArray()) {
					QuestStep step = qi.def.getStep(stepName);
					if(step != null && step.isAutoAdvance() && step.isConditionsMet()) {
						qi.completeStep(stepName);
						changed = true;
					}
				}
				if(changed) {
					showQuestUpdateMsg(qi);
					if(qi.isEnded && qi.def.autoComplete) {
						setComplete(qi.questId);
						giveRewards(qi.def);
					}
				}
			}
		}
	}

	protected void giveRewards(QuestDef def)
	{
		GameActor actor = PlayerDataMgr.instance.mainActor;
		if(def.gold > 0) {
			actor.inventory.modifyGold(def.gold);
		}
		if(def.xp > 0) {
			actor.addPercentXP(def.xp);
		}
		foreach(string itemId in def.listItems) {
			ItemDef itemDef = ItemDefMgr.getItemDef(itemId);
			if(itemDef != null) actor.inventory.addItemInstance(itemDef);
		}
	}

	public void showQuestUpdateMsg(QuestInstance qi)
	{
		if(qi.isEnded) {
			showMessage("Quest ended: " + qi.def.name);
		}else{
			showMessage("Quest updated: " + qi.def.name);
		}
	}

	protected void showMessage(string s)
	{
		Debug.Log(s);
		GameEventLog.instance.onGameEvent(s, MyGameMgr.getInstance().iconTexQuest);
	}

	public void clear()
	{
		listQuests.Clear();
	}

	protected string getBaseDataId(int index, string suffix)
	{
		return "Quest." + index + "." + suffix;
	}

	public void saveData(DataTable dt)
	{
		dt.setInt(PROP_QUEST_COUNT, listQuests.Count);
		int i = 0;
		foreach(QuestInstance qi in listQuests) {
			dt.setString(getBaseDataId(i, "id"), qi.questId);
			dt.setBool(getBaseDataId(i, "ended"), qi.isEnded);
			dt.setBool(getBaseDataId(i, "complete"), qi.isComplete);
			dt.setDataStringList(getBaseDataId(i, "active"), new DataStringList(qi.getListActiveQuestSteps()));
			dt.setDataStringList(getBaseDataId(i, "done"), new DataStringList(qi.getListCompletedQuestSteps()));
			i++;
		}
	}

	public void loadData(DataTable dt)
	{
		listQuests.Clear();
		int count = dt.getInt(PROP_QUEST_COUNT, 0);
		for(int i = 0; i < count; i++) {
			QuestDef def = QuestDefMgr.getQuestDef(dt.getString(getBaseDataId(i, "id")));
			if(def == null) continue;
			QuestInstance qi = new QuestInstance(def);
			qi.setSteps(new List<string>(dt.getDataStringList(getBaseDataId(i, "active"))), new List<string>(dt.getDataStringList(getBaseDataId(i, "done"))));
			qi.isEnded = dt.getBool(getBaseDataId(i, "ended"), false);
			qi.isComplete = dt.getBool(getBaseDataId(i, "complete"), false);
			listQuests.Add(qi);
		}
	}
}
