// Stand-in for the engine's JNI bridge: handles, a class registry and reflection calls into the Android plugin stand-ins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Android;

namespace UnityEngine
{
	public static class JavaVM
	{
		public static int AttachCurrentThread() => 0;
	}

	public static class JNI
	{
		static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>
		{
			{ "com/unity3d/player/UnityPlayer", typeof(UnityPlayer) },
			{ "com/sm/plugins/AdWhirlSettings", typeof(AdWhirlSettings) },
			{ "com/sm/plugins/AdWhirlFacade", typeof(AdWhirlFacade) },
			{ "com/sm/plugins/FacebookSettings", typeof(FacebookSettings) },
			{ "com/sm/plugins/FacebookFacade", typeof(FacebookFacade) },
		};
		// Handles start well above the small ints that the bridges pass as raw arguments.
		const long firstHandle = 0x10000;
		static readonly Dictionary<IntPtr, object> objects = new Dictionary<IntPtr, object>();
		static long nextHandle = firstHandle;
		static readonly Dictionary<Type, IntPtr> classHandles = new Dictionary<Type, IntPtr>();
		static readonly List<(Type type, string name, string sig)> ids = new List<(Type, string, string)>();

		// Forgets the member ids and the plugins' state. Objects keep their handles: the game's statics
		// (AdWhirl's facade) outlive a reset and must still reach a facade.
		internal static void reset()
		{
			ids.Clear();
			FacebookFacade.reset();
		}

		static IntPtr handle(object o)
		{
			if (o == null)
				return IntPtr.Zero;
			IntPtr h = new IntPtr(nextHandle++);
			objects[h] = o;
			return h;
		}

		static object get(IntPtr h)
		{
			object o;
			if (!objects.TryGetValue(h, out o))
				throw new ArgumentException("JNI: no object for handle " + h);
			return o;
		}

		static int id(IntPtr cls, string name, string sig)
		{
			var e = ((Type)get(cls), name, sig);
			int i = ids.IndexOf(e);
			if (i < 0)
			{
				ids.Add(e);
				i = ids.Count - 1;
			}
			return i + 1;
		}

		static object call(IntPtr target, int methodId, IntPtr[] args, bool isStatic)
		{
			var e = ids[methodId - 1];
			object self = isStatic ? null : get(target);
			// Overloads are matched by name, staticness and argument count, and the first match
			// wins; the stored signature is never read, unlike JNI's exact lookup.
			MethodBase m = e.name == "<init>"
				? (MethodBase)e.type.GetConstructors().First(c => c.GetParameters().Length == args.Length)
				: e.type.GetMethods().First(x => x.Name == e.name && x.IsStatic == isStatic && x.GetParameters().Length == args.Length);
			ParameterInfo[] ps = m.GetParameters();
			object[] a = new object[args.Length];
			for (int i = 0; i < a.Length; i++)
				a[i] = objects.ContainsKey(args[i]) ? objects[args[i]] : ps[i].ParameterType == typeof(int) ? (object)args[i].ToInt32() : null;
			try
			{
				return m is ConstructorInfo ? ((ConstructorInfo)m).Invoke(a) : m.Invoke(self, a);
			}
			catch (TargetInvocationException x)
			{
				// The plugin's exception reaches the C# caller here, unlike JNI, which leaves it
				// pending.
				throw x.InnerException;
			}
		}

		public static IntPtr FindClass(string name)
		{
			Type t;
			IntPtr h;
			if (!classes.TryGetValue(name, out t))
				return IntPtr.Zero;
			if (!classHandles.TryGetValue(t, out h))
				classHandles[t] = h = handle(t);
			return h;
		}

		public static int GetMethodID(IntPtr cls, string name, string sig) => id(cls, name, sig);
		public static int GetStaticMethodID(IntPtr cls, string name, string sig) => id(cls, name, sig);
		public static int GetStaticFieldID(IntPtr cls, string name, string sig) => id(cls, name, sig);

		public static IntPtr GetStaticObjectField(IntPtr cls, int fieldId)
		{
			return handle(((Type)get(cls)).GetField(ids[fieldId - 1].name).GetValue(null));
		}

		public static IntPtr NewObject(IntPtr cls, int ctorId, params IntPtr[] args) => handle(call(cls, ctorId, args, false));
		public static IntPtr NewGlobalRef(IntPtr obj) => obj;
		// A global reference is the object's own handle here, so deleting it leaves the object in place.
		public static void DeleteGlobalRef(IntPtr obj) { }
		public static IntPtr NewStringUTF(string s) => handle(s);
		public static IntPtr CallObjectMethod(IntPtr obj, int methodId, params IntPtr[] args) => handle(call(obj, methodId, args, false));
		public static int CallStaticIntMethod(IntPtr cls, int methodId, params IntPtr[] args) => (int)call(cls, methodId, args, true);
		public static void CallStaticVoidMethod(IntPtr cls, int methodId, params IntPtr[] args) => call(cls, methodId, args, true);
	}
}
