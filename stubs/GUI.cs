// Stand-in for the engine: the immediate-mode GUI (GUI, GUIStyle, GUISkin), GUITexture, GUIText and Gizmos.
// GUI calls are recorded into Engine.gui; a button or grid cell is clicked by a touch that began and ended inside it.
using System.Collections.Generic;

namespace UnityEngine
{
	[System.Serializable]
	public class GUIStyle
	{
	}

	public class GUISkin : Object
	{
	}

	public class GUITexture : Behaviour
	{
		public Texture texture { get; set; }
		public Rect pixelInset { get; set; }
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class GUIText : Behaviour
	{
		Material mat;

		public string text { get; set; } = "";

		public Material material
		{
			get { return mat ?? (mat = new Material()); }
		}

		internal override Component cloneState()
		{
			var t = (GUIText)base.cloneState();
			t.mat = mat == null ? null : new Material(mat);
			return t;
		}
	}

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin { name = "default" };
		static GUISkin currentSkin;
		static readonly Stack<Rect> clips = new Stack<Rect>();
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static Rect clip;
		static Vector2 offset;
		static readonly HashSet<int> usedFingers = new HashSet<int>();

		public static Color color = Color.white;

		public static GUISkin skin
		{
			get { return currentSkin ?? defaultSkin; }
			set { currentSkin = value; }
		}

		// Before each OnGUI: default colour and skin, no scroll view. newFrame also frees the frame's touches.
		internal static void begin(bool newFrame)
		{
			color = Color.white;
			currentSkin = null;
			clips.Clear();
			offsets.Clear();
			clip = new Rect(0, 0, Screen.width, Screen.height);
			offset = Vector2.zero;
			if (newFrame)
			{
				usedFingers.Clear();
			}
		}

		// The screen rect of r after the scroll views' offsets, clipped to them; false when nothing of it shows.
		static bool place(Rect r, out Rect screen)
		{
			float x0 = Mathf.Max(r.x + offset.x, clip.x), y0 = Mathf.Max(r.y + offset.y, clip.y);
			float x1 = Mathf.Min(r.x + offset.x + r.width, clip.x + clip.width), y1 = Mathf.Min(r.y + offset.y + r.height, clip.y + clip.height);
			screen = new Rect(x0, y0, x1 - x0, y1 - y0);
			return x1 > x0 && y1 > y0;
		}

		static Engine.GuiItem record(string kind, Rect screen, string text)
		{
			var item = new Engine.GuiItem { kind = kind, rect = screen, text = text };
			Engine.gui.Add(item);
			return item;
		}

		// A touch ending this frame whose start and end lie in the rect; the first control to take it keeps it.
		static bool clicked(Rect screen)
		{
			foreach (Touch t in Input.current)
			{
				Vector2 began;
				if (t.phase == TouchPhase.Ended && !usedFingers.Contains(t.fingerId) && Engine.touchStarts.TryGetValue(t.fingerId, out began)
					&& screen.Contains(began) && screen.Contains(new Vector2(t.position.x, Screen.height - t.position.y)))
				{
					usedFingers.Add(t.fingerId);
					return true;
				}
			}
			return false;
		}

		public static void Label(Rect position, string text)
		{
			Label(position, text, null);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Rect screen;
			if (place(position, out screen))
			{
				record("label", screen, text);
			}
		}

		public static void Box(Rect position, string text)
		{
			Rect screen;
			if (place(position, out screen))
			{
				record("box", screen, text);
			}
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Rect screen;
			if (image != null && place(position, out screen))
			{
				record("texture", screen, image.name);
			}
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, null);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Rect screen;
			if (!place(position, out screen))
			{
				return false;
			}
			record("button", screen, text);
			return clicked(screen);
		}

		// Cells are laid out xCount to a row, filling the rect; returns the index of the cell clicked, else selected.
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
		{
			int cols = Mathf.Max(1, xCount), rows = Mathf.Max(1, (texts.Length + cols - 1) / cols);
			float w = position.width / cols, h = position.height / rows;
			var cells = new List<Rect>();
			for (int i = 0; i < texts.Length; i++)
			{
				Rect cell;
				place(new Rect(position.x + i % cols * w, position.y + i / cols * h, w, h), out cell);
				cells.Add(cell);
				if (cell.width > 0 && cell.height > 0 && clicked(cell))
				{
					selected = i;
				}
			}
			Rect screen;
			place(position, out screen);
			Engine.GuiItem item = record("grid", screen, null);
			item.cells = (string[])texts.Clone();
			item.cellRects = cells.ToArray();
			item.selected = selected;
			return selected;
		}

		// Positions inside are offset by position - scroll and clipped to position; the scroll is kept within the view.
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
			scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
			Rect screen;
			place(position, out screen);
			clips.Push(clip);
			offsets.Push(offset);
			clip = screen;
			offset = new Vector2(offset.x + position.x - scrollPosition.x, offset.y + position.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			if (clips.Count > 0)
			{
				clip = clips.Pop();
				offset = offsets.Pop();
			}
		}
	}

	// Gizmos are drawn in the editor only: nothing here.
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
