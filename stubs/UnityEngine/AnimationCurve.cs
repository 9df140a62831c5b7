// Stand-in for UnityEngine.AnimationCurve (the Unity engine cannot be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Curve through keyframes, evaluated by cubic Hermite interpolation between keys and held
	/// constant before the first and after the last key.</summary>
	public class AnimationCurve
	{
		private readonly List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys {
			get { return m_Keys.ToArray(); }
			set {
				m_Keys.Clear();
				if (value != null) m_Keys.AddRange(value);
				sortKeys();
			}
		}

		private void sortKeys() {
			// stable by time
			Keyframe[] arr = m_Keys.ToArray();
			int[] order = new int[arr.Length];
			for (int i = 0; i < order.Length; i++) order[i] = i;
			Array.Sort(order, (a, b) => { int c = arr[a].time.CompareTo(arr[b].time); return c != 0 ? c : a.CompareTo(b); });
			m_Keys.Clear();
			for (int i = 0; i < order.Length; i++) m_Keys.Add(arr[order[i]]);
		}

		private int insertKey(Keyframe key) {
			for (int i = 0; i < m_Keys.Count; i++) {
				if (m_Keys[i].time == key.time) return -1;
			}
			int idx = 0;
			while (idx < m_Keys.Count && m_Keys[idx].time < key.time) idx++;
			m_Keys.Insert(idx, key);
			return idx;
		}

		/// <summary>Adds a key with smooth tangents; returns its index, or -1 if a key exists at that time.</summary>
		public int AddKey(float time, float value) {
			int idx = insertKey(new Keyframe(time, value));
			if (idx >= 0) recalculateSlope(idx, 0f);
			return idx;
		}

		public void SmoothTangents(int index, float weight) { recalculateSlope(index, weight); }

		/// <summary>End keys take the slope to their neighbour; inner keys a blend of the slopes either side.</summary>
		private void recalculateSlope(int index, float bias) {
			if (m_Keys.Count < 2) return;
			Keyframe k = m_Keys[index];
			float m;
			if (index == 0) {
				m = safeDivide(m_Keys[1].value - k.value, m_Keys[1].time - k.time);
			} else if (index == m_Keys.Count - 1) {
				m = safeDivide(k.value - m_Keys[index - 1].value, k.time - m_Keys[index - 1].time);
			} else {
				float m1 = safeDivide(k.value - m_Keys[index - 1].value, k.time - m_Keys[index - 1].time);
				float m2 = safeDivide(m_Keys[index + 1].value - k.value, m_Keys[index + 1].time - k.time);
				m = (1f + bias) * 0.5f * m1 + (1f - bias) * 0.5f * m2;
			}
			k.inTangent = m;
			k.outTangent = m;
			m_Keys[index] = k;
		}

		private static float safeDivide(float y, float x) {
			if (MathF.Abs(x) > 1E-07f) return y / x;
			return 0f;
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
