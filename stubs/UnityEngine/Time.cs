// Stand-in for UnityEngine.Time (the Unity engine cannot be had here): game time advanced by the Player loop,
// a fixed 1/30 s a frame scaled by timeScale, so runs repeat exactly.
namespace UnityEngine
{
	public static class Time
	{
		private static float scale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return scale; }
			set {
				if(value < 0f) {
					Debug.LogError("Time.timeScale is out of range. Must be greater than or equal to 0");
					return;
				}
				scale = value;
			}
		}

		internal static void advance(float frameSeconds)
		{
			frameCount++;
			deltaTime = frameSeconds * scale;
			time += deltaTime;
			realtimeSinceStartup += frameSeconds;
		}

		internal static void reset()
		{
			scale = 1f;
			time = 0f;
			deltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
			fixedDeltaTime = 0.02f;
		}
	}
}
