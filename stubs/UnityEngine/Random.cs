// Stand-in for the Unity engine's Random (only what the game calls).
namespace UnityEngine {
	public static class Random {
		static System.Random rng = new System.Random();

		// Restarts the sequence from a seed, so runs can be repeated.
		public static void InitState(int seed) { rng = new System.Random(seed); }

		// In [0, 1], both ends included.
		public static float value { get { return rng.Next(0x1000001) / 16777216f; } }

		// In [min, max], both ends included.
		public static float Range(float min, float max) {
			float r = min + (max - min) * value;
			return min <= max ? Mathf.Clamp(r, min, max) : Mathf.Clamp(r, max, min);
		}

		// In [min, max): max is never returned (unless min == max). With min > max, in (max, min].
		public static int Range(int min, int max) {
			if (min < max) { return (int)(min + rng.NextInt64((long)max - min)); }
			if (min > max) { return (int)(min - rng.NextInt64((long)min - max)); }
			return min;
		}
	}
}
