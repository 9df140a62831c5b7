using System.Collections.Generic;

/// <summary>
/// A quest the player has started: which steps are active and done, whether its last step is done
/// (ended) and whether it has been handed in (complete).
/// </summary>
public class QuestInstance
{
	public QuestDef def;
	public bool isEnded;
	public bool isComplete;

	protected List<string> listActiveSteps = new List<string>();
	protected List<string> listCompletedSteps = new List<string>();

	public QuestInstance(QuestDef def)
	{
		this.def = def;
	}

	public string questId
	{
		get { return def.id; }
	}

	public List<string> getListActiveQuestSteps()
	{
		return listActiveSteps;
	}

	public List<string> getListCompletedQuestSteps()
	{
		return listCompletedSteps;
	}

	public bool isStepActive(string stepName)
	{
		return listActiveSteps.Contains(stepName);
	}

	/// <summary>
	/// Activates a step beside those already active; an ended quest is opened again by it.
	/// </summary>
	public void addActiveStep(string stepName)
	{
		if(stepName == null || listActiveSteps.Contains(stepName)) return;
		listActiveSteps.Add(stepName);
		isEnded = false;
	}

	/// <summary>
	/// Moves the quest on to this step: every active step counts as done and this one becomes the
	/// only active step.
	/// </summary>
	public void setActiveStep(string stepName)
	{
		foreach(string s in listActiveSteps) {
			if(s != stepName && !listCompletedSteps.Contains(s)) listCompletedSteps.Add(s);
		}
		listActiveSteps.Clear();
		addActiveStep(stepName);
	}

	/// <summary>
	/// Finishes an active step and activates the next one (its named next step, else the following
	/// step in the list). With no next step and nothing else active the quest has ended.
	/// </summary>
	public void completeStep(string stepName)
	{
		if(!listActiveSteps.Contains(stepName)) return;
		listActiveSteps.Remove(stepName);
		if(!listCompletedSteps.Contains(stepName)) listCompletedSteps.Add(stepName);
		QuestStep step = def.getStep(stepName);
		string next = step != null ? def.getNextStepName(step) : null;
		if(next != null && !listCompletedSteps.Contains(next)) {
			addActiveStep(next);
		}
		if(listActiveSteps.Count == 0) {
			isEnded = true;
		}
	}

	/// <summary>
	/// Handed in: the quest has also ended and no step is active any more.
	/// </summary>
	public void setComplete()
	{
		foreach(string s in listActiveSteps) {
			if(!listCompletedSteps.Contains(s)) listCompletedSteps.Add(s);
		}
		listActiveSteps.Clear();
		isEnded = true;
		isComplete = true;
	}

	public void setSteps(List<string> active, List<string> completed)
	{
		listActiveSteps = active;
		listCompletedSteps = completed;
	}
}
