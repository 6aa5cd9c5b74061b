// Stand-in for the Unity engine (not rebuilt): Random, Unity's seeded random numbers.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random generator = new System.Random();

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return generator.Next(0, 16777217) / 16777216f; }
		}

		// A float in [min, max], both ends included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// An int in [min, max); min when they are equal; in (max, min] when max is below min.
		public static int Range(int min, int max)
		{
			if (min < max)
			{
				return min + generator.Next(max - min);
			}
			if (min > max)
			{
				return min - generator.Next(min - max);
			}
			return min;
		}
	}
}
