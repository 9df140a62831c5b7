/*
 * Turns controller axis input into presses of two other buttons: 1 presses btnPositive and -1
 * presses btnNegative. This only happens while isContainerSelection is true. The second axis is
 * read only when the first one pressed nothing.
 */
using UnityEngine;

/// <summary>
/// A Simple GUI Object that allows object events
/// </summary>
[AddComponentMenu("SimpleGUI/SimplePushButtonAxisDir")]
public class SimplePushButtonAxisDir : SimplePushButton
{
	public SimpleButton btnPositive;
	public SimpleButton btnNegative;	
	public InputHandler.ControllerInput controlAxis;
	public InputHandler.ControllerInput controlAxis2;
	
	public override void processController() 
	{
		if (controlAxis != InputHandler.ControllerInput.BTN_UNDEF)
		{
			if (!processControllerAxis(controlAxis)) // first axis overrides second axis input
				if (controlAxis2 != InputHandler.ControllerInput.BTN_UNDEF)
				{
					processControllerAxis(controlAxis2);
				}				
		}
	}
	
	protected virtual bool processControllerAxis(InputHandler.ControllerInput axis)
	{
		if (isContainerSelection())
		{
			// Any result other than 1 or -1, such as 0, presses nothing and returns false, so
			// controlAxis2 gets tried.
			int dir = InputHandler.instance.mapControllerInput[axis].getAxisDiscreteWithInterval();
			if (dir == 1)
			{
				btnPositive.simulatePress();
				return true;
			}
			else if (dir == -1)
			{
				btnNegative.simulatePress();		
				return true;
			}												
		}		
		return false;
	}	
	
}
