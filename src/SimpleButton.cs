using UnityEngine;

/// <summary>
/// A quad that can be pressed: keeps its button state, and can be pressed from a controller
/// button (controlBtnPress) or a device button such as Back (touchButtonSpecial) through
/// simulatePress, which subclasses fill in.
/// </summary>
public class SimpleButton : SimpleQuad
{
	public enum ButtonState
	{
		BTN_DEACTIVATED,
		BTN_ACTIVATED,
		BTN_RELEASED
	}

	public ButtonState btnState = ButtonState.BTN_DEACTIVATED;
	public InputHandler.ControllerInput controlBtnPress = InputHandler.ControllerInput.None;
	public InputHandler.TouchButtonSpecial touchButtonSpecial = InputHandler.TouchButtonSpecial.None;

	/// <summary>
	/// Acts as if the button were pressed and released.
	/// </summary>
	public virtual void simulatePress()
	{
	}

	public override void processController()
	{
		if (controlBtnPress != InputHandler.ControllerInput.None && InputHandler.instance.mapControllerInput[controlBtnPress].getButtonDownConsume())
		{
			simulatePress();
		}
	}

	public override bool processTouchButtonSpecial(InputHandler.TouchButtonSpecial btn)
	{
		if (touchButtonSpecial == btn)
		{
			simulatePress();
			return true;
		}
		return false;
	}
}
