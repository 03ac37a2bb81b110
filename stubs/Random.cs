// Stand-in for the Unity engine (UnityEngine.Random): seeded pseudo-random numbers, repeatable per seed.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		// Seeds the generator (the host calls this through Host.Seed).
		public static void InitState(int seed) { rng = new System.Random(seed); }

		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }

		// Both ends inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max exclusive; when max <= min, as Unity: a value in (max, min], or min when equal.
		public static int Range(int min, int max)
		{
			if (min < max) return rng.Next(min, max);
			if (min > max) return rng.Next(max + 1, min + 1);
			return min;
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					Vector2 p = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (p.sqrMagnitude <= 1f) return p;
				}
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					float sq = p.sqrMagnitude;
					if (sq > 1e-6f && sq <= 1f) return p / Mathf.Sqrt(sq);
				}
			}
		}
	}
}
