/*
 * Runs one scripted dialog action, named by actionId with up to two string arguments, in two
 * phases. processAction does checks and immediate effects, and its false result blocks dialog
 * progression: PAY_GOLD checks funds here, and CUT_SCENE_EVENTS fails without a cutscene.
 * postProcessAction applies rewards, quest changes and gold transfers. When a CutScene is given,
 * most effects are queued on it as events. Otherwise they are applied at once and reported through
 * GameEventLog. calcGoldAmount is shared by both phases and by DialogOption's price text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActionDef : ConditionalDataDef
{
	/// <summary>
	/// Matched by string value against the constants below or against ConditionDef.ConditionType
	/// names, so data must use the exact text.
	/// </summary>
	public String actionId;
	public string actionData = null;
	public String actionData2 = null;

	public static String ADD_GOLD = "ADD_GOLD";
	public static String PAY_GOLD = "PAY_GOLD";
	public static String ADD_ITEM = "ADD_ITEM";
	public static String REMOVE_ITEM = "REMOVE_ITEM";
	public static String REMOVE_ITEM_ALL = "REMOVE_ITEM_ALL";
	public static String ADD_REPUTATION = "ADD_REPUTATION";
	public static String SET_REPUTATION = "SET_REPUTATION";
	public static String ADD_XP = "ADD_XP";
	public static String RELEASE_JAIL = "RELEASE_JAIL";
	public static String CUT_SCENE_EVENTS = "CUT_SCENE_EVENTS";
	public static String ABILITY = "ABILITY";
	public static String TRAVEL = "TRAVEL";
	public static String ADD_FACTION = "ADD_FACTION";
	public static String GAME_FLAG = "GAME_FLAG";

	public ActionDef(String actionId, String actionData, String actionData2)
	{
		this.actionId = actionId;
		this.actionData = actionData;
		this.actionData2 = actionData2;
	}

	// If a cutscene is provided, this returns false when the
	// action fails so it prevents dialog progression.

	// E.g. not enough gold for a trade.
	public bool processAction(CutScene cs)
	{
		// A FLAG action records actionData as an achievement, which serves as a persistent flag.
		if (actionId == ConditionDef.ConditionType.FLAG.ToString())
		{
			PlayerDataMgr.instance.achievementMgr.ensureAchievement(actionData);
		}
		else
		if (actionId == ADD_GOLD)
		{
		}
		else
		if (actionId == PAY_GOLD)
		{
			// PAY_GOLD only tests affordability against mainActor here; the gold is deducted in
			// postProcessAction. For example, actionData "-10" at level 3 requires 30 gold.
			int goldAmount = calcGoldAmount();
			if (!PlayerDataMgr.instance.mainActor.inventory.hasGold(goldAmount))
			{
				// Not enough gold - can't do this action.
				if (cs != null)
				{
					// The failure message goes into the running cutscene rather than the event
					// log.
					cs.resetAppendIndex();
					cs.appendEvent(EvtShowText.create(string.Empty, "Not enough gold", 3));
				}
				else
				{
					GameEventLog.instance.onGameEvent("Not enough gold.");
				}
				// false is the signal that halts dialog progression.
				return false;
			}
		}
		else
		if (actionId == ADD_ITEM)
		{
		}
		else
		if (actionId == REMOVE_ITEM) {
			int amount = 0;
			// actionData2 is the count; missing or non-numeric text means 1, e.g. "3" removes
			// three and "abc" removes one. "0" or a negative number parses and removes nothing.
			if(!int.TryParse(actionData2, out amount))
			{
				amount = 1;
			}
			// The item is looked up again on every pass, so each pass consumes whatever instance
			// the lookup returns at that moment.
			for(int i = 0; i < amount; i++)
			{
				// The item is looked up in and consumed from the current actor's inventory.
				PlayerInterface.instance.currentActor.inventory.consumeItemInstance
					(PlayerInterface.instance.currentActor.inventory.findItembyId(actionData));
			}
		}
		else
		if (actionId == REMOVE_ITEM_ALL) {
			// Removes every instance with the id in actionData, without any count.
			PlayerInterface.instance.currentActor.inventory.clearItemId(actionData);
		}
		else
		if (actionId == ADD_REPUTATION)
		{
		}
		else
		if (actionId == SET_REPUTATION)
		{
		}
		else
		if(actionId == RELEASE_JAIL) {
			Jail.instance.onReleaseJail();
		}
		else
		if (actionId == CUT_SCENE_EVENTS)
		{
			// Without a cutscene there is nothing to append to, so the action reports failure.
			if (cs == null)
			{
				return false;
			}
			// Add all the events from the gameobject child component
			// of the indicated cutscene name.
			GameObject go = GameObject.Find(actionData);
			if(go != null){
				// Gather and add cutscene events.
				CutSceneEventReference edr = go.GetComponent<CutSceneEventReference>();
				if(edr != null){
					// Events from the named object's CutSceneEventReference are appended in list
					// order. A missing object or component is skipped, and the action still
					// returns true.
					List<CutSceneEvent> l = edr.getListEvents();
					cs.resetAppendIndex();
					foreach(CutSceneEvent e in l)
					{
						cs.appendEvent(e);
					}
				}
			}
		} else
		if (actionId == ABILITY)
		{
			String abilityId = actionData;
			int amount = 1;
		} else
		if (actionId == TRAVEL)
		{
			String toLocId = actionData;
			if (cs != null)
			{
				// TRAVEL only stores the destination id on the dialog cutscene; with no cutscene
				// it does nothing.
				CutSceneDialog csd = (CutSceneDialog)cs;
				if (csd != null)
				{
					csd.travelToLocId = toLocId;
				}
			}
		}
		// Every other id, including unknown ones, succeeds.
		return true;
	}

	/// <summary>
	/// Each branch applies the effect after the action was accepted. With a cutscene it first tries
	/// resetAppendIndexDialogOptions, queuing the event there when that returns true and after
	/// resetAppendIndex otherwise. Without a cutscene the effect is applied directly. The method
	/// always returns true.
	/// </summary>
	public bool postProcessAction(CutScene cs)
	{
		if (actionId == ConditionDef.ConditionType.QUEST_STARTED.ToString())
		{
			string s = actionData;
			// An already started quest is left alone, so repeating the action has no effect.
			if (!PlayerDataMgr.instance.questMgr.isStarted(s))
			{
				if (cs != null)
				{
					// Queued before the next dialog options, or next when none follow.
					if (cs.resetAppendIndexDialogOptions())
					{
						cs.appendEvent(EvtQuest.create(s, null));
					}
					else
					{
						cs.resetAppendIndex();
						cs.appendEvent(EvtQuest.create(s, null));
					}
				}
				else
				{
					// Without a cutscene the quest starts immediately instead of through an
					// EvtQuest event.
					PlayerDataMgr.instance.questMgr.addQuest(s);
				}
			}
		}
		else if (actionId == ConditionDef.ConditionType.QUEST_STEP_ACTIVE.ToString())
		{
			string questId = actionData;
			if (PlayerDataMgr.instance.questMgr.isStarted(questId))
			{
				QuestInstance qi = PlayerDataMgr.instance.questMgr.getQuestInstance(questId);
				// The step is set only when it is not already active. qi is used without a null
				// check once isStarted is true.
				if (!qi.getListActiveQuestSteps().Contains(actionData2))
				{
					if (cs != null)
					{
						if (cs.resetAppendIndexDialogOptions())
						{
							// Add quest event to update to this step.
							cs.appendEvent(EvtQuest.create(questId, actionData2));
						}
						else
						{
							// Add quest event to update to this step.
							cs.resetAppendIndex();
							cs.appendEvent(EvtQuest.create(questId, actionData2));
							// Do NOT reset the append.
							// It will reset for the next options.
						}
					}
					else
					{
						// Applied directly, with the quest update message shown right away.
						qi.setActiveStep(actionData2);
						PlayerDataMgr.instance.questMgr.showQuestUpdateMsg(qi);
					}
				}
			}
		}
		else if(actionId == ConditionDef.ConditionType.QUEST_COMPLETED.ToString())
		{
			string s = actionData;
			// Completion needs a started quest; an unstarted quest is not completed.
			if (PlayerDataMgr.instance.questMgr.isStarted(s))
			{
				if (cs != null)
				{
					if(cs.resetAppendIndexDialogOptions())
					{
						// Add quest complete event to override active steps.
						cs.appendEvent(EvtQuest.create(s, actionData2, true));
					}
					else
					{
						cs.resetAppendIndex();
						// The true argument marks completion, and actionData2 is passed as the
						// step.
						cs.appendEvent(EvtQuest.create(s, actionData2, true));
					}
				}
				else
				{
					PlayerDataMgr.instance.questMgr.setComplete(s);
				}
		
			}
		} else if (actionId == ADD_GOLD)
		{
			// Add gold.
			int g = calcGoldAmount();
			// Gold goes to currentActor in every branch; only how the gain is reported differs.
			PlayerInterface.instance.currentActor.inventory.modifyGold(g);
			if (cs != null)
			{
				if (cs.resetAppendIndexDialogOptions())
				{
					// Report gold gain.
					cs.appendEvent(EvtReward.create(1.0f, g));
				}
				else
				{
					GameEventLog.instance.onGameEvent("You received " + g + " gold.");
				}
			}
			else
			{
				GameEventLog.instance.onGameEvent("You received " + g + " gold.");
			}
		} else if (actionId == PAY_GOLD)
		{
			// Remove gold.
			int g = calcGoldAmount();
			// Payment comes from mainActor, the same actor processAction checked. The negative
			// amount makes the reward event show a loss.
			PlayerDataMgr.instance.mainActor.inventory.modifyGold(-g);
			if (cs != null)
			{
				cs.resetAppendIndex();
				cs.appendEvent(EvtReward.create(1.0f, -g));
			}
			else
			{
				GameEventLog.instance.onGameEvent("You payed " + g + " gold.");
			}
		} else if (actionId == ADD_ITEM)
		{
			int amount = 1;
			// When Util.isValid accepts actionData2 it must be an integer, or int.Parse throws
			// FormatException.
			if (Util.isValid(actionData2))
			{
				amount = int.Parse(actionData2);
			}
			// Unlike REMOVE_ITEM, zero or negative counts become 1, e.g. "-2" adds one item.
			if (amount < 1)
			{
				amount = 1;
			}
			// Add item.
			for (int i = 0; i < amount; i++)
			{
				// Each pass adds one instance of the definition found by actionData.
				PlayerInterface.instance.currentActor.inventory.addItemInstance(ItemDefMgr.getItemDef(actionData));
			}
			if (cs != null)
			{
				if (cs.resetAppendIndexDialogOptions())
				{
					// Report item gain.
					cs.appendEvent(EvtReward.create(1.0f, actionData, amount));
				}
				else
				{
					// The log line names the item but not the amount.
					GameEventLog.instance.onGameEvent("You received: " + ItemDefMgr.getItemDef(actionData).name);
				}
			}
			else
			{
				GameEventLog.instance.onGameEvent("You received: " + ItemDefMgr.getItemDef(actionData).name);
			}
		} else if (actionId == ADD_XP)
		{
			// Update XP.
			int rating = (int)float.Parse(actionData, System.Globalization.CultureInfo.InvariantCulture);
			// Parsed with invariant culture and truncated toward zero, e.g. "12.7" gives 12, then
			// applied as a percentage. No report is made without a cutscene or when no options
			// position is found.
			PlayerDataMgr.instance.mainActor.addPercentXP(rating);
			// Add xp.
			if (cs != null)
			{
				if (cs.resetAppendIndexDialogOptions())
				{
					// Report xp gain.
					cs.appendEvent(EvtReward.create(1.0f, rating, EvtReward.RewardType.XP));
				}
			}
		} else if (actionId == ADD_FACTION)
		{
			// Change faction datums
			String actorFaction = actionData;
			// actionData names the faction and actionData2 is an integer rating delta. The delta
			// is applied between the main actor's primary faction and that faction.
			int rating = int.Parse(actionData2);
			FactionMgr.FactionId factionId = FactionMgr.convertFactionId(actorFaction);
			FactionMgr.instance.modifyFactionRating(PlayerDataMgr.instance.mainActor.primaryFaction, factionId, rating);
		}
		return true;
	}

	/// <summary>
	/// Both gold ids parse actionData the same way. A positive value is used as is, and a negative
	/// value means per level, e.g. -10 at level 4 gives 40. Other ids return 0, and non-numeric
	/// data throws.
	/// </summary>
	public int calcGoldAmount()
	{
		// Negative amounts are scaled by the current actor's level.
		if (actionId == ADD_GOLD)
		{
			int g = int.Parse(actionData);
			if (g < 0)
			{
				g = (-g) * PlayerInterface.instance.currentActor.level;
			}
			return g;
		}
		else if (actionId == PAY_GOLD)
		{
			int g = int.Parse(actionData);
			if (g < 0)
			{
				g = (-g) * PlayerInterface.instance.currentActor.level;
			}
			return g;
		}
		return 0;
	}
}
