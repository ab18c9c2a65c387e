// Stand-in for the engine: Component, Behaviour and MonoBehaviour, the parts attached to a GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Camera camera { get { return go.camera; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public GUIText guiText { get { return go.guiText; } }

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public Component GetComponent(System.Type type)
		{
			return go.GetComponent(type);
		}

		// The copy Instantiate makes of an engine component: its state, with deep copies where it owns data.
		internal virtual Component cloneState()
		{
			var c = (Component)MemberwiseClone();
			c.go = null;
			c.awoken = c.started = c.dying = c.destroyed = false;
			return c;
		}

		// Runs when the component wakes: on an active object, when it is added or first activated.
		internal virtual void awake()
		{
		}

		// Runs once before the first Update, while enabled on an active object.
		internal virtual void start()
		{
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		bool guiLayout = true;

		public bool useGUILayout
		{
			get { return guiLayout; }
			set { guiLayout = value; }
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invoke(this, methodName, time);
		}

		internal override void awake()
		{
			Engine.send(this, Engine.Message.Awake);
		}

		internal override void start()
		{
			Engine.send(this, Engine.Message.Start);
		}
	}
}
