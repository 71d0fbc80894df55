// Stand-in for UnityEngine.Random (engine outside code): the members the game's scripts call, seeded so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		// A fixed seed until InitState is called, so every run draws the same numbers.
		static System.Random generator = new System.Random(0);

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		/// <summary>0 to 1, both ends included.</summary>
		public static float value
		{
			get { return (float)(generator.Next() / (double)(int.MaxValue - 1)); }
		}

		/// <summary>min included, max excluded; min when they are equal, and (max, min] when max is smaller.</summary>
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return min + (int)generator.NextInt64((long)max - min);
			}
			if (min > max)
			{
				return min - (int)generator.NextInt64((long)min - max);
			}
			return min;
		}

		/// <summary>Both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
