// Stand-in for UnityEngine.Touch and UnityEngine.TouchPhase (the Unity engine cannot be had here): one finger
// on the screen in one frame, as the simulated input reports it.
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
		/// <summary>Screen pixels, Y up from the bottom.</summary>
		public Vector2 position { get; set; }
		/// <summary>Movement since the finger's previous frame.</summary>
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
		public float pressure { get; set; }
		public float maximumPossiblePressure { get; set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}
}
