// Stand-in for UnityEngine.AnimationState (the Unity engine cannot be had here): one clip's playback state in
// an Animation. Time runs from Time.time while the state is enabled; a Once/Clamp state stops (and rewinds) once
// its time reaches the clip's length, though never on the frame it was started, so a clip of no length plays for
// exactly that frame. Loop, PingPong and ClampForever states play until stopped.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		internal Animation owner;
		internal bool playing;
		// time = baseTime + (Time.time - stamp) * speed while playing.
		private float baseTime;
		private float stamp;
		private float startedAt;
		private float stateSpeed = 1f;
		internal readonly List<Transform> mixing = new List<Transform>();

		public string name;
		public AnimationClip clip;
		public WrapMode wrapMode = WrapMode.Default;
		public int layer;
		public AnimationBlendMode blendMode = AnimationBlendMode.Blend;
		public float weight;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
			if(clip != null) {
				wrapMode = clip.wrapMode;
			}
		}

		internal AnimationState copy(string newName)
		{
			AnimationState s = new AnimationState(owner, clip, newName);
			s.wrapMode = wrapMode;
			s.layer = layer;
			s.blendMode = blendMode;
			s.stateSpeed = stateSpeed;
			s.mixing.AddRange(mixing);
			return s;
		}

		/// <summary>The wrap mode in force: the state's, else the Animation's, else Once.</summary>
		internal WrapMode effectiveWrap()
		{
			WrapMode w = wrapMode;
			if(w == WrapMode.Default && owner != null) {
				w = owner.wrapMode;
			}
			return w == WrapMode.Default ? WrapMode.Once : w;
		}

		internal bool endsByItself()
		{
			return effectiveWrap() == WrapMode.Once;
		}

		/// <summary>Stops the state if it has run past its end (called before every read).</summary>
		internal void tick()
		{
			if(!playing || !endsByItself()) {
				return;
			}
			float now = Time.time;
			if(now <= startedAt) {
				return;
			}
			float t = baseTime + (now - stamp) * stateSpeed;
			if(stateSpeed >= 0f ? t >= length : t <= 0f) {
				stopNow();
			}
		}

		internal void start()
		{
			float now = Time.time;
			baseTime = time;
			stamp = now;
			startedAt = now;
			playing = true;
		}

		internal void stopNow()
		{
			playing = false;
			weight = 0f;
			baseTime = 0f;
			stamp = Time.time;
		}

		/// <summary>Playing: the state takes part in the animation.</summary>
		public bool enabled
		{
			get
			{
				tick();
				return playing;
			}
			set
			{
				tick();
				if(value && !playing) {
					start();
				} else if(!value && playing) {
					baseTime = time;
					stamp = Time.time;
					playing = false;
				}
			}
		}

		public float speed
		{
			get { return stateSpeed; }
			set
			{
				tick();
				baseTime = time;
				stamp = Time.time;
				stateSpeed = value;
			}
		}

		/// <summary>Seconds into the clip.</summary>
		public float time
		{
			get
			{
				tick();
				return playing ? baseTime + (Time.time - stamp) * stateSpeed : baseTime;
			}
			set
			{
				tick();
				baseTime = value;
				stamp = Time.time;
			}
		}

		/// <summary>time / length (0 for a clip of no length).</summary>
		public float normalizedTime
		{
			get
			{
				float len = length;
				return len > 0f ? time / len : 0f;
			}
			set { time = value * length; }
		}

		public float length
		{
			get { return clip == null ? 0f : clip.length; }
		}

		public void AddMixingTransform(Transform mix)
		{
			AddMixingTransform(mix, true);
		}

		public void AddMixingTransform(Transform mix, bool recursive)
		{
			if(mix != null && !mixing.Contains(mix)) {
				mixing.Add(mix);
			}
		}
	}
}
