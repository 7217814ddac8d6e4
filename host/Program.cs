using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The start: builds the Main Menu scene, then runs a frame for each line of input and prints what changed.
// A line holds the keys held in that frame (KeyCode names, and axes as Mouse_X=0.5), or one of:
//   wait N             N frames with no input (an empty line is one)
//   click Handler [arg] a uGUI button's OnClick: calls the handler by name on the scene's scripts
//   gui Label          clicks the IMGUI button with this label
//   slider N V         moves the Nth IMGUI slider drawn in the frame (from 1) to V
public static class Program {
	static readonly Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool>();
	static readonly Dictionary<Text, string> texts = new Dictionary<Text, string>();
	static string drawn = "";

	public static void Main() {
		Play.Load("Main Menu");
		Console.WriteLine("== scene Main Menu");
		Snapshot(false);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			try {
				if (words.Length == 0) Frame(() => Play.Frame());
				else if (words[0] == "wait") for (int i = int.Parse(words[1]); i > 0; i--) Frame(() => Play.Frame());
				else if (words[0] == "click") Frame(() => { Click(words[1], string.Join(" ", words.Skip(2))); Play.Frame(); });
				else if (words[0] == "gui") Frame(() => { GUI.click = string.Join(" ", words.Skip(1)); Play.Frame(); });
				else if (words[0] == "slider") Frame(() => { GUI.slider = int.Parse(words[1]); GUI.sliderValue = float.Parse(words[2], CultureInfo.InvariantCulture); Play.Frame(); });
				else { var keys = Keys(words); var axes = Axes(words); Frame(() => Play.Frame(keys, axes)); }
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is MissingMethodException) {
				Console.WriteLine("? " + line + ": " + e.Message);
			}
			if (Application.quit) { Console.WriteLine("quit"); return; }
		}
	}

	// Runs a frame, then prints what it changed, or the new scene that it loaded.
	static void Frame(Action run) {
		string scene = Play.Scene;
		run();
		if (Play.Scene != scene) { Console.WriteLine("== scene " + Play.Scene); Snapshot(false); }
		else Snapshot(true);
	}

	static IEnumerable<KeyCode> Keys(string[] words) {
		return words.Where(w => !w.Contains("=")).Select(w => (KeyCode)Enum.Parse(typeof(KeyCode), w)).ToArray();
	}

	static Dictionary<string, float> Axes(string[] words) {
		return words.Where(w => w.Contains("=")).ToDictionary(w => w.Split('=')[0].Replace('_', ' '), w => float.Parse(w.Split('=')[1], CultureInfo.InvariantCulture));
	}

	// A uGUI button calls its handler on the script it names, with the argument it was given.
	static void Click(string handler, string arg) {
		foreach (MonoBehaviour script in Engine.Scripts()) {
			MethodInfo m = script.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.Public);
			if (m == null || m.GetParameters().Length > 1) continue;
			ParameterInfo[] p = m.GetParameters();
			m.Invoke(script, p.Length == 0 ? null : new[] { Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) });
			return;
		}
		throw new MissingMethodException("no script in the scene has " + handler);
	}

	// Prints the panels and objects shown and hidden (not widgets or clones), the texts that changed and what IMGUI drew.
	static void Snapshot(bool print) {
		foreach (GameObject o in Engine.objects.ToArray()) {
			bool now = o.activeInHierarchy;
			bool panel = !o.name.EndsWith("(Clone)") && o.GetComponent<Graphic>() == null && o.GetComponent<Slider>() == null && o.GetComponent<Toggle>() == null;
			if (print && panel && (!shown.TryGetValue(o, out bool was) || was != now) && (o.transform.parent == null || o.transform.parent.gameObject.activeInHierarchy))
				Console.WriteLine((now ? "+ " : "- ") + o.name);
			shown[o] = now;
		}
		foreach (Text t in Engine.Components<Text>()) {
			if (print && (!texts.TryGetValue(t, out string was) || was != t.text) && t.text != "") Console.WriteLine(t.gameObject.name + ": " + t.text);
			texts[t] = t.text;
		}
		string gui = string.Join(" | ", GUI.drawn);
		if (print && gui != drawn && gui != "") Console.WriteLine("gui: " + gui);
		drawn = gui;
		foreach (GameObject o in shown.Keys.Where(o => o.destroyed).ToArray()) shown.Remove(o);
		foreach (Text t in texts.Keys.Where(t => t.destroyed).ToArray()) texts.Remove(t);
	}
}
