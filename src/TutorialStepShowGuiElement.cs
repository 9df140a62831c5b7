using UnityEngine;

/// <summary>
/// A tutorial hint about a GUI control: the control (hidden until then, like the attack button
/// after the intro) is shown as the hint begins.
/// </summary>
public class TutorialStepShowGuiElement : TutorialStep
{
	public SimpleGUIElement elem;

	public TutorialStepShowGuiElement(string id, string txt, SimpleGUIElement elem) :
		base(id, txt)
	{
		this.elem = elem;
	}

	public override void onBegin(Tutorial tutorial)
	{
		if (!elem.isEnabled)
		{
			elem.show(false);
		}
		base.onBegin(tutorial);
	}
}
