// Stand-in for the engine: a half-line from an origin along a unit direction.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 o, d;

		public Ray(Vector3 origin, Vector3 direction)
		{
			o = origin;
			d = direction.normalized;
		}

		public Vector3 origin
		{
			get => o;
		}

		public Vector3 direction
		{
			get => d;
		}

		public Vector3 GetPoint(float distance) => o + d * distance;
	}
}
