// A plain stand-in for the Unity engine, written for this project from the scripts' calls.
namespace UnityEngine
{
	public static class Random
	{
		// One generator, seeded with 0 unless the host calls InitState, so runs repeat.
		private static System.Random rng = new System.Random(0);

		public static void InitState(int seed) { rng = new System.Random(seed); }

		// Uniform in 0..1, both ends included.
		public static float value => rng.Next(0, 16777217) / 16777216f;

		// max excluded; min when max <= min.
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

		// Both ends included, either order.
		public static float Range(float min, float max) => min + (max - min) * value;
	}
}
