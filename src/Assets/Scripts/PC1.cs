using UnityEngine;
using System.Collections.Generic; // Needed for Lists
using UnityEngine.UI;         // Needed for UI controls

public partial class PC1 : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// The static reference is set first so anything reached later in this method can already
		// use it.
		Pc = this;
		// Tell the world if this is on Steam (for button graphics) (this REALLY is stupid)
		pubIsSteamBuild = IsSteamBuild;
		
		AudioListener.volume = 0f;
		
		CurrentAmbientTrack = AmbientMusic.clip;
		
		// Find the numbered geometries because for some fucking reason it doesn't update the numbers in the inspector
		if (CurrentLevel >= 0 && LevelGeometry[CurrentLevel] != null) {
			TileMat = LevelGeometry[CurrentLevel].renderer.material;
		}
		else if (LevelGeo != null) {
			TileMat = LevelGeo.renderer.material;
		}
		// Levels 7 to 9 touch indices 7, 8 and 9, so LevelGeometry needs at least 10 entries
		// whatever the current level is.
		if (CurrentLevel == 7) {
			LevelGeometry[8].renderer.material.SetColor("_SkyColor", TileMat.GetColor("_SkyColor"));
			LevelGeometry[8].renderer.material.SetColor("_GridColor", TileMat.GetColor("_GridColor"));
		}
		if (CurrentLevel == 8) {
			LevelGeometry[9].renderer.material.SetColor("_SkyColor", TileMat.GetColor("_SkyColor"));
			LevelGeometry[9].renderer.material.SetColor("_GridColor", TileMat.GetColor("_GridColor"));
			LevelGeometry[8].renderer.material = TileMat;
			LevelGeometry[8].renderer.material.SetColor("_SkyColor", TileMat.GetColor("_SkyColor"));
			LevelGeometry[8].renderer.material.SetColor("_GridColor", TileMat.GetColor("_GridColor"));
			LevelGeometry[7].renderer.material = TileMat;
			LevelGeometry[7].renderer.material.SetColor("_SkyColor", TileMat.GetColor("_SkyColor"));
			LevelGeometry[7].renderer.material.SetColor("_GridColor", TileMat.GetColor("_GridColor"));
		}
		if (CurrentLevel == 9) {
			LevelGeometry[8].renderer.material.SetColor("_SkyColor", TileMat.GetColor("_SkyColor"));
			LevelGeometry[8].renderer.material.SetColor("_GridColor", TileMat.GetColor("_GridColor"));
			LevelGeometry[9].renderer.material.SetColor("_SkyColor", TileMat.GetColor("_SkyColor"));
			LevelGeometry[9].renderer.material.SetColor("_GridColor", TileMat.GetColor("_GridColor"));
		}
		
		// Make sure the GUI isn't a child of this object so they don't get destroyed
		// By default it's a child since that lets it be prefab-editable
		HUDMaster.transform.parent = null;
		// It stays detached and inactive until setup ends, then is shown again near the end of
		// this method.
		ConfigMaster.transform.SetParent(null);
		ConfigMaster.SetActive(false); // Deactivate the config menu
		
		// And get the Look script out of this object's child, the camera
		lookScr = look.gameObject.GetComponent<Look>();

		// WE CAN ONLY ADJUST CONFIG SETTINGS OUTSIDE THE GAME NOW
		// But there can be a check if we are loading from the main menu
		if (PlayerPrefs.GetInt("loadLevel") == 1 && !Testing) {
			PauseMenu.pause1 = false;
		}
		
		// This is scratch space for int-to-bool prefs. Any nonzero UseCustomColors turns custom
		// colors on, but the crouch and sneak toggles need exactly 1.
		int loadedSettings;

		// Retrieve the graphics from prefs (this needs to be before the colors are picked)
		if (PlayerPrefs.GetInt("SetGraphics") == 1)
		{
			textres = PlayerPrefs.GetInt("TextureRes");
			antialiasing = PlayerPrefs.GetInt("AntiAliasing");
			vsync = PlayerPrefs.GetInt("VSync");
			aniso = PlayerPrefs.GetInt("Aniso");
			PrimeColor.r = PlayerPrefs.GetFloat("PreTilePrimR");
			PrimeColor.g = PlayerPrefs.GetFloat("PreTilePrimG");
			PrimeColor.b = PlayerPrefs.GetFloat("PreTilePrimB");
			SecondaryColor.r = PlayerPrefs.GetFloat("PreTileSecR");
			SecondaryColor.g = PlayerPrefs.GetFloat("PreTileSecG");
			SecondaryColor.b = PlayerPrefs.GetFloat("PreTileSecB");
			CustomPrime.r = PlayerPrefs.GetFloat("TilePrimR");
			CustomPrime.g = PlayerPrefs.GetFloat("TilePrimG");
			CustomPrime.b = PlayerPrefs.GetFloat("TilePrimB");
			CustomSec.r = PlayerPrefs.GetFloat("TileSecR");
			CustomSec.g = PlayerPrefs.GetFloat("TileSecG");
			CustomSec.b = PlayerPrefs.GetFloat("TileSecB");
			
			loadedSettings = PlayerPrefs.GetInt("UseCustomColors");
			if (loadedSettings == 0) {
				useCustColors = false;
			}
			else {
				useCustColors = true;
			}
			
			ApplyGraphics();
		}
		else {
			// Without saved prefs, the current settings are copied into the variables so Apply
			// always receives filled values; the same holds for the blocks below.
			SetGraphicsVarToCurrentSettings();
			ApplyGraphics();
		}

		// Retrieve the gameplay options from prefs
		if (PlayerPrefs.GetInt("SetGameplay") == 1)
		{
			fov = PlayerPrefs.GetFloat("FOV");
			dialogue = PlayerPrefs.GetInt("Dialogue");
			sensitivity = PlayerPrefs.GetFloat("Sensitivity");
			theme = PlayerPrefs.GetInt("Theme");
			
			loadedSettings = PlayerPrefs.GetInt("CrouchToggle");
			if (loadedSettings == 1) {
				isCrouchToggle = true;
			}
			else {
				isCrouchToggle = false;
			}
			loadedSettings = PlayerPrefs.GetInt("SneakToggle");
			if (loadedSettings == 1) {
				isSneakToggle = true;
			}
			else {
				isSneakToggle = false;
			}
			
			ApplyGameplay();
		}
		else {
			SetGameplayVarToCurrentSettings();
			ApplyGameplay();
		}
		// Retrieve the sound options from prefs
		if (PlayerPrefs.GetInt("SetSound") == 1)
		{
			mastervol = PlayerPrefs.GetFloat("MasterVol");
			musicvol = PlayerPrefs.GetFloat("MusicVol");
			soundvol = PlayerPrefs.GetFloat("SoundVol");
			ambientvol = PlayerPrefs.GetFloat("AmbientVol");
			mute = PlayerPrefs.GetInt("Mute");
			
			ApplySound();
		}
		else {
			SetSoundVarToCurrentSettings();
			ApplySound();
		}
		// Set up keybinds
		if (PlayerPrefs.GetInt("SetKeys") == 1) {
			// First set the things that have changed since prefs (if any)
			SetKeybindsToPrefs();
			// Then get those and set all the input vars
			SetKeybindsToCurrentSettings();
			ApplyKeybinds();
		}
		else {
			// Else use the default ones
			SetKeybindsToCurrentSettings();
			ApplyKeybinds();
		}
		
		// Remember the direction the character and camera are pointing, for later.
		OriginalRotation = transform.localRotation;
		
		Screen.lockCursor = true;
		Player = this.transform;
		// Time.timeScale is global and outlives scene loads, so a paused value from an earlier
		// scene would persist without this.
		Time.timeScale = 1;
		
		// Wraith Episode Two: with scratch-off dialogue, show the normal door instead of the inaccurate one
		if (CurrentLevel == 2 && InaccDoor != null && NormDoor != null && dialogue == 0) {
			NormDoor.SetActive(true);
			InaccDoor.SetActive(false);
		}
		
		// Reload to check points if checkpoints are used
		// Episode Two
		if (CurrentLevel == 6 && PlayerPrefs.GetInt("AtWraith1") == 1) {
			// Wraith1 needs exactly 1, while Wraith2 accepts any value of 1 or more.
			LoadCheckPoint();
		}
		// Episode Three
		if (CurrentLevel == 7 && PlayerPrefs.GetInt("AtWraith2") >= 1) {
			LoadCheckPoint();
		}
		
		//	Weapon locks
		// Shotgun
		if (PlayerPrefs.GetInt("ShotgunLevel") == 0) { // If the levels don't exist in prefs yet
			// GetInt returns 0 for a missing key, so 0 means unset. With 11 stored and
			// CurrentLevel 7, 11 <= 7 is false and no shotgun is given.
			PlayerPrefs.SetInt("ShotgunLevel", 11);
		}
		int gotShotgun = PlayerPrefs.GetInt("ShotgunLevel");
		if (gotShotgun <= CurrentLevel) {
			hasShotgun = true;
		}
		// Pistol
		if (PlayerPrefs.GetInt("PistolLevel") == 0) { // If the levels don't exist in prefs yet
			PlayerPrefs.SetInt("PistolLevel", 11);
		}
		int gotPistol = PlayerPrefs.GetInt("PistolLevel");
		if (gotPistol <= CurrentLevel) {
			hasPistol = true;
		}
		// Tutorial
		if (CurrentLevel == -5) { // TUTORIAL ONLY
			hasPistol = true;
			hasShotgun = false;
		}
		
		// Start the idle animation of the current weapon
		if (weapon == 1) {
			pcanim.animation.CrossFade("IdleBlackjack", 0.1f);
		}
		else if (weapon == 2) {
			pcanim.animation.CrossFade("IdlePistol", 0.1f);
		}
		else if (weapon == 3) {
			pcanim.animation.CrossFade("IdleShotgun", 0.1f);
		}
		
		// If you have no pistol but are holding it, switch back
		if (!hasPistol && weapon == 2) {
			if (hasShotgun) {
				SwitchWeapons(3);
			}
			else {
				 SwitchWeapons(1);
			}
		}
		
		// Whether or not characters can talk at the start of the level
		// This avoids looking them all up every time PC1 doesn't want them to talk
		if (talkAtStart) {
			// Turn off talking if you're in one of the fake-out levels
			if (PlayerPrefs.GetInt("StartWords") == 0 && CurrentLevel >= 0) {
				// A missing StartWords key also reads as 0, which turns off start talk for every
				// level from 0 up.
				talkAtStart = false;
			}
		}
		
		// Hide the weapon and arms for the first level talk with SC dialogue set
		if (CurrentLevel == 0 && talkAtStart == true && dialogue == 1) {
			// weaponMesh is indexed by the weapon number (1 to 3), so it needs at least 4 entries.
			weaponMesh[weapon].enabled = false;
			ArmLRend.enabled = false;
			ArmRRend.enabled = false;
		}
		// Don't have tutorial lines for first level after dialogue move; just open the door
		if (CurrentLevel == 0) {
			if (talkAtStart == false || dialogue == 0) {
				Destroy(GameObject.Find("TalkTrigger0"));
				Destroy(GameObject.Find("LockDoorTrigger"));
				// The level 0 scene needs an object named BeginningDoor with a Door component, or
				// this throws.
				Door beginningDoor = GameObject.Find("BeginningDoor").GetComponent<Door>();
				beginningDoor.oneSide = true;
				// Probably not necessary to sync scratch ones, but better safe than sorry?
				Door[] childDoors = beginningDoor.transform.GetComponentsInChildren<Door>();
				foreach(Door door in childDoors) {
					door.oneSide = true; // Open and stay open
				}
				// Only x is replaced; height and depth are kept.
				transform.position = new Vector3(-104, transform.position.y, transform.position.z); // Start over the missing collider
			}
		}
		
		// Show the configurable HUD that is now separate.
		ConfigMaster.SetActive(true);
		// In rare cases, the LevelIntro object doesn't get turned on when starting the level, fix that
		GUIscr.LoadDelay();
		
		// Set run by default
		if (theme == 1) {
			RunByDefault = true;
		}
		else {
			RunByDefault = false;
		}
		if (!RunByDefault) {
			isRunning = false;
			// Without run-by-default the player starts sneaking at the walk speed, with speed and
			// its cap both 2.
			speed = 2.0f;
			beingSneaky = true;
			speedMax = 2.0f;
		}
		
		// Reset various
		Detections = 0;
		LevelRunTime = 0;
		
		// Engine (or Steam)-specific bullshit
		if (LongerLoadToFixFrameDrop) {
			loadDelay = 2f;
		}
	}
	
	void FixedUpdate() {
		
	}
}
