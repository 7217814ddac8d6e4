/*
 * Loads, applies and saves the PC1 player's gameplay, sound and key-binding settings through
 * PlayerPrefs, and starts a level load. Each group has a flag key ("SetGameplay", "SetSound",
 * "SetKeys"). The load methods read the saved values only when their flag is 1 and otherwise fall
 * back to the same defaults the Reset methods use. Key bindings come in two sets. The menu* fields
 * are pending choices, edited by BindKey and shown in KeyText. The live fields are what
 * ApplyKeybinds copies from them and saves. SetKeybindsToPrefs fills the live set, and
 * SetKeybindsToCurrentSettings then copies it into the menu set. Sound values take effect only
 * when ApplySound runs.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class PC1 : MonoBehaviour 
{
	//GAMEPLAY SNIPPETS
	public void ResetGameplay()
	{
		isCrouchToggle = true;
		isSneakToggle = true;
		dialogue = 1;
		fov = 80;
		sensitivity = 400;
	}
	
	/// <summary>
	/// Saved values are used only when the "SetGameplay" flag is exactly 1; any other value,
	/// including the 0 returned for a missing key, takes the default branch.
	/// </summary>
	void SetGameplayVarToCurrentSettings()
	{	
		if(PlayerPrefs.GetInt("SetGameplay") == 1)
		{
			fov = PlayerPrefs.GetFloat("FOV");
			sensitivity = PlayerPrefs.GetFloat("Sensitivity");
			dialogue = PlayerPrefs.GetInt("Dialogue");
			
			// The saved ints are treated as booleans: 1 turns the toggle on, and any other value
			// turns it off.
			if(PlayerPrefs.GetInt("CrouchToggle") == 1)
			{
				isCrouchToggle = true;
			}
			else
			{
				isCrouchToggle = false;
			}
			
			if(PlayerPrefs.GetInt("SneakToggle") == 1)
			{
				isSneakToggle = true;
			}
			else
			{
				isSneakToggle = false;
			}
		}
		else	// Reset gameplay settings to default
		{
			isCrouchToggle = true;
			isSneakToggle = true;
			dialogue = 1;
			fov = 80;
			sensitivity = 400;
		}
	}
	
	//SOUND SNIPPETS
	public void ApplySound()
	{
		// Music and pause tracks share musicvol, while the ambient track uses ambientvol. Both are
		// scaled by baseVol and mastervol; for example, 0.7 * baseVol * 1 for music at the default
		// settings.
		LoopMusic.volume = musicvol * baseVol * mastervol;
		PauseMusic.volume = musicvol * baseVol * mastervol;
		AmbientMusic.volume = ambientvol * baseVol * mastervol;
		
		// Volumes are re-applied to every object tagged at the time of the call, so sounds spawned
		// later keep whatever volume they started with until ApplySound runs again.
		GameObject[] SoundEffectList = GameObject.FindGameObjectsWithTag("SoundEffect");
		
		
		for(int i = 0; i < SoundEffectList.Length; i++)
		{
			// Only objects with an AudioSource are changed. Each one's own SoundEffectVolume.vol
			// is multiplied by the category and master volumes; for example, 0.5 * 0.8 * 1 gives
			// 0.4.
			if(SoundEffectList[i].GetComponent<AudioSource>() != null)
			{
				SoundEffectList[i].GetComponent<AudioSource>().volume = SoundEffectList[i].GetComponent<SoundEffectVolume>().vol * soundvol * mastervol;
			}
		}
				
		GameObject[] AmbientList = GameObject.FindGameObjectsWithTag("AmbientSound");
		
		for(int i = 0; i < AmbientList.Length; i++)
		{
			if(AmbientList[i].GetComponent<AudioSource>() != null)
			{
				// Ambient objects follow the same rule but read AmbientSoundVolume.vol and scale
				// by ambientvol; for example, 1 * 0.75 * 1 gives 0.75.
				AmbientList[i].GetComponent<AudioSource>().volume = AmbientList[i].GetComponent<AmbientSoundVolume>().vol * ambientvol * mastervol;
			}
		}
		
		// mute == 1 means sound on. While loadDelay is still positive, the listener volume is left
		// as it is, so StartLoad's 10-second delay keeps sound from being turned back on mid-load;
		// mute == 0 silences all audio at once.
		if(mute == 1 && loadDelay <= 0)
		{
			AudioListener.volume = 1;
		}
		else if(mute == 0)
		{
			AudioListener.volume = 0;
		}
		
		PlayerPrefs.SetFloat("MasterVol", mastervol);
		PlayerPrefs.SetFloat("MusicVol", musicvol);
		PlayerPrefs.SetFloat("SoundVol", soundvol);
		PlayerPrefs.SetFloat("AmbientVol", ambientvol);
		PlayerPrefs.SetInt("Mute", mute);
		// Setting the flag makes SetSoundVarToCurrentSettings read these saved values instead of
		// the defaults on its next call.
		PlayerPrefs.SetInt("SetSound", 1);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Resets the fields only; call ApplySound afterwards to hear the change and save it.
	/// </summary>
	public void ResetSound()
	{
		mastervol = 1;
		musicvol = 0.7f;
		soundvol = 0.8f;
		ambientvol = 0.75f;
		mute = 1;

	}
	
	void SetSoundVarToCurrentSettings()
	{
		
		// A missing "SetSound" key reads as 0, so a first run lands in the default branch.
		if(PlayerPrefs.GetInt("SetSound") == 1)	// Player preferences already set
		{
			mastervol = PlayerPrefs.GetFloat("MasterVol");
			musicvol = PlayerPrefs.GetFloat("MusicVol");
			soundvol = PlayerPrefs.GetFloat("SoundVol");
			ambientvol = PlayerPrefs.GetFloat("AmbientVol");
			mute = PlayerPrefs.GetInt("Mute");
		}
		else	// Reset sound settings to default
		{
			mastervol = 1;
			musicvol = 0.7f;
			soundvol = 0.8f;
			ambientvol = 0.75f;
			mute = 1;
		}
	}

	
	//KEYBINDS SNIPPET	
	
	string ConvertKeyText(string txt)
	{
		// Turns a KeyCode name into its on-screen label. Digit keys lose their "Alpha" prefix and
		// the first two mouse buttons get readable names, while any other name is returned
		// unchanged, so "LeftShift" stays "LeftShift".
		if(txt == "Alpha1")
		{
			return "1";
		}
		else if(txt == "Alpha2")
		{
			return "2";
		}
		else if(txt == "Alpha3")
		{
			return "3";
		}
		else if(txt == "Alpha4")
		{
			return "4";
		}
		else if(txt == "Alpha5")
		{
			return "5";
		}
		else if(txt == "Alpha6")
		{
			return "6";
		}
		else if(txt == "Alpha7")
		{
			return "7";
		}
		else if(txt == "Alpha8")
		{
			return "8";
		}
		else if(txt == "Alpha9")
		{
			return "9";
		}
		else if(txt == "Alpha0")
		{
			return "0";
		}
		else if(txt == "Mouse0")
		{
			return "Left Click";
		}

		else if(txt == "Mouse1")
		{
			return "Right Click";
		}
		else
		{
			return txt;
		}
		
	}
	
	/// <summary>
	/// Changes only the pending menu bindings and their labels; ApplyKeybinds must run for the live
	/// controls and PlayerPrefs to change. Indices 16 to 18 are not set here, so menuweapon4 to
	/// menuweapon6 keep their current values.
	/// </summary>
	public void ResetKeybinds()
	{
		BindKey(0, KeyCode.W);
		BindKey(1, KeyCode.S);
		BindKey(2, KeyCode.D);
		BindKey(3, KeyCode.A);
		BindKey(4, KeyCode.Space);
		BindKey(5, KeyCode.LeftControl);
		BindKey(6, KeyCode.R);
		BindKey(7, KeyCode.F);
		BindKey(8, KeyCode.T);
		BindKey(9, KeyCode.LeftShift);
		BindKey(10, KeyCode.Q);
		BindKey(11, KeyCode.E);
		BindKey(12, KeyCode.Mouse0);
		BindKey(13, KeyCode.Alpha1);
		BindKey(14, KeyCode.Alpha2);
		BindKey(15, KeyCode.Alpha3);
		BindKey(19, KeyCode.Mouse1);
		BindKey(20, KeyCode.Tab);
		BindKey(21, KeyCode.C);
		BindKey(22, KeyCode.Y);
		BindKey(23, KeyCode.U);
		BindKey(24, KeyCode.Mouse1);
 		
	}
	
	/// <summary>
	/// Maps a slot index from 0 to 24 to one menu* field and its KeyText label at the same index.
	/// An index outside that range changes no binding, but binding mode is still ended.
	/// </summary>
	void BindKey(int keyToBind, KeyCode newKey)
	{
		if(keyToBind == 0)
		{
			menuforward = newKey;
			KeyText[0].text = ConvertKeyText(menuforward.ToString());
		}
		else if(keyToBind == 1)
		{
			menuback = newKey;
			KeyText[1].text = ConvertKeyText(menuback.ToString());
		}
		else if(keyToBind == 2)
		{
			menuright = newKey;
			KeyText[2].text = ConvertKeyText(menuright.ToString());
		}
		else if(keyToBind == 3)
		{
			menuleft = newKey;
			KeyText[3].text = ConvertKeyText(menuleft.ToString());
		}
		else if(keyToBind == 4)
		{
			menujump = newKey;
			KeyText[4].text = ConvertKeyText(menujump.ToString());
		}
		else if(keyToBind == 5)
		{
			menucrouch = newKey;
			KeyText[5].text = ConvertKeyText(menucrouch.ToString());
		}
		else if(keyToBind == 6)
		{
			menureload = newKey;
			KeyText[6].text = ConvertKeyText(menureload.ToString());
		}
		else if(keyToBind == 7)
		{
			menuuse = newKey;
			KeyText[7].text = ConvertKeyText(menuuse.ToString());
		}
		else if(keyToBind == 8)
		{
			menuTap = newKey;
			KeyText[8].text = ConvertKeyText(menuTap.ToString());
		}
		else if(keyToBind == 9)
		{
			menuMelee = newKey;
			KeyText[9].text = ConvertKeyText(menuMelee.ToString());
		}
		else if(keyToBind == 10)
		{
			menuLeanL = newKey;
			KeyText[10].text = ConvertKeyText(menuLeanL.ToString());
		}
		else if(keyToBind == 11)
		{
			menuLeanR = newKey;
			KeyText[11].text = ConvertKeyText(menuLeanR.ToString());
		}
		else if(keyToBind == 12)
		{
			menuShoot = newKey;
			KeyText[12].text = ConvertKeyText(menuShoot.ToString());
		}
		else if(keyToBind == 13)
		{
			menuweapon1 = newKey;
			KeyText[13].text = ConvertKeyText(menuweapon1.ToString());
		}
		else if(keyToBind == 14)
		{
			menuweapon2 = newKey;
			KeyText[14].text = ConvertKeyText(menuweapon2.ToString());
		}
		else if(keyToBind == 15)
		{
			menuweapon3 = newKey;
			KeyText[15].text = ConvertKeyText(menuweapon3.ToString());
		}
		else if(keyToBind == 16)
		{
			menuweapon4 = newKey;
			KeyText[16].text = ConvertKeyText(menuweapon4.ToString());
		}
		else if(keyToBind == 17)
		{
			menuweapon5 = newKey;
			KeyText[17].text = ConvertKeyText(menuweapon5.ToString());
		}
		else if(keyToBind == 18)
		{
			menuweapon6 = newKey;
			KeyText[18].text = ConvertKeyText(menuweapon6.ToString());
		}
		else if(keyToBind == 19)
		{
			menuDodge = newKey;
			KeyText[19].text = ConvertKeyText(menuDodge.ToString());
		}
		else if(keyToBind == 20)
		{
			menutoggleSpeed = newKey;
			KeyText[20].text = ConvertKeyText(menutoggleSpeed.ToString());
		}
		else if(keyToBind == 21)
		{
			menuHoller = newKey;
			KeyText[21].text = ConvertKeyText(menuHoller.ToString());
		}
		else if(keyToBind == 22)
		{
			menuNextWheel = newKey;
			KeyText[22].text = ConvertKeyText(menuNextWheel.ToString());
		}
		else if(keyToBind == 23)
		{
			menuPreviousWheel = newKey;
			KeyText[23].text = ConvertKeyText(menuPreviousWheel.ToString());
		}
		else if(keyToBind == 24)
		{
			menuDrop = newKey;
			KeyText[24].text = ConvertKeyText(menuDrop.ToString());
		}
		
		// Runs after every branch, so any call to BindKey leaves key-capture mode.
		isBindingKeys = false;
	}
	
	public void ApplyKeybinds()	// Set current keybinds to player prefs
	{
		// Copies the pending menu choices into the live controls. After this, menu and live sets
		// match until BindKey changes a menu field again.
		forward = menuforward;
		back = menuback;
		right = menuright;
		left = menuleft;
		jump = menujump;
		crouch = menucrouch;
		reload = menureload;
		use = menuuse;
		tap = menuTap;
		Melee = menuMelee;
		LeanLeft = menuLeanL;
		LeanRight = menuLeanR;
		Shoot = menuShoot;
		weapon1 = menuweapon1;
		weapon2 = menuweapon2;
		weapon3 = menuweapon3;
		weapon4 = menuweapon4;
		weapon5 = menuweapon5;
		weapon6 = menuweapon6;
		toggleSpeed = menutoggleSpeed;
		Dodge = menuDodge;
		Holler = menuHoller;
		NextWheel = menuNextWheel;
		PreviousWheel = menuPreviousWheel;
		Drop = menuDrop;
		
		// Labels are refreshed for every slot except 16 to 18, which keep their current text.
		KeyText[0].text = ConvertKeyText(menuforward.ToString());
		KeyText[1].text = ConvertKeyText(menuback.ToString());
		KeyText[2].text = ConvertKeyText(menuright.ToString());
		KeyText[3].text = ConvertKeyText(menuleft.ToString());
		KeyText[4].text = ConvertKeyText(menujump.ToString());
		KeyText[5].text = ConvertKeyText(menucrouch.ToString());
		KeyText[6].text = ConvertKeyText(menureload.ToString());
		KeyText[7].text = ConvertKeyText(menuuse.ToString());
		KeyText[8].text = ConvertKeyText(menuTap.ToString());
		KeyText[9].text = ConvertKeyText(menuMelee.ToString());
		KeyText[10].text = ConvertKeyText(menuLeanL.ToString());
		KeyText[11].text = ConvertKeyText(menuLeanR.ToString());
		KeyText[12].text = ConvertKeyText(menuShoot.ToString());
		KeyText[13].text = ConvertKeyText(menuweapon1.ToString());
		KeyText[14].text = ConvertKeyText(menuweapon2.ToString());
		KeyText[15].text = ConvertKeyText(menuweapon3.ToString());
		KeyText[19].text = ConvertKeyText(menuDodge.ToString());
		KeyText[20].text = ConvertKeyText(menutoggleSpeed.ToString());
		KeyText[21].text = ConvertKeyText(menuHoller.ToString());
		KeyText[22].text = ConvertKeyText(menuNextWheel.ToString());
		KeyText[23].text = ConvertKeyText(menuPreviousWheel.ToString());
		KeyText[24].text = ConvertKeyText(menuDrop.ToString());

		
		// Each binding is stored as its KeyCode name, the same form SetKeybindsToPrefs parses back
		// with Enum.Parse.
		PlayerPrefs.SetString("forward", forward.ToString());
		PlayerPrefs.SetString("back", back.ToString());
		PlayerPrefs.SetString("right", right.ToString());
		PlayerPrefs.SetString("left", left.ToString());
		PlayerPrefs.SetString("jump", jump.ToString());
		PlayerPrefs.SetString("crouch", crouch.ToString());
		PlayerPrefs.SetString("reload", reload.ToString());
		PlayerPrefs.SetString("use", use.ToString());
		PlayerPrefs.SetString("tap", tap.ToString());
		PlayerPrefs.SetString("Melee", Melee.ToString());
		PlayerPrefs.SetString("LeanL", LeanLeft.ToString());
		PlayerPrefs.SetString("LeanR", LeanRight.ToString());
		PlayerPrefs.SetString("Shoot", Shoot.ToString());
		PlayerPrefs.SetString("weapon1", weapon1.ToString());
		PlayerPrefs.SetString("weapon2", weapon2.ToString());
		PlayerPrefs.SetString("weapon3", weapon3.ToString());
		PlayerPrefs.SetString("weapon4", weapon4.ToString());
		PlayerPrefs.SetString("weapon5", weapon5.ToString());
		PlayerPrefs.SetString("weapon6", weapon6.ToString());
		PlayerPrefs.SetString("Dodge", Dodge.ToString());
		PlayerPrefs.SetString("toggleSpeed", toggleSpeed.ToString());
		PlayerPrefs.SetString("Holler", Holler.ToString());
		PlayerPrefs.SetString("NextWheel", NextWheel.ToString());
		PlayerPrefs.SetString("PreviousWheel", PreviousWheel.ToString());
		PlayerPrefs.SetString("Drop", Drop.ToString());
		// Sets the flag marking that a full set of keybinds has been saved.
		PlayerPrefs.SetInt("SetKeys", 1);
		
		PlayerPrefs.Save();
		
	}
	
	/// <summary>
	/// Enum.Parse throws on an empty or unknown name, so every key read here, except "Drop", must
	/// already hold a valid KeyCode name, as written by ApplyKeybinds.
	/// </summary>
	public void SetKeybindsToPrefs()	// Set local controls to PlayerPrefs
	{
		forward = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("forward"));
		back = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("back"));
		right = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("right"));
		left = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("left"));
		jump = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("jump"));
		crouch = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("crouch"));
		reload = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("reload"));
		use = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("use"));
		tap = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("tap"));
		Melee = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Melee"));
		LeanLeft = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("LeanL"));
		LeanRight = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("LeanR"));
		Shoot = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Shoot"));
		Dodge = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Dodge"));
		weapon1 = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon1"));
		weapon2 = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon2"));
		weapon3 = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon3"));
		weapon4 = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon4"));
		weapon5 = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon5"));
		weapon6 = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon6"));
		toggleSpeed = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("toggleSpeed"));
		Holler = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Holler"));
		NextWheel = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("NextWheel"));
		PreviousWheel = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("PreviousWheel"));
		// An empty "Drop" entry is not parsed. Instead, the current Drop value is written to that
		// key, and Drop keeps its value. This write is not followed by PlayerPrefs.Save here.
		if(PlayerPrefs.GetString("Drop") == string.Empty)	// Necessary for players who have opened config menu prior to Drop being added
		{
			PlayerPrefs.SetString("Drop", Drop.ToString());
		}
		else
		{
			Drop = (KeyCode) System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Drop"));
		}
	}
	
	/// <summary>
	/// Copies the live bindings into the menu set so the settings screen starts from what is in
	/// effect. It does not refresh the KeyText labels.
	/// </summary>
	public void SetKeybindsToCurrentSettings()	// Load local keybinds to menu
	{
		menuforward = forward;
		menuback = back;
		menuright = right;
		menuleft = left;
		menujump = jump;
		menucrouch = crouch;
		menureload = reload;
		menuuse = use;
		menuTap = tap;
		menuMelee = Melee;
		menuLeanL = LeanLeft;
		menuLeanR = LeanRight;
		menuShoot = Shoot;
		menuweapon1 = weapon1;
		menuweapon2 = weapon2;
		menuweapon3 = weapon3;
		menuweapon4 = weapon4;
		menuweapon5 = weapon5;
		menuweapon6 = weapon6;
		menutoggleSpeed = toggleSpeed;
		menuDodge = Dodge;
		menuHoller = Holler;
		menuNextWheel = NextWheel;
		menuPreviousWheel = PreviousWheel;
		menuDrop = Drop;
	}
	
	//MENU SNIPPETS
	
	public void StartLoad(string LevelToLoad)
	{
		// Hides the HUD and unlocks the cursor before showing the settings root with the chosen
		// theme; theme 1 selects the black theme, and any other value selects the classic theme.
		DisableHUD();
		Screen.lockCursor = false;
		menu = 0;
		ConfigMaster.SetActive(true);
		if(theme == 1)
		{
			blackTheme.SetActive(true);
			classicTheme.SetActive(false);
		}
		else
		{
			blackTheme.SetActive(false);
			classicTheme.SetActive(true);
		}
		
		GUIscr.LoadDelay();
		// A positive loadDelay holds off ApplySound's unmute until it reaches 0 or below.
		loadDelay = 10f;
		isPreLoad = true;
		musicFade = 1f;
		levelToLoad = LevelToLoad;
		// realtimeSinceStartup is not affected by Time.timeScale, so this start time stays valid
		// even if the game is paused during the load.
		startLoadTime = Time.realtimeSinceStartup;
	}
}
