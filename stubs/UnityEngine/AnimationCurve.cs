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
		public int length { get { return m_Keys.Count; } }
		public Keyframe this[int index] { get { return m_Keys[index]; } }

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
		/// <summary>Adds the key as given; returns its index, or -1 if a key exists at that time.</summary>
		public int AddKey(Keyframe key) { return insertKey(key); }

		public int MoveKey(int index, Keyframe key) {
			m_Keys.RemoveAt(index);
			int idx = insertKey(key);
			if (idx < 0) {
				// a key already sits at that time: keep the old key instead
				return -1;
			}
			return idx;
		}
		public void RemoveKey(int index) { m_Keys.RemoveAt(index); }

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

		public float Evaluate(float time) {
			int n = m_Keys.Count;
			if (n == 0) return 0f;
			if (n == 1 || time <= m_Keys[0].time) return m_Keys[0].value;
			if (time >= m_Keys[n - 1].time) return m_Keys[n - 1].value;
			int i = 0;
			while (i < n - 2 && time >= m_Keys[i + 1].time) i++;
			Keyframe lhs = m_Keys[i], rhs = m_Keys[i + 1];
			float dx = rhs.time - lhs.time;
			if (dx <= 0f) return rhs.value;
			if (float.IsInfinity(lhs.outTangent) || float.IsInfinity(rhs.inTangent)) return lhs.value;
			float t = (time - lhs.time) / dx;
			float m1 = lhs.outTangent * dx;
			float m2 = rhs.inTangent * dx;
			float t2 = t * t, t3 = t2 * t;
			float a = 2f * t3 - 3f * t2 + 1f;
			float b = t3 - 2f * t2 + t;
			float c = t3 - t2;
			float d = -2f * t3 + 3f * t2;
			return a * lhs.value + b * m1 + c * m2 + d * rhs.value;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) {
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
		public static AnimationCurve Constant(float timeStart, float timeEnd, float value) {
			return Linear(timeStart, value, timeEnd, value);
		}
	}
}
