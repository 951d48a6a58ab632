// Stand-in for the Unity engine's math types: Random, one seedable generator shared by everything.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_Generator = new System.Random(Environment.TickCount);

		public static void InitState(int seed)
		{
			s_Generator = new System.Random(seed);
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get { return (float)(s_Generator.Next(0, 16777217) / 16777216.0); }
		}

		// Inclusive of both ends.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// max is exclusive; when max is not above min, min comes back.
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return s_Generator.Next(min, max);
		}
	}
}
