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
		private float pausedTime;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public bool mute;
		public float spatialBlend;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
		public float priority = 128;
		public bool ignoreListenerPause;

		/// <summary>Seconds into the clip being played.</summary>
		public float time
		{
			get
			{
				if(!sounding) {
					return 0f;
				}
				float t = paused ? pausedTime : Time.time - startAt;
				if(t < 0f) {
					return 0f;
				}
				float len = clip == null ? 0f : clip.length;
				return loop && len > 0f ? t % len : System.Math.Min(t, len);
			}
			set
			{
				if(paused) {
					pausedTime = value;
				} else {
					startAt = Time.time - value;
				}
			}
		}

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

		/// <summary>Plays the clip once over whatever is playing; makes no sound here, so nothing to keep.</summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
		}

		public void Stop()
		{
			sounding = false;
			paused = false;
		}

		public void Pause()
		{
			if(sounding && !paused) {
				pausedTime = Time.time - startAt;
				paused = true;
			}
		}

		public void UnPause()
		{
			if(sounding && paused) {
				startAt = Time.time - pausedTime;
				paused = false;
			}
		}
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1,
		Custom = 2
	}
}
