// Stand-in for the engine: Input (touches, tilt, keys), Touch, TouchPhase and KeyCode. Engine feeds it each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		Escape = 27,
		LeftShift = 304
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public float deltaTime { get; internal set; }
		public int tapCount { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

		// Bottom-left based, in pixels, as the engine's touches are.
		public static Touch[] touches { get { return (Touch[])current.Clone(); } }

		public static Vector3 acceleration { get { return Engine.acceleration; } }

		public static bool GetKey(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}

		// The game is on a phone: no mouse, no axes.
		public static Vector3 mousePosition { get { return Vector3.zero; } }

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return false;
		}

		public static float GetAxis(string axisName)
		{
			return 0;
		}
	}
}
