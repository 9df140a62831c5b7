// Stand-in for UnityEngine.Light, LightType, LightShadows and LightRenderMode (the Unity engine cannot be
// had here): a plain holder of the light's settings; nothing is lit.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public LightShadows shadows = LightShadows.None;
		public LightRenderMode renderMode = LightRenderMode.Auto;
		/// <summary>Layers the light lights (all by default).</summary>
		public int cullingMask = -1;
	}

	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2,
		Area = 3
	}

	public enum LightShadows
	{
		None = 0,
		Hard = 1,
		Soft = 2
	}

	public enum LightRenderMode
	{
		Auto = 0,
		ForcePixel = 1,
		ForceVertex = 2
	}
}
