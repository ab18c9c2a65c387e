// The start: registers the scenes and prefabs, starts the engine stand-in and plays typed commands as
// a person's touches, tilt and keys. Typed coordinates are screen pixels from the top-left corner.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Turns typed lines into engine input and collects what the engine reports as text. The
/// constructor resets the engine, builds the prefabs, registers three scenes and starts it. After
/// that, each run parses one command, feeds touches, tilt, keys or text through Engine, and
/// advances a fixed number of frames so the game reacts. It then returns everything printed since
/// the last call. The screen command lists GUI elements, IMGUI items and visible 3D objects, and
/// find turns a caption into the touch point that tap and hold use when given text.
/// </summary>
public class Shell
{
	/// <summary>
	/// settle is the number of frames run after each input so its effects play out; steps is the
	/// number of Moved updates in a drag or pinch.
	/// </summary>
	const int settle = 4, steps = 5;

	public const string usage = "commands: screen | tap X Y | tap TEXT | hold X Y FRAMES | hold TEXT FRAMES [DX DY] | drag X1 Y1 X2 Y2"
		+ " | pinch X Y D1 D2 | tilt X Y Z | key escape | type TEXT | wait FRAMES | load SCENE | quit";

	StringBuilder output = new StringBuilder();
	bool closed;

	public bool finished
	{
		get { return closed || Engine.quitting; }
	}

	public Shell(string prefsPath, int seed)
	{
		// Invariant culture for both new threads and this one, so numbers print and parse with a
		// dot whatever the machine's settings.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.reset();
		Engine.onEvent += print;
		// Prefabs are built before scene registration and start, since the scene builders read
		// their fields; two frames then run before the first output is taken.
		Prefabs.build();
		Engine.addScene("MainMenu", MenuScene.build);
		Engine.addScene("Sea", SeaScene.build);
		Engine.addScene("FishTest", FishTestScene.build);
		Engine.start(prefsPath, seed);
		frames(2);
	}

	// what was printed since the last call
	public string take()
	{
		string text = output.ToString();
		output.Length = 0;
		return text;
	}

	public string run(string command)
	{
		string[] words = command.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (finished)
		{
			print("the application is closed");
		}
		else if (words.Length > 0)
		{
			try
			{
				execute(words);
			}
			catch (Exception e)
			{
				// Errors thrown here are plain Exception and print only their message, such as the
				// usage text; any other exception prints in full with its stack.
				print("error: " + (e.GetType() == typeof(Exception) ? e.Message : e.ToString()));
			}
		}
		return take();
	}

	void print(string line)
	{
		output.Append(line).Append('\n');
	}

	void execute(string[] w)
	{
		string rest = string.Join(" ", w, 1, w.Length - 1);
		int numbers = 0;
		// Counts trailing numeric words, never the command word: "hold Fire 20 5 10" gives 3.
		while (numbers < w.Length - 1 && isNumber(w[w.Length - 1 - numbers]))
		{
			numbers++;
		}
		switch (w[0].ToLowerInvariant())
		{
			case "screen":
				screen();
				break;
			case "tap":
				// Exactly two numbers mean coordinates; anything else is a caption, so "tap 12"
				// looks for a level button captioned 12.
				if (w.Length == 3 && numbers == 2)
				{
					tap(point(w[1], w[2]));
				}
				else if (w.Length > 1)
				{
					tap(find(rest));
				}
				break;
			case "hold":
				if (w.Length == 4 && numbers == 3)
				{
					hold(point(w[1], w[2]), number(w[3]));
				}
				else if (numbers >= 3 && w.Length > 4)
				{
					// TEXT FRAMES DX DY: for "hold Fire 20 5 10" the point is Fire's centre moved
					// 5 right and 10 down, held for 20 frames; DY is negated because touch y grows
					// upward.
					Vector2 p = find(string.Join(" ", w, 1, w.Length - 4));
					hold(p + new Vector2(number(w[w.Length - 2]), -number(w[w.Length - 1])), number(w[w.Length - 3]));
				}
				else if (numbers >= 1 && w.Length > 2)
				{
					hold(find(string.Join(" ", w, 1, w.Length - 2)), number(w[w.Length - 1]));
				}
				else
				{
					print(usage);
				}
				break;
			case "drag":
				need(w, 5);
				move(new Vector2[] { point(w[1], w[2]) }, new Vector2[] { point(w[3], w[4]) });
				break;
			case "pinch":
				need(w, 5);
				Vector2 c = point(w[1], w[2]);
				// Two fingers on a horizontal line through the centre, D1 apart at the start and
				// D2 at the end: pinch 240 160 100 200 moves them from x 190 and 290 to 140 and
				// 340.
				Vector2 a = new Vector2(number(w[3]) / 2, 0), b = new Vector2(number(w[4]) / 2, 0);
				move(new Vector2[] { c - a, c + a }, new Vector2[] { c - b, c + b });
				break;
			case "tilt":
				need(w, 4);
				Engine.acceleration = new Vector3(number(w[1]), number(w[2]), number(w[3]));
				frames(settle);
				break;
			case "key":
				if (rest.ToLowerInvariant() != "escape" && rest.ToLowerInvariant() != "back")
				{
					throw new Exception("only the escape (back) key is on the phone");
				}
				Engine.pressKey(KeyCode.Escape);
				frames(settle);
				break;
			case "type":
				type(rest);
				break;
			case "wait":
				need(w, 2);
				// The frame count is truncated, so wait 2.7 runs 2 frames.
				frames((int)number(w[1]));
				break;
			case "load":
				int index;
				if (int.TryParse(rest, out index))
				{
					Application.LoadLevel(index);
				}
				else
				{
					Application.LoadLevel(rest);
				}
				frames(settle);
				break;
			case "quit":
				Application.Quit();
				closed = true;
				break;
			default:
				print(usage);
				break;
		}
	}

	void frames(int count)
	{
		// Stops early once the engine is quitting, so no frames run after a quit.
		for (int i = 0; i < count && !Engine.quitting; i++)
		{
			Engine.frame();
		}
	}

	// input

	void tap(Vector2 p)
	{
		Engine.touch(0, TouchPhase.Began, p);
		frames(1);
		Engine.touch(0, TouchPhase.Ended, p);
		// A tap is Began, one frame, Ended, then 1 + settle frames: 6 frames in all.
		frames(1 + settle);
	}

	void hold(Vector2 p, float count)
	{
		Engine.touch(0, TouchPhase.Began, p);
		frames(1);
		// count is a float, so a hold of 2.5 sends 3 Stationary frames.
		for (int i = 0; i < count; i++)
		{
			Engine.touch(0, TouchPhase.Stationary, p);
			frames(1);
		}
		Engine.touch(0, TouchPhase.Ended, p);
		frames(1 + settle);
	}

	// fingers from their start to their end points: Began, several Moved steps, Ended
	void move(Vector2[] from, Vector2[] to)
	{
		for (int f = 0; f < from.Length; f++)
		{
			Engine.touch(f, TouchPhase.Began, from[f]);
		}
		frames(1);
		for (int s = 1; s <= steps; s++)
		{
			for (int f = 0; f < from.Length; f++)
			{
				// Step s puts each finger s/5 of the way along, so the last Moved lands on the end
				// point before Ended.
				Engine.touch(f, TouchPhase.Moved, from[f] + (to[f] - from[f]) * ((float)s / steps));
			}
			frames(1);
		}
		for (int f = 0; f < from.Length; f++)
		{
			Engine.touch(f, TouchPhase.Ended, to[f]);
		}
		frames(1 + settle);
	}

	void type(string text)
	{
		if (!Engine.typeText(text))
		{
			throw new Exception("no keyboard is open");
		}
		frames(settle);
	}

	// what a person sees

	void screen()
	{
		foreach (GameObject go in Engine.sceneObjects)
		{
			GUITexture t = go.GetComponent(typeof(GUITexture)) as GUITexture;
			GUIText g = go.GetComponent(typeof(GUIText)) as GUIText;
			// Listed only when active, enabled and not fully transparent; rects are shown top-left
			// based.
			if (go.active && t != null && t.enabled && t.color.a > 0)
			{
				print("texture " + go.name + " " + (t.texture != null ? t.texture.name : "-") + " " + show(top(screenRect(t))));
			}
			if (go.active && g != null && g.enabled && !string.IsNullOrEmpty(g.text))
			{
				Color c = g.material.color;
				print("text " + go.name + " \"" + flat(g.text) + "\"" + (c != Color.white ? " " + c : ""));
			}
		}
		foreach (Engine.GuiItem item in Engine.gui)
		{
			if (item.kind == "grid")
			{
				string[] cells = (string[])item.cells.Clone();
				if (item.selected >= 0 && item.selected < cells.Length)
				{
					// The selected grid cell is shown in brackets, provided its index is in range.
					cells[item.selected] = "[" + cells[item.selected] + "]";
				}
				print("grid " + show(item.rect) + " " + string.Join(" | ", cells));
			}
			else if (item.kind == "texture")
			{
				print("image " + show(item.rect) + " " + item.text);
			}
			else if (item.kind == "button" || !string.IsNullOrEmpty(item.text))
			{
				print(item.kind + " " + show(item.rect) + " \"" + flat(item.text) + "\"");
			}
		}
		if (Engine.adVisible)
		{
			print("ad banner");
		}
		if (iPhoneKeyboard.current != null)
		{
			print("keyboard \"" + iPhoneKeyboard.current.text + "\"");
		}
		Camera camera = Camera.main;
		if (camera == null)
		{
			return;
		}
		foreach (GameObject go in Engine.sceneObjects)
		{
			Fish fish = go.GetComponent(typeof(Fish)) as Fish;
			if (fish != null && visible(go, typeof(SkinnedMeshRenderer)))
			{
				print("fish " + fish.type + (fish is Predator ? " (predator)" : " (prey)") + where(camera, go));
			}
			// Med kits are checked first so they are not also listed as scenery through their
			// MeshRenderer.
			if (go.GetComponent(typeof(MedKit)) != null && visible(go, typeof(Renderer)))
			{
				print("medkit" + where(camera, go));
			}
			else if (go.GetComponent(typeof(MeshRenderer)) != null && visible(go, typeof(MeshRenderer)))
			{
				print("scenery " + go.name);
			}
			if (go.GetComponent(typeof(FishTest)) != null && visible(go, typeof(SkinnedMeshRenderer)))
			{
				print("fish FishTest (test)" + where(camera, go));
			}
		}
	}

	static bool visible(GameObject go, Type type)
	{
		if (!go.active)
		{
			return false;
		}
		// Looks at the object and its children; one visible renderer of the given type is enough.
		foreach (Renderer r in go.GetComponentsInChildren(type))
		{
			if (r.isVisible)
			{
				return true;
			}
		}
		return false;
	}

	static string where(Camera camera, GameObject go)
	{
		Vector3 p = camera.WorldToScreenPoint(go.transform.position);
		float distance = Vector3.Distance(camera.transform.position, go.transform.position);
		// Screen y is flipped to the top-left system the commands use; distance is given to one
		// decimal.
		return " at " + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(Screen.height - p.y) + " distance " + distance.ToString("0.0");
	}

	// the tap point (bottom-left based, as the engine's touches) of a caption or object name on screen:
	// IMGUI buttons and grid cells first (the last drawn is on top), then GUITextures by name and
	// GUITexts by text or name (the nearest, then the latest), then IMGUI labels, boxes and images
	Vector2 find(string text)
	{
		List<Engine.GuiItem> gui = Engine.gui;
		for (int i = gui.Count - 1; i >= 0; i--)
		{
			Engine.GuiItem item = gui[i];
			if (item.kind == "button" && same(item.text, text))
			{
				return centre(item.rect);
			}
			if (item.kind == "grid")
			{
				for (int j = 0; j < item.cells.Length; j++)
				{
					if (same(item.cells[j], text))
					{
						// Grid cells match by their own rects, so the tap lands on that cell, not
						// on the grid's centre.
						return centre(item.cellRects[j]);
					}
				}
			}
		}
		bool found = false;
		float z = float.NegativeInfinity;
		Vector2 best = Vector2.zero;
		foreach (GameObject go in Engine.sceneObjects)
		{
			// Objects with a smaller z than the current match are skipped; an equal z still
			// replaces it, which is how the latest wins a tie.
			if (!go.active || go.transform.position.z < z)
			{
				continue;
			}
			GUITexture t = go.GetComponent(typeof(GUITexture)) as GUITexture;
			GUIText g = go.GetComponent(typeof(GUIText)) as GUIText;
			bool shown = t != null && t.enabled && t.color.a > 0;
			// A name counts only for an object shown as a texture or having an enabled GUIText;
			// matching by text needs an enabled GUIText.
			bool named = same(go.name, text) && (shown || (g != null && g.enabled));
			if (named || (g != null && g.enabled && same(g.text, text)))
			{
				Vector3 p = go.transform.position;
				// Text objects have no rect, so their point is the anchor in pixels moved 2 right
				// and 8 down.
				best = shown ? screenRect(t).center : new Vector2(p.x * Screen.width + 2, p.y * Screen.height - 8);
				z = p.z;
				found = true;
			}
		}
		if (found)
		{
			return best;
		}
		for (int i = gui.Count - 1; i >= 0; i--)
		{
			if (same(gui[i].text, text))
			{
				return centre(gui[i].rect);
			}
		}
		throw new Exception("nothing called \"" + text + "\" on screen");
	}

	static bool same(string a, string b)
	{
		// Only a is trimmed, since b comes from words already split on blanks; a null a never
		// matches.
		return a != null && string.Equals(a.Trim(), b, StringComparison.OrdinalIgnoreCase);
	}

	// a GUITexture's screen rect, bottom-left based
	static Rect screenRect(GUITexture t)
	{
		Vector3 p = t.transform.position;
		Rect r = t.pixelInset;
		// pixelInset is offset by the object's viewport position in pixels, so an object at the
		// origin keeps its inset unchanged.
		return new Rect(r.x + p.x * Screen.width, r.y + p.y * Screen.height, r.width, r.height);
	}

	// flips a rect between bottom-left and top-left based
	static Rect top(Rect r)
	{
		return new Rect(r.x, Screen.height - r.y - r.height, r.width, r.height);
	}

	// the centre of a top-left based rect, as a bottom-left based point
	static Vector2 centre(Rect r)
	{
		return new Vector2(r.x + r.width / 2, Screen.height - r.y - r.height / 2);
	}

	static string show(Rect r)
	{
		return Mathf.RoundToInt(r.x) + "," + Mathf.RoundToInt(r.y) + " " + Mathf.RoundToInt(r.width) + "x" + Mathf.RoundToInt(r.height);
	}

	static string flat(string text)
	{
		return string.Join(" / ", (text ?? "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));
	}

	static bool isNumber(string s)
	{
		float f;
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	static float number(string s)
	{
		return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	static Vector2 point(string x, string y)
	{
		return new Vector2(number(x), Screen.height - number(y));
	}

	static void need(string[] w, int count)
	{
		for (int i = 1; i < count; i++)
		{
			// Both the exact word count and a numeric value for every argument are required; any
			// miss throws the usage text.
			if (w.Length != count || !isNumber(w[i]))
			{
				throw new Exception(usage);
			}
		}
	}
}
