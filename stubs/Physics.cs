// Stand-in for the engine: Physics.Raycast against sphere colliders, with RaycastHit, Collider and SphereCollider.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; } = true;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		// The nearest enabled sphere collider of an active scene object on the masked layers.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = ray.direction.normalized;
			float best = distance;
			bool found = false;
			foreach (GameObject go in Engine.scene)
			{
				if (!go.active || go.destroyed || ((1 << go.layer) & layerMask) == 0)
				{
					continue;
				}
				foreach (Component c in go.components)
				{
					// Only sphere colliders are tested here, whereas Unity's Raycast checks every
					// collider type.
					var sphere = c as SphereCollider;
					if (sphere == null || !sphere.enabled || sphere.destroyed)
					{
						continue;
					}
					Transform t = go.transform;
					Vector3 center = t.TransformPoint(sphere.center), scale = t.lossyScale;
					float r = sphere.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
					Vector3 oc = ray.origin - center;
					float b = Vector3.Dot(oc, dir), disc = b * b - (oc.sqrMagnitude - r * r);
					if (disc < 0)
					{
						continue;
					}
					float d = -b - Mathf.Sqrt(disc);
					if (d < 0)
					{
						// A ray that starts inside the sphere hits its far side here, while
						// Unity's Raycast does not detect a collider that contains the ray's
						// origin.
						d = -b + Mathf.Sqrt(disc);
					}
					if (d < 0 || d > best)
					{
						continue;
					}
					best = d;
					found = true;
					Vector3 point = ray.origin + dir * d;
					hitInfo = new RaycastHit { point = point, normal = (point - center).normalized, distance = d, collider = sphere };
				}
			}
			return found;
		}
	}
}
