// Stand-in for UnityEngine.QualitySettings (the Unity engine cannot be had here): Unity's six default quality
// levels and plain holders of the values that the game sets.
namespace UnityEngine
{
	public static class QualitySettings
	{
		private static readonly string[] levelNames = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

		public static string[] names
		{
			get { return (string[])levelNames.Clone(); }
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			if(index < 0 || index >= levelNames.Length) {
				Debug.LogWarning("Quality level " + index + " does not exist");
				return;
			}
		}

		public static int pixelLightCount { get; set; } = 2;
		public static float shadowDistance { get; set; } = 40f;

		internal static void reset()
		{
			pixelLightCount = 2;
			shadowDistance = 40f;
		}
	}
}
