using UnityEngine;
using UnityEngine.UI;

public class GUIControl : MonoBehaviour {
	PC1 pcscr;
	public GameObject QuitMenu;
	public GameObject SettingsMenu;
	public GameObject PauseMenu;
	public GameObject GameplayTab;
	public GameObject AudioTab;
	public GameObject RenderingTab;
	public GameObject ColorTab;
	public GameObject BindPopUp;
	public GameObject SaveChangesPopUp;
	public GameObject SaveColorsPopUp;
	public GameObject TabsWindow;
	public GameObject LoadingScreen;
	public GameObject SolidBacking;
	public GameObject SolidBackingClassic;
	public GameObject TutorialCompleteMenu;
	public GameObject DialoguePopUp;
	public GameObject EdsDead;

	public GameObject Backing;			//GUI backing for options menu
	public bool UnsavedChanges;			//for if there are unsaved changes in the options menu
	
	//Initialize Gameplay Options
	public Slider fovSlider;
	public Text fovText;
	
	public Slider sensSlider;
	public Text sensText;

	public Toggle crouchToggle;
	public Toggle sneakToggle;
	
	public Toggle crouchHold;
	public Toggle sneakHold;
	
	public Toggle themeClassic;
	public Toggle themeBlack;

	public Toggle storyOn;
	public Toggle storyOff;

	//Initialize Rendering Options
	public Toggle texHigh;
	public Toggle texMed;
	public Toggle texLow;
	/// <summary>
	/// Cached selection for texture resolution (0 high, 1 medium, 2 low); lets SetTexRes ignore
	/// clicks on the option already chosen.
	/// </summary>
	private int theTexRes;		//stands for texture resolution

	public Toggle aa8;
	public Toggle aa4;
	public Toggle aa2;
	public Toggle aaOff;
	/// <summary>
	/// Cached anti-aliasing level (8, 4, 2 or 0); starts at 8 and keeps its old value if the stored
	/// setting is none of those.
	/// </summary>
	private int theAA = 8;

	public Toggle anisoOn;
	public Toggle anisoOff;

	public Toggle vsyncOn;
	public Toggle vsyncOff;
	
	private int nextTab;		//stands for nextMenu, for use in SaveChangesPopUp

	//Initialize Color Options
	public GameObject PrimSwatches;
	public GameObject SecSwatches;
	public Color PreviewPrime;
	public Color PreviewSec;

	public Material PreviewMat;		//for the test shape that appears in the menu
	
	public Color CustPreviewPrime;	//for when you're toggling custom
	public Color CustPreviewSec;	//for when you're toggling custom

	public Toggle useCustomColor;	//toggle for if you're using custom
	public Toggle usePresetColor;	//toggle for if you're using presets
	private bool usingCustom;

	public Slider primRSlider;
	public Slider primGSlider;
	public Slider primBSlider;
	public Text primRValue;
	public Text primGValue;
	public Text primBValue;

	public Slider secRSlider;
	public Slider secGSlider;
	public Slider secBSlider;
	public Text secRValue;
	public Text secGValue;
	public Text secBValue;

	public bool UnsavedColors;

	//Initialize AUdio Options
	public Slider masterSlider;
	public Slider musicSlider;
	public Slider fxSlider;
	public Slider ambientSlider;
	
	public Text masterValue;
	public Text musicValue;
	public Text fxValue;
	public Text ambientValue;

	public Toggle Mute;
	public Toggle UnMute;

	public Text NextTutorialText;
	
	// Use this for initialization
	void Start () {
		// Needs an object named "Player" carrying PC1; without it every handler that uses pcscr
		// throws.
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Unpause() {
		pcscr.ClosePauseMenu();
	}

	public void OpenQuitMenu() {
		QuitMenu.SetActive(true);
	}

	public void CancelQuit() {
		QuitMenu.SetActive(false);
	}

	public void QuitGame() {
		// Play time is added to the stored total only when NewRunThrough is 1; for example 120
		// stored plus 45 this level saves 165.
		if(PlayerPrefs.GetInt("NewRunThrough") == 1) {
			float temp = PlayerPrefs.GetFloat("PlayTime");
			PlayerPrefs.SetFloat("PlayTime", temp + pcscr.LevelLongRunTime);
		}
		Application.Quit();
	}

	public void OpenMainMenu() {
		// Adds this level's run time to the stored total before the scene load starts.
		if(PlayerPrefs.GetInt("NewRunThrough") == 1) {
			float temp = PlayerPrefs.GetFloat("PlayTime");
			PlayerPrefs.SetFloat("PlayTime", temp + pcscr.LevelLongRunTime);
		}

		TutorialCompleteMenu.SetActive(false);
		pcscr.StartLoad("Main Menu");
		PlayerPrefs.SetInt("LoadingMainMenu", 1);
	}

	public void DisablePauseMenu() {
		PauseMenu.SetActive(false);
	}

	public void OpenSettingsMenu() {
		DisablePauseMenu();
		SettingsMenu.SetActive(true);
		// Menu states used here: 0 settings closed, 1 settings open, 2 colour tab, 3 tutorial
		// complete or EdsDead screen.
		pcscr.menu = 1;
		pcscr.SetKeybindsToPrefs();
		pcscr.SetKeybindsToCurrentSettings();
		pcscr.ApplyKeybinds();

		//set the saved values for sensitivity and fov to the menu's display of it
		fovSlider.value = pcscr.fov;
		// The slider holds sensitivity divided by 100, so a stored 400 shows as 4.0; ApplyGameplay
		// multiplies by 100 to store it again.
		sensSlider.value = pcscr.sensitivity / 100f;
		
		fovText.text = "" + fovSlider.value.ToString("F0");
		sensText.text = "" + sensSlider.value.ToString("F1");

		////audio/////
		masterSlider.value = pcscr.mastervol;
		musicSlider.value = pcscr.musicvol;
		fxSlider.value = pcscr.soundvol;
		ambientSlider.value = pcscr.ambientvol;
		
		masterValue.text = "" + masterSlider.value.ToString("F2");
		musicValue.text = "" + musicSlider.value.ToString("F2");
		fxValue.text = "" + fxSlider.value.ToString("F2");
		ambientValue.text = "" + ambientSlider.value.ToString("F2");
		
		// pcscr.mute of 0 means the Mute toggle is on.
		if(pcscr.mute == 0) {
			Mute.isOn = true;
			UnMute.isOn = false;
		} else {
			Mute.isOn = false;
			UnMute.isOn = true;
		}
		
		//Set custom slider & value text to the stored values
		if(pcscr.useCustColors == true) {
			usingCustom = true;
			usePresetColor.isOn = false;
			useCustomColor.isOn = true;
		} else {
			usingCustom = false;
			usePresetColor.isOn = true;
			useCustomColor.isOn = false;
		}
		
		PreviewPrime = pcscr.PrimeColor;
		PreviewSec = pcscr.SecondaryColor;
		
		CustPreviewPrime = pcscr.CustomPrime;
		CustPreviewSec = pcscr.CustomSec;
		
		// The sliders work on 0 to 255 while Color channels are 0 to 1, so a channel of 0.5 shows
		// as 127.5; the value texts are unformatted and show the raw float.
		primRSlider.value = (pcscr.CustomPrime.r * 255);
		primGSlider.value = (pcscr.CustomPrime.g * 255);
		primBSlider.value = (pcscr.CustomPrime.b * 255);
		
		secRSlider.value = (pcscr.CustomSec.r * 255);
		secGSlider.value = (pcscr.CustomSec.g * 255);
		secBSlider.value = (pcscr.CustomSec.b * 255);
		
		primRValue.text = "" + primRSlider.value;
		primGValue.text = "" + primGSlider.value;
		primBValue.text = "" + primBSlider.value;
		
		secRValue.text = "" + secRSlider.value;
		secGValue.text = "" + secGSlider.value;
		secBValue.text = "" + secBSlider.value;
		
		SetTestColor();
		
		/////  gameplay  ////
		if(pcscr.isCrouchToggle == true) {
			crouchToggle.isOn = true;
			crouchHold.isOn = false;
		} else {
			crouchToggle.isOn = false;
			crouchHold.isOn = true;
		}
		
		if(pcscr.isSneakToggle == true) {
			sneakToggle.isOn = true;
			sneakHold.isOn = false;
		} else {
			sneakToggle.isOn = false;
			sneakHold.isOn = true;
		}
		
		if(pcscr.dialogue == 1) {
			storyOn.isOn = true;
			storyOff.isOn = false;
		} else {
			storyOn.isOn = false;
			storyOff.isOn = true;
		}
		
		if(pcscr.theme == 1) {
			themeBlack.isOn = true;
			themeClassic.isOn = false;
		} else {
			themeBlack.isOn = false;
			themeClassic.isOn = true;
		}
		
		//for graphics:
		
		//texture resolution
		//0 = high, 1 = medium, 2 = low
		if(pcscr.textres == 0) {
			theTexRes = 0;
			texHigh.isOn = true;
			texMed.isOn = false;
			texLow.isOn = false;
		} else if(pcscr.textres == 1) {
			theTexRes = 1;
			texHigh.isOn = false;
			texMed.isOn = true;
			texLow.isOn = false;
		} else if(pcscr.textres == 2) {
			theTexRes = 2;
			texHigh.isOn = false;
			texMed.isOn = false;
			texLow.isOn = true;
		}
		
		//antialiasing
		//8 = 8x, 4 = 4x, 2 = 2x, 0 = off
		if(pcscr.antialiasing == 8) {
			theAA = 8;
			aa8.isOn = true;
			aa4.isOn = false;
			aa2.isOn = false;
			aaOff.isOn = false;
		} else if(pcscr.antialiasing == 4) {
			theAA = 4;
			aa8.isOn = false;
			aa4.isOn = true;
			aa2.isOn = false;
			aaOff.isOn = false;
		} else if(pcscr.antialiasing == 2) {
			theAA = 2;
			aa8.isOn = false;
			aa4.isOn = false;
			aa2.isOn = true;
			aaOff.isOn = false;
		} else if(pcscr.antialiasing == 0) {
			theAA = 0;
			aa8.isOn = false;
			aa4.isOn = false;
			aa2.isOn = false;
			aaOff.isOn = true;
		} 
		
		//anisotropic filtering
		//1 = on, 0 = off
		if(pcscr.aniso == 1) {
			anisoOn.isOn = true;
			anisoOff.isOn = false;
		} else if(pcscr.aniso == 0) {
			anisoOn.isOn = false;
			anisoOff.isOn = true;
		}
		
		//vsync
		//1 = on, 0 = off
		if(pcscr.vsync == 1) {
			vsyncOn.isOn = true;
			vsyncOff.isOn = false;
		} else if(pcscr.vsync == 0) {
			vsyncOn.isOn = false;
			vsyncOff.isOn = true;
		}

		// Assigning slider values and toggle states above can raise their change handlers, which
		// set UnsavedChanges; clearing it last keeps a freshly opened menu from counting as
		// edited.
		UnsavedChanges = false;
	}

	public void ApplyGameplay() {
		// This also commits graphics and sound, so pressing Apply on the gameplay tab stores every
		// tab's settings.
		pcscr.ApplyKeybinds();			//apply the keybinds first
		
		ApplyGraphics();
		
		ApplySound();
		
		pcscr.fov = fovSlider.value;
		// Reverses the divide by 100 used when the menu opens, so slider 4 stores 400.
		pcscr.sensitivity = sensSlider.value * 100;
		
		pcscr.isCrouchToggle = crouchToggle.isOn;
		pcscr.isSneakToggle = sneakToggle.isOn;
		
		if(storyOn.isOn) {
			pcscr.dialogue = 1;
		} else {
			pcscr.dialogue = 0;
		}
		
		if(themeBlack.isOn == true) {
			pcscr.theme = 1;
		} else {
			pcscr.theme = 0;
		}
		
		pcscr.ApplyGameplay();
		UnsavedChanges = false;
	}
	
	public void ApplyGraphics() {
		//for graphics:
		
		//texture resolution
		//0 = high, 1 = medium, 2 = low
		pcscr.textres = theTexRes;
		
		//antialiasing
		//8 = 8x, 4 = 4x, 2 = 2x, 0 = off
		pcscr.antialiasing = theAA;
		
		//anisotropic filtering
		//1 = on, 0 = off
		if(anisoOn.isOn == true) {
			pcscr.aniso = 1;
		} else {
			pcscr.aniso = 0;
		}
		
		//vsync
		//1 = on, 0 = off
		if(vsyncOn.isOn == true) {
			pcscr.vsync = 1;
		} else {
			pcscr.vsync = 0;
		}
		
		pcscr.ApplyGraphics();
		UnsavedChanges = false;
	}
	
	/// <summary>
	/// Both the preset and the custom colours are stored whatever is selected; useCustColors
	/// decides which one is used.
	/// </summary>
	public void ApplyColors() {
		pcscr.PrimeColor = PreviewPrime;
		pcscr.SecondaryColor = PreviewSec;
		
		pcscr.CustomPrime = CustPreviewPrime;
		pcscr.CustomSec = CustPreviewSec;
		
		pcscr.useCustColors = usingCustom;
		
		// Colours take effect through the graphics apply path.
		pcscr.ApplyGraphics();	//applying new colors involves just running the ApplyGraphics function
		UnsavedColors = false;
	}

	public void ApplySound() {
		
		////audio/////
		pcscr.mastervol = masterSlider.value;
		pcscr.musicvol = musicSlider.value;
		pcscr.soundvol = fxSlider.value;
		pcscr.ambientvol = ambientSlider.value;
		
		// The mute flag is inverted against the toggle names: Mute on stores 0 and UnMute on
		// stores 1, matching how OpenSettingsMenu and SetSound read it back.
		if (Mute.isOn == true) {
			pcscr.mute = 0;
		} else {
			pcscr.mute = 1;
		}

		pcscr.ApplySound();
		UnsavedChanges = false;
	}

	/// <summary>
	/// Sets default values in the controls without applying them, but resets keybinds at once.
	/// </summary>
	public void RestoreGameplay() {
		//set defaults without applying
		fovSlider.value = 80;
		sensSlider.value = 4;
		
		crouchToggle.isOn = true;
		crouchHold.isOn = false;
		
		sneakToggle.isOn = true;
		sneakHold.isOn = false;

		storyOn.isOn = true;
		storyOff.isOn = false;

		themeBlack.isOn = true;
		themeClassic.isOn = false;
		
		pcscr.ResetKeybinds();
	}
	
	/// <summary>
	/// Only the tab currently shown is reset; the colour tab is not covered. Values are only shown,
	/// not applied, so the change is flagged.
	/// </summary>
	public void RestoreDefaults() {
		//only restores one tab at once
		
		if(GameplayTab.activeSelf == true) {
			//restore and apply gameplay settings
			pcscr.ResetKeybinds();
			ResetGameplay();
		} else if(RenderingTab.activeSelf == true) {
			//restore graphics
			ResetGraphics();
		} else if(AudioTab.activeSelf == true) {
			//restore sound
			ResetSound();
		}
		
		UnsavedChanges = true;
	}

	private void ResetGameplay() {
		fovSlider.value = 80;
		sensSlider.value = 4;
		
		fovText.text = "" + fovSlider.value.ToString("F0");
		sensText.text = "" + sensSlider.value.ToString("F1");
		
		crouchToggle.isOn = true;
		crouchHold.isOn = false;
		
		sneakToggle.isOn = true;
		sneakHold.isOn = false;

		storyOn.isOn = true;
		storyOff.isOn = false;

		themeBlack.isOn = true;
		themeClassic.isOn = false;
	}

	private void SetGameplay() {
		//Set custom slider & value text to the stored values
		fovSlider.value = pcscr.fov;
		sensSlider.value = pcscr.sensitivity / 100f;
		
		fovText.text = "" + fovSlider.value.ToString("F0");
		sensText.text = "" + sensSlider.value.ToString("F1");
		
		
		if(pcscr.isCrouchToggle == true) {
			crouchToggle.isOn = true;
			crouchHold.isOn = false;
		} else {
			crouchToggle.isOn = false;
			crouchHold.isOn = true;
		}
		
		if(pcscr.isSneakToggle == true) {
			sneakToggle.isOn = true;
			sneakHold.isOn = false;
		} else {
			sneakToggle.isOn = false;
			sneakHold.isOn = true;
		}

		if(pcscr.dialogue == 1) {
			storyOn.isOn = true;
			storyOff.isOn = false;
		} else {
			storyOn.isOn = false;
			storyOff.isOn = true;
		}

		if(pcscr.theme == 1) {
			themeBlack.isOn = true;
			themeClassic.isOn = false;
		} else {
			themeBlack.isOn = false;
			themeClassic.isOn = true;
		}
	}

	private void ResetSound() {	
		////audio/////
		//set defaults without applying
		masterSlider.value = 1f;
		musicSlider.value = 0.7f;
		fxSlider.value = 0.8f;
		ambientSlider.value = 0.75f;
		
		masterValue.text = "" + masterSlider.value.ToString("F2");
		musicValue.text = "" + musicSlider.value.ToString("F2");
		fxValue.text = "" + fxSlider.value.ToString("F2");
		ambientValue.text = "" + ambientSlider.value.ToString("F2");
		
		Mute.isOn = false;
		UnMute.isOn = true;
	}

	private void SetSound() {
		masterSlider.value = pcscr.mastervol;
		musicSlider.value = pcscr.musicvol;
		fxSlider.value = pcscr.soundvol;
		ambientSlider.value = pcscr.ambientvol;
		
		masterValue.text = "" + masterSlider.value.ToString("F2");
		musicValue.text = "" + musicSlider.value.ToString("F2");
		fxValue.text = "" + fxSlider.value.ToString("F2");
		ambientValue.text = "" + ambientSlider.value.ToString("F2");
		
		if(pcscr.mute == 0) {
			Mute.isOn = true;
			UnMute.isOn = false;
		} else {
			Mute.isOn = false;
			UnMute.isOn = true;
		}
	}

	private void ResetGraphics() {
		// Defaults are high textures, 2x anti-aliasing, anisotropic filtering on and vsync on;
		// theTexRes and theAA must be set with the toggles since apply reads them.
		texHigh.isOn = true;
		texMed.isOn = false;
		texLow.isOn = false;
		theTexRes = 0;
		
		aa8.isOn = false;
		aa4.isOn = false;
		aa2.isOn = true;
		aaOff.isOn = false;
		theAA = 2;
		
		anisoOn.isOn = true;
		anisoOff.isOn = false;
		
		vsyncOn.isOn = true;
		vsyncOff.isOn = false;
	}

	private void SetGraphics() {
		//set the texture resolution
		if(pcscr.textres == 0) {
			theTexRes = 0;
			texHigh.isOn = true;
			texMed.isOn = false;
			texLow.isOn = false;
		} else if(pcscr.textres == 1) {
			theTexRes = 1;
			texHigh.isOn = false;
			texMed.isOn = true;
			texLow.isOn = false;
		} else if(pcscr.textres == 2) {
			theTexRes = 2;
			texHigh.isOn = false;
			texMed.isOn = false;
			texLow.isOn = true;
		}
		
		//set the antialiasing
		if(pcscr.antialiasing == 8) {
			theAA = 8;
			aa8.isOn = true;
			aa4.isOn = false;
			aa2.isOn = false;
			aaOff.isOn = false;
		} else if(pcscr.antialiasing == 4) {
			theAA = 4;
			aa8.isOn = false;
			aa4.isOn = true;
			aa2.isOn = false;
			aaOff.isOn = false;
		} else if(pcscr.antialiasing == 2) {
			theAA = 2;
			aa8.isOn = false;
			aa4.isOn = false;
			aa2.isOn = true;
			aaOff.isOn = false;
		} else if(pcscr.antialiasing == 0) {
			theAA = 0;
			aa8.isOn = false;
			aa4.isOn = false;
			aa2.isOn = false;
			aaOff.isOn = true;
		} 
		
		//set the anisotropic filtering setting
		if(pcscr.aniso == 1) {
			anisoOn.isOn = true;
			anisoOff.isOn = false;
		} else if(pcscr.aniso == 0) {
			anisoOn.isOn = false;
			anisoOff.isOn = true;
		}
		
		//set vsync on/off
		if(pcscr.vsync == 1) {
			vsyncOn.isOn = true;
			vsyncOff.isOn = false;
		} else if(pcscr.vsync == 0) {
			vsyncOn.isOn = false;
			vsyncOff.isOn = true;
		}
	}

	private void RevertColors() {
		//Revert the colors to stored ones, when the user opens up the menu again
		if(pcscr.useCustColors == true) {
			usingCustom = true;
			usePresetColor.isOn = false;
			useCustomColor.isOn = true;
		} else {
			usingCustom = false;
			usePresetColor.isOn = true;
			useCustomColor.isOn = false;
		}
		
		PreviewPrime = pcscr.PrimeColor;
		PreviewSec = pcscr.SecondaryColor;
		
		CustPreviewPrime = pcscr.CustomPrime;
		CustPreviewSec = pcscr.CustomSec;
		
		primRSlider.value = (pcscr.CustomPrime.r * 255);
		primGSlider.value = (pcscr.CustomPrime.g * 255);
		primBSlider.value = (pcscr.CustomPrime.b * 255);
		
		secRSlider.value = (pcscr.CustomSec.r * 255);
		secGSlider.value = (pcscr.CustomSec.g * 255);
		secBSlider.value = (pcscr.CustomSec.b * 255);
		
		primRValue.text = "" + primRSlider.value;
		primGValue.text = "" + primGSlider.value;
		primBValue.text = "" + primBSlider.value;
		
		secRValue.text = "" + secRSlider.value;
		secGValue.text = "" + secGSlider.value;
		secBValue.text = "" + secBSlider.value;
		
		SetTestColor();
	}

	/// <summary>
	/// Returns to the pause menu without applying anything.
	/// </summary>
	public void CloseSettingsMenu() {
		SettingsMenu.SetActive(false);
		PauseMenu.SetActive(true);
		pcscr.menu = 0;
	}

	public void CancelButton() { //the cancel button in settings will prompt a "are you sure?" screen if there are unsaved changes
		//This is called when you hit the cancel button
		
		if(UnsavedChanges == true) {
			SaveGameplayPrompt();
		} else {
			CloseSettingsMenu();
		}
	}

	public void CancelColors() {
		//This is called when you hit the cancel button
		
		if(UnsavedColors == true) {
			SaveColorsPrompt();
		} else {
			CloseColorTab();
		}
	}

	public void OpenGameplayTab() {
		GameplayTab.SetActive(true);
		AudioTab.SetActive(false);
		RenderingTab.SetActive(false);
	}

	public void OpenRenderingTab() {
		GameplayTab.SetActive(false);
		AudioTab.SetActive(false);
		RenderingTab.SetActive(true);
	}

	public void OpenAudioTab() {
		GameplayTab.SetActive(false);
		AudioTab.SetActive(true);
		RenderingTab.SetActive(false);
	}

	public void OpenColorTab() {
		// Reverting first drops colour edits that were discarded or left unsaved, since
		// DiscardColors never writes them back.
		RevertColors();
		RenderingTab.SetActive(false);
		TabsWindow.SetActive(false);
		ColorTab.SetActive(true);
		pcscr.menu = 2;
	}

	public void CloseColorTab() {
		RenderingTab.SetActive(true);
		ColorTab.SetActive(false);
		TabsWindow.SetActive(true);
		pcscr.menu = 1;
	}

	public void BindKey(int ToBind) {		//For the key rebind buttons. Opens up the pop up
		BindPopUp.SetActive(true);
		pcscr.isBindingKeys = true;
		pcscr.KeyToBeBound = ToBind;			//to identify what key was selected
		// Flagged as soon as the popup opens, whether or not a key is then bound.
		UnsavedChanges = true;
	}

	public void CloseBindPopUp() {
		BindPopUp.SetActive(false);
	}

	public void SaveGameplayPrompt() {
		//Open up the Pop Up Menu, to ask if you want to save changes
		SaveChangesPopUp.SetActive(true);
	}

	public void SaveColorsPrompt() {
		//Open up the Pop Up Menu, to ask if you want to save changes
		SaveColorsPopUp.SetActive(true);
		
	}

	/// <summary>
	/// Only the colour tab closes; the player stays in the settings menu on the rendering tab.
	/// </summary>
	public void SaveColors() {
		//This is called if the player selected 'Save', in the new SaveColorsPopUp menu
		//Save colors, doesn't take the player back to the main portion of the settings menu, just closes the colors tab
		
		ApplyColors();		//Applying colors is the same as saving, so this function will save these changes
		SaveColorsPopUp.SetActive(false);
		ColorTab.SetActive(false);
		RenderingTab.SetActive(true);
		TabsWindow.SetActive(true);
		pcscr.menu = 1;
		
		UnsavedColors = false;
	}
	
	/// <summary>
	/// Nothing is written to pcscr here; the preview values are reset from pcscr the next time
	/// OpenColorTab runs RevertColors.
	/// </summary>
	public void DiscardColors() {
		//This is called if the player selected 'Discard', in the new SaveColorsPopUp menu
		//Discard changes, doesn't take the player back to the main portion of the settings menu, just closes the colors tab
		
		//Closing this window doesn't actually alter any settings, so this will just act as if you hit save, but without changing settings
		SaveColorsPopUp.SetActive(false);
		ColorTab.SetActive(false);
		RenderingTab.SetActive(true);
		TabsWindow.SetActive(true);
		pcscr.menu = 1;
		
		UnsavedColors = false;
	}

	public void SaveChanges() {
		//This is called if the player selected 'Save', in the new SaveChangesPopUp menu
		//Save changes, and then exit out of the settings menu
		ApplyGameplay();
		
		ApplyGraphics();
		
		ApplySound();
		
		SaveChangesPopUp.SetActive(false);
		UnsavedChanges = false;
		// 0 closes the settings menu and 1 to 3 open a tab; any other value only closes the popup.
		if(nextTab == 0) {
			CloseSettingsMenu();			//actually just close the menu
		} else if(nextTab == 1) {
			OpenGameplayTab();
		} else if(nextTab == 2) {
			OpenRenderingTab();
		} else if(nextTab == 3) {
			OpenAudioTab();
		}
	}

	/// <summary>
	/// The menu controls keep the discarded values; OpenSettingsMenu reloads them from pcscr on the
	/// next open.
	/// </summary>
	public void DiscardChanges() {
		//This is called if the player selected 'Discard', in the new SaveChangesPopUp menu
		//Discard changes, and then exit out of the settings menu
		SaveChangesPopUp.SetActive(false);
		UnsavedChanges = false;
		if(nextTab == 0) {
			CloseSettingsMenu();			//actually just close the menu
		} else if(nextTab == 1) {
			OpenGameplayTab();
		} else if(nextTab == 2) {
			OpenRenderingTab();
		} else if(nextTab == 3) {
			OpenAudioTab();
		}
		
	}

	//gameplay settings
	public void SetFOV() {
		fovText.text = "" + fovSlider.value.ToString("F0");
		UnsavedChanges = true;
	}
	
	public void SetSensitivity() {
		sensText.text = "" + sensSlider.value.ToString("F1");
		UnsavedChanges = true;
	}

	public void CrouchToggle() {
		// Each handler in a toggle pair flags a change only when its own toggle turns off, so
		// switching a pair counts once and re-clicking the active option counts not at all.
		if(crouchToggle.isOn == false) {
			UnsavedChanges = true;
		}
	}
	
	public void CrouchHold() {
		if(crouchHold.isOn == false) {
			UnsavedChanges = true;
		}
	}
	
	public void SneakToggle() {
		if(sneakToggle.isOn == false) {
			UnsavedChanges = true;
		}
	}
	
	public void SneakHold() {
		if(sneakHold.isOn == false) {
			UnsavedChanges = true;
		}
	}

	public void StoryOn() {
		if(storyOn.isOn == false) {
			UnsavedChanges = true;
		}
	}

	public void StoryOff() {
		if(storyOff.isOn == false) {
			UnsavedChanges = true;
		}
	}

	public void ThemeClasic() {
		if(themeClassic.isOn == false) {
			UnsavedChanges = true;
		}
	}

	public void ThemeBlack() {
		if(themeBlack.isOn == false) {
			UnsavedChanges = true;
		}
	}

	//Rendering settings
	public void SetTexRes(int res) { //texture resolution
		//res = 0 = high, 1 = medium, 2 = low
		if(res == 0 && theTexRes != 0) {
			theTexRes = 0;
			texHigh.isOn = true;
			texMed.isOn = false;
			texLow.isOn = false;
			UnsavedChanges = true;
		} else if(res == 1 && theTexRes != 1) {
			theTexRes = 1;
			texHigh.isOn = false;
			texMed.isOn = true;
			texLow.isOn = false;
			UnsavedChanges = true;
		} else if(res == 2 && theTexRes != 2) {
			theTexRes = 2;
			texHigh.isOn = false;
			texMed.isOn = false;
			texLow.isOn = true;
			UnsavedChanges = true;
		}
	}

	public void SetAA(int aa) {	//aa = anti-aliasing
		//aa = 8 = 8x , 4 = 4x , 2 = 2x, 0 = off
		if(aa == 8 && theAA != 8) {
			theAA = 8;
			aa8.isOn = true;
			aa4.isOn = false;
			aa2.isOn = false;
			aaOff.isOn = false;
			UnsavedChanges = true;
		} else if(aa == 4 && theAA != 4) {
			theAA = 4;
			aa8.isOn = false;
			aa4.isOn = true;
			aa2.isOn = false;
			aaOff.isOn = false;
			UnsavedChanges = true;
		} else if(aa == 2 && theAA != 2) {
			theAA = 2;
			aa8.isOn = false;
			aa4.isOn = false;
			aa2.isOn = true;
			aaOff.isOn = false;
			UnsavedChanges = true;
		} else if(aa == 0 && theAA != 0) {
			theAA = 0;
			aa8.isOn = false;
			aa4.isOn = false;
			aa2.isOn = false;
			aaOff.isOn = true;
			UnsavedChanges = true;
		}
	}

	/// <summary>
	/// 1 means on and 0 means off.
	/// </summary>
	public void SetAniso(int aniso) {	//anisotropic filtering 1 = on, 0= off
		// Flags a change only when the requested state differs from what anisoOn currently shows.
		if(aniso == 1 && anisoOn.isOn == false) {
			UnsavedChanges = true;
		}
		if(aniso == 0 && anisoOn.isOn == true) {
			UnsavedChanges = true;
		}
	}

	public void SetVsync(int vsync) {
		if(vsync == 1 && vsyncOn.isOn == false) {
			UnsavedChanges = true;
		}
		if(vsync == 0 && vsyncOn.isOn == true) {
			UnsavedChanges = true;
		}
	}

	//Initialize Custom Color Options
	public void SetPrimeColor(int col) {
		//get the color and set the prime color to it
		//but first find the swatch that was picked
		
		PreviewPrime = PrimSwatches.transform.FindChild("" + col).GetComponent<Image>().color;
		
		SetTestColor();
		
		UnsavedColors = true;
	}
	
	public void SetSecColor(int col) {
		PreviewSec = SecSwatches.transform.FindChild("" + col).GetComponent<Image>().color;
		
		SetTestColor();
		
		//col is an int corresponding to a color within the options
		
		UnsavedColors = true;
	}
	
	/// <summary>
	/// The property names must match the preview material's shader; usingCustom picks the custom or
	/// the preset pair.
	/// </summary>
	public void SetTestColor() {
		//sets the test material to the current preview color settings
		
		//the ifs are to identify which color settings to alter
		
		if(usingCustom == false) {
			PreviewMat.SetColor("_SkyColor", PreviewPrime);
			PreviewMat.SetColor("_GridColor", PreviewSec);
		} else {
			PreviewMat.SetColor("_SkyColor", CustPreviewPrime);
			PreviewMat.SetColor("_GridColor", CustPreviewSec);
		}
	}
	
	public void ToggleCustomColor() {
		//calls when Custom Color is selected
		if(usingCustom == false) {
			usingCustom = true;
			SetTestColor();
			UnsavedColors = true;
		}
	}
	
	public void TogglePresetColor() {
		//calls when Preset Color is selected
		if(usingCustom == true) {
			usingCustom = false;
			SetTestColor();
			UnsavedColors = true;
		}
	}
	
	//the following are for setting the RGB variables, when you change a slider
	public void SetPrimR() {
		// Converts back to a 0 to 1 channel, so slider 255 gives 1.0 and 128 gives about 0.502.
		CustPreviewPrime.r = (primRSlider.value / 255);
		primRValue.text = "" + primRSlider.value;
		SetTestColor();
		
		UnsavedColors = true;
	}
	
	public void SetPrimG() {
		CustPreviewPrime.g = (primGSlider.value / 255);
		primGValue.text = "" + primGSlider.value;
		SetTestColor();
		
		UnsavedColors = true;
	}
	
	public void SetPrimB() {
		CustPreviewPrime.b = (primBSlider.value / 255);
		primBValue.text = "" + primBSlider.value;
		SetTestColor();
		
		UnsavedColors = true;
	}
	
	public void SetSecR() {
		CustPreviewSec.r = (secRSlider.value / 255);
		secRValue.text = "" + secRSlider.value;
		SetTestColor();
		
		UnsavedColors = true;
	}
	
	public void SetSecG() {
		CustPreviewSec.g = (secGSlider.value / 255);
		secGValue.text = "" + secGSlider.value;
		SetTestColor();
		UnsavedColors = true;
	}
	
	public void SetSecB() {
		CustPreviewSec.b = (secBSlider.value / 255);
		secBValue.text = "" + secBSlider.value;
		SetTestColor();
		
		UnsavedColors = true;
	}

	//set audio stuff
	public void SetMasterVol() {
		masterValue.text = "" + masterSlider.value.ToString("F2");
		UnsavedChanges = true;
	}
	
	public void SetMusicVol() {
		musicValue.text = "" + musicSlider.value.ToString("F2");
		UnsavedChanges = true;
	}
	
	public void SetFxVol() {
		fxValue.text = "" + fxSlider.value.ToString("F2");
		UnsavedChanges = true;
	}
	
	public void SetAmbientVol() {
		ambientValue.text = "" + ambientSlider.value.ToString("F2");
		UnsavedChanges = true;
	}
	
	public void ToggleMute() {
		if(Mute.isOn == false) {
			UnsavedChanges = true;
		}
	}
	
	public void ToggleUnMute() {
		if(UnMute.isOn == false) {
			UnsavedChanges = true;
		}
	}

	public void LoadDelay() {		//when you click on the "restart level" button
		Screen.lockCursor = true;
		// Looks the player up again so this does not depend on Start having run.
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
		Backing.SetActive(true);
		PauseMenu.SetActive(false);
		EdsDead.SetActive(false);
		LoadingScreen.SetActive(true);
		
		// Theme 1 is the black theme, matching themeBlack in the settings menu.
		if (pcscr.theme == 1) {
			SolidBacking.SetActive(true);
		} else {
			SolidBackingClassic.SetActive(true);
		}
	}

	public void OpenTutorialCompleteMenu() {
		DisablePauseMenu();
		pcscr.menu = 3;
		// Level -6 is the final tutorial, so the next button starts the game rather than another
		// tutorial.
		if(pcscr.CurrentLevel == -6) {
			NextTutorialText.text = "Begin New Game";
		}
		TutorialCompleteMenu.SetActive(true);
	}

	/// <summary>
	/// Tutorial levels are numbered -1 to -6; this reloads the scene for the current level, for
	/// example -3 reloads "Harder Sneak".
	/// </summary>
	public void ReplayTutorial() {
		TutorialCompleteMenu.SetActive(false);
		if(pcscr.CurrentLevel == -6) {
			pcscr.StartLoad("Bathroom");
		} else if(pcscr.CurrentLevel == -5) {
			pcscr.StartLoad("Shooting");
		} else if(pcscr.CurrentLevel == -4) {
			pcscr.StartLoad("Knockout");
		} else if(pcscr.CurrentLevel == -3) {
			pcscr.StartLoad("Harder Sneak");
		} else if(pcscr.CurrentLevel == -2) {
			pcscr.StartLoad("Simple Sneak");
		} else if(pcscr.CurrentLevel == -1) {
			pcscr.StartLoad("Movement");
		}
		PlayerPrefs.SetInt("StartWords", 1);
	}

	/// <summary>
	/// Loads the scene that ReplayTutorial uses for the level one lower, so -3 leads to "Knockout";
	/// -6 is the last tutorial and goes on to "PreLevel1".
	/// </summary>
	public void NextTutorial() {
		TutorialCompleteMenu.SetActive(false);
		if(pcscr.CurrentLevel == -6) {
			pcscr.GainAchievement("FinTutorial");
			pcscr.StartLoad("PreLevel1");
		} else if(pcscr.CurrentLevel == -5) {
			pcscr.StartLoad("Bathroom");
		} else if(pcscr.CurrentLevel == -4) {
			pcscr.StartLoad("Shooting");
		} else if(pcscr.CurrentLevel == -3) {
			pcscr.StartLoad("Knockout");
		} else if(pcscr.CurrentLevel == -2) {
			pcscr.StartLoad("Harder Sneak");
		} else if(pcscr.CurrentLevel == -1) {
			pcscr.StartLoad("Simple Sneak");
		}
		PlayerPrefs.SetInt("StartWords", 1);

	}

	public void OpenEdsDead() {
		pcscr.menu = 3;
		Backing.SetActive(false);
		EdsDead.SetActive(true);
		PauseMenu.SetActive(false);
	}

	public void OpenDialogueMenu() {
		Backing.SetActive(false);
		PauseMenu.SetActive(false);
		DialoguePopUp.SetActive(true);
	}

	public void CloseDialogueMenu() {
		Backing.SetActive(true);
		PauseMenu.SetActive(true);
		DialoguePopUp.SetActive(false);
	}
}
