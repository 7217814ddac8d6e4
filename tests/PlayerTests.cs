using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest {
	[Fact]
	public void P1_WalkingJumpingAndCrouching() {
		PC1 pc = Level();
		var cc = pc.GetComponent<CharacterController>();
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

	static void Mouse(string axis, float value) {
		Play.Frame(null, new System.Collections.Generic.Dictionary<string, float> { { axis, value } });
	}

	[Fact]
	public void P2_TheMouseTurnsTheCameraWithinItsClampAndTheBody() {
		PC1 pc = Level();
		Transform cam = pc.gameCam.transform;
		Mouse("Mouse Y", 0.05f);
		Assert.Equal(-20f, pc.look.GetComponent<Look>().RotationY, 3);
		Assert.Equal(-Mathf.Sin(20 * Mathf.Deg2Rad), cam.forward.y, 3);
		Mouse("Mouse Y", 1f);
		Assert.Equal(-50f, pc.look.GetComponent<Look>().RotationY, 3);
		Mouse("Mouse Y", -2f);
		Assert.Equal(50f, pc.look.GetComponent<Look>().RotationY, 3);
		Assert.Equal(Mathf.Sin(50 * Mathf.Deg2Rad), cam.forward.y, 3);
		Mouse("Mouse X", 0.225f);
		Assert.Equal(-1f, pc.transform.right.z, 3);
		Assert.Equal(0f, cam.forward.x, 3);
		Assert.Equal(-Mathf.Cos(50 * Mathf.Deg2Rad), cam.forward.z, 3);
		Frames(20, KeyCode.W);
		Assert.Equal(-5f, pc.transform.position.z, 0);
	}

	[Fact]
	public void P5_FOpensADoorInFrontALockedOneOnlyWithItsKey() {
		PC1 pc = Level();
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

	[Fact]
	public void P6_AmmoAndAKeyArePickedUp() {
		PC1 pc = Level();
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
		Frames(41);
		Assert.Equal("Level_2", Play.Scene);
		Assert.NotSame(pc, PC1.Pc);
		Assert.Equal(100f, PC1.Pc.health);
		Assert.Equal(0, PlayerPrefs.GetInt("StartWords"));
	}

	[Fact]
	public void P9_TheHudShowsHealthAmmoAndTheCrosshair() {
		PC1 pc = Level();
		Frames(1);
		Assert.Equal("100", pc.healthText.text);
		Assert.Equal("RUNNING", pc.sneakText.text);
		Assert.Equal(" ", pc.clipText.text);
		Assert.Contains("<HUD0>", GUI.drawn);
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
		Frames(1, KeyCode.Escape);
		Assert.DoesNotContain("<HUD0>", GUI.drawn);
		Assert.False(pc.healthWindow.activeSelf);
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
		menu.BindKey(0);
		Frames(1, KeyCode.G);
		menu.SaveChanges();

		PC1 pc = Level();
		var cc = pc.GetComponent<CharacterController>();
		Assert.Equal(100f, pc.gameCam.fieldOfView);
		Assert.Equal(200f, pc.look.GetComponent<Look>().SensY);
		Assert.Equal(0.5f, pc.soundvol);
		Mouse("Mouse X", 0.1f);
		Assert.Equal(-Mathf.Sin(20 * Mathf.Deg2Rad), pc.transform.right.z, 3);
		Frames(10, KeyCode.W);
		Assert.Equal(0f, pc.transform.position.x, 3);
		Frames(10, KeyCode.G);
		Assert.True(pc.transform.position.x > 2);
		Frames(4, KeyCode.LeftControl);
		Assert.Equal(1.9f, cc.height);
		Frames(4);
		Assert.Equal(2.6f, cc.height);
	}

	[Fact]
	public void P8_ANoiseIsHeardForItsTimeThenRemovesItself() {
		PC1 pc = Level();
		pc.MakeNoise(pc.transform.position, false, 1f, pc.sounds[5], false);
		GameObject sound = System.Array.Find(GameObject.FindGameObjectsWithTag("SoundEffect"), s => s.audio.clip == pc.sounds[5]);
		Frames(39);
		Assert.True(sound);
		Frames(2);
		Assert.False(sound);
	}
}
