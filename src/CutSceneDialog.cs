/*
 * Runs an NPC conversation or trade as a cut scene. initDialog stores the NPC, hands the option
 * panel this scene and the NPC's merchant flag, then starts the scene. onBeginCutScene queues a
 * fade, a free camera and either a trade step or a dialog step, plus final steps that bring back
 * the GUI, camera and player. While the scene runs, GUI buttons and chosen dialog options add more
 * steps or dialog events. At the end the NPC's state and animation are reset, the next greeting is
 * delayed, and the scene travels to travelToLocId if one was set.
 */
using System;
using UnityEngine;

/*
==================
CutSceneDialog
==================
*/
[AddComponentMenu("CutScenes/CutSceneDialog")]
public class CutSceneDialog : CutScene
{
	/// <summary>
	/// Set in Awake, so it holds the last CutSceneDialog that woke.
	/// </summary>
	public static CutSceneDialog instance;

	protected DialogDef currentDialogDef;

	/// <summary>
	/// Cleared when a dialog starts and again after use in onEndCutScene; a valid id set during the
	/// scene makes the end travel there.
	/// </summary>
	public string travelToLocId;

//  ==================================================
	public CutSceneDialog() { }
	
//  ==================================================
	private void Awake()
	{
		// Set ourself as the global control
		instance = this;
	}
	
//  ==================================================
	private void Start()
	{
	}
	
//  ==================================================
	public void initDialog(GameActorNpc npc)
	{
		// A call while any cut scene runs does nothing, so the running scene keeps its NPC and
		// panel setup.
		if (this.shouldStart() == false)
		{
		    return;
		}
		this.currentNpc = npc;
		// Drops any travel target left from an earlier dialog, so the end only travels if this
		// dialog sets one.
		this.travelToLocId = null;
		
		// The panel is configured before startCutScene, so it already has this scene and the
		// merchant flag when the events begin.
		GuiDialogOptionPanel.instance.configure(this, this.currentNpc.isMerchant(), true);
		
		this.startCutScene(false);
	}
	
//  ==================================================
	public override bool shouldStart()
	{
		if (cutSceneIsRunning == true)
		{
		    return false;
		}
		return true;
	}
	
//  ==================================================
	protected override string getAchievementId()
	{
	    // Example: an NPC def with id "Smith" gives "DialogNpc_Smith"; currentNpc must already be
	    // set by initDialog.
	    return "DialogNpc_" + this.currentNpc.getNpcDef().id;
	}

//  ==================================================
	protected override void onBeginCutScene()
	{
		this.hideGameGui();
		// Both lists are emptied so steps from a previous run are not replayed.
		this.listEvents.Clear();
		this.listFinalEvents.Clear();
		
		this.addEvent(EvtFade.create(0.5f, false, null));
		this.addEvent(EvtCameraMode.create(CameraMgr.Mode.Free));
		// Merchants go straight to trading; other NPCs open their def's current dialog.
		if (this.currentNpc.isMerchant() == true)
		{
			this.addEvent(EvtNpcTrade.create(this.currentNpc));
		}
		else
		{
			EvtNpcDialog evt = EvtNpcDialog.create(this.currentNpc, this.currentNpc.getNpcDef().getCurrentDialogId());
			// Auto-configure is turned off because initDialog has already called configure on the
			// option panel.
			evt.setAutoConfigure(false);
			this.addEvent(evt);
		}
		
		// Final steps in order: hide the GUI, fade with CamControl, show the player, restore the
		// camera mode, then a 0.3 delay.
		this.addFinalEvent(EvtHideGui.create(new string[] { String.Empty }, true));
		this.addFinalEvent(EvtFade.create(0.5f, false, "CamControl"));
		this.addFinalEvent(EvtTogglePlayerVisible.create(true));
		this.addFinalEvent(EvtCameraModeRestore.create());
		this.addFinalEvent(EvtDelay.create(0.3f));
    }

//  ==================================================
	public void createDialogCutSceneEvents(DialogDef def)
	{ 
		if (def == null)
		{
			return;
		}
		def.createCutSceneEvents(this, this.currentNpc, false, true);
	}
	
//  ==================================================
	public override bool onGUIEvent(SimpleGUIElement elem)
	{
		// Bye adds nothing but reports handled; Trade and Train append a step for the current NPC;
		// any other element returns false.
		if (elem.elemData1 == "Bye")
		{
			return true;
		}
		else if (elem.elemData1 == "Trade")
		{
			this.addEvent(EvtNpcTrade.create(this.currentNpc));
			return true;
		}
		else if (elem.elemData1 == "Train")
		{
			this.addEvent(EvtNpcTrain.create(this.currentNpc));
			return true;
		}
	    return false;
	}

//  ==================================================
	public override void onSelectDialogOption(DialogOption option)
	{
		// Choice order: the option's own child dialog, then its linked dialog id, then the NPC's
		// current dialog again. createDialogCutSceneEvents ignores a null def, such as one from an
		// unknown link id.
		if (option.getChildDialogDef() != null)
		{
			this.createDialogCutSceneEvents(option.getChildDialogDef());
		}
		else if (Util.isValid(option.dialogLinkId))
		{
			this.createDialogCutSceneEvents(DialogDefMgr.getDialogDef(option.dialogLinkId));
		}
		else
		{
			// Back to original
			this.createDialogCutSceneEvents(DialogDefMgr.getDialogDef(this.currentNpc.getNpcDef().getCurrentDialogId()));
		}
	}
	
//  ==================================================
	protected override void onEndCutScene()
	{
		// No longer control the player's state
		this.state = CutSceneState.WAITING;
		
		// Restore to our mood
		this.currentNpc.getStateMgr().readyState();
		// Reset after readyState so the NPC does not keep an animation from the conversation.
		this.currentNpc.gameModel.animatorGameModel.resetAnimationState();
		
		// Delay the next greeting
		ActorFriendlyStateMgr.timeGlobalNextGreeting = Time.time + 5;
		
		// Leaves nothing queued for the next initDialog.
		this.listEvents.Clear();
		this.listFinalEvents.Clear();
		
		this.showGameGui();
		
		// Puts the player's model and all its children back on the player-model layer.
		GameUtil.setLayerRecursively(PlayerInterface.instance.currentActor.gameModel.gameObject, MyGameMgr.LAYER_PLAYER_MODEL);
		
		// An unknown id finds no def and nothing travels; the id is cleared either way, so it is
		// used at most once.
		if (Util.isValid(this.travelToLocId))
		{
		    LocationDef def = LocationDefMgr.getLocationDef(this.travelToLocId);
			if (def != null)
			{
				MyGameMgr.getInstance().travelToLocation(def, 0.2f);
			}
			
			this.travelToLocId = null;
		}
	}
}
