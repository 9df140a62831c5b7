// Stand-in for UnityEngine.Debug (the Unity engine cannot be had here): log lines go to standard output
// (warnings and errors with a prefix); drawing calls do nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Errors and exceptions logged since the last reset (for tests), at most 1000.</summary>
		public static readonly List<string> errors = new List<string>();

		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static bool developerConsoleVisible { get; set; }

		private static string text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Console.WriteLine(text(message));
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + text(message));
		}

		public static void LogWarning(object message, Object context)
		{
			LogWarning(message);
		}

		public static void LogError(object message)
		{
			string line = "Error: " + text(message);
			if(errors.Count < 1000) {
				errors.Add(line);
			}
			Console.WriteLine(line);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			LogError(string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			string line = "Exception: " + exception;
			if(errors.Count < 1000) {
				errors.Add(line);
			}
			Console.WriteLine(line);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}

		public static void Break()
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) {}
		public static void DrawRay(Vector3 start, Vector3 dir) {}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) {}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) {}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) {}

		internal static void reset()
		{
			errors.Clear();
		}
	}
}
