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
		}
	}
}
