using System.Collections.Generic;
using UnityEngine;

// The engine's part of a game's run: frames with the player's input, and the scene that a level load asks for.
public static class Play {
	public const float FrameTime = 0.05f;
	public static string Scene { get; private set; }

	public static void Load(string level) {
		// As Unity does for a scene that is not in the build: an error is logged and the scene stays.
		if (level != "Main Menu" && !Scenes.levels.ContainsKey(level)) {
			Debug.Log("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
			return;
		}
		Engine.Clear();
		Scene = level;
		if (level == "Main Menu") Scenes.MainMenu();
		else Scenes.Level(level);
	}

	// Runs one frame with these keys held; a level asked for in it is then built.
	public static void Frame(IEnumerable<KeyCode> keys = null, Dictionary<string, float> axes = null) {
		Input.Set(keys ?? new KeyCode[0], axes);
		Engine.Frame(FrameTime);
		string level = Application.levelRequested;
		Application.levelRequested = null;
		if (level != null) Load(level);
	}

	public static void Frames(int count, params KeyCode[] keys) {
		for (int i = 0; i < count; i++) Frame(keys);
	}
}
