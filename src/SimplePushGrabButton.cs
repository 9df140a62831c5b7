using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Simple GUI Object that allows object events, track touch for button press and release
/// </summary>
[AddComponentMenu("SimpleGUI/SimplePushGrabButton")]
public class SimplePushGrabButton : SimpleButton
{
	/// <summary>
	/// inherited init, initialize this button
	/// </summary>	
	public override void init()
	{
		if (initialized)
			return;
		
		base.init();
		
		// A finger id of -1 means no finger is tracked.
		fingerId	= -1;	
		isGrabbed 	= false;

		//create quad for button
		createQuad();
		
		//look for event handlers
		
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
		
		// btnHandlers is created with the field, so this check never fires; the count check below
		// is the one that warns.
		if (btnHandlers == null)
		{
			print ("Warning: Button handler is null for Button: "+gameObject.name);
		}
		
		if (btnHandlers.Count < 1)
		{
			print ("Warning no button handlers for button : "+gameObject.name);
		}
		
		//set button state to deactive
		btnState = ButtonState.BTN_DEACTIVATED;
		
		//add to GUI list
		SimpleGUI.instance.addElement(this,true);
	}
	
	public override void onShow()
	{
		meshRenderer.enabled = true;
		calcScreenRect();
		
		// A shown button starts ungrabbed, so a finger id left over from before it was hidden
		// cannot hold it.
		fingerId	= -1;	
		isGrabbed 	= false;		
		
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
		btnState = ButtonState.BTN_ACTIVATED;
		
		//track touch for button press and release
		this.fingerId = fingerId;
		isGrabbed = true;
		
		//if grab button sends event on press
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
		
		return true; // consume touch
	}
	
	/// <summary>
	/// inherited, active continued
	/// </summary>	
	public override bool processActiveContinued(Vector2 pos, Vector2 posDelta, int fingerId)
	{
		//ignore touch changes until button release
		return true;
	}
	
	/// <summary>
	/// inherited, button state changes to DEACTIVATED
	/// </summary>	
	public override bool processDeactivated(Vector2 pos, int fingerId)
	{
		btnState = ButtonState.BTN_DEACTIVATED;
		
		//if grab button sends event on release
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
		//release tracking object
		this.fingerId = -1;
		isGrabbed 	= false;
		
		return true; // consume touch
	}	
	
	/// <summary>
	/// caled upon release, Obsolete
	/// </summary>
	public override bool processReleased(Vector2 pos, int fingerId)
	{
		// Unlike deactivation, release always sends an event, whatever sendActivateEvent is.
		btnState = ButtonState.BTN_RELEASED;

		//event handlers
		if (btnHandlers != null)
		{		
			foreach (SimpleEventHandler handler in btnHandlers)
			{
				handler.onEvent(this);
			}
		}					
		
		//release tracking object
		this.fingerId = -1;
		isGrabbed 	= false;
		
		return true; // consume touch
	}
	
	/// <summary>
	/// check if touch is in bounds, tracking button active state if finger id is known
	/// </summary>
	public override bool isInBounds(Vector2 pos, int fingerId)
	{
		// While grabbed, the tracked finger counts as inside even outside the rect, so the button
		// stays held until that finger lets go.
		if (isGrabbed && fingerId == this.fingerId) //reuse finger id when grabbed
			return true;
		
		if (r.Contains(pos)) //use touch position when not grabbed		
			return true;
		
		return false;
	}
	
	public GameObject objHandler			= null;
	public bool sendActivateEvent			= false;
	
	//finger id when button is grabbed, -1 when not grabbed
	protected int fingerId					= -1;
	//grabbed status
	protected bool isGrabbed				= false;
	
	protected List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();		//list of event handlers
}
