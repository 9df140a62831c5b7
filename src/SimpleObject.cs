using UnityEngine;

/// <summary>
/// A GUI element shown by a renderer of its own (for example a model placed in the GUI); its
/// screen rect comes from the renderer's bounds.
/// </summary>
public class SimpleObject : SimpleGUIElement
{
	protected Renderer myRenderer;

	public override void init()
	{
		if (initialized)
		{
			return;
		}
		base.init();
		myRenderer = GetComponent<Renderer>();
		SimpleGUI.instance.addElement(this, false);
		updatePosition();
	}

	public override void onShow()
	{
		if (myRenderer != null)
		{
			myRenderer.enabled = true;
		}
		calcScreenRect();
	}

	public override void onHide()
	{
		if (myRenderer != null)
		{
			myRenderer.enabled = false;
		}
	}
}
