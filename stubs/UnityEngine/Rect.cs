// Stand-in for UnityEngine.Rect (the Unity engine cannot be had here).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>Axis-aligned 2D rectangle given by position (x, y) and size (width, height).</summary>
	public struct Rect : IEquatable<Rect>
	{
		/// <summary>
		/// Unity's Rect also has position, size, center, Contains and Overlaps. This stub defines
		/// only the corner, edge and size members below.
		/// </summary>
		private float m_XMin;
		private float m_YMin;
		private float m_Width;
		private float m_Height;

		public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }

		public float xMin {
			get { return m_XMin; }
			set { float oldxmax = xMax; m_XMin = value; m_Width = oldxmax - m_XMin; }
		}
		public float yMin {
			get { return m_YMin; }
			set { float oldymax = yMax; m_YMin = value; m_Height = oldymax - m_YMin; }
		}
		public float xMax {
			get { return m_Width + m_XMin; }
			set { m_Width = value - m_XMin; }
		}
		public float yMax {
			get { return m_Height + m_YMin; }
			set { m_Height = value - m_YMin; }
		}

		public static bool operator ==(Rect lhs, Rect rhs) {
			return lhs.x == rhs.x && lhs.y == rhs.y && lhs.width == rhs.width && lhs.height == rhs.height;
		}
		public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }

		public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
		public bool Equals(Rect other) { return this == other; }
		public override int GetHashCode() {
			return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
		}

		public override string ToString() { return ToString("F2"); }
		public string ToString(string format) {
			CultureInfo c = CultureInfo.InvariantCulture;
			return string.Format(c, "(x:{0}, y:{1}, width:{2}, height:{3})", x.ToString(format, c), y.ToString(format, c), width.ToString(format, c), height.ToString(format, c));
		}
	}
}
