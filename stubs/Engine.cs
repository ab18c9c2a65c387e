// Stand-in for the engine: Engine, the driver the host runs in place of the engine's player. It keeps the scenes,
// the assets and the live objects, runs frames (messages, invokes, destroys, scene loads) and reports events.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame stands for this many seconds before scaling, however much real time passes;
		/// Unity's player measures the real time between frames instead.
		/// </summary>
		public const float frameTime = 0.05f;

		public static event System.Action<string> onEvent;
		public static Vector3 acceleration;
		public static bool adVisible;
		public static bool quitting { get; private set; }

		// The last frame's IMGUI calls, in call order.
		public static List<GuiItem> gui { get; } = new List<GuiItem>();

		// Live scene objects (not assets), in creation order.
		public static IEnumerable<GameObject> sceneObjects { get { return scene.FindAll(go => !go.destroyed); } }

		public class GuiItem
		{
			public string kind;      // "label", "button", "texture", "box", "grid"
			public Rect rect;        // screen, top-left based, after the scroll views' offsets, clipped to them
			public string text;      // caption, or the texture's name for "texture"
			public string[] cells;   // grid
			public int selected;     // grid
			public Rect[] cellRects; // grid
		}

		internal enum Message
		{
			Awake,
			Start,
			Update,
			FixedUpdate,
			OnGUI,
			OnPreCull,
			OnApplicationQuit
		}

		class Timed
		{
			public double due;
			public Object target;
			public string method;
		}

		static readonly List<string> sceneNames = new List<string>();
		static readonly List<System.Action> sceneBuilds = new List<System.Action>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<GameObject> assets = new List<GameObject>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Timed> invokes = new List<Timed>(), delayed = new List<Timed>();
		static readonly List<Touch> queuedTouches = new List<Touch>();
		static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
		static readonly Dictionary<int, Vector2> lastTouch = new Dictionary<int, Vector2>();
		internal static readonly Dictionary<int, Vector2> touchStarts = new Dictionary<int, Vector2>();
		static readonly Dictionary<System.Type, MethodInfo[]> messageCache = new Dictionary<System.Type, MethodInfo[]>();
		static readonly Dictionary<System.Type, FieldInfo[]> fieldCache = new Dictionary<System.Type, FieldInfo[]>();
		static bool deferAwake;
		static int pendingLevel = -1;
		static double clock;
		internal static bool buildingAssets;
		internal static Camera mainCamera;

		internal static bool building { get { return deferAwake; } }

		public static void report(string line)
		{
			if (onEvent != null)
			{
				onEvent(line);
			}
		}

		// ---- set-up ----

		public static void reset()
		{
			foreach (GameObject go in scene)
			{
				forget(go);
			}
			foreach (GameObject go in assets)
			{
				forget(go);
			}
			scene.Clear();
			assets.Clear();
			sceneNames.Clear();
			sceneBuilds.Clear();
			resources.Clear();
			doomed.Clear();
			invokes.Clear();
			delayed.Clear();
			pendingLevel = -1;
			mainCamera = null;
			deferAwake = buildingAssets = false;
			queuedTouches.Clear();
			queuedKeys.Clear();
			lastTouch.Clear();
			touchStarts.Clear();
			Input.current = new Touch[0];
			Input.keysDown.Clear();
			Input.keysUp.Clear();
			acceleration = Vector3.zero;
			PlayerPrefs.clear();
			clock = 0;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
			iPhoneKeyboard.reset();
			gui.Clear();
			GUI.begin(true);
			quitting = adVisible = false;
			onEvent = null;
			JNI.reset();
		}

		// The scene's index is the order of the addScene calls.
		public static void addScene(string name, System.Action build)
		{
			sceneNames.Add(name);
			sceneBuilds.Add(build);
		}

		// Every GameObject created inside build is an asset: never awake, no messages, not in scene queries, kept across loads.
		public static void buildAssets(System.Action build)
		{
			run(build, true);
		}

		public static void addResource(string name, Object asset)
		{
			resources[name] = asset;
		}

		internal static Object resource(string name)
		{
			Object asset;
			return resources.TryGetValue(name, out asset) ? asset : null;
		}

		public static void start(string prefsPath, int seed)
		{
			PlayerPrefs.load(prefsPath);
			Random.seed = seed;
			loadScene(0);
		}

		// ---- input ----

		// A touch for the next frame, bottom-left based; deltaPosition is measured from the finger's previous position.
		public static void touch(int fingerId, TouchPhase phase, Vector2 position)
		{
			Vector2 last;
			Vector2 delta = phase != TouchPhase.Began && lastTouch.TryGetValue(fingerId, out last) ? position - last : Vector2.zero;
			lastTouch[fingerId] = position;
			// tapCount is fixed at 1 and deltaTime at one frame; Unity counts quick repeated taps
			// in tapCount.
			queuedTouches.Add(new Touch { fingerId = fingerId, phase = phase, position = position, deltaPosition = delta, deltaTime = frameTime, tapCount = 1 });
		}

		// Next frame GetKey is true; the frame after, GetKeyUp.
		public static void pressKey(KeyCode key)
		{
			queuedKeys.Add(key);
		}

		// Gives the open on-screen keyboard its text and closes it (done); false when none is open.
		public static bool typeText(string text)
		{
			iPhoneKeyboard k = iPhoneKeyboard.current;
			if (k == null)
			{
				return false;
			}
			k.text = text;
			k.done = true;
			k.active = false;
			iPhoneKeyboard.current = null;
			iPhoneKeyboard.visible = false;
			return true;
		}

		// ---- one frame ----

		public static void frame()
		{
			if (quitting)
			{
				return;
			}
			Time.frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;

			Input.current = queuedTouches.ToArray();
			queuedTouches.Clear();
			foreach (Touch t in Input.current)
			{
				if (t.phase == TouchPhase.Began)
				{
					touchStarts[t.fingerId] = new Vector2(t.position.x, Screen.height - t.position.y);
				}
			}
			Input.keysUp.Clear();
			Input.keysUp.UnionWith(Input.keysDown);
			Input.keysDown.Clear();
			Input.keysDown.UnionWith(queuedKeys);
			queuedKeys.Clear();

			foreach (Behaviour b in live())
			{
				ensureStarted(b);
			}

			if (Time.timeScale > 0)
			{
				clock += Time.deltaTime;
				Time.time = (float)clock;
				// FixedUpdate runs once in each frame whose time scale is above zero; Unity's
				// player runs it on its own fixed timestep, which can mean no call or several
				// calls in one frame.
				dispatch(Message.FixedUpdate);
				runInvokes();
				foreach (Timed d in delayed.FindAll(d => d.due <= clock + 1e-9))
				{
					delayed.Remove(d);
					doom(d.target);
				}
			}

			dispatch(Message.Update);

			foreach (Behaviour b in live())
			{
				if (b is Camera)
				{
					foreach (Component c in b.gameObject.components.ToArray())
					{
						send(c as MonoBehaviour, Message.OnPreCull);
					}
				}
			}

			gui.Clear();
			GUI.begin(true);
			dispatch(Message.OnGUI);
			GUI.begin(false);

			foreach (Touch t in Input.current)
			{
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				{
					touchStarts.Remove(t.fingerId);
				}
			}
			Object[] dead = doomed.ToArray();
			doomed.Clear();
			foreach (Object o in dead)
			{
				kill(o);
			}
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				loadScene(level);
			}
		}

		// Enabled behaviours of active scene objects, each checked again just before it is handed out.
		static IEnumerable<Behaviour> live()
		{
			foreach (GameObject go in scene.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					var b = c as Behaviour;
					if (alive(b))
					{
						yield return b;
					}
				}
			}
		}

		static bool alive(Behaviour b)
		{
			return (object)b != null && b.enabled && b.awoken && !b.dying && b.gameObject.active && !b.gameObject.dying;
		}

		static void ensureStarted(Behaviour b)
		{
			if (!b.started)
			{
				b.started = true;
				b.start();
			}
		}

		static void dispatch(Message message)
		{
			foreach (Behaviour b in live())
			{
				var mb = b as MonoBehaviour;
				if (mb != null)
				{
					ensureStarted(mb);
					if (message == Message.OnGUI)
					{
						GUI.begin(false);
					}
					send(mb, message);
				}
			}
		}

		// ---- messages ----

		// Sends a message (found by name on the type or a base class, private included, most derived first).
		internal static void send(MonoBehaviour b, Message message)
		{
			if (message != Message.Awake && message != Message.OnApplicationQuit && !alive(b))
			{
				return;
			}
			MethodInfo[] methods;
			System.Type type = b.GetType();
			if (!messageCache.TryGetValue(type, out methods))
			{
				string[] names = System.Enum.GetNames(typeof(Message));
				methods = System.Array.ConvertAll(names, n => find(type, n));
				messageCache[type] = methods;
			}
			call(b, methods[(int)message]);
		}

		static MethodInfo find(System.Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo m = type.GetMethod(name, flags, null, System.Type.EmptyTypes, null);
				if (m != null)
				{
					return m;
				}
			}
			return null;
		}

		// A game exception is reported and the frame goes on.
		static void call(object target, MethodInfo method)
		{
			if (method == null)
			{
				return;
			}
			try
			{
				method.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				report("error " + e.InnerException);
			}
		}

		// Awake on the object's components not yet awake, when it is an active scene object and no build is running.
		internal static void awake(GameObject go)
		{
			if (deferAwake || go.isAsset || go.dying)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (!c.awoken && !c.destroyed && go.active)
				{
					c.awoken = true;
					c.awake();
				}
			}
		}

		// ---- invokes ----

		internal static void invoke(MonoBehaviour target, string method, float time)
		{
			invokes.Add(new Timed { due = clock + time, target = target, method = method });
		}

		// Due invokes, earliest first (in calling order when equal); they run on disabled behaviours too.
		static void runInvokes()
		{
			while (true)
			{
				Timed next = null;
				foreach (Timed i in invokes)
				{
					if (i.due <= clock + 1e-9 && (next == null || i.due < next.due))
					{
						next = i;
					}
				}
				if (next == null)
				{
					return;
				}
				invokes.Remove(next);
				if (!next.target.dying)
				{
					MethodInfo m = find(next.target.GetType(), next.method);
					if (m == null)
					{
						report("error Trying to Invoke method: " + next.target.GetType().Name + "." + next.method + " couldn't be called.");
					}
					call(next.target, m);
				}
			}
		}

		// ---- destroy ----

		internal static void destroy(Object obj, float time)
		{
			// Destroying a Transform is ignored without a report here; Unity logs an error for it.
			if ((object)obj == null || obj.dying || obj is Transform)
			{
				return;
			}
			if (time > 0)
			{
				delayed.Add(new Timed { due = clock + time, target = obj });
			}
			else
			{
				doom(obj);
			}
		}

		// From now on no messages; the object goes at the end of the frame.
		static void doom(Object obj)
		{
			if (obj.dying)
			{
				return;
			}
			doomed.Add(obj);
			markDying(obj);
		}

		static void markDying(Object obj)
		{
			obj.dying = true;
			var go = obj as GameObject;
			if (go != null)
			{
				foreach (Component c in go.components)
				{
					c.dying = true;
				}
				foreach (Transform child in go.transform.children)
				{
					markDying(child.gameObject);
				}
			}
		}

		static void kill(Object obj)
		{
			if (obj.destroyed)
			{
				return;
			}
			obj.dying = obj.destroyed = true;
			var c = obj as Component;
			if ((object)c != null)
			{
				c.gameObject.components.Remove(c);
				return;
			}
			var go = (GameObject)obj;
			foreach (Transform child in go.transform.children.ToArray())
			{
				kill(child.gameObject);
			}
			foreach (Component k in go.components)
			{
				k.dying = k.destroyed = true;
			}
			go.transform.setParent(null, false);
			(go.isAsset ? assets : scene).Remove(go);
		}

		static void forget(GameObject go)
		{
			go.dying = go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.dying = c.destroyed = true;
			}
		}

		// ---- scenes ----

		internal static void register(GameObject go)
		{
			(go.isAsset ? assets : scene).Add(go);
		}

		internal static int levelIndex(string name)
		{
			return sceneNames.IndexOf(name);
		}

		internal static void requestLoad(int index)
		{
			if (index < 0 || index >= sceneBuilds.Count)
			{
				report("error Level " + index + " couldn't be loaded");
				return;
			}
			pendingLevel = index;
		}

		static void loadScene(int index)
		{
			foreach (GameObject go in scene)
			{
				forget(go);
			}
			scene.Clear();
			doomed.Clear();
			invokes.Clear();
			delayed.Clear();
			mainCamera = null;
			Application.loadedLevel = index;
			Application.loadedLevelName = sceneNames[index];
			report("scene " + index + " " + sceneNames[index]);
			run(sceneBuilds[index], false);
		}

		// Runs a build with Awake deferred, then wakes every active scene object in creation order.
		static void run(System.Action build, bool asAssets)
		{
			bool wasDeferring = deferAwake, wasAssets = buildingAssets;
			deferAwake = true;
			buildingAssets = asAssets || wasAssets;
			try
			{
				build();
			}
			finally
			{
				deferAwake = wasDeferring;
				buildingAssets = wasAssets;
			}
			if (!deferAwake)
			{
				foreach (GameObject go in scene.ToArray())
				{
					awake(go);
				}
			}
		}

		internal static void quit()
		{
			if (quitting)
			{
				return;
			}
			foreach (GameObject go in scene.ToArray())
			{
				if (go.active && !go.dying)
				{
					foreach (Component c in go.components.ToArray())
					{
						var mb = c as MonoBehaviour;
						if (mb != null && !mb.dying)
						{
							send(mb, Message.OnApplicationQuit);
						}
					}
				}
			}
			PlayerPrefs.Save();
			report("quit");
			quitting = true;
		}

		// ---- Instantiate ----

		// Copies the object's tree with its components; references into the tree point at the copies; Awake before return.
		internal static Object instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null)
			{
				throw new System.ArgumentException("The Object you want to instantiate is null.");
			}
			var component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			if (source == null)
			{
				throw new System.ArgumentException("Instantiate copies GameObjects and Components only.");
			}
			var map = new Dictionary<Object, Object>();
			var copies = new List<GameObject>();
			GameObject root = copy(source, null, map, copies);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = place ? position : source.transform.position;
			root.transform.localRotation = place ? rotation : source.transform.rotation;
			foreach (var pair in map)
			{
				if (pair.Key is MonoBehaviour)
				{
					foreach (FieldInfo f in serialFields(pair.Key.GetType()))
					{
						f.SetValue(pair.Value, remap(f.GetValue(pair.Key), map));
					}
				}
			}
			foreach (GameObject go in copies)
			{
				awake(go);
			}
			return map[original];
		}

		static GameObject copy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> copies)
		{
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
			copies.Add(go);
			map[source] = go;
			Transform from = source.transform, to = go.transform;
			map[from] = to;
			to.setParent(parent, false);
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				Component clone;
				var mb = c as MonoBehaviour;
				if (mb != null)
				{
					var fresh = (MonoBehaviour)System.Activator.CreateInstance(c.GetType(), true);
					fresh.enabled = mb.enabled;
					fresh.useGUILayout = mb.useGUILayout;
					clone = fresh;
				}
				else
				{
					clone = c.cloneState();
				}
				map[c] = go.attach(clone);
			}
			foreach (Transform child in from.children.ToArray())
			{
				copy(child.gameObject, to, map, copies);
			}
			return go;
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			var o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			var array = value as System.Array;
			if (array == null)
			{
				// A field holding a List or a serialisable class object is not copied: the clone
				// shares the original's instance, and references inside it are not remapped, while
				// Unity's Instantiate gives the clone its own copy.
				return value;
			}
			array = (System.Array)array.Clone();
			if (!array.GetType().GetElementType().IsValueType)
			{
				for (int i = 0; i < array.Length; i++)
				{
					array.SetValue(remap(array.GetValue(i), map), i);
				}
			}
			return array;
		}

		// The fields the engine would serialise: public, not readonly, of a value type, string, engine object,
		// array or serialisable class (no delegates, no interfaces).
		static FieldInfo[] serialFields(System.Type type)
		{
			FieldInfo[] fields;
			if (!fieldCache.TryGetValue(type, out fields))
			{
				// Only public fields pass: a private field marked SerializeField, which Unity
				// serialises, is neither copied by instantiate nor filled by fillSerialized, and a
				// Dictionary, which Unity does not serialise, passes the IsSerializable test.
				fields = System.Array.FindAll(type.GetFields(BindingFlags.Public | BindingFlags.Instance), f =>
				{
					System.Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					return !f.IsInitOnly && !f.IsNotSerialized && !typeof(System.Delegate).IsAssignableFrom(t)
						&& (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsSerializable);
				});
				fieldCache[type] = fields;
			}
			return fields;
		}

		// As the engine does for objects it loads from a scene file: null arrays, strings and styles get an empty value.
		internal static void fillSerialized(Component c)
		{
			foreach (FieldInfo f in serialFields(c.GetType()))
			{
				System.Type t = f.FieldType;
				if (f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t))
				{
					continue;
				}
				if (t.IsArray)
				{
					f.SetValue(c, System.Array.CreateInstance(t.GetElementType(), 0));
				}
				else if (t == typeof(string))
				{
					f.SetValue(c, "");
				}
				else if (!t.IsValueType && t.GetConstructor(System.Type.EmptyTypes) != null)
				{
					f.SetValue(c, System.Activator.CreateInstance(t));
				}
			}
		}
	}
}
