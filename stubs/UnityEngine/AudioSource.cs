// Stand-in for UnityEngine.AudioSource and AudioRolloffMode (the Unity engine cannot be had here): a sound
// player that makes no sound. Play starts the clip (after the delay, if any) by Time.time; a clip that does not
// loop is playing until its length has passed, though always for the frame it starts (a clip has no length
// unless set); a looping one plays until stopped.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private bool sounding;
		private bool paused;
		private float startAt;

		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float spatialBlend;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		public bool isPlaying
		{
			get
			{
				if(!sounding || paused) {
					return false;
				}
				if(clip == null) {
					sounding = false;
					return false;
				}
				float now = Time.time;
				if(!loop && now > startAt && now - startAt > clip.length) {
					sounding = false;
					return false;
				}
				return true;
			}
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			if(clip == null) {
				return;
			}
			sounding = true;
			paused = false;
			startAt = Time.time + (delay > 0f ? delay : 0f);
		}

		public void Stop()
		{
			sounding = false;
			paused = false;
		}
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1,
		Custom = 2
	}
}
