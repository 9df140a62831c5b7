// Stand-in for UnityEngine.ParticleEmitter, the legacy particle emitter (the Unity engine cannot be had here):
// the emit switch and a count of emitted particles; no particles move or are drawn.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		private int count;

		public bool enabled = true;
		public bool emit = true;
		public float minEmission = 50f;
		public float maxEmission = 50f;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minSize = 0.1f;
		public float maxSize = 0.1f;

		public int particleCount
		{
			get { return count; }
		}

		public void ClearParticles()
		{
			count = 0;
		}

		public void Emit()
		{
			count += (int)((minEmission + maxEmission) * 0.5f);
		}

		public void Emit(int count)
		{
			if(count > 0) {
				this.count += count;
			}
		}
	}
}
