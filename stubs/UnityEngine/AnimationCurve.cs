// Stand-in for UnityEngine.AnimationCurve (the Unity engine cannot be had here): the keys a curve is given, in
// time order. Nothing evaluates a curve here, so no tangents are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationCurve
	{
		private readonly List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { m_Keys.AddRange(keys); }

		public Keyframe[] keys {
			get { return m_Keys.ToArray(); }
		}

		/// <summary>Adds a key in time order; returns its index, or -1 if a key exists at that time.</summary>
		public int AddKey(float time, float value) {
			int idx = 0;
			while (idx < m_Keys.Count && m_Keys[idx].time < time) idx++;
			if (idx < m_Keys.Count && m_Keys[idx].time == time) return -1;
			m_Keys.Insert(idx, new Keyframe(time, value));
			return idx;
		}

		public void SmoothTangents(int index, float weight) { }

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
		}
	}
}
