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
		public static float dpi { get; set; } = 160f;
		public static bool lockCursor { get; set; }
		public static bool showCursor { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		internal static void reset()
		{
			width = DEFAULT_WIDTH;
			height = DEFAULT_HEIGHT;
			dpi = 160f;
			lockCursor = false;
			showCursor = true;
			sleepTimeout = SleepTimeout.SystemSetting;
			orientation = ScreenOrientation.LandscapeLeft;
		}
	}

	public static class SleepTimeout
	{
		public const int SystemSetting = -2;
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
		Landscape = 3
	}
}
