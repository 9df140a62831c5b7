using UnityEngine;

/// <summary>
/// Slides the SimpleGUIContainer on its object between a hidden and a shown GUI-relative position
/// each time a button sends it an event.
/// </summary>
public class BtnSwipeContainer : SimpleEventHandler
{
	public Vector2 posHidden;
	public Vector2 posShown;
	public float animTime = 0.3f;

	protected bool isShown = false;

	public override void onEvent(SimpleGUIElement elem)
	{
		SimpleGUIContainer container = GetComponent<SimpleGUIContainer>();
		isShown = !isShown;
		container.animateToPositionGuiRelative2(isShown ? posShown : posHidden, 0.0f, animTime);
	}
}
