using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes {
	// The older IMGUI main menu (ARMS/MainMenu): one object with the menu's music, its skins, textures and title.
	public static global::MainMenu OldMainMenu() {
		GameObject go = Node("OldMainMenu");
		var menu = go.AddComponent<global::MainMenu>();
		menu.LoopMusic = go.AddComponent<AudioSource>();
		menu.LoopMusic.clip = new AudioClip { name = "MenuMusic" };
		Fill(menu, new Dictionary<string, int> { { "ColorName", 7 } });
		menu.title.AddComponent<Renderer>().enabled = false;
		for (int i = 0; i < menu.ColorName.Length; i++) menu.ColorName[i] = "Colour " + (i + 1);
		return menu;
	}

	// Shell, the talking character of the dialogue scenes: its animation (turning round, then talking) and script.
	public static Animation Shell(Vector3 position) {
		GameObject shell = Node("Shell", null, position);
		var anim = shell.AddComponent<Animation>();
		anim.GetClip("NewTurnAround").length = 2f;
		anim.GetClip("NewTalking").length = 4f;
		shell.AddComponent<global::Shell>();
		return anim;
	}
}
