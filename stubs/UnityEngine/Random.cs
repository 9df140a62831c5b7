// Stand-in for UnityEngine.Random (the Unity engine cannot be had here).
namespace UnityEngine
{
	/// <summary>Engine random numbers: one deterministic generator with a fixed default seed, reseeded by
	/// Player.reset, so runs repeat.</summary>
	public static class Random
	{
		public const int defaultSeed = 12345;

		private static System.Random s_Rng = new System.Random(defaultSeed);

		static Random() {
			Player.onReset += () => InitState(defaultSeed);
		}

		public static void InitState(int seed) {
			s_Rng = new System.Random(seed);
		}

		/// <summary>Uniform in [0, 1], both ends included.</summary>
		public static float value { get { return s_Rng.Next(0, 0x1000001) / (float)0x1000000; } }

		/// <summary>Float in [min, max], both ends included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		/// <summary>Int in [min, max): max excluded; min when the range is empty; for max &lt; min, in (max, min].</summary>
		public static int Range(int min, int max) {
			if (min == max) return min;
			if (min < max) return (int)(min + (long)(s_Rng.NextDouble() * ((long)max - min)));
			return (int)(min - (long)(s_Rng.NextDouble() * ((long)min - max)));
		}

		public static Vector3 insideUnitSphere {
			get {
				while (true) {
					float x = Range(-1f, 1f), y = Range(-1f, 1f), z = Range(-1f, 1f);
					if (x * x + y * y + z * z <= 1f) return new Vector3(x, y, z);
				}
			}
		}
	}
}
