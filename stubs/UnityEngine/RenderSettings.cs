// Stand-in for UnityEngine.RenderSettings and FogMode (the Unity engine cannot be had here): the scene's fog
// and ambient light values, kept as set; Player.reset puts them back to Unity's defaults.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode;
		public static Color fogColor;
		public static float fogStartDistance;
		public static float fogEndDistance;
		public static Color ambientLight;

		static RenderSettings()
		{
			setDefaults();
			Player.onReset += setDefaults;
		}

		private static void setDefaults()
		{
			fog = false;
			fogMode = FogMode.ExponentialSquared;
			fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		}
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}
}
