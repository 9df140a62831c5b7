using System;
using UnityEngine;

/// <summary>
/// One test of the game state: a game flag, a dialog seen, a quest's progress, an item carried,
/// npcs killed or the player's level. Data files and scene objects (gates, chests, spawns) set
/// them up; the met result is compared with testValue, so testValue false asks for the opposite.
/// </summary>
[System.Serializable]
public class ConditionDef
{
	/// <summary>
	/// sData names the flag, dialog, quest, item or npc; sData2 the quest step; nData a count or
	/// level (counts below 1 count as 1).
	/// </summary>
	public enum ConditionType
	{
		FLAG,               // flag sData has been set (a FLAG action or switch records it)
		DIALOG,             // dialog sData has been shown
		QUEST_STARTED,      // quest sData has been started
		QUEST_STEP_ACTIVE,  // step sData2 of quest sData is active
		QUEST_ENDED,        // all steps of quest sData are done, waiting to be handed in
		QUEST_COMPLETED,    // quest sData has been handed in
		HAS_ITEM_WITH_ID,   // the player carries item sData
		GATHER,             // the player carries nData of item sData
		KILL,               // the player has killed nData npcs of id sData
		LEVEL               // the player is at least level nData
	}

	public ConditionType type;
	public string sData;
	public string sData2;
	public int nData;
	public bool testValue = true;

	public ConditionDef()
	{
	}

	public ConditionDef(ConditionType type, string sData, string sData2, int nData)
	{
		this.type = type;
		this.sData = sData;
		this.sData2 = sData2;
		this.nData = nData;
	}

	/// <summary>
	/// Case-sensitive enum name; an unknown name throws.
	/// </summary>
	public static ConditionType convertConditionType(string s)
	{
		return (ConditionType)Enum.Parse(typeof(ConditionType), s);
	}

	public void setTestValue(bool b)
	{
		testValue = b;
	}

	/// <summary>
	/// True when the state matches testValue. Without a running game (no player data) nothing has
	/// happened yet: no flags, quests, items or kills, and level 0.
	/// </summary>
	public bool isConditionMet()
	{
		return checkState() == testValue;
	}

	protected int getCount()
	{
		return Mathf.Max(1, nData);
	}

	protected bool checkState()
	{
		PlayerDataMgr pdm = PlayerDataMgr.instance;
		if (pdm == null)
		{
			return false;
		}
		GameActor actor = (PlayerInterface.instance != null && PlayerInterface.instance.currentActor != null) ? PlayerInterface.instance.currentActor : pdm.mainActor;

		switch (type)
		{
		case ConditionType.FLAG:
			return pdm.achievementMgr.verifyAchievement(sData, 1);

		case ConditionType.DIALOG:
			return pdm.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.DIALOG, sData), 1);

		case ConditionType.KILL:
			return pdm.achievementMgr.verifyAchievement(AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.KILL, sData), getCount());

		case ConditionType.QUEST_STARTED:
			return pdm.questMgr.isStarted(sData);

		case ConditionType.QUEST_STEP_ACTIVE:
			return pdm.questMgr.isStepActive(sData, sData2);

		case ConditionType.QUEST_ENDED:
			return pdm.questMgr.isEnded(sData);

		case ConditionType.QUEST_COMPLETED:
			return pdm.questMgr.isComplete(sData);

		case ConditionType.HAS_ITEM_WITH_ID:
			return actor.inventory.findItembyId(sData) != null;

		case ConditionType.GATHER:
			return actor.inventory.getTotalQuantity(sData) >= getCount();

		case ConditionType.LEVEL:
			return actor.level >= nData;
		}
		return false;
	}

	/// <summary>
	/// The goal line a quest step shows when it has no goal text, e.g. "Kill 3 Wolf".
	/// </summary>
	public override string ToString()
	{
		string prefix = testValue ? string.Empty : "Not: ";
		switch (type)
		{
		case ConditionType.KILL:
			NpcDef npcDef = NpcDefMgr.getNpcDef(sData);
			return prefix + "Kill " + getCount() + " " + (npcDef != null ? npcDef.name : sData);

		case ConditionType.GATHER:
			ItemDef itemDef = ItemDefMgr.getItemDef(sData);
			return prefix + "Gather " + getCount() + " " + (itemDef != null ? itemDef.name : sData);

		case ConditionType.HAS_ITEM_WITH_ID:
			ItemDef keyDef = ItemDefMgr.getItemDef(sData);
			return prefix + "Carry " + (keyDef != null ? keyDef.name : sData);

		case ConditionType.LEVEL:
			return prefix + "Reach level " + nData;
		}
		return prefix + type + " " + sData + (sData2 != null ? " " + sData2 : string.Empty);
	}
}
