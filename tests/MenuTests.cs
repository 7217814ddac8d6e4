using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives a scene frame by frame through Frames. In the tests below, 4 frames stand for
/// 0.2 s and 20 frames of W cover 5 units.
/// </summary>
public class MenuTests : SceneTest {
	// The Main Menu scene as the host builds it, after its first frame.
	static MainMenuControl Menu() {
		// One frame lets the menu run its first update before any panel state is read.
		Play.Load("Main Menu");
		Frames(1);
		return GameObject.Find("MenuControl").GetComponent<MainMenuControl>();
	}

	[Fact]
	public void M1_TheLogoGivesWayToTheWaitingScreenThenTheMenu() {
		MainMenuControl menu = Menu();
		// The logo sound starts as soon as the scene loads, before any input.
		Assert.Contains(menu.logoSound, menu.MusicLoop.played);
		Assert.True(menu.LogoScreen.activeSelf);
		// Space skips the logo straight to the waiting screen. The pause menu stays hidden until
		// the next input.
		Frames(1, KeyCode.Space);
		Assert.False(menu.LogoScreen.activeSelf);
		Assert.True(menu.WaitingScreen.activeSelf);
		Assert.False(menu.PauseMenu.activeSelf);
		// The click comes a frame after the Space frame, so each screen sees one input of its own.
		Frames(1);
		Frames(1, KeyCode.Mouse0);
		Assert.False(menu.WaitingScreen.activeSelf);
		Assert.True(menu.Title.activeSelf);
		Assert.True(menu.PauseMenu.activeSelf);
		// By 40 frames the logo sound has given way to the looping menu music.
		Frames(40);
		Assert.Equal(menu.menuMusic, menu.MusicLoop.clip);
		Assert.True(menu.MusicLoop.isPlaying);

		// With no input the logo still shows at 195 frames and has gone by 205, which brackets its
		// timeout.
		menu = Menu();
		Frames(195);
		Assert.True(menu.LogoScreen.activeSelf);
		Frames(10);
		Assert.True(menu.WaitingScreen.activeSelf);

		// This flag opens the menu on the loading screen instead of the logo. The menu clears it
		// to 0 so the next launch shows the logo again.
		PlayerPrefs.SetInt("LoadingMainMenu", 1);
		menu = Menu();
		Assert.False(menu.LogoScreen.activeSelf);
		Assert.True(menu.LoadingScreen.activeSelf);
		Frames(40);
		Assert.False(menu.LoadingScreen.activeSelf);
		Assert.True(menu.WaitingScreen.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("LoadingMainMenu"));
	}

	[Fact]
	public void M2_NewGameLoadsTheOpeningAndLockedLevelsStayEncrypted() {
		MainMenuControl menu = Menu();
		menu.OpenLevelMenu();
		Assert.Equal("Level 1", menu.levelNameText[0].text);
		// Index 3 is locked: its name reads "Encrypted", its hostiles read "????", and loading it
		// only plays LockedSound.
		Assert.Equal("Encrypted", menu.levelNameText[3].text);
		Assert.True(menu.LevelLocks[3].activeSelf);
		Assert.False(menu.LevelLocks[0].activeSelf);
		menu.SelectLevel(3);
		Assert.Equal("????", menu.Hostiles.text);
		menu.LoadLevel();
		Assert.Contains(menu.LockedSound, menu.MusicLoop.played);
		// After 30 frames the scene is still the menu, so a locked level never starts loading.
		Frames(30);
		Assert.Equal("Main Menu", Play.Scene);

		menu.CloseLevelMenu();
		menu.NewGame();
		Assert.True(menu.LoadingScreen.activeSelf);
		// NewGame marks a fresh run before the load starts.
		Assert.Equal(1, PlayerPrefs.GetInt("NewRunThrough"));
		Frames(10);
		// The music fades during the load: within 10 frames it is below 0.33 × 0.6 = 0.198.
		Assert.True(menu.MusicLoop.volume < 0.33f * 0.6f);
		Frames(11);
		Assert.Equal("PreLevel1", Play.Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("StartWords"));
		// PreLevel1 arrives by frame 21 with the listener muted and StartWords set.
		Assert.Equal(0f, AudioListener.volume);

		PlayerPrefs.SetInt("SetDetections", 1);
		PlayerPrefs.SetFloat("Level1Time", 5.95f);
		menu = Menu();
		menu.OpenLevelMenu();
		menu.SelectLevel(0);
		// 5.95 s is shown rounded to the nearest second: "0:06".
		Assert.Equal("0:06", menu.BestLevelTime.text);
		menu.LoadLevel();
		Frames(21);
		Assert.Equal("Level_1", Play.Scene);
		Assert.Equal(11, PlayerPrefs.GetInt("ShotgunLevel"));

		menu = Menu();
		menu.OpenLevelMenu();
		menu.CloseLevelMenu();
		menu.LoadTutorial("Shooting");
		Frames(21);
		Assert.Equal("Shooting", Play.Scene);
		// Loading a tutorial writes ShotgunLevel as 11, like loading Level_1. It leaves
		// NewRunThrough at the 1 set by NewGame.
		Assert.Equal(11, PlayerPrefs.GetInt("ShotgunLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("NewRunThrough"));
	}

	[Fact]
	public void M3_SettingsAreSavedOrDiscardedAndLoadedAtStart() {
		MainMenuControl menu = Menu();
		menu.OpenSettingsMenu();
		Assert.False(menu.Title.activeSelf);
		Assert.Equal("1.00", menu.masterValue.text);
		menu.OpenAudioTab();
		menu.masterSlider.value = 0.5f;
		menu.SetMasterVol();
		Assert.Equal("0.50", menu.masterValue.text);
		menu.CancelButton();
		Assert.True(menu.SaveChangesPopUp.activeSelf);
		menu.DiscardChanges();
		Assert.False(menu.SettingsMenu.activeSelf);
		// Discarding writes nothing, so MasterVol still reads Unity's unset default of 0.
		Assert.Equal(0f, PlayerPrefs.GetFloat("MasterVol"));

		menu.OpenSettingsMenu();
		// After a discard the slider reopens at 1, not at the 0.5 that was thrown away.
		Assert.Equal(1f, menu.masterSlider.value);
		menu.masterSlider.value = 0.5f;
		menu.SetMasterVol();
		menu.SetAA(4);
		menu.CancelButton();
		menu.SaveChanges();
		Assert.True(menu.PauseMenu.activeSelf);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("MasterVol"));
		// Music volume is 0.6 × 0.55 × master. With master 0.5 that is 0.165.
		Assert.Equal(0.6f * 0.55f * 0.5f, menu.MusicLoop.volume, 4);
		Assert.Equal(4, QualitySettings.antiAliasing);

		menu = Menu();
		Assert.Equal(0.5f, menu.pcscr.mastervol);
		// A fresh menu gives the same 0.165, so the saved master volume is applied at start.
		Assert.Equal(0.6f * 0.5f * 0.55f, menu.MusicLoop.volume, 4);
		menu.OpenSettingsMenu();
		menu.OpenRenderingTab();
		menu.SetTexRes(1);
		// RestoreDefaults undoes the pending texture change and replaces the saved AA of 4 with
		// the default 2.
		menu.RestoreDefaults();
		menu.SaveChanges();
		Assert.Equal(0, QualitySettings.masterTextureLimit);
		Assert.Equal(2, QualitySettings.antiAliasing);

		menu.OpenSettingsMenu();
		menu.OpenColorTab();
		menu.SetPrimeColor(3);
		menu.SetSecColor(5);
		Assert.NotEqual(menu.PreviewPrime, menu.PreviewSec);
		// Cancel then discard leaves both colours unsaved. Escape then closes settings.
		menu.CancelColors();
		menu.DiscardColors();
		Frames(1, KeyCode.Escape);
		Assert.False(menu.SettingsMenu.activeSelf);
	}

	[Fact]
	public void M4_AKeyPressedAfterBindKeyIsBoundShownAndSaved() {
		MainMenuControl menu = Menu();
		// Space, an empty frame and Space again get past the logo and the waiting screen before
		// settings open.
		Frames(1, KeyCode.Space);
		Frames(1);
		Frames(1, KeyCode.Space);
		menu.OpenSettingsMenu();
		menu.BindKey(0);
		Assert.True(menu.BindPopUp.activeSelf);
		// The next key pressed after BindKey becomes the binding and closes the popup.
		Frames(1, KeyCode.Y);
		Assert.Equal("Y", menu.pcscr.KeyText[0].text);
		Assert.False(menu.BindPopUp.activeSelf);
		menu.BindKey(12);
		Frames(1, KeyCode.Mouse1);
		// The label shows "Right Click", but the pref stores the KeyCode name "Mouse1".
		Assert.Equal("Right Click", menu.pcscr.KeyText[12].text);
		menu.BindKey(4);
		// Escape cancels a bind: index 4 keeps "Space" and settings stay open.
		Frames(1, KeyCode.Escape);
		Assert.Equal("Space", menu.pcscr.KeyText[4].text);
		Assert.True(menu.SettingsMenu.activeSelf);
		menu.SaveChanges();
		Assert.Equal("Y", PlayerPrefs.GetString("forward"));
		Assert.Equal("Mouse1", PlayerPrefs.GetString("Shoot"));

		Frames(1);
		menu.OpenLevelMenu();
		// Escape backs out of the level menu, and Space closes the credits, both returning to the
		// main menu.
		Frames(1, KeyCode.Escape);
		Assert.False(menu.LevelMenu.activeSelf);
		Assert.True(menu.MainMenu.activeSelf);
		menu.OpenCreditsMenu();
		Frames(1, KeyCode.Space);
		Assert.False(menu.Credits.activeSelf);
		Assert.True(menu.MainMenu.activeSelf);
	}

	[Fact]
	public void M5_TheOldMenusNewGameLoadsTheOpeningAndItsLevelSelectTheLevels() {
		// The old menu draws with immediate-mode GUI. GUI.drawn lists what was drawn and GUI.click
		// names the button clicked next frame.
		global::MainMenu menu = Scenes.OldMainMenu();
		Frames(1);
		Assert.Contains("[New Game]", GUI.drawn);
		Assert.True(menu.title.renderer.enabled);
		GUI.click = "New Game";
		// Each click takes two frames here: one to handle it and one to draw the next screen.
		Frames(1);
		Frames(1);
		Assert.Contains("Play Tutorial?", GUI.drawn);
		GUI.click = "No";
		Frames(1);
		Frames(1);
		// While loading, only the load screen is drawn.
		Assert.Equal(new[] { "<LoadScreen>" }, GUI.drawn);
		Assert.Equal(1, PlayerPrefs.GetInt("StartWords"));
		Frames(20);
		// By frame 20 the music is below 0.6 × 0.55 × 0.7 = 0.231. The load finishes by frame 40.
		Assert.True(menu.LoopMusic.volume < 0.6f * 0.55f * 0.7f);
		Frames(20);
		Assert.Equal("PreLevel1", Play.Scene);

		Engine.Clear();
		Scenes.OldMainMenu();
		foreach (string label in new[] { "Level Select", "Level 1" }) {
			GUI.click = label;
			// Two frames per click, as in the new-game path above.
			Frames(2);
		}
		Frames(40);
		Assert.Equal("Level_1", Play.Scene);
	}

	[Fact]
	public void M5_TheOldMenusOptionsBindAKeyAndApplyGraphics() {
		Scenes.OldMainMenu();
		Frames(1);
		foreach (string label in new[] { "Options", "Keybinds", "Forward- W" }) {
			GUI.click = label;
			Frames(1);
		}
		Frames(1);
		// "Forward- W" shows the current binding. Clicking it waits for a key.
		Assert.Contains("Press Any Key", GUI.drawn);
		Frames(1, KeyCode.Y);
		Frames(1);
		Assert.Contains("[Forward- Y]", GUI.drawn);
		GUI.click = "Apply Keybinds";
		Frames(1);
		Assert.Equal("Y", PlayerPrefs.GetString("forward"));
		foreach (string label in new[] { "Graphics", "AntiAliasing x2", "Apply" }) {
			GUI.click = label;
			Frames(1);
		}
		// Applying the graphics tab saves the AA setting and sets SetGraphics.
		Assert.Equal(4, QualitySettings.antiAliasing);
		Assert.Equal(1, PlayerPrefs.GetInt("SetGraphics"));
		GUI.click = "Gameplay";
		Frames(1);
		// GUI.slider picks slider index 1 on the gameplay tab and GUI.sliderValue sets it, here
		// the FOV.
		GUI.slider = 1;
		GUI.sliderValue = 100;
		Frames(1);
		Assert.Contains("100", GUI.drawn);
		GUI.click = "Apply";
		Frames(1);
		Assert.Equal(100f, PlayerPrefs.GetFloat("FOV"));
	}

	[Fact]
	public void M6_ThePauseMenuAppliesSettingsUnpausesAndReturnsToTheMainMenu() {
		PC1 pc = Level();
		GUIControl gui = pc.GUIscr;
		Frames(1, KeyCode.Escape);
		// Pausing stops time completely.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(gui.PauseMenu.activeInHierarchy);
		gui.OpenSettingsMenu();
		// FOV starts at 80.
		Assert.Equal("80", gui.fovText.text);
		gui.fovSlider.value = 100;
		gui.SetFOV();
		gui.CancelButton();
		gui.SaveChanges();
		// Saved settings reach the running camera at once, not just the prefs.
		Assert.Equal(100f, pc.gameCam.fieldOfView);
		Assert.Equal(100f, PlayerPrefs.GetFloat("FOV"));
		Assert.True(gui.PauseMenu.activeSelf);
		gui.OpenSettingsMenu();
		gui.OpenRenderingTab();
		gui.SetTexRes(1);
		gui.RestoreDefaults();
		gui.SaveChanges();
		Assert.Equal(0, QualitySettings.masterTextureLimit);
		Assert.Equal(2, QualitySettings.antiAliasing);
		gui.OpenSettingsMenu();
		gui.OpenColorTab();
		gui.SetPrimeColor(3);
		gui.SetSecColor(5);
		Assert.NotEqual(gui.PreviewPrime, gui.PreviewSec);
		gui.CancelColors();
		gui.DiscardColors();
		Frames(1);
		Frames(1, KeyCode.Escape);
		Assert.False(gui.SettingsMenu.activeSelf);
		Assert.True(gui.PauseMenu.activeSelf);
		// Unpausing restores time and hides the whole GUI object.
		gui.Unpause();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(gui.gameObject.activeSelf);

		PlayerPrefs.SetInt("NewRunThrough", 1);
		PlayerPrefs.SetFloat("PlayTime", 5f);
		Frames(20);
		Frames(1, KeyCode.Escape);
		// 21 frames of play add more than 1 s to the level run time.
		Assert.True(pc.LevelLongRunTime > 1f);
		gui.OpenMainMenu();
		// Going to the main menu adds that run time to the stored PlayTime: 5 plus the run time.
		Assert.Equal(5f + pc.LevelLongRunTime, PlayerPrefs.GetFloat("PlayTime"), 3);
		Assert.True(gui.LoadingScreen.activeSelf);
		Frames(30);
		// The return load is still under way at 30 frames and done by 45.
		Assert.NotEqual("Main Menu", Play.Scene);
		Frames(15);
		Assert.Equal("Main Menu", Play.Scene);
		Frames(1);
		// The menu reached this way opens on its loading screen.
		Assert.True(GameObject.Find("MenuControl").GetComponent<MainMenuControl>().LoadingScreen.activeSelf);
	}

	[Fact]
	public void M7_NextTutorialLoadsTheNextOneAndDeathOffersAReplay() {
		PC1 pc = Level("Knockout");
		pc.GUIscr.NextTutorial();
		Assert.Equal(1, PlayerPrefs.GetInt("StartWords"));
		Frames(45);
		Assert.Equal("Shooting", Play.Scene);

		pc = Level("Shooting");
		// 200 damage is enough to kill.
		pc.GetHit(200, 1);
		Frames(30);
		Assert.True(pc.GUIscr.EdsDead.activeInHierarchy);
		Assert.False(pc.GUIscr.PauseMenu.activeSelf);
		pc.GUIscr.ReplayTutorial();
		Frames(45);
		Assert.Equal("Shooting", Play.Scene);
		// Replay reloads the same tutorial with a new player instance.
		Assert.NotSame(pc, PC1.Pc);
	}

	[Fact]
	public void M8_LogoScreenLoadsTheMainMenuAfterItsTimeOrAKey() {
		var logo = Make("Logo", Vector3.zero).AddComponent<LogoScreen>();
		logo.sound = logo.gameObject.AddComponent<AudioSource>();
		// The logo holds past 120 frames and has loaded the menu by 156.
		Frames(120);
		Assert.Null(GameObject.Find("MenuControl"));
		Frames(36);
		Assert.Equal("Main Menu", Play.Scene);
		Assert.NotNull(GameObject.Find("MenuControl"));

		Engine.Clear();
		logo = Make("Logo", Vector3.zero).AddComponent<LogoScreen>();
		logo.sound = logo.gameObject.AddComponent<AudioSource>();
		Frames(2);
		Assert.Null(GameObject.Find("MenuControl"));
		// A key skips the wait; the menu exists within 21 frames of the press.
		Frames(1, KeyCode.Space);
		Frames(20);
		Assert.NotNull(GameObject.Find("MenuControl"));
	}

	[Fact]
	public void M9_TheSteamOverlayPausesAndResumes() {
		// SteamScript only registers its callback when Steam reports initialized. The finally
		// block resets the flag so other tests see it off.
		SteamManager.Initialized = true;
		try {
			var hud = Make("HUD", Vector3.zero);
			var steam = Make("Steam", Vector3.zero).AddComponent<SteamScript>();
			steam.DisableThis = hud;
			Frames(2);
			// The most recently created callback is the one this SteamScript registered.
			var overlay = Callback<GameOverlayActivated_t>.created[Callback<GameOverlayActivated_t>.created.Count - 1];
			overlay.handler(new GameOverlayActivated_t { m_bActive = 1 });
			Assert.Equal(0f, Time.timeScale);
			Assert.False(hud.activeSelf);
			overlay.handler(new GameOverlayActivated_t { m_bActive = 0 });
			Assert.Equal(1f, Time.timeScale);

			// Once its object is disabled, overlay events from any registered handler leave time
			// running.
			steam.gameObject.SetActive(false);
			foreach (var registered in Callback<GameOverlayActivated_t>.created.ToArray())
				registered.handler(new GameOverlayActivated_t { m_bActive = 1 });
			Assert.Equal(1f, Time.timeScale);
		}
		finally {
			SteamManager.Initialized = false;
		}
	}

	[Fact]
	public void M10_ApplySoundRescalesSoundEffectsAndAmbientSounds() {
		PC1 pc = Level();
		GameObject hum = Make("Hum", Vector3.zero);
		hum.tag = "AmbientSound";
		hum.AddComponent<AudioSource>();
		// Ambient volume is own vol × ambientvol × master: 0.5 × 0.4 × 0.5 = 0.1.
		hum.AddComponent<AmbientSoundVolume>().vol = 0.5f;
		// Effect volume is the noise volume × soundvol × master: 0.5 × 0.6 × 0.5 = 0.15.
		pc.MakeNoise(pc.transform.position, true, 0.5f, pc.sounds[5], false);
		GameObject effect = System.Array.Find(GameObject.FindGameObjectsWithTag("SoundEffect"), s => s.audio.clip == pc.sounds[5]);
		pc.ambientvol = 0.4f;
		pc.soundvol = 0.6f;
		pc.mastervol = 0.5f;
		pc.ApplySound();
		Assert.Equal(0.5f * 0.4f * 0.5f, hum.audio.volume, 4);
		Assert.Equal(0.5f * 0.6f * 0.5f, effect.audio.volume, 4);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("AmbientVol"));

		GameObject radio = Make("Radio", Vector3.zero);
		radio.AddComponent<AudioSource>().volume = 0.8f;
		radio.AddComponent<SoundVolSet>();
		GameObject tap = Make("Tap", Vector3.zero);
		tap.AddComponent<AudioSource>().volume = 0.5f;
		tap.AddComponent<VolumeConform>();
		PlayerPrefs.SetFloat("MusicVol", 0.4f);
		GameObject song = Make("Song", Vector3.zero);
		song.AddComponent<AudioSource>().clip = new AudioClip { name = "Song" };
		song.AddComponent<SpecialSceneMusic>();
		Frames(1);
		// SoundVolSet scales the source's own 0.8 by soundvol and master: 0.6 × 0.5 × 0.8 = 0.24.
		Assert.Equal(0.6f * 0.5f * 0.8f, radio.audio.volume, 4);
		// VolumeConform gives 0.5 × 0.6 × 0.5 = 0.15.
		Assert.Equal(0.5f * 0.6f * 0.5f, tap.audio.volume, 4);
		// Scene music is MusicVol × master × 0.75 = 0.4 × 0.5 × 0.75 = 0.15. The component starts
		// it and then removes itself.
		Assert.Equal(0.4f * 0.5f * 0.75f, song.audio.volume, 4);
		Assert.True(song.audio.isPlaying);
		Assert.Null(song.GetComponent<SpecialSceneMusic>());
	}

	[Fact]
	public void M11_WalkingIntoMusicTriggersSwitchesTheTracks() {
		PC1 pc = Level();
		AudioClip levelAmbient = pc.AmbientMusic.clip;
		var vents = new AudioClip { name = "Inside Vents" };
		Trigger(3).AddComponent<SetAmbientTrack>().AmbientTrack = vents;
		Trigger(9).AddComponent<SetAmbientTrack>().AmbientTrack = new AudioClip { name = "Hall" };
		var chase = new AudioClip { name = "Chase" };
		GameObject music = Trigger(15);
		music.AddComponent<MusicTrigger>().Track = chase;
		Frames(10, KeyCode.W);
		float full = pc.AmbientMusic.volume;
		Frames(10);
		// The ambient track fades down before it is swapped.
		Assert.True(pc.AmbientMusic.volume < full);
		Assert.Same(levelAmbient, pc.AmbientMusic.clip);
		Frames(30);
		Assert.Same(vents, pc.AmbientMusic.clip);
		Frames(24, KeyCode.W);
		Frames(40);
		Assert.Same(levelAmbient, pc.AmbientMusic.clip);
		Assert.True(pc.AmbientMusic.isPlaying);
		Frames(24, KeyCode.W);
		Assert.Same(chase, pc.LoopMusic.clip);
		Assert.True(pc.LoopMusic.isPlaying);
		// The music trigger destroys itself once it has fired.
		Assert.False(music);
	}

	[Fact]
	public void M12_TheOpeningFallsThroughLogosAndIntroHandsIntoTheLevel() {
		PlayerPrefs.SetInt("StartWords", 1);
		Play.Load("PreLevel1");
		PC1 pc = GameObject.Find("Player").GetComponent<PC1>();
		pc.transform.position = new Vector3(0, 40, 0);
		GameObject slow = Trigger(0, 30, 4);
		slow.AddComponent<FallSlow>();
		Trigger(0, 26, 4).AddComponent<FallSound>();
		var normal = Trigger(0, 20, 4).AddComponent<FallSlow>();
		// A type 1 FallSlow removes its target, here the slow trigger above it.
		normal.type = 1;
		normal.target = slow;
		Frames(30);
		// Inside the slow trigger FallDamp drops below 0.8 and the weapon mesh is hidden.
		Assert.True(pc.FallDamp < 0.8f);
		Assert.True(Heard(pc.sounds[26]));
		Assert.False(pc.weaponMesh[1].enabled);
		Frames(25);
		Assert.True(pc.FallDamp > 0.9f);
		Assert.False(slow);

		Assert.True(pc.OpeningSequence);
		Assert.True(pc.DFELogo.activeSelf);
		// Each click advances one logo. The empty frame keeps the second click separate.
		Frames(1, KeyCode.Mouse0);
		Assert.True(pc.ROOTLogo.activeSelf);
		Frames(1);
		Frames(1, KeyCode.Mouse0);
		Assert.True(pc.pcanim.animation.IsPlaying("IntroHands"));
		Assert.True(pc.ArmRRend.enabled);
		Frames(110);
		Assert.True(pc.weaponMesh[1].enabled);
		Assert.True(pc.ChapterHeader.activeSelf);
		Assert.True(pc.OpeningSequence);
		Frames(70);
		// The opening ends 181 frames after the intro hands start. Only then does W move the
		// player.
		Assert.False(pc.OpeningSequence);
		Assert.False(pc.OpeningPlane);
		Vector3 at = pc.transform.position;
		Frames(10, KeyCode.W);
		Assert.True(pc.transform.position.x > at.x + 2);
	}

	[Fact]
	public void M12_TheOpeningPlaneFadesInThenOutInSeconds() {
		Play.Load("PreLevel1");
		Frames(1);
		FadeOutMaterial plane = PC1.Pc.OpeningPlane;
		plane.fadingIn = true;
		plane.enabled = true;
		Frames(70);
		// A plane set to fade in fades back out and destroys itself within 70 frames.
		Assert.False(plane);
	}

	[Fact]
	public void M12_OpeningObjectsMoveAndFaceThePlayer() {
		Make("Player", new Vector3(10, 0, 0));
		var mover = Make("Debris", Vector3.zero).AddComponent<Move>();
		var watcher = Make("Watcher", Vector3.zero).AddComponent<LookAtPC>();
		var smoke = Make("Smoke", Vector3.zero).AddComponent<FadeOutParticle>();
		smoke.lifeTime = 0.5f;
		smoke.partSyst = new[] { smoke.gameObject.AddComponent<ParticleSystem>() };
		Frames(20);
		// Move carries the debris 10 units along +Z in 20 frames.
		Assert.Equal(10f, mover.transform.position.z, 3);
		// From the origin toward the player at (10, 0, 0) the yaw is 90° and the pitch 0°, since
		// both are at the same height.
		Assert.Equal(90f, watcher.transform.eulerAngles.y, 1);
		Assert.Equal(0f, watcher.transform.eulerAngles.x, 1);
		Assert.True(smoke.partSyst[0].startColor.a < 100);
		Frames(30);
		// With a lifetime of 0.5 s the smoke is destroyed within 50 frames.
		Assert.False(smoke);
	}

	[Fact]
	public void M13_DialogueTriggersPauseForShellsWordsAdvancedByClicks() {
		PC1 pc = Level();
		pc.words = new[] { "Wake up.", "Walk on." };
		pc.eof = new[] { 1 };
		var talk = Trigger(3).AddComponent<DialogueTrigger>();
		Scenes.Fill(talk);
		var message = Trigger(9).AddComponent<MessageTrigger>();
		message.message = "Find the exit";
		Frames(10, KeyCode.W);
		Assert.False(talk);
		// Dialogue stops time and hides the health window while it shows.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pc.GUIscr.DialoguePopUp.activeInHierarchy);
		Assert.False(pc.healthWindow.activeSelf);
		Assert.Equal("Wake up.", pc.dialogueText.text);
		Frames(6);
		// A click shows the next line. Time comes back only after the click past "Walk on.".
		Frames(1, KeyCode.Mouse0);
		Frames(1);
		Assert.Equal("Walk on.", pc.dialogueText.text);
		Frames(3);
		Frames(1, KeyCode.Mouse0);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pc.GUIscr.DialoguePopUp.activeSelf);
		Assert.True(pc.healthWindow.activeSelf);
		Frames(30, KeyCode.W);
		// The message trigger shows its text in the tooltip window.
		Assert.Equal("Find the exit", pc.tooltipText.text);
		Assert.True(pc.tooltipWindow.activeSelf);

		pc = Level("Epilogue");
		pc.words = new[] { "So it ends." };
		pc.eof = new[] { 0 };
		Animation shell = Scenes.Shell(new Vector3(3, 1.3f, 20));
		var scene = Trigger(3).AddComponent<ShellDialogueScene>();
		scene.CamTarget = shell.transform;
		scene.Shell = shell;
		Frames(10, KeyCode.W);
		Assert.True(pc.specialLook);
		Assert.Equal("So it ends.", pc.dialogueText.text);
		Assert.True(pc.GUIscr.DialoguePopUp.activeInHierarchy);
		Assert.True(shell.IsPlaying("NewTurnAround"));
		Frames(40);
		Assert.True(shell.IsPlaying("NewTalking"));
		Vector3 toShell = shell.transform.position - pc.transform.position;
		// The player is turned until the shell lies along its right axis, within a dot of 0.95.
		Assert.True(Vector3.Dot(pc.transform.right, toShell.normalized) > 0.95f);
	}

	[Fact]
	public void M14_EndTutorialOpensTheCompleteMenuAndTheEndSceneEndsTheSpecialCamera() {
		PC1 pc = Level("Knockout");
		GameObject end = Trigger(3);
		end.name = "EndTrigger";
		end.AddComponent<EndTutorial>();
		Frames(10, KeyCode.W);
		// EndTutorial destroys its trigger, pauses and opens the complete menu instead of the
		// pause menu.
		Assert.False(end);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pc.isPaused);
		Assert.True(pc.GUIscr.TutorialCompleteMenu.activeInHierarchy);
		Assert.False(pc.GUIscr.PauseMenu.activeSelf);
		Assert.False(pc.healthWindow.activeSelf);

		pc = Level("Epilogue");
		pc.words = new[] { "They are here." };
		pc.eof = new[] { 0 };
		var shellScene = Trigger(3).AddComponent<ShellDialogueScene>();
		shellScene.CamTarget = Make("Target", new Vector3(3, 1.3f, 20)).transform;
		Frames(10, KeyCode.W);
		Assert.True(pc.specialLook);
		EndScene cutscene = Scenes.EndCutscene(new Vector3(10, 2, 0));
		Frames(21);
		// The cutscene draws its first line after 21 frames and a second 29 frames later, each
		// starting at the matching Places entry.
		LineRenderer line1 = Assert.Single(Engine.Components<LineRenderer>());
		Assert.True(Heard(cutscene.Sounds[0]));
		Frames(29);
		LineRenderer line2 = Assert.Single(Engine.Components<LineRenderer>(), line => line != line1);
		Assert.Equal(cutscene.Places[0].position, line1.positions[0]);
		Assert.Equal(cutscene.Places[1].position, line2.positions[0]);
		// Sounds[1] plays twice within the first 50 frames.
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("SoundEffect").Count(s => s.audio.clip == cutscene.Sounds[1]));
		Frames(41);
		Assert.False(cutscene);
		// The cutscene is gone by frame 91 and ends the player's special look.
		Assert.False(pc.specialLook);
	}

	[Fact]
	public void M15_TheFreeCameraReplacesThePlayerAndMovesAtItsSpeeds() {
		PC1 pc = Level();
		pc.hasFlyCam = true;
		Frames(1, KeyCode.B);
		// B destroys the player and its HUD once hasFlyCam is set.
		Assert.False(pc);
		Assert.False(pc.HUDMaster);
		Transform cam = GameObject.Find("FreeCamera").transform;
		System.Func<int, KeyCode[], float> moved = (n, keys) => {
			Vector3 at = cam.position;
			Frames(n, keys);
			return (cam.position - at).magnitude;
		};
		Vector3 view = GameObject.Find("FreeCam").transform.forward, from = cam.position;
		// 4 frames are 0.2 s, so each expectation is speed × 0.2: 5 walking, 10 with shift.
		Assert.Equal(5 * 0.2f, moved(4, new[] { KeyCode.W }), 3);
		Assert.Equal(1f, Vector3.Dot((cam.position - from).normalized, view), 3);
		Assert.Equal(10 * 0.2f, moved(4, new[] { KeyCode.W, KeyCode.LeftShift }), 3);
		Frames(1, KeyCode.Tab);
		// Tab switches to 1.75 for Space, and Alpha3 sets 2 for strafing and for LeftControl.
		Assert.Equal(1.75f * 0.2f, moved(4, new[] { KeyCode.Space }), 3);
		Frames(1, KeyCode.Alpha3);
		Assert.Equal(2f * 0.2f, moved(4, new[] { KeyCode.D }), 3);
		Assert.Equal(2f * 0.2f, moved(4, new[] { KeyCode.LeftControl }), 3);
	}
}
