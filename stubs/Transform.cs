// Stand-in for the engine: Transform, the position, rotation and scale of a GameObject in its hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		/// <summary>
		/// Only Self exists here. Unity's Space also has World, which turns a transform about world
		/// axes.
		/// </summary>
		Self
	}

	public class Transform : Component
	{
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
		}

		/// <summary>
		/// Read-only here, while Unity's Transform.forward can also be set to turn the transform.
		/// </summary>
		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		// Setting the parent keeps the world position, rotation and scale, as the engine does.
		public Transform parent
		{
			get { return parentTransform; }
			set { setParent(value, true); }
		}

		internal void setParent(Transform p, bool keepWorld)
		{
			for (Transform t = p; t != null; t = t.parentTransform)
			{
				if (t == this)
				{
					return;
				}
			}
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = p;
			if (p != null)
			{
				p.children.Add(this);
			}
			if (keepWorld)
			{
				position = pos;
				rotation = rot;
				localScl = p == null ? scale : divide(scale, p.lossyScale);
			}
		}

		static Vector3 divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			point = localPos + localRot * Vector3.Scale(localScl, point);
			return parentTransform == null ? point : parentTransform.TransformPoint(point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			if (parentTransform != null)
			{
				point = parentTransform.InverseTransformPoint(point);
			}
			return divide(Quaternion.Inverse(localRot) * (point - localPos), localScl);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z), Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			if (relativeTo == Space.Self)
			{
				localRot = localRot * Quaternion.Euler(eulerAngles);
			}
			else
			{
				rotation = Quaternion.Euler(eulerAngles) * rotation;
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0)
			{
				rotation = Quaternion.LookRotation(direction, worldUp);
			}
		}
	}
}
