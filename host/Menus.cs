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

	// The end cutscene: two guards' barrels aimed down at the floor, their shot and death sounds, the shot's
	// line, ring and sparks, and the cutscene's own animation, which plays as the scene starts and calls
	// the guards' shots and deaths, then FinishScene, by its events.
	public static EndScene EndCutscene(Vector3 position) {
		GameObject root = Node("EndScene", null, position);
		var scene = root.AddComponent<EndScene>();
		scene.Places = new Transform[2];
		for (int i = 0; i < 2; i++) {
			scene.Places[i] = Node("GuardBarrel" + (i + 1), root.transform, new Vector3(0, 0, 2 * i)).transform;
			scene.Places[i].localRotation = Quaternion.Euler(30, 90, 0);
		}
		scene.Sounds = new[] { new AudioClip { name = "GuardFire" }, new AudioClip { name = "GuardDeath" } };
		scene.MostThingsMask = ~(1 << PlayerLayer);
		scene.EnemyLine = Prefab("EnemyLine", typeof(LineRenderer), typeof(Destroy));
		scene.HitRing = Prefab("HitRing", typeof(Destroy));
		scene.HitEffect = Prefab("HitEffect", typeof(Destroy));
		var anim = root.AddComponent<Animation>();
		anim.clip = anim.GetClip("EndScene");
		anim.clip.length = 5f;
		foreach (var e in new[] { ("GuardFire1", 1f), ("GuardDeathSound2", 1.3f), ("GuardFire2", 2f), ("GuardDeathSound1", 2.3f), ("FinishScene", 4.5f) })
			anim.clip.AddEvent(new AnimationEvent { functionName = e.Item1, time = e.Item2 });
		anim.Play("EndScene");
		return scene;
	}

	// The free camera prefab (PC1.FreeCam): a root that turns (Look on X) and moves (FreeCam), and a child
	// "FreeCam" that pitches (Look on Y) and holds the camera.
	public static GameObject FreeCamRig() {
		GameObject root = Node("FreeCam");
		root.AddComponent<Look>().RotXY = Look.RotationAxis.MouseX;
		GameObject head = Node("FreeCam", root.transform);
		head.AddComponent<Look>().RotXY = Look.RotationAxis.MouseY;
		head.AddComponent<Camera>();
		root.AddComponent<FreeCam>().Cam = head.transform;
		Engine.ToAsset(root);
		return root;
	}
}
