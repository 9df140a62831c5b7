// Stand-in for UnityEngine.Animation, the legacy animation component (the Unity engine cannot be had here):
// holds clips by name with their AnimationStates and plays, cross-fades, blends, queues and stops them by the
// states' own time (see AnimationState). Fades take effect at once and clip curves are not applied to objects.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> states = new List<AnimationState>();
		// States made by CrossFadeQueued, waiting for the others on their layer to finish, then playing.
		private readonly List<AnimationState> queued = new List<AnimationState>();

		/// <summary>The default clip, played by Play().</summary>
		public AnimationClip clip;
		public bool playAutomatically = true;
		/// <summary>Wrap mode of states whose own is Default.</summary>
		public WrapMode wrapMode = WrapMode.Default;

		/// <summary>The state of that name, or null when the Animation has no such clip.</summary>
		public AnimationState this[string name]
		{
			get { return find(name); }
		}

		/// <summary>A copy made by Instantiate starts with the original's states: it takes its own copies.</summary>
		private void ownStates()
		{
			for(int i = 0; i < states.Count; i++) {
				if(!ReferenceEquals(states[i].owner, this)) {
					AnimationState mine = states[i].copy(states[i].name);
					mine.owner = this;
					states[i] = mine;
				}
			}
			queued.RemoveAll(q => !ReferenceEquals(q.owner, this));
		}

		private AnimationState find(string name)
		{
			ownStates();
			foreach(AnimationState s in states) {
				if(s.name == name) {
					return s;
				}
			}
			return null;
		}

		/// <summary>Starts queued states whose layer has nothing else playing, and drops finished queued ones.</summary>
		private void refreshQueue()
		{
			ownStates();
			for(int i = 0; i < queued.Count; i++) {
				AnimationState q = queued[i];
				if(q.playing) {
					if(!q.enabled) {
						queued.RemoveAt(i);
						i--;
					}
					continue;
				}
				bool blocked = false;
				foreach(AnimationState s in states) {
					if(s.layer == q.layer && s.enabled) {
						blocked = true;
					}
				}
				for(int j = 0; j < i; j++) {
					if(queued[j].layer == q.layer) {
						blocked = true;
					}
				}
				if(!blocked) {
					q.weight = 1f;
					q.start();
				}
			}
		}

		public bool IsPlaying(string name)
		{
			refreshQueue();
			AnimationState s = find(name);
			if(s != null && s.enabled) {
				return true;
			}
			foreach(AnimationState q in queued) {
				if(q.clip == (s == null ? null : s.clip) && q.playing) {
					return true;
				}
			}
			return false;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if(clip == null) {
				Debug.LogError("Animation.AddClip: the clip is null");
				return;
			}
			AnimationState old = find(newName);
			if(old != null) {
				states.Remove(old);
			}
			states.Add(new AnimationState(this, clip, newName));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = find(name);
			return s == null ? null : s.clip;
		}

		private void stopLayer(int layer, AnimationState except)
		{
			ownStates();
			foreach(AnimationState s in states) {
				if(s != except && s.layer == layer && s.playing) {
					s.stopNow();
				}
			}
			queued.RemoveAll(q => q.layer == layer);
		}

		private AnimationState defaultState()
		{
			ownStates();
			if(clip == null) {
				return null;
			}
			foreach(AnimationState s in states) {
				if(s.clip == clip) {
					return s;
				}
			}
			AddClip(clip, clip.name);
			return find(clip.name);
		}

		private bool playState(AnimationState s)
		{
			if(s == null) {
				return false;
			}
			stopLayer(s.layer, s);
			s.weight = 1f;
			if(!s.enabled) {
				s.start();
			}
			return true;
		}

		/// <summary>Plays the default clip, stopping the others on its layer; false without one.</summary>
		public bool Play()
		{
			return playState(defaultState());
		}

		/// <summary>Plays the named clip at full weight, stopping the others on its layer; false without one.</summary>
		public bool Play(string animation)
		{
			AnimationState s = find(animation);
			if(s == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			}
			return playState(s);
		}

		public void CrossFade(string animation)
		{
			CrossFade(animation, 0.3f);
		}

		/// <summary>Fades the named clip in and the others on its layer out (at once here).</summary>
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState s = find(animation);
			if(s == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			playState(s);
		}

		/// <summary>A copy of the named state that plays once everything else on its layer has finished; null
		/// without such a clip.</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength)
		{
			AnimationState s = find(animation);
			if(s == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return null;
			}
			AnimationState q = s.copy(animation + " - Queued Clone");
			queued.Add(q);
			refreshQueue();
			return q;
		}

		public void Blend(string animation, float targetWeight)
		{
			Blend(animation, targetWeight, 0.3f);
		}

		/// <summary>Sets the named state's weight (at once here), playing it, leaving the others alone; a weight of
		/// 0 stops it.</summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = find(animation);
			if(s == null) {
				return;
			}
			if(targetWeight <= 0f) {
				if(s.enabled) {
					s.stopNow();
				}
				return;
			}
			s.weight = targetWeight;
			if(!s.enabled) {
				s.start();
			}
		}

		/// <summary>Stops every state and rewinds it.</summary>
		public void Stop()
		{
			ownStates();
			foreach(AnimationState s in states) {
				s.stopNow();
			}
			queued.Clear();
		}

		public void Stop(string name)
		{
			AnimationState s = find(name);
			if(s != null) {
				s.stopNow();
			}
			queued.RemoveAll(q => q.clip == (s == null ? null : s.clip));
		}

		public void Rewind(string name)
		{
			AnimationState s = find(name);
			if(s != null) {
				s.time = 0f;
			}
		}

		/// <summary>The named states (Unity's enumeration of an Animation).</summary>
		public IEnumerator GetEnumerator()
		{
			refreshQueue();
			return new List<AnimationState>(states).GetEnumerator();
		}
	}
}
