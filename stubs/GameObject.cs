// Stand-in for the engine: GameObject, with its own `active` flag as the old engine had it.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly bool isAsset;
		bool activeSelf = true;
		string objectTag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			isAsset = Engine.buildingAssets;
			Engine.register(this);
			transform = (Transform)attach(new Transform());
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }

		public string tag
		{
			get { return objectTag; }
			set { objectTag = value; }
		}

		public Renderer renderer { get { return find<Renderer>(); } }
		public Camera camera { get { return find<Camera>(); } }
		public GUITexture guiTexture { get { return find<GUITexture>(); } }
		public GUIText guiText { get { return find<GUIText>(); } }

		// The object's own flag (the old rule): a child of an inactive object still runs while its own flag is set.
		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf != value)
				{
					activeSelf = value;
					if (value)
					{
						Engine.awake(this);
					}
				}
			}
		}

		public void SetActiveRecursively(bool state)
		{
			var tree = new List<GameObject>();
			collect(tree);
			foreach (GameObject go in tree)
			{
				go.activeSelf = state;
			}
			if (state)
			{
				foreach (GameObject go in tree)
				{
					Engine.awake(go);
				}
			}
		}

		// This object then its descendants, depth first.
		internal void collect(List<GameObject> tree)
		{
			tree.Add(this);
			foreach (Transform child in transform.children)
			{
				child.gameObject.collect(tree);
			}
		}

		internal Component attach(Component c)
		{
			c.go = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(System.Type componentType)
		{
			if (componentType == typeof(Transform))
			{
				return transform;
			}
			var c = (Component)System.Activator.CreateInstance(componentType, true);
			if (Engine.building && c is MonoBehaviour)
			{
				Engine.fillSerialized(c);
			}
			attach(c);
			if (activeSelf)
			{
				Engine.awake(this);
			}
			return c;
		}

		// Finds the component's type by its name in the loaded assemblies (the game's Task0..Task19, or an engine type).
		public Component AddComponent(string className)
		{
			System.Type t;
			if (!typesByName.TryGetValue(className, out t))
			{
				foreach (var asm in System.AppDomain.CurrentDomain.GetAssemblies())
				{
					t = asm.GetType(className) ?? asm.GetType("UnityEngine." + className);
					if (t != null && typeof(Component).IsAssignableFrom(t))
					{
						break;
					}
					t = null;
				}
				if (t == null)
				{
					throw new System.ArgumentException("AddComponent: no component class named " + className);
				}
				typesByName[className] = t;
			}
			return AddComponent(t);
		}

		static readonly Dictionary<string, System.Type> typesByName = new Dictionary<string, System.Type>();

		internal T find<T>() where T : Component
		{
			foreach (Component c in components)
			{
				var t = c as T;
				if (t != null && !c.destroyed)
				{
					return t;
				}
			}
			return null;
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component[] GetComponents(System.Type type)
		{
			return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}

		// This object's components then its descendants', depth first, inactive ones included.
		public Component[] GetComponentsInChildren(System.Type type)
		{
			// Unity's GetComponentsInChildren(Type) skips inactive objects by default, but this
			// walk checks no active flag anywhere in the tree.
			var tree = new List<GameObject>();
			collect(tree);
			var found = new List<Component>();
			foreach (GameObject go in tree)
			{
				found.AddRange(go.GetComponents(type));
			}
			return found.ToArray();
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that was never defined gives an empty array here, unlike Unity, which throws.
			return Engine.scene.FindAll(go => go.active && !go.destroyed && go.objectTag == tag).ToArray();
		}
	}
}
