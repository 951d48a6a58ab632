// Stand-in for the Unity engine's math types: Random, one seedable generator shared by everything.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int s_Seed = Environment.TickCount;
		private static System.Random s_Generator = new System.Random(s_Seed);

		public static void InitState(int seed)
		{
			s_Seed = seed;
			s_Generator = new System.Random(seed);
		}

		public static int seed
		{
			get { return s_Seed; }
			set { InitState(value); }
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

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 p;
				do
				{
					p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				}
				while (p.sqrMagnitude > 1f);
				return p;
			}
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				Vector2 p;
				do
				{
					p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
				}
				while (p.sqrMagnitude > 1f);
				return p;
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 p;
				do
				{
					p = insideUnitSphere;
				}
				while (p.sqrMagnitude < 1E-06f);
				return p.normalized;
			}
		}
	}
}
