/*
 * Builds level scenes in code. Level lays down a floor and level geometry, looks up the scene's
 * level number, then asks Player for the whole Player hierarchy and adjusts it for that level.
 * Player creates the PC1 object, its camera and lean rig, animated limbs, HUD and menu holders,
 * sounds and prefabs. It then fills PC1's array fields, wires the limbs and hides the overlays and
 * menu panels. Level runs its adjustments after Player returns, so it can switch back on what
 * Player hid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	// Layers as the level scenes use them.
	public const int PlayerLayer = 8, HitBoxLayer = 10, WallLayer = 11, ControllerLayer = 12, PickupLayer = 17;

	// The level number that each level scene's Player holds.
	internal static readonly Dictionary<string, int> levels = new Dictionary<string, int> {
		{ "Movement", -1 }, { "Simple Sneak", -2 }, { "Harder Sneak", -3 }, { "Knockout", -4 }, { "Shooting", -5 },
		{ "Bathroom", -6 }, { "PreLevel1", 0 }, { "Level_1", 0 }, { "Level_2", 1 }, { "Level_3", 2 }, { "Level_4", 3 },
		{ "Level_5", 4 }, { "Level_6", 5 }, { "Level_7", 6 }, { "Level_7Point1", 6 }, { "Level_8", 7 }, { "Level_8Point1", 7 },
		{ "Level_8Point2", 7 }, { "Level_9", 8 }, { "PreBoss", 9 }, { "Boss", 9 }, { "Epilogue", -20 },
	};

	/// <summary>
	/// Array counts for PC1's fields, keyed by field name and handed to Fill. The KeyText and shell
	/// loops and Limbs read arrays sized here; for example, shell gets four Rigidbody prefabs.
	/// </summary>
	static readonly Dictionary<string, int> playerLengths = new Dictionary<string, int> {
		{ "sounds", 37 }, { "Music", 8 }, { "fools", 14 }, { "KeyText", 25 }, { "HUD", 3 }, { "charSprites", 3 },
		{ "muzzle", 4 }, { "EjectNode", 4 }, { "shell", 4 }, { "weaponMesh", 4 }, { "words", 1 }, { "eof", 1 },
	};

	// A level: a floor, its geometry and the Player.
	public static PC1 Level(string name) {
		GameObject floor = Node("Floor", null, new Vector3(0, -0.5f, 0));
		Box(floor, new Vector3(400, 1, 400));
		floor.AddComponent<Renderer>().material = new Material { name = "Floor" };
		GameObject geo = Node("LevelGeo");
		geo.AddComponent<Renderer>().material = new Material { name = "LevelGeo" };
		// The dictionary indexer throws KeyNotFoundException for a scene name missing from levels.
		// Play.Load checks the name before it gets here.
		int level = levels[name];
		// PreLevel1 and Level_1 both map to 0, so both get the beginning door.
		if (level == 0) Door(Node("BeginningDoor", null, new Vector3(-100, 0, 10)));
		PC1 pc = Player(new Vector3(0, 1.3f, 0), level);
		pc.LevelGeo = geo.renderer;
		// Only levels 7 and up get slots 7 to 9 of the ten-slot LevelGeometry array; these are
		// Level_8 and its variants (7), Level_9 (8), and PreBoss and Boss (9). For Level_7 (6) the
		// condition fails at once and the body never runs.
		for (int i = 7; i < 10 && level >= 7; i++) {
			pc.LevelGeometry[i] = Node("LevelGeometry" + i);
			pc.LevelGeometry[i].AddComponent<Renderer>().material = new Material { name = "LevelGeometry" + i };
		}
		pc.talkAtStart = name == "PreLevel1";
		if (level == 0) pc.ElevatorAnim = null; // level 0 begins at its door, not in an elevator
		// Player hides OpeningPlane along with the other overlays before it returns, so this must
		// come after the call to Player.
		if (pc.talkAtStart) pc.OpeningPlane.gameObject.SetActive(true); // the opening's fade plane
		return pc;
	}

	static Animation Animated(string name, Transform parent) {
		return Node(name, parent).AddComponent<Animation>();
	}

	static GameObject Sound(string name) {
		GameObject sound = Prefab(name, typeof(AudioSource), typeof(Destroy));
		sound.GetComponent<Destroy>().timer = 2;
		return sound;
	}

	// The Player as the level scenes hold it: PC1 and its controller, the camera rig, the animated arms and legs,
	// the HUD, the sounds and prefabs it uses, and ConfigMaster with the in-level menus (GUIControl).
	public static PC1 Player(Vector3 position, int level) {
		GameObject player = Node("Player", null, position);
		player.tag = "Player";
		player.layer = PlayerLayer;
		var pc = player.AddComponent<PC1>();
		var cc = player.AddComponent<CharacterController>();
		player.AddComponent<CharacterPush>();
		cc.height = 2.6f;
		pc.CurrentLevel = level;
		pc.health = pc.maxHealth = 100;
		pc.speed = pc.speedMax = 5;
		pc.weapon = 1;
		pc.RotXY = PC1.RotationAxis.MouseX;
		pc.hasFlyCam = pc.hasShotgun = false;
		// Indexed by weapon number, like gunAnim below: slots 0 and 1 hold no rounds, slot 2 takes
		// 12 a clip with 24 spare, and slot 3 takes 6 with 12 spare.
		pc.clipSize = new[] { 0, 0, 12, 6 };
		pc.clip = new[] { 0, 0, 12, 6 };
		pc.ammo = new[] { 0, 0, 24, 12 };
		// Every layer but Player's: ~(1 << 8) clears bit 8 only.
		pc.fallMask = pc.ignorePlayerMask = pc.DoorMask = ~(1 << PlayerLayer);
		pc.GunMask = ~((1 << PlayerLayer) | (1 << ControllerLayer) | (1 << OtherEnemyLayer) | (1 << 2)); // 2: the enemies' melee triggers
		pc.controllerMask = pc.EnemyMask = Enemies;
		// Layer 0 plus WallLayer: 1 | 2048 = 2049.
		pc.wallMask = 1 | (1 << WallLayer);
		// Ten slots, so Level can index 7 to 9 directly; slots 0 to 6 stay null.
		pc.LevelGeometry = new GameObject[10];

		// The axes are split between two objects: PC1 is set to MouseX and this Look to MouseY.
		// The camera and lean rig hang under Look.
		Transform look = Node("Look", player.transform, new Vector3(0, 0.9f, 0)).transform;
		look.gameObject.AddComponent<Look>().RotXY = Look.RotationAxis.MouseY;
		pc.look = look;
		GameObject cam = Node("Camera", look);
		cam.transform.localRotation = Quaternion.Euler(0, 90, 0);
		pc.gameCam = cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		pc.camForward = cam.transform;
		pc.lookNode1 = Node("LookNode1", player.transform, new Vector3(0, 0.9f, 0)).transform;
		pc.lookNode2 = Node("LookNode2", player.transform, new Vector3(0, 0.3f, 0)).transform;
		Node("PlayerNodeLow", player.transform, new Vector3(0, -0.8f, 0));
		Transform lean = Node("LeanRig", look).transform;
		lean.localRotation = Quaternion.Euler(-90, 0, 0);
		pc.aimNode = Node("aimNode", lean).transform;
		pc.camMain = Node("camMain", lean).transform;
		pc.camL = Node("camL", lean, new Vector3(0, -0.6f, 0)).transform;
		pc.camR = Node("camR", lean, new Vector3(0, 0.6f, 0)).transform;
		pc.unCrouchCheck = Node("unCrouchCheck", player.transform, new Vector3(0, 0.5f, 0)).transform;
		pc.FootNode = Node("FootNode", player.transform, new Vector3(0, -1.3f, 0)).transform;

		pc.pcanim = Animated("Arms", cam.transform).gameObject;
		pc.pcanim.AddComponent<ArmAnimEvents>();
		Events(pc.pcanim.animation, "IntroHands", 6.5f, "FogHorn", 0.5f, "EnableBlackjack", 3f, "EnableChapterTitle", 5f, "EndOpeningSequence", 6f);
		pc.leganim = Animated("Legs", player.transform).gameObject;
		pc.CameraAnim = Animated("CameraAnim", look).gameObject;
		pc.CameraAnim.AddComponent<RollEvents>();
		// Slots 0 and 1 stay null; only slots 2 and 3 have an animated gun, and both are children
		// of the arms.
		pc.gunAnim = new[] { null, null, Animated("Pistol", pc.pcanim.transform).gameObject, Animated("Shotgun", pc.pcanim.transform).gameObject };
		pc.Codeblood = Node("Codeblood", player.transform);
		pc.Codeblood.AddComponent<Renderer>().material = new Material { name = "Codeblood" };
		pc.Codeblood.AddComponent<AlphaSwap>().tex = new[] { new Texture2D { name = "Codeblood" } };
		pc.OpeningPlane = Node("OpeningPlane", player.transform).AddComponent<FadeOutMaterial>();
		pc.OpeningPlane.gameObject.AddComponent<Renderer>().material = new Material { name = "OpeningPlane" };
		pc.OpeningPlane.partSyst = pc.OpeningPlane.renderer.material;
		pc.OpeningPlane.fadingIn = false;
		pc.OpeningPlane.fadingOut = true;
		pc.Navigators = new Navigator[8];
		// Eight markers, each with its renderer disabled so it is not drawn.
		for (int i = 0; i < 8; i++) {
			GameObject marker = Node("Navigator" + i, player.transform);
			marker.AddComponent<Renderer>().enabled = false;
			pc.Navigators[i] = marker.AddComponent<Navigator>();
		}
		foreach (string music in new[] { "LoopMusic", "PauseMusic", "AmbientMusic" }) {
			var source = Node(music, player.transform).AddComponent<AudioSource>();
			source.clip = new AudioClip { name = music };
			source.loop = true;
			// Sets the PC1 field of the same name by reflection. If one of those fields is
			// renamed, GetField returns null and this line throws NullReferenceException.
			typeof(PC1).GetField(music).SetValue(pc, source);
		}
		pc.Sound2D = Sound("Sound2D");
		pc.Sound3D = Sound("Sound3D");
		pc.Line = Prefab("Line", typeof(LineRenderer), typeof(Destroy));
		pc.HitRing = Prefab("HitRing", typeof(Destroy));
		pc.HitEffect = Prefab("HitEffect", typeof(Destroy));
		pc.MoveHolder = Prefab("MoveHolder");
		pc.navTemp = Prefab("navTemp");
		pc.FreeCam = FreeCamRig();

		pc.HUDMaster = Node("HUDMaster", player.transform);
		GameObject config = Node("ConfigMaster", player.transform);
		pc.ConfigMaster = config;
		pc.GUIscr = config.AddComponent<GUIControl>();
		Fill(pc.GUIscr);
		Swatches(pc.GUIscr.PrimSwatches, pc.GUIscr.SecSwatches, pc.GUIscr.ColorTab);
		pc.GUIscr.DialoguePopUp.transform.parent = player.transform; // shown while ConfigMaster is off
		// This must come before the KeyText and shell loops and before Limbs, since they read
		// arrays whose counts come from playerLengths.
		Fill(pc, playerLengths, "FreeCam", "ToiletNoises", "shell", "projectile", "hitEffect", "muzzleFlash", "soundPrefabs");
		foreach (Text key in pc.KeyText) key.transform.parent = pc.GUIscr.GameplayTab.transform;
		// Makes shell0 to shell3, each with a Rigidbody.
		for (int i = 0; i < pc.shell.Length; i++) pc.shell[i] = Prefab("shell" + i, typeof(Rigidbody));
		Limbs(pc);
		// Every logo, fade, overlay and menu panel in this list starts inactive. Level switches
		// OpeningPlane back on for PreLevel1 only.
		foreach (GameObject hidden in new[] { pc.DFELogo, pc.DTGLogo, pc.ROOTLogo, pc.FadeFromBlack, pc.FadeToBlack, pc.Credits,
			pc.ThanksForPlaying, pc.BossMeter, pc.tooltipWindow, pc.enemyWindow, pc.blackTheme, pc.classicTheme, pc.OpeningPlane.gameObject,
			pc.GUIscr.QuitMenu, pc.GUIscr.SettingsMenu, pc.GUIscr.PauseMenu, pc.GUIscr.GameplayTab, pc.GUIscr.AudioTab, pc.GUIscr.RenderingTab,
			pc.GUIscr.ColorTab, pc.GUIscr.BindPopUp, pc.GUIscr.SaveChangesPopUp, pc.GUIscr.SaveColorsPopUp, pc.GUIscr.TabsWindow,
			pc.GUIscr.TutorialCompleteMenu, pc.GUIscr.DialoguePopUp, pc.GUIscr.EdsDead, pc.GUIscr.Backing })
			hidden.SetActive(false);
		return pc;
	}
}
