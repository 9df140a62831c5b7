// Stand-in for UnityEngine.Screen (the Unity engine cannot be had here): a 1024 x 768 screen unless the start
// sets another size.
namespace UnityEngine
{
	public static class Screen
	{
		public const int DEFAULT_WIDTH = 1024;
		public const int DEFAULT_HEIGHT = 768;

		public static int width { get; private set; } = DEFAULT_WIDTH;
		public static int height { get; private set; } = DEFAULT_HEIGHT;
		public static bool lockCursor { get; set; }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		internal static void reset()
		{
			width = DEFAULT_WIDTH;
			height = DEFAULT_HEIGHT;
			lockCursor = false;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}

	public static class SleepTimeout
	{
		public const int SystemSetting = -2;
	}
}
