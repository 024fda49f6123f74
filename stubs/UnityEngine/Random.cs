// Stand-in for UnityEngine.Random (Unity 4): random numbers from one System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// In [0, 1], both ends included.
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		// In [min, max], both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// In [min, max), max excluded; min when the range is empty.
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
	}
}
