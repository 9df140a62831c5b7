using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A simple button menu
/// </summary>
public class SimplePushButtonSlotSelect : SimpleButton
{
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
	/// select an element
	/// </summary>	
	public void setSelectionIndex(int index)
	{
		currentIndex = index;
		
	}
	
	//menu selection with controller
	public override void processController()
	{
		// Controller input is ignored while the hilight is off, which marks slot select mode as
		// inactive.
		if (!elemHilight.isEnabled)
			return;

		//react to controller input
		//vertical
		int dir 	= InputHandler.instance.mapControllerInput[axis].getAxisDiscreteWithInterval();
		// The vertical axis moves by one with wrap-around; with 4 slots, index 3 plus one becomes
		// 0 and 0 minus one becomes 3.
		if (dir == 1)
		{
			currentIndex++;
			if (currentIndex > elemSelect.Length-1)
			{
				currentIndex = 0;
			}
		}
		else if (dir == -1)
		{
			currentIndex--;
			if (currentIndex < 0)
			{
				currentIndex = elemSelect.Length-1;
			}
		} 
		//horizontal
		dir 	= InputHandler.instance.mapControllerInput[axis2].getAxisDiscreteWithInterval();
		// The horizontal axis moves by two, as if the slots sit in two columns. Wrapping does not
		// keep the column: with 4 slots, index 1 minus two gives 0 rather than 3.
		if (dir == 1)
		{
			currentIndex -= 2;
			if (currentIndex < 0)
			{
				currentIndex = elemSelect.Length-1;
			}
		}
		else if (dir == -1)
		{
			currentIndex += 2;
			if (currentIndex > elemSelect.Length-1)
			{
				currentIndex = 0;
			}
		} 
		
		//move highlight to the selected element
		elemHilight.setPositionScreenAbsolute(elemSelect[currentIndex].r.getUpperLeft() + new Vector2(-elemSelect[currentIndex].r.getWidth(),0.0f));
	
		//button press
		if (controlBtnPress != InputHandler.ControllerInput.BTN_UNDEF)
		{
			// The consuming read keeps the same press from also reaching other widgets.
			if (InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDownConsume())
			{
				simulatePress();
			}					
		}
		
		//cancel
		if (controlBtnCancel != InputHandler.ControllerInput.BTN_UNDEF)
		{
			if (InputHandler.instance.mapControllerInput[controlBtnCancel].getButtonDownConsume())
			{
				cancelSlotSelect();
			}					
		}				
		
	}
	
	//process a special button if enabled
	public override bool processTouchButtonSpecial(InputHandler.TouchButtonSpecial btn)
	{
		// Cancelling through the special touch button works only while slot select is active.
		if (!elemHilight.isEnabled)
			return false;
		
		if (touchButtonSpecial == btn)
		{
			cancelSlotSelect();
			return true;
		}
		return false;
	}
	
	protected void cancelSlotSelect()
	{
		inventoryEquip.setSlotSelectMode(false);
	}
	
	/// <summary>
	/// Simulate press for controller
	/// </summary>	
	public override void simulatePress()
	{
		btnState = ButtonState.BTN_ACTIVATED;

		Debug.Log("Simulate press for slot select");
		// Pressing forwards to the selected slot button; this button's own handlers are not
		// called.
		elemSelect[currentIndex].simulatePress();

		
		btnState = ButtonState.BTN_RELEASED;		
	}	
	
	//if button is continuous it will send events while button pressed active
	public bool isContinuous				= false;
	public bool sendActivateEvent			= false;
	
	//reference button handler object, alternatively the handler is search in this object
	public GameObject objHandler			= null;
	
	protected List<SimpleEventHandler> btnHandlers = new List<SimpleEventHandler>();		//list of event handlers
	
	
	
	public InputHandler.ControllerInput controlBtnCancel;
	
	public InputHandler.ControllerInput axis;
	public InputHandler.ControllerInput axis2;
	
	public GuiInventoryEquip inventoryEquip;
	public SimpleGUIElement elemHilight;
	public SimpleButton[] elemSelect;
	
	/// <summary>
	/// Not bounds-checked when set through setSelectionIndex; processController wraps it only after
	/// a step.
	/// </summary>
	protected int currentIndex;
}
