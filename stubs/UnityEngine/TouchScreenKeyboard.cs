// Stand-in for UnityEngine.TouchScreenKeyboard and UnityEngine.TouchScreenKeyboardType (the Unity engine cannot
// be had here): the on-screen keyboard; simulateText gives the open keyboard its text and closes it as done.
using System;

namespace UnityEngine
{
	public class TouchScreenKeyboard
	{
		private static TouchScreenKeyboard openKeyboard;
		private static string pendingText;

		private string keyboardText;

		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }
		public TouchScreenKeyboardType type { get; private set; }
		public bool multiline { get; private set; }
		public bool secure { get; private set; }
		public string placeholder { get; private set; }

		public static bool hideInput { get; set; }

		static TouchScreenKeyboard()
		{
			Player.beforeFrame += advance;
			Player.onReset += reset;
		}

		private TouchScreenKeyboard(string text)
		{
			keyboardText = text ?? "";
		}

		/// <summary>Opens the keyboard with that text (a keyboard already open is closed, as on a device).</summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
			bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			if(openKeyboard != null) {
				openKeyboard.wasCanceled = true;
			}
			TouchScreenKeyboard k = new TouchScreenKeyboard(text);
			k.type = keyboardType;
			k.multiline = multiline;
			k.secure = secure;
			k.placeholder = textPlaceholder;
			openKeyboard = k;
			return k;
		}

		/// <summary>The text typed so far.</summary>
		public string text
		{
			get { return keyboardText; }
			set { keyboardText = value ?? ""; }
		}

		// ---- feeding ----

		/// <summary>The user types that text into the on-screen keyboard and presses done: applied to the open
		/// keyboard at the start of the next frame (or of the first frame after one opens).</summary>
		public static void simulateText(string text)
		{
			pendingText = text ?? "";
		}

		private static void advance()
		{
			if(pendingText != null && openKeyboard != null) {
				TouchScreenKeyboard k = openKeyboard;
				k.keyboardText = pendingText;
				k.done = true;
				openKeyboard = null;
				pendingText = null;
			}
		}

		private static void reset()
		{
			openKeyboard = null;
			pendingText = null;
			hideInput = false;
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0,
		ASCIICapable = 1,
		NumbersAndPunctuation = 2,
		URL = 3,
		NumberPad = 4,
		PhonePad = 5,
		NamePhonePad = 6,
		EmailAddress = 7,
		NintendoNetworkAccount = 8,
		Social = 9,
		Search = 10
	}
}
