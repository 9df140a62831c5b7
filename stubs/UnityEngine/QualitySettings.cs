// Stand-in for UnityEngine.QualitySettings (the Unity engine cannot be had here): Unity's six default quality
// levels, the current one, and plain holders of the values that the game sets.
namespace UnityEngine
{
	public static class QualitySettings
	{
		private static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		private static int level = 3;

		public static string[] names
		{
			get { return (string[])levelNames.Clone(); }
		}

		public static int GetQualityLevel()
		{
			return level;
		}

		public static void SetQualityLevel(int index)
		{
			SetQualityLevel(index, true);
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			if(index < 0 || index >= levelNames.Length) {
				Debug.LogWarning("Quality level " + index + " does not exist");
				return;
			}
			level = index;
		}

		public static void IncreaseLevel() { SetQualityLevel(System.Math.Min(level + 1, levelNames.Length - 1)); }
		public static void DecreaseLevel() { SetQualityLevel(System.Math.Max(level - 1, 0)); }

		public static int pixelLightCount { get; set; } = 2;
		public static float shadowDistance { get; set; } = 40f;
		public static int shadowCascades { get; set; }
		public static int antiAliasing { get; set; }
		public static int vSyncCount { get; set; } = 1;
		public static int masterTextureLimit { get; set; }
		public static float lodBias { get; set; } = 1f;
		public static int maximumLODLevel { get; set; }
		public static bool softVegetation { get; set; }

		internal static void reset()
		{
			level = 3;
			pixelLightCount = 2;
			shadowDistance = 40f;
			shadowCascades = 0;
			antiAliasing = 0;
			vSyncCount = 1;
			masterTextureLimit = 0;
			lodBias = 1f;
			maximumLODLevel = 0;
		}
	}
}
