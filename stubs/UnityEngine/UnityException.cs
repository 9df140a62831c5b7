// Stand-in for UnityEngine.UnityException (the Unity engine cannot be had here): the engine's error.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() {}
		public UnityException(string message) : base(message) {}
	}
}
