/*
 * Scene tests for the player character PC1: movement, mouse look, weapons, melee, carrying, doors,
 * pickups, HUD, death, saved settings, pausing and level loading. Each test loads a level and
 * drives it with Frames and held KeyCodes, or with Mouse for one frame of axis input. It then
 * checks PC1 fields, UI text and the resulting scene. Many expected values follow from the walking
 * pace in the first test, 5 units in 20 frames, and from the default look rate in P2. Changing
 * either shifts later tests.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest {
	[Fact]
	public void P1_WalkingJumpingAndCrouching() {
		PC1 pc = Level();
		var cc = pc.GetComponent<CharacterController>();
		// This run pins the walking pace the other tests count frames by. The jump then peaks
		// above y 2 within 4 frames and lands back at y 1.3.
		Frames(20, KeyCode.W);
		Assert.Equal(5f, pc.transform.position.x, 0);
		Assert.Equal(0f, pc.transform.position.z, 3);
		Frames(1, KeyCode.Space);
		Frames(4);
		Assert.True(pc.jumping);
		Assert.True(pc.transform.position.y > 2f);
		Frames(10);
		Assert.False(pc.jumping);
		Assert.Equal(1.3f, pc.transform.position.y, 2);
		// Crouch toggles here: one LeftControl frame drops the controller from 2.6 to 1.9 and the
		// eyes by over 0.5, and a second press restores both. P10 checks hold mode.
		float eyes = pc.look.position.y;
		Frames(1, KeyCode.LeftControl);
		Frames(4);
		Assert.Equal(1.9f, cc.height);
		Assert.True(pc.look.position.y < eyes - 0.5f);
		Frames(1, KeyCode.LeftControl);
		Frames(4);
		Assert.Equal(2.6f, cc.height);
		Assert.Equal(eyes, pc.look.position.y, 2);
	}

	[Fact]
	public void P1_TabSneaksQLeansMouse1DodgesAndTheFifthJumpIsAJoke() {
		PC1 pc = Level();
		Frames(1, KeyCode.Tab);
		// While sneaking, 20 frames of W cover about 2 units instead of 5.
		Frames(20, KeyCode.W);
		Assert.Equal(2f, pc.transform.position.x, 0);
		Assert.False(pc.isRunning);
		Frames(1, KeyCode.Tab);
		// Q shifts aimNode 0.6 toward +Z and eases back when released. D with one frame of Mouse1
		// moves over 4 units in 7 frames, where walking would cover about 1.75.
		Frames(8, KeyCode.Q);
		Assert.Equal(0.6f, pc.aimNode.position.z - pc.transform.position.z, 2);
		Frames(8);
		Assert.Equal(0f, pc.aimNode.position.z - pc.transform.position.z, 2);
		float z = pc.transform.position.z;
		Frames(1, KeyCode.D, KeyCode.Mouse1);
		Frames(6, KeyCode.D);
		Assert.True(pc.transform.position.z < z - 4);
		for (int i = 0; i < 4; i++) {
			Frames(1, KeyCode.Space);
			Frames(20);
		}
		Frames(1, KeyCode.Space);
		// On the fifth jump, one frame after Space, Jump reads 1 less 2.2 times one frame's
		// length, and sounds[17] plays.
		Assert.Equal(1f - 2.2f * Play.FrameTime, pc.Jump, 3);
		Assert.True(Heard(pc.sounds[17]));
	}

	/// <summary>
	/// Runs exactly one frame with no keys held and one input axis set.
	/// </summary>
	static void Mouse(string axis, float value) {
		Play.Frame(null, new System.Collections.Generic.Dictionary<string, float> { { axis, value } });
	}

	[Fact]
	public void P2_TheMouseTurnsTheCameraWithinItsClampAndTheBody() {
		PC1 pc = Level();
		Transform cam = pc.gameCam.transform;
		// At the default rate, 0.05 on Mouse Y gives -20 degrees, about 400 degrees per unit.
		// Larger inputs clamp at -50 and +50.
		Mouse("Mouse Y", 0.05f);
		Assert.Equal(-20f, pc.look.GetComponent<Look>().RotationY, 3);
		Assert.Equal(-Mathf.Sin(20 * Mathf.Deg2Rad), cam.forward.y, 3);
		Mouse("Mouse Y", 1f);
		Assert.Equal(-50f, pc.look.GetComponent<Look>().RotationY, 3);
		Mouse("Mouse Y", -2f);
		Assert.Equal(50f, pc.look.GetComponent<Look>().RotationY, 3);
		Assert.Equal(Mathf.Sin(50 * Mathf.Deg2Rad), cam.forward.y, 3);
		// 0.225 on Mouse X is 90 degrees at that rate. It turns the body's right vector, along
		// which W walks, to -Z, while the camera keeps its 50-degree pitch.
		Mouse("Mouse X", 0.225f);
		Assert.Equal(-1f, pc.transform.right.z, 3);
		Assert.Equal(0f, cam.forward.x, 3);
		Assert.Equal(-Mathf.Cos(50 * Mathf.Deg2Rad), cam.forward.z, 3);
		Frames(20, KeyCode.W);
		Assert.Equal(-5f, pc.transform.position.z, 0);
	}

	[Fact]
	public void P3_APistolShotSpendsARoundAndHurtsAGuardMoreInTheHeadAndRReloads() {
		PC1 pc = Level();
		Guard guard = Scenes.Guard(new Vector3(8, 0, 0));
		guard.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 1));
		pc.hasPistol = true;
		Frames(1, KeyCode.Alpha2);
		Aim(pc, guard.Head);
		Assert.Equal(2, pc.weapon);
		Frames(1, KeyCode.Mouse0);
		// Clip 11 and ammo 23 after one shot show that ammo counts the clip's rounds too. The head
		// shot takes 20, the later body shot 10 more.
		Assert.Equal(11, pc.clip[2]);
		Assert.Equal(23, pc.ammo[2]);
		Assert.Equal(80f, guard.health);
		Assert.Equal(1, PlayerPrefs.GetInt("Headshots"));
		Assert.Equal(2, guard.action);
		Transform ring = GameObject.Find("HitRing(Clone)").transform;
		Vector3 hit = Engine.Components<LineRenderer>()[0].positions[1];
		// The ring sits 0.2 along its own forward from the tracer's end point.
		Assert.Equal(0f, Vector3.Distance(hit + ring.forward * 0.2f, ring.position), 3);
		Aim(pc, guard.Spine2);
		Frames(1, KeyCode.Mouse0);
		Assert.Equal(70f, guard.health);
		// Reload is timed: 10 frames after R the clip still reads 10, and by 10 more it is 12
		// while ammo stays at 22.
		Frames(1, KeyCode.R);
		Frames(10);
		Assert.Equal(10, pc.clip[2]);
		Frames(10);
		Assert.Equal(12, pc.clip[2]);
		Assert.Equal(22, pc.ammo[2]);
	}

	// A guard standing with its back to the player, who looks along +X.
	static Guard BackTurned(Vector3 position) {
		Guard guard = Scenes.Guard(position);
		guard.transform.rotation = Quaternion.LookRotation(Vector3.right);
		return guard;
	}

	[Fact]
	public void P3_TheShotgunFiresFourteenPelletsAndLoadsShellByShell() {
		PC1 pc = Level();
		Guard guard = BackTurned(new Vector3(6, 0, 0));
		Frames(1, KeyCode.Alpha3);
		// Alpha3 does nothing until hasShotgun is set. One shot then spends one shell, draws 14
		// tracers and takes over 4 health.
		Assert.False(pc.pcanim.animation.IsPlaying("UnEquipBlackjack"));
		pc.hasShotgun = true;
		Frames(1);
		Frames(1, KeyCode.Alpha3);
		Aim(pc, guard.Spine2);
		Assert.Equal(3, pc.weapon);
		Frames(1, KeyCode.Mouse0);
		Assert.Equal(5, pc.clip[3]);
		Assert.Equal(11, pc.ammo[3]);
		Assert.Equal(14, Engine.Components<LineRenderer>().Count);
		Assert.True(guard.health < 100 - 4);
		Frames(1, KeyCode.R);
		// The first R does not start StartLoadShotgun at once. A second R and 40 frames bring the
		// clip back to 6, ending on StopLoadShotgun.
		Assert.False(pc.pcanim.animation.IsPlaying("StartLoadShotgun"));
		Frames(20);
		Frames(1, KeyCode.R);
		Frames(40);
		Assert.Equal(6, pc.clip[3]);
		Assert.True(pc.pcanim.animation.IsPlaying("StopLoadShotgun"));
	}

	[Fact]
	public void P4_AKickFromBehindKnocksAGuardsStaminaDownAndACratesPiecesFlyAhead() {
		PC1 pc = Level();
		Guard guard = BackTurned(new Vector3(1.6f, 0, 0));
		Frames(2);
		Frames(1, KeyCode.LeftShift);
		Assert.True(pc.leganim.animation.IsPlaying("Kick"));
		Assert.True(pc.KickCol1.activeSelf);
		Frames(6);
		// The kick to the guard's back leaves 70 stamina, 80 health and action 2.
		Assert.Equal(70f, guard.stamina);
		Assert.Equal(80f, guard.health);
		Assert.Equal(2, guard.action);

		Object.Destroy(guard.gameObject);
		// The crate takes the guard's place. Its piece flies along +X faster than 10 with no z
		// component.
		Breakable crate = Scenes.Crate(new Vector3(1.6f, 0.5f, 0), 1);
		Rigidbody piece = crate.GetComponentInChildren<Rigidbody>();
		Frames(20);
		Frames(1, KeyCode.LeftShift);
		Frames(6);
		Assert.False(crate);
		Assert.True(piece.velocity.x > 10);
		Assert.Equal(0f, piece.velocity.z, 3);
	}

	[Fact]
	public void P4_TIsATapAndTheBlackjackKnocksOutAGuardFromBehind() {
		PC1 pc = Level();
		Guard tapped = Scenes.Guard(new Vector3(0, 0, 1.6f));
		Aim(pc, tapped.Head);
		// Holding T on the guard ahead costs it 0.5, the same amount a tap takes off the warden in
		// EnemyTests. It also sets action 2 and counts one detection.
		Frames(10, KeyCode.T);
		Assert.Equal(2, tapped.action);
		Assert.Equal(99.5f, tapped.health);
		Assert.Equal(1, pc.Detections);
		Object.Destroy(tapped.gameObject);

		Guard guard = BackTurned(new Vector3(1.6f, 0, 0));
		Aim(pc, guard.Head);
		// With no weapon chosen, Mouse0 swings the blackjack. A blow to the back of the head
		// replaces the Guard with an OutGuard.
		Frames(1, KeyCode.Mouse0);
		Assert.True(pc.pcanim.animation.IsPlaying("SwingBlackjack"));
		Frames(6);
		Assert.False(guard);
		Assert.NotNull(guard.PelvisCol.GetComponent<OutGuard>());
	}

	[Fact]
	public void P5_FOpensADoorInFrontALockedOneOnlyWithItsKey() {
		PC1 pc = Level();
		// The door takes 3, matching the key pickup (type 4, power 3) behind the player. Without
		// the key, F leaves the door at y 1.5. S reaches the key, W returns, and F then unlocks
		// the door and raises it to y 5.
		Door door = Scenes.Door(Scenes.Node("Door", null, new Vector3(2.5f, 0, 0)), 3);
		Scenes.Pickup(new Vector3(-2, 1, 0), 4, 3);
		Frames(10);
		Frames(1, KeyCode.F);
		Frames(1);
		Assert.Equal("It's Locked!", pc.tooltipText.text);
		Assert.Equal(1.5f, door.door.position.y);
		Frames(10, KeyCode.S);
		Assert.True(pc.keys[3]);
		Frames(10, KeyCode.W);
		Frames(1, KeyCode.F);
		Frames(20);
		Assert.False(door.isLocked);
		Assert.True(door.isOpen);
		Assert.Equal(5f, door.door.position.y, 3);
		Assert.Equal("It's Unlocked!", pc.tooltipText.text);
	}

	// A light box on a table in front of the player, picked up with F.
	static Rigidbody CarryABox(PC1 pc, float mass) {
		// The table top is at y 0.8, and the box rests on it 1.8 units ahead.
		Scenes.Box(Scenes.Node("Table", null, new Vector3(1.8f, 0.4f, 0)), new Vector3(1, 0.8f, 1));
		Rigidbody box = Scenes.Prop("Box", new Vector3(1.8f, 1.1f, 0), mass);
		Frames(5);
		Aim(pc, box.transform);
		Frames(1, KeyCode.F);
		Assert.True(pc.isCarrying);
		Assert.Equal(pc.aimNode, box.transform.parent);
		return box;
	}

	[Fact]
	public void P5_AThrownBoxHurtsTheGuardItHits() {
		PC1 pc = Level();
		Guard guard = BackTurned(new Vector3(7, 0, 0));
		Rigidbody box = CarryABox(pc, 20);
		Aim(pc, guard.Spine2);
		Frames(1, KeyCode.Mouse0);
		Assert.Null(box.transform.parent);
		Assert.NotNull(box.GetComponent<Thrown>());
		Frames(8);
		Assert.False(pc.isCarrying);
		// The expected health scales 10 damage by mass over 30: 100 - 10 * 20 / 30, about 93.33.
		// Thrown is removed after the hit, and the box moves to layer 16.
		Assert.Equal(100f - 10f * 20 / 30, guard.health, 3);
		Assert.Equal(2, guard.action);
		Assert.Null(box.GetComponent<Thrown>());
		Assert.Equal(16, box.gameObject.layer);
	}

	[Fact]
	public void P5_AThrownBoxPushesWhatItBreaksAlongTheThrow() {
		PC1 pc = Level();
		Breakable crate = Scenes.Crate(new Vector3(7, 1.5f, 0), 1);
		Rigidbody piece = crate.GetComponentInChildren<Rigidbody>();
		Rigidbody box = CarryABox(pc, 20);
		Aim(pc, crate.transform);
		Frames(1, KeyCode.Mouse0);
		Frames(8);
		Assert.False(crate);
		// With the same 20 mass, the thrown box breaks the crate and sends its piece along +X
		// faster than 50.
		Assert.True(piece.velocity.x > 50);
		Assert.Equal(0f, piece.velocity.z, 3);
	}

	[Fact]
	public void P5_CrouchedBehindAGuardFTakesItsKey() {
		PC1 pc = Level();
		Guard guard = Scenes.Guard(new Vector3(1.6f, 0, 0), null, 2, 3);
		guard.transform.rotation = Quaternion.LookRotation(Vector3.right);
		Frames(1, KeyCode.LeftControl);
		Frames(5);
		Aim(pc, guard.Key.transform);
		// Crouched, F on the Key gives keys[3], sets hasKey to -1 and destroys the Key. The guard
		// stays at action 6, the undisturbed value EnemyTests checks.
		Frames(1, KeyCode.F);
		Frames(1);
		Assert.True(pc.keys[3]);
		Assert.Equal(-1, guard.hasKey);
		Assert.False(guard.Key);
		Assert.Equal("You Got The Key", pc.tooltipText.text);
		Assert.Equal(6, guard.action);
	}

	[Fact]
	public void P5_FUsesAnInteractPropAndMouse1DropsWhatIsCarried() {
		PC1 pc = Level();
		GameObject tap = Scenes.Node("Tap", null, new Vector3(0, 2, 2));
		Scenes.Box(tap, new Vector3(0.5f, 0.5f, 0.5f));
		tap.AddComponent<Animation>();
		var interact = tap.AddComponent<Interact>();
		// A named clip lets the test find the SoundEffect that plays it.
		interact.useSound = new AudioClip { name = "Squeak" };
		Rigidbody box = CarryABox(pc, 2);
		// Mouse1 drops the box unparented, at rest, on layer 16, and on or near the table top.
		Frames(1, KeyCode.Mouse1);
		Frames(20);
		Assert.False(pc.isCarrying);
		Assert.Null(box.transform.parent);
		Assert.Equal(16, box.gameObject.layer);
		Assert.Equal(Vector3.zero, box.velocity);
		Assert.InRange(box.position.y, 0.8f, 1.3f);

		Aim(pc, tap.transform);
		// F plays interact and removes Interact, so the prop works once. The sound object playing
		// useSound is named ToiletNoises(Clone).
		Frames(1, KeyCode.F);
		Assert.True(tap.animation.IsPlaying("interact"));
		Assert.Null(tap.GetComponent<Interact>());
		Assert.Contains(System.Array.FindAll(GameObject.FindGameObjectsWithTag("SoundEffect"), s => s.audio.clip == interact.useSound), s => s.name == "ToiletNoises(Clone)");
	}

	[Fact]
	public void P6_AmmoAndAKeyArePickedUp() {
		PC1 pc = Level();
		// A type 3 pickup adds 12 rounds (24 to 36) and grants the pistol, and a type 4 pickup
		// gives keys[2] and removes Key2. The HUD then shows 12 in the clip and 24 outside it, 36
		// - 12.
		Scenes.Pickup(new Vector3(2, 1, 0), 3, 12, 2);
		Scenes.Pickup(new Vector3(4, 1, 0), 4, 2);
		Frames(8, KeyCode.W);
		Assert.Equal(36, pc.ammo[2]);
		Assert.True(pc.hasPistol);
		Assert.Equal("You Got The Pistol", pc.tooltipText.text);
		Frames(8, KeyCode.W);
		Assert.True(pc.keys[2]);
		Assert.Equal("You Got The Key", pc.tooltipText.text);
		Assert.Null(GameObject.Find("Key2"));
		Frames(10);
		Assert.Equal(2, pc.weapon);
		Assert.Equal("12", pc.clipText.text);
		Assert.Equal("24", pc.ammoText.text);
		Assert.Equal("1", pc.keycardText.text);
	}

	[Fact]
	public void P7_DeathWritesHasDiedShowsTheDeathScreenAndAKeyRestartsTheLevel() {
		PC1 pc = Level();
		// 70 damage overshoots and health holds at 0. HasDied is saved and LoopMusic becomes
		// Music[2]. EdsDead shows, and Space reloads Level_2 with a new PC1 at full health and
		// StartWords reset.
		pc.GetHit(40, 1);
		Assert.Equal(60f, pc.health);
		Assert.True(pc.CameraAnim.animation.IsPlaying("Flinch1"));
		Frames(1);
		pc.GetHit(70, 2);
		Assert.Equal(1, PlayerPrefs.GetInt("HasDied"));
		Assert.Equal(pc.Music[2], pc.LoopMusic.clip);
		Frames(1);
		Assert.True(pc.dead);
		Assert.Equal(0f, pc.health);
		Assert.False(pc.healthWindow.activeSelf);
		Frames(24);
		Assert.True(pc.GUIscr.EdsDead.activeSelf);
		Frames(10);
		Frames(1, KeyCode.Space);
		Frames(45);
		Assert.Equal("Level_2", Play.Scene);
		Assert.NotSame(pc, PC1.Pc);
		Assert.Equal(100f, PC1.Pc.health);
		Assert.Equal(0, PlayerPrefs.GetInt("StartWords"));
	}

	[Fact]
	public void P9_TheHudShowsHealthAmmoAndTheCrosshair() {
		PC1 pc = Level();
		// On the first frame the HUD shows health 100, RUNNING, a blank clip with no weapon, and
		// <HUD0>.
		Frames(1);
		Assert.Equal("100", pc.healthText.text);
		Assert.Equal("RUNNING", pc.sneakText.text);
		Assert.Equal(" ", pc.clipText.text);
		Assert.Contains("<HUD0>", GUI.drawn);
		// The health meter scales to 0.75. After one shot the HUD shows 11 in the clip and 12
		// outside it, 23 - 11, with the ammo meter at 11/12.
		pc.GetHit(25, 1);
		Frames(1, KeyCode.Tab);
		Assert.Equal("75", pc.healthText.text);
		Assert.Equal(0.75f, pc.healthMeter.localScale.x);
		Assert.Equal("SNEAKING", pc.sneakText.text);
		pc.hasPistol = true;
		Frames(1, KeyCode.Alpha2);
		Frames(25);
		Frames(1, KeyCode.Mouse0);
		Assert.Equal("11", pc.clipText.text);
		Assert.Equal("12", pc.ammoText.text);
		Assert.Equal(11f / 12f, pc.ammoMeter.localScale.x, 4);
		// Escape hides the HUD: <HUD0> is no longer drawn and the health window closes.
		Frames(1, KeyCode.Escape);
		Assert.DoesNotContain("<HUD0>", GUI.drawn);
		Assert.False(pc.healthWindow.activeSelf);
	}

	[Fact]
	public void P9_TheEnemyMeterShowsTheGuardInTheCrosshair() {
		PC1 pc = Level();
		Guard guard = BackTurned(new Vector3(8, 0, 0));
		Frames(100);
		Assert.False(pc.enemyWindow.activeSelf);
		// Aiming at the guard opens the enemy window with its name, 100 health, the IDLE alert and
		// a full bar.
		Aim(pc, guard.Spine2);
		Assert.True(pc.enemyWindow.activeSelf);
		Assert.Equal(guard.EnemyName, pc.enName.text);
		Assert.Equal("100", pc.enHealth.text);
		Assert.Equal("ALERT LEVEL : IDLE", pc.enAlert.text);
		Assert.Equal(1f, pc.enBar.localScale.x);
	}

	[Fact]
	public void P10_SettingsSavedInTheMenuAreInForceWhenTheLevelStarts() {
		Play.Load("Main Menu");
		Frames(2);
		var menu = GameObject.Find("MenuControl").GetComponent<MainMenuControl>();
		menu.OpenSettingsMenu();
		menu.fovSlider.value = 100;
		menu.SetFOV();
		menu.sensSlider.value = 2;
		menu.SetSensitivity();
		menu.crouchToggle.isOn = false;
		menu.crouchHold.isOn = true;
		menu.CrouchHold();
		menu.fxSlider.value = 0.5f;
		menu.SetFxVol();
		// BindKey(0) takes the next key pressed, G, in W's place. After the level loads, W no
		// longer moves the player and G does.
		menu.BindKey(0);
		Frames(1, KeyCode.G);
		menu.SaveChanges();

		PC1 pc = Level();
		var cc = pc.GetComponent<CharacterController>();
		Assert.Equal(100f, pc.gameCam.fieldOfView);
		// Slider 2 gives SensY 200, half the default rate in P2. So 0.1 on Mouse X turns 20
		// degrees and right.z reads -sin 20.
		Assert.Equal(200f, pc.look.GetComponent<Look>().SensY);
		Assert.Equal(0.5f, pc.soundvol);
		Mouse("Mouse X", 0.1f);
		Assert.Equal(-Mathf.Sin(20 * Mathf.Deg2Rad), pc.transform.right.z, 3);
		Frames(10, KeyCode.W);
		Assert.Equal(0f, pc.transform.position.x, 3);
		Frames(10, KeyCode.G);
		Assert.True(pc.transform.position.x > 2);
		// In hold mode, crouching lasts only while LeftControl is held.
		Frames(4, KeyCode.LeftControl);
		Assert.Equal(1.9f, cc.height);
		Frames(4);
		Assert.Equal(2.6f, cc.height);
	}

	[Fact]
	public void P11_EscapePausesAndUnpausesAndStartLoadFadesAndLoadsItsScene() {
		PC1 pc = Level();
		pc.LoopMusic.Play();
		// Escape sets time scale to 0, opens the pause and config menus, swaps LoopMusic for
		// PauseMusic and freezes movement. A second Escape undoes all of it.
		Frames(1, KeyCode.Escape);
		Assert.True(pc.isPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pc.GUIscr.PauseMenu.activeSelf && pc.ConfigMaster.activeSelf);
		Assert.True(pc.PauseMusic.isPlaying);
		Assert.False(pc.LoopMusic.isPlaying);
		Vector3 at = pc.transform.position;
		Frames(5, KeyCode.W);
		Assert.Equal(at, pc.transform.position);
		Frames(1, KeyCode.Escape);
		Assert.False(pc.isPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pc.ConfigMaster.activeSelf);
		Assert.True(pc.LoopMusic.isPlaying && pc.healthWindow.activeSelf);

		// At frame 20 the loading screen is up and the music is at 0.1 to 0.2, with Level_2 still
		// loaded. By frame 45 the listener is silent and Level_3 is loaded, with the new Player's
		// CurrentLevel at 2.
		pc.StartLoad("Level_3");
		Frames(20);
		Assert.True(pc.GUIscr.LoadingScreen.activeSelf);
		Assert.InRange(pc.LoopMusic.volume, 0.1f, 0.2f);
		Assert.Equal("Level_2", Play.Scene);
		Frames(25);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("Level_3", Play.Scene);
		Assert.Equal(2, GameObject.Find("Player").GetComponent<PC1>().CurrentLevel);
	}

	[Fact]
	public void P11_TheFirstLevelFadesInAndShowsItsTitle() {
		// Level_1 starts at x=-104 behind FadeFromBlack, and Escape does not pause during the
		// fade. The header plays sounds[35] and closes within 300 frames, leaving the pause menu
		// active and ConfigMaster closed.
		PC1 pc = Level("Level_1");
		Assert.Equal(-104f, pc.transform.position.x);
		Assert.True(pc.FadeFromBlack.activeSelf);
		Frames(1, KeyCode.Escape);
		Assert.False(pc.isPaused);
		Frames(40);
		Assert.False(pc.FadeFromBlack.activeSelf);
		Frames(40);
		Assert.True(pc.LevelHeader.activeSelf);
		Assert.True(Heard(pc.sounds[35]));
		Frames(220);
		Assert.False(pc.LevelHeader.activeSelf);
		Assert.True(pc.GUIscr.PauseMenu.activeSelf);
		Assert.False(pc.ConfigMaster.activeSelf);
	}

	[Fact]
	public void P8_APistolShotAlertsAGuardInRangeNotOneOutOfRange() {
		PC1 pc = Level();
		// Both guards face -X, away from the player. The shot is heard only by the guard 30 units
		// away, which leaves action 6. The guard at 50 keeps it.
		Guard near = Scenes.Guard(new Vector3(-30, 0, 0)), far = Scenes.Guard(new Vector3(-50, 0, 0));
		near.transform.rotation = far.transform.rotation = Quaternion.LookRotation(-Vector3.right);
		pc.hasPistol = true;
		Frames(1, KeyCode.Alpha2);
		Frames(25);
		Frames(1, KeyCode.Mouse0);
		Assert.Equal(11, pc.clip[2]);
		Assert.True(near.soundHeard);
		Assert.False(far.soundHeard);
		Frames(20);
		Assert.NotEqual(6, near.action);
		Assert.Equal(6, far.action);
	}

	[Fact]
	public void P8_ANoiseIsHeardForItsTimeThenRemovesItself() {
		PC1 pc = Level();
		// With the clip length set to 3, the SoundEffect playing sounds[5] still exists after 79
		// frames and is gone by 81.
		pc.sounds[5].length = 3;
		pc.MakeNoise(pc.transform.position, false, 1f, pc.sounds[5], false);
		GameObject sound = System.Array.Find(GameObject.FindGameObjectsWithTag("SoundEffect"), s => s.audio.clip == pc.sounds[5]);
		Frames(79);
		Assert.True(sound);
		Frames(2);
		Assert.False(sound);
	}
}
