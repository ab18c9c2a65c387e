// Stand-in for the engine: Application, RuntimePlatform, Screen, Time, Debug, PlayerPrefs, Resources, Handheld,
// iPhoneKeyboard and iPhoneKeyboardType, as on an Android phone with a 480 x 320 screen.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		Android = 11
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		// The scene is replaced at the end of the frame.
		public static void LoadLevel(int index)
		{
			Engine.requestLoad(index);
		}

		public static void LoadLevel(string name)
		{
			Engine.requestLoad(Engine.levelIndex(name));
		}

		public static void Quit()
		{
			Engine.quit();
		}

		public static void OpenURL(string url)
		{
			Engine.report("url " + url);
		}
	}

	public static class Screen
	{
		public static int width { get { return 480; } }
		public static int height { get { return 320; } }
	}

	public static class Time
	{
		static float scale = 1;

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = Mathf.Max(0, value); }
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.report("log " + message);
		}
	}

	public static class Resources
	{
		// The asset the host registered under this name with Engine.addResource, or null.
		public static Object Load(string path)
		{
			return Engine.resource(path);
		}
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Engine.report("vibrate");
		}
	}

	// Kept in memory; read from the file Engine.start names and written back by Save and when the application quits.
	// One key a line: type (i, f, s), key and value separated by tabs, with \ \t \n \r escaped.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string file;

		public static bool HasKey(string key)
		{
			return prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			prefs.Remove(key);
		}

		static T get<T>(string key, T defaultValue)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key)
		{
			return get(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return get(key, defaultValue);
		}

		public static float GetFloat(string key)
		{
			return get(key, 0f);
		}

		public static string GetString(string key)
		{
			return get(key, "");
		}

		public static void SetInt(string key, int value)
		{
			prefs[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			prefs[key] = value;
		}

		public static void SetString(string key, string value)
		{
			prefs[key] = value ?? "";
		}

		public static void Save()
		{
			if (file == null)
			{
				return;
			}
			var text = new StringBuilder();
			foreach (var p in prefs)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string value = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				text.Append(type).Append('\t').Append(escape(p.Key)).Append('\t').Append(escape(value)).Append('\n');
			}
			System.IO.File.WriteAllText(file, text.ToString());
		}

		internal static void clear()
		{
			prefs.Clear();
			file = null;
		}

		internal static void load(string path)
		{
			prefs.Clear();
			file = path;
			if (path == null || !System.IO.File.Exists(path))
			{
				return;
			}
			foreach (string line in System.IO.File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = unescape(parts[1]), value = unescape(parts[2]);
				if (parts[0] == "i")
				{
					prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
				}
				else if (parts[0] == "f")
				{
					prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
				}
				else
				{
					prefs[key] = value;
				}
			}
		}

		static string escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string unescape(string s)
		{
			var text = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				text.Append(c);
			}
			return text.ToString();
		}
	}

	public enum iPhoneKeyboardType
	{
		Default
	}

	// The on-screen keyboard: Open shows it; the host types its text through Engine.typeText, which sets done.
	public class iPhoneKeyboard
	{
		// The keyboard open now, or null (our own member, for the host).
		public static iPhoneKeyboard current { get; internal set; }

		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
		public static bool visible { get; internal set; }

		public string text { get; set; }
		public bool done { get; internal set; }
		public bool active { get; set; }

		public static iPhoneKeyboard Open(string text, iPhoneKeyboardType keyboardType)
		{
			current = new iPhoneKeyboard { text = text ?? "", active = true };
			visible = true;
			Engine.report("keyboard " + text);
			return current;
		}

		internal static void reset()
		{
			current = null;
			visible = autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = false;
		}
	}
}
