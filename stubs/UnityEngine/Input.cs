// Plain stand-in for Unity's input, IMGUI, screen, application, PlayerPrefs, time and log (UnityEngine):
// input and clicks are what the host set for this frame; what IMGUI draws is recorded for the host to read.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public enum KeyCode {
		Tab = 9, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, Q = 113, R, S, T, U, W = 119, Y = 121,
		LeftShift = 304, LeftControl = 306,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		// The host sets the keys held and the axes for the next frame.
		internal static void Set(IEnumerable<KeyCode> keys, Dictionary<string, float> axisValues) {
			held = new HashSet<KeyCode>(keys);
			axes = axisValues ?? new Dictionary<string, float>();
			KeyCode down = held.Except(before).FirstOrDefault();
			Event.current = !held.Except(before).Any() ? new Event()
				: down >= KeyCode.Mouse0 ? new Event { isMouse = true, button = down - KeyCode.Mouse0 } : new Event { isKey = true, keyCode = down };
		}
		internal static void EndFrame() { before = held; held = new HashSet<KeyCode>(); axes = new Dictionary<string, float>(); Event.current = new Event(); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !held.Contains(key) && before.Contains(key); }
		public static bool anyKeyDown { get { return held.Except(before).Any(); } }
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
	}

	public class Event {
		public static Event current { get; internal set; } = new Event();
		public bool isKey { get; internal set; }
		public bool isMouse { get; internal set; }
		public KeyCode keyCode { get; internal set; }
		public int button { get; internal set; }
	}

	public enum ScaleMode { StretchToFill, ScaleToFit }

	public class GUIStyle {
		public int fontSize { get; set; }
	}

	public class GUISkin : Object {
		public GUIStyle button { get; private set; } = new GUIStyle();
		public GUIStyle label { get; private set; } = new GUIStyle();
	}

	public static class GUI {
		internal static readonly List<string> drawn = new List<string>();
		internal static string click;
		// The slider (1 for the first one drawn in the frame) that the host moves to sliderValue; 0 for none.
		internal static int slider;
		internal static float sliderValue;
		static int sliders;
		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; } = new GUISkin();

		internal static void Begin() { drawn.Clear(); sliders = 0; }
		internal static void End() { click = null; slider = 0; }
		public static void Label(Rect position, string text) { drawn.Add(text); }
		public static void Box(Rect position, string text) { drawn.Add(text); }
		/// <summary>
		/// True only when the host named this exact text as the frame's click, so two buttons with
		/// the same text both fire; Unity's buttons answer to the mouse.
		/// </summary>
		public static bool Button(Rect position, string text) { drawn.Add("[" + text + "]"); return text == click; }
		public static void DrawTexture(Rect position, Texture image) { if (image != null) drawn.Add("<" + image.name + ">"); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
		/// <summary>
		/// The range goes unused. The chosen slider returns sliderValue as set, unclamped, and
		/// every other slider returns value, while Unity keeps a slider's result between leftValue
		/// and rightValue.
		/// </summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return ++sliders == slider ? sliderValue : value; }
	}

	public static class Screen {
		/// <summary>
		/// Always 1280 by 720, whatever the window; Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static bool lockCursor { get; set; }
	}

	public static class Application {
		internal static string levelRequested;
		internal static bool quit;
		/// <summary>
		/// Only records the name for the host; Unity goes on to load that level.
		/// </summary>
		public static void LoadLevel(string name) { levelRequested = name; }
		public static void Quit() { quit = true; }
	}

	public static class PlayerPrefs {
		internal static string file = "PlayerPrefs.txt";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (file != null && File.Exists(file))
					foreach (string line in File.ReadAllLines(file)) {
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						string v = string.Join("\t", p.Skip(2));
						values[p[1]] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return values;
			}
		}
		// Forgets what was read, so that the file is read again (or, with no file, nothing is kept).
		internal static void Reload() { values = null; }

		static T Get<T>(string key, T fallback) { return Values.TryGetValue(key, out object v) && v is T ? (T)v : fallback; }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void Save() {
			if (file == null) return;
			File.WriteAllLines(file, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t"
				+ (p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(p.Value, CultureInfo.InvariantCulture).Replace("\n", " "))));
		}
	}

	public static class Time {
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale { get; set; } = 1f;
		internal static void Reset() { time = realtimeSinceStartup = 0; timeScale = 1f; }
		internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; realtimeSinceStartup += dt; }
	}

	public static class Debug {
		public static void Log(object message) { System.Console.WriteLine(message); }
	}
}
