using UnityEngine;

/// <summary>
/// One tutorial hint: its text is shown as a game message, with the hilight pointer at a screen
/// position when one is set. The step's condition is met once it has been shown for its duration.
/// </summary>
public class TutorialStep
{
	public static float DEFAULT_DURATION = 6.0f;

	public string id;
	public string txt;
	public float duration = DEFAULT_DURATION;
	public bool hasHilight = false;
	/// <summary>
	/// Relative to the screen (0..1), as SimpleGUIElement.relPos.
	/// </summary>
	public Vector2 hilightPos;

	protected float timeStart;

	public TutorialStep(string id, string txt)
	{
		this.id = id;
		this.txt = txt;
	}

	public void setHilightInfo(Vector2 relPos)
	{
		hasHilight = true;
		hilightPos = relPos;
	}

	public virtual void onBegin(Tutorial tutorial)
	{
		timeStart = Time.time;
		MyGameMgr.getInstance().showMessage(txt, duration);
		tutorial.showHilight(hasHilight, hilightPos);
	}

	public virtual bool isConditionMet(Tutorial tutorial)
	{
		return Time.time - timeStart >= duration;
	}

	public virtual void onEnd(Tutorial tutorial)
	{
		tutorial.showHilight(false, hilightPos);
	}
}
