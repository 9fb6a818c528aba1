// Stand-in for the Unity engine (UnityEngine): random numbers, seedable for tests.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int current;

		public static int seed
		{
			get { return current; }
			set { current = value; rng = new System.Random(value); }
		}

		/// <summary>Integer range: max is excluded.</summary>
		public static int Range(int min, int max) { return min >= max ? min : rng.Next(min, max); }

		/// <summary>Float range: max is included.</summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0x1000001) / (double)0x1000000); }
	}
}
