// Stand-in for the engine: an axis-aligned box given by its centre and extents.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 size
		{
			get => extents * 2f;
			set => extents = value * 0.5f;
		}

		public Vector3 min => center - extents;
		public Vector3 max => center + extents;

		public bool Contains(Vector3 p)
		{
			Vector3 d = p - center;
			return Mathf.Abs(d.x) <= extents.x && Mathf.Abs(d.y) <= extents.y && Mathf.Abs(d.z) <= extents.z;
		}

		public void Encapsulate(Vector3 p)
		{
			Vector3 a = min, b = max;
			for (int i = 0; i < 3; i++)
			{
				a[i] = Mathf.Min(a[i], p[i]);
				b[i] = Mathf.Max(b[i], p[i]);
			}
			center = (a + b) * 0.5f;
			extents = (b - a) * 0.5f;
		}

		public void Encapsulate(Bounds other)
		{
			Encapsulate(other.min);
			Encapsulate(other.max);
		}
	}
}
