// Stand-in for UnityEngine.ParticleSystem (the Unity engine cannot be had here): the emission switches, kept as
// set; no particles move or are drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;

		public void Play()
		{
		}
	}
}
