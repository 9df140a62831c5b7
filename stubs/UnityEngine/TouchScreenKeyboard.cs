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
			openKeyboard = new TouchScreenKeyboard(text);
			return openKeyboard;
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
		}
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0
	}
}
