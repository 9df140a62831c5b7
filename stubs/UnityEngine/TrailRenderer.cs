// Stand-in for UnityEngine.TrailRenderer (the Unity engine cannot be had here): the trail's settings, kept as
// set; no trail is drawn.
namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}
}
