/*
 * Holds one dialog node: spoken sections, selectable options, an optional optionsLink and the
 * enableBye and endDialog flags. createCutSceneEvents turns the node into cutscene events. It
 * records the dialog as an achievement, appends one speech event per section whose speaker
 * resolves, then queues this node's options or the NPC's root dialog options, and finally sets the
 * Bye button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogDef {
	public static string RESOURCE_BASE = "voiceDialog/";
	public String id;
	public DialogOption parentDialogOption;
	public List<DialogSection> dialogSections = new List<DialogSection>();
	public List<DialogOption> dialogOptions = new List<DialogOption>();
	public String optionsLink;
	public bool enableBye;
	public bool endDialog;

	public DialogDef(String id){
		this.id = id;
	}
	
	public void addDialogSection(DialogSection section){
		dialogSections.Add(section);
	}
	
	public void addDialogOption(DialogOption option){
		// Options copied in through an optionsLink are re-parented here, so a shared option's
		// parent is whichever dialog added it last.
		option.parentDialogDef = this;
		dialogOptions.Add(option);
	}
	
	public DialogSection getSection(int index){
		return dialogSections[index];
	}
	
	public int getNumSections(){
		return dialogSections.Count;
	}
	
	/// <summary>
	/// An index past the end gives null, but a negative index throws.
	/// </summary>
	public DialogOption getDialogOption(int index){
		if (index >= dialogOptions.Count)
		{
			return null;
		}
		return dialogOptions[index];
	}
	
	public bool hasDialogOptions(){
		if (dialogOptions.Count > 0){return true;}
		return false;
	}
	
	public void createCutSceneEvents(CutScene cs, GameActor defaultActor, bool autoPositionCamera, bool shouldReturnToRootOptions)
	{
		if (Util.isValid(id))
		{
			// Track whether the cut scene's id has been triggered.
			PlayerDataMgr.instance.achievementMgr.ensureAchievement(
				AchievementMgr.getAchievementUniqueId(AchievementMgr.AchType.DIALOG, id));
		}
		cs.resetAppendIndex();
		GameActor ga;
		// Only the first section with a resolved actor receives autoPositionCamera; sections whose
		// speaker cannot be found are skipped entirely.
		bool cameraNeedsInitialPosition = true;
		foreach (DialogSection ds in dialogSections)
		{
			if (ds.speakerId != null)
			{
				ga = findActorById(ds.speakerId);
			}
			else
			{
				ga = defaultActor;
			}
			if (ga != null)
			{
				if (cameraNeedsInitialPosition)
				{
					cameraNeedsInitialPosition = false;
					// Pass along autoPositionCamera arg along with the other speech for first section.
					cs.appendEvent(EvtActorDialogSection.create(ga, ds, autoPositionCamera));
				}
				else
				{
					// Don't autoPositionCamera for speech subsequent to the first section.
					cs.appendEvent(EvtActorDialogSection.create(ga, ds, false));
				}
			}
		}

		// Priority is endDialog first, then this node's own options, then a return to the root
		// options.
		if (endDialog)
		{
			// Don't return back to root options.
		}
		else if (hasDialogOptions())
		{
			cs.appendEvent(EvtDialogOptions.create(this));
		}
		else if (shouldReturnToRootOptions)
		{
			// Requires defaultActor to be an NPC. If no current dialog id exists, nothing is
			// queued.
			string npcDialogId = defaultActor.asNpc().getNpcDef().getCurrentDialogId();
			if (npcDialogId != null)
			{
				cs.appendEvent(EvtDialogOptions.create(DialogDefMgr.getDialogDef(npcDialogId)));
			}
		}
		else
		{
			// Continue out of this dialog.
		}

		// Called in both cases, so the previous dialog's Bye setting is always overwritten.
		if (enableBye)
		{
			GuiDialogOptionPanel.instance.setEnableBye(true);
		}
		else
		{
			GuiDialogOptionPanel.instance.setEnableBye(false);
		}
	}

	protected GameActor findActorById(String actorId)
	{
		// The literal "Player" means the main actor. Other ids go through the NPC definition's
		// name to a scene object, and any failed step yields null.
		if (actorId == "Player")
		{
			return PlayerDataMgr.instance.mainActor;
		}
		
		NpcDef npcDef = NpcDefMgr.getNpcDef(actorId);
		if (npcDef != null)
		{
			GameObject go = GameObject.Find(npcDef.name);
			if (go != null)
			{
				GameActor ga = go.GetComponent<GameActor>();
				return ga;
			}
		}
		
		return null;
	}
}
