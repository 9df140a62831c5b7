using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Simple GUI Object that allows object events
/// </summary>
[AddComponentMenu("SimpleGUI/SimplePushButton")]
public class SimplePushButton : SimpleButton
{
	//reference an event handler object
	public void setObjectHandler(GameObject obj)
	{
		objHandler = obj;
		updateEventHandlers();
	}
	
	/// <summary>
	/// search game object for button event handler
	/// </summary>	
	protected void updateEventHandlers()
	{
		btnHandlers.Clear();
		
		//search handler object for event handler
		if (objHandler != null)
		{	
			SimpleEventHandler[] handlers = objHandler.GetComponents<SimpleEventHandler>();
			foreach (SimpleEventHandler handler in handlers)
			{
				btnHandlers.Add(handler);
			}
		}

		//search this object for event handler
		SimpleEventHandler[] localHandlers = gameObject.GetComponents<SimpleEventHandler>();
		foreach (SimpleEventHandler handler in localHandlers)
		{
			btnHandlers.Add(handler);
		}
	}
	
	/// <summary>
	/// inherited init, initialize this button
	/// </summary>	
	public override void init()
	{
		if (initialized)
			return;
		
		// base.init runs before createQuad and the handler search, so the base settings are in
		// place when the mesh is built.
		base.init();

		//create quad for button
		createQuad();
		
		//look for event handlers
		updateEventHandlers();
		
		//set button state to deactive
		btnState = ButtonState.BTN_DEACTIVATED;
		
		//add to GUI list		
		SimpleGUI.instance.addElement(this,true);
	}
		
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
	
	/// <summary>
	/// inherited, button state changes to ACTIVATED
	/// </summary>	
	public override bool processActivated(Vector2 pos, int fingerId)
	{
		// Events fire on press for continuous buttons or when sendActivateEvent is set; a plain
		// one-shot button waits for release.
		btnState = ButtonState.BTN_ACTIVATED;
		
		//if continuous button button sends event while active
		if (isContinuous ||sendActivateEvent)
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
		
		//if no continuous button event is sent ON Release
		if (sendActivateEvent)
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
	/// caled upon release
	/// </summary>
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_RELEASED;
		
		//one shot button will set event on release
		if (!isContinuous)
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
	/// Simulate press for controller
	/// </summary>	
	public override void simulatePress()
	{
		// Handlers see the ACTIVATED state during the event; the button ends RELEASED, as after a
		// touch release.
		btnState = ButtonState.BTN_ACTIVATED;
		
		if (btnHandlers != null)
		{		
			foreach (SimpleEventHandler handler in btnHandlers)
			{
				handler.onEvent(this);
			}
		}
		btnState = ButtonState.BTN_RELEASED;		
	}	
	
	//if button is continuous it will send events while button pressed active
	public bool isContinuous				= false;
	public bool sendActivateEvent			= false;
	
	//reference button handler object, alternatively the handler is search in this object
	public GameObject objHandler			= null;
	
	protected List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();		//list of event handlers
}
