using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the tutorials: a list of steps (filled by each tutorial's Start) shown one after the
/// other once shouldStartTutorial allows. A step is shown until its condition is met, then the
/// next follows. A finished tutorial is recorded under tutorialId and does not start again. One
/// tutorial runs at a time, never during a cut scene.
/// </summary>
public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// The running tutorial, or null.
	/// </summary>
	public static Tutorial currentTutorial = null;

	/// <summary>
	/// Id the finished tutorial is recorded under; the class name when left empty.
	/// </summary>
	public string tutorialId;
	/// <summary>
	/// Pointer shown at a step's hilight position; optional.
	/// </summary>
	public SimpleGUIElement elemHilight;

	protected List<TutorialStep> listSteps = new List<TutorialStep>();
	protected bool isStarted = false;
	protected bool isDone = false;
	protected int currentStepIndex = -1;

	private void Awake()
	{
		if (!Util.isValid(tutorialId))
		{
			tutorialId = GetType().Name;
		}
	}

	private void Update()
	{
		if (!isStarted)
		{
			if (currentTutorial == null && shouldStartTutorial())
			{
				startTutorial();
			}
			return;
		}
		if (isDone || CutScene.cutSceneIsRunning)
		{
			return;
		}
		TutorialStep step = getCurrentStep();
		if (step == null || step.isConditionMet(this))
		{
			nextStep();
		}
	}

	private void OnDestroy()
	{
		if (currentTutorial == this)
		{
			currentTutorial = null;
		}
	}

	/// <summary>
	/// In a game, outside cut scenes, not finished before.
	/// </summary>
	public virtual bool shouldStartTutorial()
	{
		if (GameMgr.instance == null)
		{
			return false;
		}
		if (CutScene.cutSceneIsRunning)
		{
			return false;
		}
		if (PlayerDataMgr.instance.achievementMgr.verifyAchievement(tutorialId))
		{
			return false;
		}
		return true;
	}

	public void startTutorial()
	{
		isStarted = true;
		currentTutorial = this;
		currentStepIndex = -1;
		onStartTutorial();
		nextStep();
	}

	/// <summary>
	/// Called as the tutorial starts, before its first step.
	/// </summary>
	protected virtual void onStartTutorial()
	{
	}

	protected void nextStep()
	{
		TutorialStep step = getCurrentStep();
		if (step != null)
		{
			step.onEnd(this);
		}
		currentStepIndex++;
		step = getCurrentStep();
		if (step == null)
		{
			endTutorial();
			return;
		}
		step.onBegin(this);
	}

	protected void endTutorial()
	{
		isDone = true;
		if (currentTutorial == this)
		{
			currentTutorial = null;
		}
		PlayerDataMgr.instance.achievementMgr.ensureAchievement(tutorialId);
	}

	/// <summary>
	/// The step being shown; null before the start and after the end.
	/// </summary>
	public TutorialStep getCurrentStep()
	{
		if (currentStepIndex < 0 || currentStepIndex >= listSteps.Count)
		{
			return null;
		}
		return listSteps[currentStepIndex];
	}

	/// <summary>
	/// Puts the hilight pointer at a position relative to the screen (0..1), or hides it.
	/// </summary>
	public void showHilight(bool show, Vector2 relPos)
	{
		if (elemHilight == null)
		{
			return;
		}
		if (show)
		{
			elemHilight.setPositionGuiRelative(relPos);
			elemHilight.show(false);
		}
		else if (elemHilight.isEnabled)
		{
			elemHilight.hide(false);
		}
	}
}
