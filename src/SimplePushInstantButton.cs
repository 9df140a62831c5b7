using UnityEngine;

/// <summary>
/// A Simple GUI Object that allows object events
/// </summary>
[AddComponentMenu("SimpleGUI/SimplePushInstantButton")]
public class SimplePushInstantButton : SimplePushButton
{	
	/// <summary>
	/// inherited, button state changes to ACTIVATED
	/// </summary>	
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		// Fires at once on press, whatever isContinuous or sendActivateEvent is set to.
		btnState = ButtonState.BTN_ACTIVATED;
		
			//event handlers
			if (btnHandlers != null)
			{		
				foreach (SimpleEventHandler handler in btnHandlers)
				{
					handler.onEvent(this);
				}
			}			
		return true;
	}	

	/// <summary>
	/// inherited, active continued, if continuous send button event
	/// </summary>	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		//send event as long as active for continuous buttons
		if (isContinuous)
		{
			//event handlers
			if (btnHandlers != null)
			{		
				foreach (SimpleEventHandler handler in btnHandlers)
				{
					handler.onEvent(this);
				}
			}			
		}		
		return true;
	}
	
	/// <summary>
	/// inherited, button state changes to DEACTIVATED
	/// </summary>	
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_DEACTIVATED;
		// No event on deactivation or release; the press already sent it.
		return true;
	}	
	
	/// <summary>
	/// caled upon release
	/// </summary>
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_RELEASED;
		return true;
	}
	
	
	/// <summary>
	/// Simulate press for controller
	/// </summary>	
	public override void simulatePress()
	{
		// State is set to RELEASED before the handlers run, unlike the base button, which shows
		// ACTIVATED during the event.
		btnState = ButtonState.BTN_RELEASED;
		
		if (btnHandlers != null)
		{		
			foreach (SimpleEventHandler handler in btnHandlers)
			{
				handler.onEvent(this);
			}
		}			
	}	

}
