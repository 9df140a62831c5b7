// Stand-in for UnityEngine.ParticleEmitter, the legacy particle emitter (the Unity engine cannot be had here):
// the emit switch; no particles move or are drawn.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;

		public void ClearParticles()
		{
		}
	}
}
