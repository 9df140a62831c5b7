// Stand-in for UnityEngine.Plane (the Unity engine cannot be had here).
using System;

namespace UnityEngine
{
	/// <summary>Plane of points p with Dot(normal, p) + distance == 0.</summary>
	public struct Plane
	{
		private Vector3 m_Normal;
		private float m_Distance;

		public Plane(Vector3 inNormal, Vector3 inPoint) {
			m_Normal = Vector3.Normalize(inNormal);
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		public void Translate(Vector3 translation) { m_Distance += Vector3.Dot(m_Normal, translation); }

		/// <summary>Distance along the ray to the plane; false when parallel or the hit lies behind the origin
		/// (enter is then negative for a hit behind, 0 for parallel).</summary>
		public bool Raycast(Ray ray, out float enter) {
			float vdot = Vector3.Dot(ray.direction, m_Normal);
			float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (Mathf.Approximately(vdot, 0f)) {
				enter = 0f;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0f;
		}

		public override string ToString() {
			return "(normal:" + m_Normal + ", distance:" + m_Distance.ToString("F1", System.Globalization.CultureInfo.InvariantCulture) + ")";
		}
	}
}
