// Stand-in for UnityEngine.ParticleSystem (the Unity engine cannot be had here): play and emission switches and
// a count of emitted particles, kept as set; no particles move or are drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private bool playing;
		private bool paused;
		private int count;

		public bool enableEmission = true;
		public float emissionRate = 10f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 5f;
		public float startDelay;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public Color startColor = Color.white;
		public float playbackSpeed = 1f;
		public float time;

		internal override void onAttached()
		{
			// A system set to play on awake is playing once it is on its object.
			playing = playOnAwake;
		}

		public bool isPlaying
		{
			get { return playing && !paused; }
		}

		public bool isPaused
		{
			get { return paused; }
		}

		public bool isStopped
		{
			get { return !playing && !paused; }
		}

		public int particleCount
		{
			get { return count; }
		}

		public void Play()
		{
			playing = true;
			paused = false;
		}

		public void Play(bool withChildren)
		{
			Play();
			if(withChildren) {
				foreach(ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
					ps.Play();
				}
			}
		}

		public void Stop()
		{
			playing = false;
			paused = false;
		}

		public void Stop(bool withChildren)
		{
			Stop();
			if(withChildren) {
				foreach(ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
					ps.Stop();
				}
			}
		}

		public void Pause()
		{
			if(playing) {
				paused = true;
			}
		}

		public void Clear()
		{
			count = 0;
		}

		public void Emit(int count)
		{
			if(count > 0) {
				this.count += count;
			}
		}
	}
}
