using UnityEngine;

/// <summary>
/// A Simple GUI Object that allows object events
/// </summary>
[AddComponentMenu("SimpleGUI/SimplePushButtonDebug")]
public class SimplePushButtonDebug : SimplePushButton
{
	/// <summary>
	/// Same as the base onShow; handlers still get onShowElement.
	/// </summary>
	public override void onShow()
	{
		meshRenderer.enabled = true;
		calcScreenRect();
	
		//event handlers
		if (btnHandlers != null)
		{		
			foreach (SimpleEventHandler handler in btnHandlers)
			{
				handler.onShowElement(this);
			}
		}		

	}	
	

	public override void onHide()
	{
		// Hiding only turns off the renderer; handlers are not told.
		if (meshRenderer != null)
		{
			meshRenderer.enabled = false;
		}
	}
}
