// Stand-in for the InControl plug-in (game-pad input; the plug-in cannot be had here): InputManager, InputDevice,
// InputControl and InputControlType. No game pad is ever attached, so the active device is InputDevice.Null,
// whose controls are never pressed and read 0.
using System.Collections.Generic;

namespace InControl
{
	public static class InputManager
	{
		/// <summary>The device the player last used: always InputDevice.Null (no game pad).</summary>
		public static InputDevice ActiveDevice
		{
			get { return InputDevice.Null; }
		}
	}

	public class InputDevice
	{
		/// <summary>The placeholder device for when none is active.</summary>
		public static readonly InputDevice Null = new InputDevice();

		private readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();

		/// <summary>Whether a known profile matched the device (the Null device is not one).</summary>
		public bool IsKnown { get; private set; }

		/// <summary>The control of that type (a control that is never pressed when the device lacks it).</summary>
		public InputControl GetControl(InputControlType controlType)
		{
			InputControl c;
			if(!controls.TryGetValue(controlType, out c)) {
				c = new InputControl();
				controls[controlType] = c;
			}
			return c;
		}

		public InputControl LeftStickX { get { return GetControl(InputControlType.LeftStickX); } }
		public InputControl LeftStickY { get { return GetControl(InputControlType.LeftStickY); } }
		public InputControl RightStickX { get { return GetControl(InputControlType.RightStickX); } }
		public InputControl RightStickY { get { return GetControl(InputControlType.RightStickY); } }
		public InputControl DPadX { get { return GetControl(InputControlType.DPadX); } }
		public InputControl DPadY { get { return GetControl(InputControlType.DPadY); } }
		public InputControl LeftTrigger { get { return GetControl(InputControlType.LeftTrigger); } }
		public InputControl RightTrigger { get { return GetControl(InputControlType.RightTrigger); } }
		public InputControl LeftBumper { get { return GetControl(InputControlType.LeftBumper); } }
		public InputControl RightBumper { get { return GetControl(InputControlType.RightBumper); } }
		public InputControl LeftStickButton { get { return GetControl(InputControlType.LeftStickButton); } }
		public InputControl RightStickButton { get { return GetControl(InputControlType.RightStickButton); } }
		public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
		public InputControl Action2 { get { return GetControl(InputControlType.Action2); } }
		public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
		public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
	}

	/// <summary>One button or axis of a device. Nothing moves it here: it reads 0 and is never pressed.</summary>
	public class InputControl
	{
		public float Value { get { return 0f; } }
		public bool IsPressed { get { return Value != 0f; } }
		public bool WasPressed { get { return false; } }
		public bool WasReleased { get { return false; } }

		public static implicit operator float(InputControl control)
		{
			return control.Value;
		}
	}

	public enum InputControlType
	{
		LeftStickButton,
		RightStickButton,
		LeftTrigger,
		RightTrigger,
		LeftBumper,
		RightBumper,
		Action1,
		Action2,
		Action3,
		Action4,
		Back,
		Start,
		LeftStickX,
		LeftStickY,
		RightStickX,
		RightStickY,
		DPadX,
		DPadY
	}
}
