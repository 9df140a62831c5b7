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

		private static string text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}

		public static void Log(object message)
		{
			Console.WriteLine(text(message));
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + text(message));
		}

		public static void LogError(object message)
		{
			string line = "Error: " + text(message);
			if(errors.Count < 1000) {
				errors.Add(line);
			}
			Console.WriteLine(line);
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
		public static void DrawRay(Vector3 start, Vector3 dir) {}
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) {}

		internal static void reset()
		{
			errors.Clear();
		}
	}
}
