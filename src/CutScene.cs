using System.Collections.Generic;
using UnityEngine;

/*
==================
CutScene
==================
*/
/// <summary>
/// Base of every cut scene. A scene is started by the player walking into its trigger collider, by
/// startOnLoad (checked each frame while it waits), or by code (CutSceneDialog.initDialog). It then
/// plays its events one after the other: each is activated, updated every frame until it reports
/// complete, then deactivated. When the events are used up the final events play, and the scene ends.
/// Only one scene runs at a time (currentCutScene, cutSceneIsRunning).
/// </summary>
[AddComponentMenu("CutScenes/CutScene")]
public class CutScene : MonoBehaviour, DialogOptionListener
{
	/// <summary>
	/// Tag of the GUI elements of the cut scene text panel (GuiCutSequence).
	/// </summary>
	public static string TAG_GUI_CUT_SEQUENCE = "GuiCutSequence";

	/// <summary>
	/// The running scene, or null.
	/// </summary>
	public static CutScene currentCutScene = null;
	public static bool cutSceneIsRunning = false;

	/// <summary>
	/// Set for scenes without a trigger (the menu, the intro): they start as soon as shouldStart
	/// allows.
	/// </summary>
	public bool startOnLoad = false;
	/// <summary>
	/// A played scene is recorded under getAchievementId; with playOnce it does not start again,
	/// in this or a later session of the same game.
	/// </summary>
	public bool playOnce = true;
	/// <summary>
	/// All must be met for the scene to start.
	/// </summary>
	public ConditionDef[] startConditions;

	public CutSceneState state = CutSceneState.WAITING;
	/// <summary>
	/// The NPC the scene is about (dialogs); events that need an NPC and are given none use it.
	/// </summary>
	public GameActorNpc currentNpc;

	/// <summary>
	/// Events still to play, in order; the playing one has been taken off.
	/// </summary>
	public List<CutSceneEvent> listEvents = new List<CutSceneEvent>();
	/// <summary>
	/// Played after listEvents is used up, also when the scene is skipped.
	/// </summary>
	public List<CutSceneEvent> listFinalEvents = new List<CutSceneEvent>();

	/// <summary>
	/// The camera mode when the scene started, which EvtCameraModeRestore goes back to.
	/// </summary>
	public CameraMgr.Mode cameraModeRestore = CameraMgr.Mode.Third;

	protected CutSceneEvent currentEvent;
	/// <summary>
	/// Where appendEvent inserts into listEvents; 0 is right after the playing event.
	/// </summary>
	protected int appendIndex = 0;

//  ==================================================
	private void Update()
	{
		if (this.state == CutSceneState.RUNNING)
		{
			this.updateCutScene();
		}
		else if (this.state == CutSceneState.WAITING && this.startOnLoad == true)
		{
			this.checkShouldStart();
		}
	}

//  ==================================================
	private void OnTriggerEnter(Collider other)
	{
		// Needs a trigger collider on this object; only the player starts the scene.
		if (other.gameObject != PlayerInterface.instance.currentActor.gameObject)
		{
			return;
		}
		this.checkShouldStart();
	}

//  ==================================================
	private void OnDestroy()
	{
		// A scene that goes away while it plays (level load) no longer holds the game.
		if (currentCutScene == this)
		{
			currentCutScene = null;
			cutSceneIsRunning = false;
		}
	}

//  ==================================================
	/// <summary>
	/// Starts the scene when it is waiting and shouldStart allows; true if it started.
	/// </summary>
	public bool checkShouldStart()
	{
		if (this.state != CutSceneState.WAITING)
		{
			return false;
		}
		if (this.shouldStart() == false)
		{
			return false;
		}
		this.startCutScene(false);
		return true;
	}

//  ==================================================
	public virtual bool shouldStart()
	{
		return this.isStartConditionsMet();
	}

//  ==================================================
	/// <summary>
	/// No other scene running, a game running (GameMgr), not yet played when playOnce, and every
	/// start condition met.
	/// </summary>
	public bool isStartConditionsMet()
	{
		if (cutSceneIsRunning == true || GameMgr.instance == null)
		{
			return false;
		}
		if (this.playOnce == true && PlayerDataMgr.instance != null && PlayerDataMgr.instance.achievementMgr != null)
		{
			if (PlayerDataMgr.instance.achievementMgr.verifyAchievement(this.getAchievementId()) == true)
			{
				return false;
			}
		}
		if (this.startConditions != null)
		{
			for (int i = 0; i < this.startConditions.Length; i++)
			{
				if (this.startConditions[i] != null && this.startConditions[i].isConditionMet() == false)
				{
					return false;
				}
			}
		}
		return true;
	}

//  ==================================================
	/// <summary>
	/// The id the played scene is recorded under.
	/// </summary>
	protected virtual string getAchievementId()
	{
		return "CutScene_" + this.gameObject.name;
	}

//  ==================================================
	/// <summary>
	/// Takes over the game and begins the scene; with checkConditions it starts only if shouldStart
	/// allows.
	/// </summary>
	public void startCutScene(bool checkConditions)
	{
		if (checkConditions == true && this.shouldStart() == false)
		{
			return;
		}
		currentCutScene = this;
		cutSceneIsRunning = true;
		this.state = CutSceneState.RUNNING;
		this.currentEvent = null;
		this.appendIndex = 0;
		if (CameraMgr.instance != null)
		{
			this.cameraModeRestore = CameraMgr.instance.cameraModeId;
		}
		if (PlayerDataMgr.instance != null && PlayerDataMgr.instance.achievementMgr != null)
		{
			PlayerDataMgr.instance.achievementMgr.ensureAchievement(this.getAchievementId());
		}
		this.onBeginCutScene();
	}

//  ==================================================
	/// <summary>
	/// Fills the event lists; called as the scene starts.
	/// </summary>
	protected virtual void onBeginCutScene()
	{
	}

//  ==================================================
	/// <summary>
	/// Called once the last event has played; the scene is no longer running.
	/// </summary>
	protected virtual void onEndCutScene()
	{
	}

//  ==================================================
	protected void updateCutScene()
	{
		// Events that complete at once are followed by the next in the same frame; the cap keeps
		// a queue that keeps growing from holding the frame forever.
		for (int n = 0; n < 100 && this.state == CutSceneState.RUNNING; n++)
		{
			if (this.currentEvent == null)
			{
				this.currentEvent = this.takeNextEvent();
				if (this.currentEvent == null)
				{
					this.endCutScene();
					return;
				}
				this.currentEvent.onActivate(this);
			}
			else
			{
				this.currentEvent.onUpdate(this);
			}
			
			if (this.currentEvent == null || this.currentEvent.isComplete() == false)
			{
				return;
			}
			this.currentEvent.onDeactivate(this);
			this.currentEvent = null;
		}
	}

//  ==================================================
	protected CutSceneEvent takeNextEvent()
	{
		CutSceneEvent evt = null;
		if (this.listEvents.Count > 0)
		{
			evt = this.listEvents[0];
			this.listEvents.RemoveAt(0);
			this.appendIndex = Mathf.Max(0, this.appendIndex - 1);
		}
		else if (this.listFinalEvents.Count > 0)
		{
			evt = this.listFinalEvents[0];
			this.listFinalEvents.RemoveAt(0);
		}
		return evt;
	}

//  ==================================================
	protected void endCutScene()
	{
		this.currentEvent = null;
		this.state = CutSceneState.DONE;
		cutSceneIsRunning = false;
		if (currentCutScene == this)
		{
			currentCutScene = null;
		}
		this.onEndCutScene();
		this.gameObject.SendMessage("notifyCutSceneComplete", SendMessageOptions.DontRequireReceiver);
	}

//  ==================================================
	/// <summary>
	/// Queues the event at the end of the events.
	/// </summary>
	public void addEvent(CutSceneEvent evt)
	{
		this.listEvents.Add(evt);
	}

//  ==================================================
	public void addFinalEvent(CutSceneEvent evt)
	{
		this.listFinalEvents.Add(evt);
	}

//  ==================================================
	/// <summary>
	/// Inserts the event at the append point and moves the point past it, so events appended in a
	/// row play in that order.
	/// </summary>
	public void appendEvent(CutSceneEvent evt)
	{
		this.appendIndex = Mathf.Clamp(this.appendIndex, 0, this.listEvents.Count);
		this.listEvents.Insert(this.appendIndex, evt);
		this.appendIndex++;
	}

//  ==================================================
	/// <summary>
	/// Appended events then play right after the playing event.
	/// </summary>
	public void resetAppendIndex()
	{
		this.appendIndex = 0;
	}

//  ==================================================
	/// <summary>
	/// Moves the append point to just before the next queued dialog options, so rewards and quest
	/// updates are shown before the player chooses again. False, and the point unchanged, when no
	/// dialog options are queued.
	/// </summary>
	public bool resetAppendIndexDialogOptions()
	{
		for (int i = 0; i < this.listEvents.Count; i++)
		{
			if (this.listEvents[i] is EvtDialogOptions)
			{
				this.appendIndex = i;
				return true;
			}
		}
		return false;
	}

//  ==================================================
	/// <summary>
	/// A tap while the scene plays: the playing event decides (waits for a tap, cuts text short).
	/// </summary>
	public void continueCutScene()
	{
		if (this.state == CutSceneState.RUNNING && this.currentEvent != null)
		{
			this.currentEvent.onContinue(this);
		}
	}

//  ==================================================
	/// <summary>
	/// Drops the rest of the events, each told by onSkip, and goes on with the final events.
	/// </summary>
	public void skipCutScene()
	{
		if (this.state != CutSceneState.RUNNING)
		{
			return;
		}
		if (this.currentEvent != null)
		{
			this.currentEvent.onSkip(this);
			this.currentEvent.onDeactivate(this);
			this.currentEvent = null;
		}
		List<CutSceneEvent> skipped = new List<CutSceneEvent>(this.listEvents);
		this.listEvents.Clear();
		this.appendIndex = 0;
		foreach (CutSceneEvent evt in skipped)
		{
			evt.onSkip(this);
		}
	}

//  ==================================================
	/// <summary>
	/// Hides the play GUI (tag GuiGame) while the scene runs.
	/// </summary>
	public void hideGameGui()
	{
		if (SimpleGUI.instance == null)
		{
			return;
		}
		SimpleGUI.instance.hideElementsWithTag(MyGameMgr.TAG_GUI_GAME);
	}

//  ==================================================
	public void showGameGui()
	{
		if (SimpleGUI.instance == null)
		{
			return;
		}
		SimpleGUI.instance.showElementsWithTag(MyGameMgr.TAG_GUI_GAME);
	}

//  ==================================================
	/// <summary>
	/// A button of the dialog option panel other than an option; true ends the options (Bye).
	/// </summary>
	public virtual bool onGUIEvent(SimpleGUIElement elem)
	{
		return elem.elemData1 == "Bye";
	}

//  ==================================================
	/// <summary>
	/// A dialog opened by a scene's EvtNpcDialog goes on to the option's child or linked dialog;
	/// without one the dialog ends after the option.
	/// </summary>
	public virtual void onSelectDialogOption(DialogOption option)
	{
		DialogDef def = option.getChildDialogDef();
		if (def == null && Util.isValid(option.dialogLinkId))
		{
			def = DialogDefMgr.getDialogDef(option.dialogLinkId);
		}
		if (def != null && this.currentNpc != null)
		{
			def.createCutSceneEvents(this, this.currentNpc, false, false);
		}
	}
};
