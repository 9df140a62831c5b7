/*
 * A selectable dialog choice. It has per-language text, visibility from ConditionalDataDef
 * conditions, a list of ActionDefs to run and an optional child dialog. addQuestRewardActions
 * turns a quest's rewards into ADD_GOLD, ADD_XP, ADD_FACTION and ADD_ITEM actions on this option.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogOption : ConditionalDataDef {
	public static string CMD_DIALOG = "dialog"; // Change dialogs.
	public static string CMD_BYE = "bye"; // Exit dialog.
	public static string CMD_TRAIN = "train"; // View train options.
	public static string CMD_TRAIN_CONFIRM = "trainConfirm"; //Confirm a skill purchase.
	public static string CMD_TRAIN_CANCEL = "trainCancel"; // Cancel a skill purchase.
	public static string CMD_TRADE_DONE = "tradeDone";
	public static string CMD_TRADE_CANCEL = "tradeCancel";
	public static string CMD_BUY = "buy";
	public static string CMD_BUY_CONFIRM = "buyConfirm";
	public static string CMD_SELL = "sell";
	public static string CMD_SELL_CONFIRM = "sellConfirm";
	public static string CMD_QUEST_START = "questStart";
	public static string CMD_QUEST_STEP = "questStep";
	public static string CMD_QUEST_COMPLETE = "questComplete";

	public DialogDef parentDialogDef;
	protected DialogDef childDialogDef = null;
	public String dialogLinkId;
	public List<ActionDef> listActions = new List<ActionDef>();
	protected Dictionary<String,String> dictText = new Dictionary<String,String>();
	
	public DialogOption(){}

	public void addAction(ActionDef actionDef){
		listActions.Add (actionDef);
	}
	
	/// <summary>
	/// Sets the link in both directions; addDialogOptionLinks relies on the child's parent to tell
	/// root dialogs apart.
	/// </summary>
	public void setChildDialogDef(DialogDef def){
		childDialogDef = def;
		def.parentDialogOption = this;
	}
	
	public DialogDef getChildDialogDef(){
		return childDialogDef;
	}

	/// <summary>
	/// Options whose conditions fail are hidden rather than shown as disabled.
	/// </summary>
	public bool isEnabled()
	{
		if(!isConditionsMet())
		{
			// Don't draw disabled options - just don't show them.
			return false;
		}
		return true;
	}

	public void setText(String txt){
		setText(LanguageMgr.ENGLISH, txt);
	}
	
	public void setText(String language, String txt){
		// Dictionary.Add throws ArgumentException if the language already has text.
		dictText.Add (language, txt);
	}
	
	public String getText()	{
		return getText(LanguageMgr.currentLanguage);
	}

	/// <summary>
	/// Falls back to English, then to null.
	/// </summary>
	public String getText(String lang) {
		if(dictText.ContainsKey (lang)){
			return dictText[lang];
		}
		if(dictText.ContainsKey (LanguageMgr.ENGLISH)){
			return dictText[LanguageMgr.ENGLISH];
		}
		return null;
	}

	/// <summary>
	/// Returns the price suffix of the first PAY_GOLD action, e.g. "-5" at level 2 gives " (Pay 10
	/// gold)"; otherwise it returns empty.
	/// </summary>
	public String getActionText()
	{
		String s = string.Empty;
		foreach(ActionDef ad in listActions)
		{
			if (ad.actionId == ActionDef.PAY_GOLD)
			{
				return " (Pay " + ad.calcGoldAmount() + " gold)";
			}
		}
		return s;
	}

	public void addQuestRewardActions(QuestDef quest)
	{
		// Rewards of zero or less are skipped.
		if (quest.gold > 0)
		{
			ActionDef ad1 = new ActionDef(ActionDef.ADD_GOLD, quest.gold.ToString(), null);
			addAction(ad1);
		}
		if (quest.xp > 0)
		{
			ActionDef ad1 = new ActionDef(ActionDef.ADD_XP, quest.xp.ToString(), null);
			addAction(ad1);
		}
		if (quest.faction > 0)
		{
			// The faction is that of the NPC in the active dialog, so this needs
			// CutSceneDialog.instance and its current NPC to be set.
			ActionDef ad1 = new ActionDef
				(
					ActionDef.ADD_FACTION,
					CutSceneDialog.instance.currentNpc.primaryFaction.ToString(),
					quest.faction.ToString()
				);
			addAction(ad1);
		}
		foreach (string s in quest.listItems)
		{
			// Each listed item id adds one ADD_ITEM action with a count of "1".
			ActionDef ad2 = new ActionDef(ActionDef.ADD_ITEM, s, "1");
			addAction(ad2);
		}
	}
}
