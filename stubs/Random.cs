// Stand-in for the engine: a seedable random source, so that a run can be repeated.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(0);

		public static int seed
		{
			set => rng = new System.Random(value);
		}

		public static float value => (float)rng.NextDouble();
		public static float Range(float min, float max) => min + (max - min) * value;
		public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do
					v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
				while (v.sqrMagnitude > 1f);
				return v;
			}
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 v;
				do
					v = insideUnitSphere;
				while (v.sqrMagnitude < 1e-4f);
				return v.normalized;
			}
		}

		// Uniform over rotations (Shoemake's method).
		public static Quaternion rotation
		{
			get
			{
				float u = value, a = Range(0f, 2f * Mathf.PI), b = Range(0f, 2f * Mathf.PI);
				float s = Mathf.Sqrt(1f - u), t = Mathf.Sqrt(u);
				return new Quaternion(s * Mathf.Sin(a), s * Mathf.Cos(a), t * Mathf.Sin(b), t * Mathf.Cos(b));
			}
		}
	}
}
