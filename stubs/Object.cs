// Stand-in for the engine: UnityEngine.Object, the base of every engine object (destroyed objects compare equal to null).
namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool dying;     // Destroy was called: no more messages
		internal bool destroyed; // destruction applied: the object now compares equal to null

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool gone(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		/// <summary>
		/// Two different destroyed objects compare equal here; Unity compares them by instance ID,
		/// so they differ unless one side is a null reference.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			if (gone(a) || gone(b))
			{
				return gone(a) && gone(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o) || (o == null && destroyed);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public static Object Instantiate(Object original)
		{
			return Engine.instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.instantiate(original, true, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Engine.destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.destroy(obj, t);
		}

		public static Object FindObjectOfType(System.Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(System.Type type)
		{
			var found = new System.Collections.Generic.List<Object>();
			foreach (GameObject go in Engine.scene)
			{
				if (go.active && !go.destroyed)
				{
					if (type.IsInstanceOfType(go))
					{
						found.Add(go);
					}
					foreach (Component c in go.components)
					{
						if (type.IsInstanceOfType(c) && !c.destroyed)
						{
							found.Add(c);
						}
					}
				}
			}
			return found.ToArray();
		}
	}
}
