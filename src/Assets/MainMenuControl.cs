/*
 * Runs a Unity main menu: an intro of logo, waiting screen and title, the settings tabs, a color
 * preview tab, level and tutorial selection, and the fade that loads a scene. Settings controls
 * never change the game directly. They edit local copies and raise UnsavedChanges or
 * UnsavedColors, and the Apply methods copy those values into pcscr and call its matching Apply
 * method. OpenSettingsMenu and RevertColors copy current values from pcscr back into the controls.
 * Update runs the intro stages, the music delay, a post-load wait and the volume fade. LoadLevel,
 * NewGame and LoadTutorial start that fade by setting vol to 1, and the scene named in SceneToLoad
 * loads when vol reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two dirty flags drive the save prompts: UnsavedChanges covers the gameplay, rendering and audio
/// tabs, and UnsavedColors covers the color tab. CancelButton and CancelColors read them to decide
/// between a prompt and closing.
/// </summary>
public class MainMenuControl : MonoBehaviour
{
	//from other script
	public MainMenuVariables pcscr;

	//game control
	private bool testing;
	
	//root objects
	public GameObject MainMenu, Title, QuitMenu, SettingsMenu, PauseMenu, GameplayTab, AudioTab, RenderingTab, ColorTab, BindPopUp, SaveChangesPopUp, SaveColorsPopUp, TabsWindow, LevelMenu, LoadingScreen, Credits, TutorialPropmtMenu, TutorialMenu;

	//changes happened?
	public bool UnsavedChanges;

	//gameplay menu options
	public Slider fovSlider, sensSlider;
	public Text fovText, sensText;
	public Toggle crouchToggle, sneakToggle, crouchHold, sneakHold, themeClassic, themeBlack, storyOn, storyOff;
	
	//gameplay sliders test
	public void SetFOV(){
		// F0 formatting rounds to a whole number, so a slider at 90.6 shows "91"; ApplyGameplay
		// reads the slider itself, not this text.
		fovText.text = "" + fovSlider.value.ToString("F0");
		UnsavedChanges = true;
	}
	public void SetSensitivity(){
		// One decimal place, so 3.47 shows as "3.5".
		sensText.text = "" + sensSlider.value.ToString("F1");
		UnsavedChanges = true;
	}
	//crouch, sneak toggle
	public void CrouchToggle(){
		// Marks a change only when this toggle reads off at call time; every on/off pair handler
		// below uses the same check.
		if(!crouchToggle.isOn){
			UnsavedChanges = true;
		}
	}
	public void CrouchHold(){
		if(!crouchHold.isOn){
			UnsavedChanges = true;
		}
	}
	public void SneakToggle(){
		if(!sneakToggle.isOn){
			UnsavedChanges = true;
		}
	}
	public void SneakHold(){
		if(!sneakHold.isOn){
			UnsavedChanges = true;
		}
	}
	//story on off
	public void StoryOn(){
		if(!storyOn.isOn){
			UnsavedChanges = true;
		}
	}
	public void StoryOff(){
		if(!storyOff.isOn){
			UnsavedChanges = true;
		}
	}
	//Theme, etc
	public void ThemeClasic(){
		if(!themeClassic.isOn){
			UnsavedChanges = true;
		}
	}
	public void ThemeBlack(){
		if(!themeBlack.isOn){
			UnsavedChanges = true;
		}
	}


	//graphics menu options
	public Toggle texHigh, texMed, texLow, aa8, aa4, aa2, aaOff, anisoOn, anisoOff, vsyncOn, vsyncOff;
	
	//graphics button test
	private int theTexRes = 0;
	/// <summary>
	/// Keeps a radio group by hand: each branch turns on one toggle, clears the other two and
	/// records the choice in theTexRes, which ApplyGraphics copies to pcscr.textres. Picking the
	/// level already chosen does nothing, so it does not raise UnsavedChanges. Values other than 0,
	/// 1 or 2 are ignored.
	/// </summary>
	public void SetTexRes(int res){
		if(res == 0 && theTexRes != 0){
			theTexRes = 0;
			texHigh.isOn = true;
			texMed.isOn = false;
			texLow.isOn = false;
			UnsavedChanges = true;
		}
		else if(res == 1 && theTexRes != 1){
			theTexRes = 1;
			texHigh.isOn = false;
			texMed.isOn = true;
			texLow.isOn = false;
			UnsavedChanges = true;
		}
		else if(res == 2 && theTexRes != 2){
			theTexRes = 2;
			texHigh.isOn = false;
			texMed.isOn = false;
			texLow.isOn = true;
			UnsavedChanges = true;
		}
	}

	/// <summary>
	/// Current AA choice, one of 8, 4, 2 or 0; OpenSettingsMenu overwrites it from
	/// pcscr.antialiasing.
	/// </summary>
	int theAA = 8;
	/// <summary>
	/// Same pattern as SetTexRes across four toggles. For example, SetAA(4) while theAA is 8 turns
	/// aa8 off and aa4 on and marks a change, while SetAA(3) matches no branch and changes nothing.
	/// </summary>
	public void SetAA(int aa){
		if(aa == 8 && theAA != 8){
			theAA = 8;
			aa8.isOn = true;
			aa4.isOn = false;
			aa2.isOn = false;
			aaOff.isOn = false;
			UnsavedChanges = true;
		}
		else if(aa == 4 && theAA != 4){
			theAA = 4;
			aa8.isOn = false;
			aa4.isOn = true;
			aa2.isOn = false;
			aaOff.isOn = false;
			UnsavedChanges = true;
		}
		else if(aa == 2 && theAA != 2){
			theAA = 2;
			aa8.isOn = false;
			aa4.isOn = false;
			aa2.isOn = true;
			aaOff.isOn = false;
			UnsavedChanges = true;
		}
		else if(aa == 0 && theAA != 0){
			theAA = 0;
			aa8.isOn = false;
			aa4.isOn = false;
			aa2.isOn = false;
			aaOff.isOn = true;
			UnsavedChanges = true;
		}
	}

	//aniso vsync
	public void SetAniso(int aniso){
		// Compares the request with the On toggle's current state instead of a stored field, so
		// only a real switch (1 while off, 0 while on) marks a change.
		if(aniso == 1 && !anisoOn.isOn){
			UnsavedChanges = true;
		}
		if(aniso == 0 && anisoOn.isOn){
			UnsavedChanges = true;
		}
	}
	
	public void SetVsync(int vsync){
		if(vsync == 1 && !vsyncOn.isOn){
			UnsavedChanges = true;
		}
		if(vsync == 0 && vsyncOn.isOn){
			UnsavedChanges = true;
		}
	}

	//color picker
	public GameObject PrimSwatches;
	public GameObject SecSwatches;
	public Color PreviewPrime, PreviewSec;
	public Material PreviewMat;
	public Color CustPreviewPrime, CustPreviewSec;
	public Toggle useCustomColor, usePresetColor;
	/// <summary>
	/// Chooses which color pair SetTestColor previews and which flag ApplyColors stores in
	/// pcscr.useCustColors.
	/// </summary>
	private bool usingCustom;
	//custom sliders
	public Slider primRSlider, primGSlider, primBSlider;
	public Text primRValue, primGValue, primBValue;
	public Slider secRSlider, secGSlider, secBSlider;
	public Text secRValue, secGValue, secBValue;

	//did they change the colors?
	public bool UnsavedColors;
	
	//set prime and sec color
	public void SetPrimeColor(int col){
		// The swatch is the child of PrimSwatches named by the index, so SetPrimeColor(3) reads
		// the Image on child "3"; a child with that name and an Image component must exist.
		PreviewPrime = PrimSwatches.transform.FindChild("" + col).GetComponent<Image>().color;
		SetTestColor();
		UnsavedColors = true;
	}
	public void SetSecColor(int col){
		PreviewSec = SecSwatches.transform.FindChild("" + col).GetComponent<Image>().color;
		SetTestColor();
		UnsavedColors = true;
	}
	
	//setup a test material for the color tab
	public void SetTestColor(){
		// Fetches pcscr.LevelGeo's renderer material on every call, so the preview colors show on
		// that geometry.
		PreviewMat = pcscr.LevelGeo.renderer.material;
		// Only one pair is shown at a time; the other pair keeps its values, so switching modes
		// brings it back.
		if(!usingCustom){
			PreviewMat.SetColor("_SkyColor", PreviewPrime);
			PreviewMat.SetColor("_GridColor", PreviewSec);
		}
		else{
			PreviewMat.SetColor("_SkyColor", CustPreviewPrime);
			PreviewMat.SetColor("_GridColor", CustPreviewSec);
		}
	}

	/// <summary>
	/// Does nothing when custom mode is already on, so repeated clicks don't mark the colors as
	/// changed.
	/// </summary>
	public void ToggleCustomColor(){
		if(!usingCustom){
			usingCustom = true;
			SetTestColor();
			UnsavedColors = true;
		}
	}
	public void TogglePresetColor(){
		if(usingCustom){
			usingCustom = false;
			SetTestColor();
			UnsavedColors = true;
		}
	}

	public void SetPrimR(){
		// Sliders use 0-255 while Color channels use 0-1, so a slider at 128 stores 128/255, about
		// 0.502. The label shows the raw slider value.
		CustPreviewPrime.r = primRSlider.value/255;
		primRValue.text = "" + primRSlider.value;
		SetTestColor();
		UnsavedColors = true;
	}
	public void SetPrimG(){
		CustPreviewPrime.g = primGSlider.value/255;
		primGValue.text = "" + primGSlider.value;
		SetTestColor();
		UnsavedColors = true;
	}
	public void SetPrimB(){
		CustPreviewPrime.b = primBSlider.value/255;
		primBValue.text = "" + primBSlider.value;
		SetTestColor();
		UnsavedColors = true;
	}

	public void SetSecR(){
		CustPreviewSec.r = secRSlider.value/255;
		secRValue.text = "" + secRSlider.value;
		SetTestColor();
		UnsavedColors = true;
	}
	public void SetSecG(){
		CustPreviewSec.g = secGSlider.value/255;
		secGValue.text = "" + secGSlider.value;
		SetTestColor();
		UnsavedColors = true;
	}
	public void SetSecB(){
		CustPreviewSec.b = secBSlider.value/255;
		secBValue.text = "" + secBSlider.value;
		SetTestColor();
		UnsavedColors = true;
	}

	//audio menu options
	public Slider masterSlider, musicSlider, fxSlider, ambientSlider;
	public Text masterValue, musicValue, fxValue, ambientValue;
	public Toggle Mute, UnMute;

	//audio slider test
	public void SetMasterVol(){
		// Volumes show with two decimals, so 0.7 displays as "0.70".
		masterValue.text = "" + masterSlider.value.ToString("F2");
		UnsavedChanges = true;
	}
	public void SetMusicVol(){
		musicValue.text = "" + musicSlider.value.ToString("F2");
		UnsavedChanges = true;
	}
	public void SetFxVol(){
		fxValue.text = "" + fxSlider.value.ToString("F2");
		UnsavedChanges = true;
	}
	public void SetAmbientVol(){
		ambientValue.text = "" + ambientSlider.value.ToString("F2");
		UnsavedChanges = true;
	}
	public void ToggleMute(){
		// Mute/UnMute pair, with the same off-at-call-time check as the gameplay toggles.
		if(!Mute.isOn){
			UnsavedChanges = true;
		}
	}
	public void ToggleUnMute(){
		if(!UnMute.isOn){
			UnsavedChanges = true;
		}
	}


	//startup control
	private float introTimer = 10f;
	/// <summary>
	/// Intro state: 0 is the logo screen, 1 the waiting screen, and 2 means the title and pause
	/// menu are shown. Update moves it forward.
	/// </summary>
	private int introStage = 0;
	public AudioSource MusicLoop;
	public AudioClip logoSound, menuMusic, LockedSound;
	public GameObject LogoScreen, WaitingScreen;
	void Start(){
		Screen.lockCursor = true;

		// Every timer in Update counts down by Time.deltaTime, which stays 0 while timeScale is 0,
		// so the scale is reset here.
		Time.timeScale = 1f;

		//set volume
		if(PlayerPrefs.GetInt("SetSound") == 1){
			float musicvol = PlayerPrefs.GetFloat("MusicVol");
			float mastervol= PlayerPrefs.GetFloat("MasterVol");
			// Combines the saved music and master levels with a 0.55 factor; music 0.7 and master
			// 1 give 0.385. Without saved sound settings a fixed 0.33 is used.
			MusicLoop.volume = musicvol * mastervol * .55f;
		}
		else{
			MusicLoop.volume = .33f;
		}
		
		// A normal start plays the logo sound. When the LoadingMainMenu pref is 1, the logo is
		// skipped and the loading screen shown, and introStage is held at 2 so the skip logic in
		// Update stays idle until the post-load wait ends.
		if(PlayerPrefs.GetInt("LoadingMainMenu") == 0){
			MusicLoop.PlayOneShot(logoSound);
		}
		else{
			introStage = 2;
			LogoScreen.SetActive(false);
			LoadingScreen.SetActive(true);
			Screen.lockCursor = true;
		}
	}


	/// <summary>
	/// Seconds before menu music starts once introStage leaves 0. It is set to exactly 0 after
	/// firing so this countdown stops.
	/// </summary>
	private float songDelay = 2f;
	//keep track of level we're leaving
	private bool InterruptingPlaythrough = false;

	/// <summary>
	/// Fade factor. 2 means no fade is running; setting it to 1 starts a fade of about one second.
	/// </summary>
	private float vol = 2f;
	/// <summary>
	/// Seconds the loading screen stays up after the menu is reached through the LoadingMainMenu
	/// path.
	/// </summary>
	private float LoadTimer = 2f;

	void Update(){

		// After LoadTimer's 2 seconds this clears the pref, swaps the loading screen for the
		// waiting screen, starts menu music and sets introStage to 1, which turns the any-key step
		// to the title back on.
		if(PlayerPrefs.GetInt("LoadingMainMenu") == 1){
			LoadTimer -= 1*Time.deltaTime;
			if(LoadTimer <= 0f){
				PlayerPrefs.SetInt("LoadingMainMenu", 0);
				Screen.lockCursor = false;
				LoadingScreen.SetActive(false);
				MainMenu.SetActive(true);
				PauseMenu.SetActive(false);
				Title.SetActive(false);
				WaitingScreen.SetActive(true);
				MusicLoop.clip = menuMusic;
				MusicLoop.Play();
				introStage = 1;
			}
		}
		//unclick mouse
		if(Input.GetKeyUp(KeyCode.Mouse0)){
			Unclicked = true;
		}
		if(recentlyClicked > 0f){
			recentlyClicked -= 1*Time.deltaTime;
		}
		if(nextClickDelay > 0f){
			nextClickDelay -= 1*Time.deltaTime;
		}
		
		//skip logo screen if we need to rush start
		if(introStage != 2 && !testing){
			bool anyKey = false;
			if(Input.anyKeyDown){
				anyKey = true;
			}
			introTimer -= 1*Time.deltaTime;
			if((introTimer <= 0f && introStage == 0) || anyKey){
				if(introStage == 0){
					LogoScreen.SetActive(false);
					MainMenu.SetActive(true);
					Title.SetActive(false);
					PauseMenu.SetActive(false);
					WaitingScreen.SetActive(true);
					// Stops the logo sound; menu music starts later through songDelay.
					MusicLoop.Stop();
					introStage = 1;
				}
				else if(introStage == 1){
					Screen.lockCursor = false;
					WaitingScreen.SetActive(false);
					Title.SetActive(true);
					PauseMenu.SetActive(true);
					introStage = 2;
				}
			}
		}
		//menu music control
		if(introStage != 0 && songDelay != 0){
			songDelay -= 1*Time.deltaTime;
			if(songDelay <= 0f){
				songDelay = 0;
				MusicLoop.loop = true;
				MusicLoop.clip = menuMusic;
				MusicLoop.Play();
			}
		}

		//fading logic
		if(vol != 2f){
			if(vol > 0f){
				vol -= 1*Time.deltaTime;
				MusicLoop.volume = pcscr.musicvol * pcscr.mastervol * .55f * vol;
			}
			if(vol <= 0f){
				// When the selection broke into a run, the saved run state is rewritten before
				// loading. Level_1, PreLevel1 and Movement reset the whole run and its counters.
				// Any other scene keeps progress but sets the weapon levels to 3 and 1 and clears
				// NewRunThrough.
				if(InterruptingPlaythrough){
					if(SceneToLoad == "Level_1" || SceneToLoad == "PreLevel1" || SceneToLoad == "Movement"){
						PlayerPrefs.SetInt("ShotgunLevel", 11);
						PlayerPrefs.SetInt("PistolLevel", 11);
						PlayerPrefs.SetInt("NewRunThrough", 1);
						PlayerPrefs.SetInt("FurthestLevel", 0);				
						PlayerPrefs.SetFloat("PlayTime", 0f);	
						PlayerPrefs.SetInt("HasDied", 0);	
						PlayerPrefs.SetInt("HasBeenDetected", 0);	
						PlayerPrefs.SetInt("Detections", 0);	
					}
					else{
						PlayerPrefs.SetInt("ShotgunLevel", 3);
						PlayerPrefs.SetInt("PistolLevel", 1);
						PlayerPrefs.SetInt("NewRunThrough", 0);		
					}
				}
				vol = 0;
				PlayerPrefs.SetInt("StartWords", 1);
				MusicLoop.volume = 0f;
				// Silences all audio, not only MusicLoop, before switching scenes.
				AudioListener.volume = 0f;
				Application.LoadLevel(SceneToLoad);
			}
		}
	}
	
	//pausey stuff
	public void Unpause(){
	}
	public void OpenQuitMenu(){
		QuitMenu.SetActive(true);
	}
	public void CancelQuit(){
		QuitMenu.SetActive(false);
	}
	public void QuitGame(){
		Application.Quit();
	}
	//Reload main menu
	public void OpenMainMenu(){
		PlayerPrefs.SetInt("StartWords", 1);
		Application.LoadLevel("Main Menu");
	}

	public void DisablePauseMenu(){
		PauseMenu.SetActive(false);
	}
	
	/// <summary>
	/// Opens settings and copies every current value from pcscr into the controls. Keybinds are
	/// loaded from prefs when SetKeys is 1, then set from the current settings, then applied, in
	/// that order.
	/// </summary>
	public void OpenSettingsMenu(){
		DisableTitle();
		DisablePauseMenu();
		SettingsMenu.SetActive(true);	
		pcscr.menu = 1;	
		if(PlayerPrefs.GetInt("SetKeys") == 1){
			pcscr.SetKeybindsToPrefs();
		}
		//set keys to current if no prefs
		pcscr.SetKeybindsToCurrentSettings();
		pcscr.ApplyKeybinds();
		//gameplay
		//sliders
		fovSlider.value = pcscr.fov;
		// pcscr stores sensitivity 100 times larger than the slider shows: 400 appears as 4, and
		// ApplyGameplay multiplies it back.
		sensSlider.value = pcscr.sensitivity/100;
		fovText.text = "" + fovSlider.value.ToString("F0");
		sensText.text = "" + sensSlider.value.ToString("F1");
		//volume sliders
		masterSlider.value = pcscr.mastervol;
		musicSlider.value = pcscr.musicvol;
		fxSlider.value = pcscr.soundvol;
		ambientSlider.value = pcscr.ambientvol;
		//slider text
		masterValue.text = "" + masterSlider.value.ToString("F2");
		musicValue.text = "" + musicSlider.value.ToString("F2");
		fxValue.text = "" + fxSlider.value.ToString("F2");
		ambientValue.text = "" + ambientSlider.value.ToString("F2");
		//mute
		if(pcscr.mute == 0){
			Mute.isOn = true;
			UnMute.isOn = false;
		}
		else{
			Mute.isOn = false;
			UnMute.isOn = true;
		}

		//colors
		if(pcscr.useCustColors){
			usingCustom = true;
			usePresetColor.isOn = false;
			useCustomColor.isOn = true;
		}
		else{
			usingCustom = false;
			usePresetColor.isOn = true;
			useCustomColor.isOn = false;
		}
		PreviewPrime = pcscr.PrimeColor;
		PreviewSec = pcscr.SecondaryColor;
		CustPreviewPrime = pcscr.CustomPrime;
		CustPreviewSec = pcscr.CustomSec;

		primRSlider.value = pcscr.CustomPrime.r*255;
		primGSlider.value = pcscr.CustomPrime.g*255;
		primBSlider.value = pcscr.CustomPrime.b*255;

		secRSlider.value = pcscr.CustomSec.r*255;
		secGSlider.value = pcscr.CustomSec.g*255;
		secBSlider.value = pcscr.CustomSec.b*255;

		primRValue.text = "" + primRSlider.value;
		primGValue.text = "" + primGSlider.value;
		primBValue.text = "" + primBSlider.value;
		secRValue.text = "" + secRSlider.value;
		secGValue.text = "" + secGSlider.value;
		secBValue.text = "" + secBSlider.value;

		SetTestColor();

		//crouch, sneak toggle
		if(pcscr.isCrouchToggle){
			crouchToggle.isOn = true;
			crouchHold.isOn = false;
		}
		else{
			crouchToggle.isOn = false;
			crouchHold.isOn = true;
		}
		if(pcscr.isSneakToggle){
			sneakToggle.isOn = true;
			sneakHold.isOn = false;
		}
		else{
			sneakToggle.isOn = false;
			sneakHold.isOn = true;
		}
		// story
		if(pcscr.dialogue == 1){
			storyOn.isOn = true;
			storyOff.isOn = false;
		}
		else{
			storyOn.isOn = false;
			storyOff.isOn = true;
		}
		if(pcscr.theme == 1){
			themeBlack.isOn = true;
			themeClassic.isOn = false;
		}
		else{
			themeBlack.isOn = false;
			themeClassic.isOn = true;
		}

		//Graphics
		//texres
		if(pcscr.textres == 0){
			theTexRes = 0;
			texHigh.isOn = true;
			texMed.isOn = false;
			texLow.isOn = false;
		}
		else if(pcscr.textres == 1){
			theTexRes = 1;
			texHigh.isOn = false;
			texMed.isOn = true;
			texLow.isOn = false;
		}
		else if(pcscr.textres == 2){
			theTexRes = 2;
			texHigh.isOn = false;
			texMed.isOn = false;
			texLow.isOn = true;
		}
		//AA
		if(pcscr.antialiasing == 8){
			theAA = 8;
			aa8.isOn = true;
			aa4.isOn = false;
			aa2.isOn = false;
			aaOff.isOn = false;
		}
		else if(pcscr.antialiasing == 4){
			theAA = 4;
			aa8.isOn = false;
			aa4.isOn = true;
			aa2.isOn = false;
			aaOff.isOn = false;
		}
		else if(pcscr.antialiasing == 2){
			theAA = 2;
			aa8.isOn = false;
			aa4.isOn = false;
			aa2.isOn = true;
			aaOff.isOn = false;
		}
		else if(pcscr.antialiasing == 0){
			theAA = 0;
			aa8.isOn = false;
			aa4.isOn = false;
			aa2.isOn = false;
			aaOff.isOn = true;
		}
		//aniso
		if(pcscr.aniso == 1){
			anisoOn.isOn = true;
			anisoOff.isOn = false;
		}
		else if(pcscr.aniso == 0){
			anisoOn.isOn = false;
			anisoOff.isOn = true;
		}
		//vsync
		if(pcscr.vsync == 1){
			vsyncOn.isOn = true;
			vsyncOff.isOn = false;
		}
		else if(pcscr.vsync == 0){
			vsyncOn.isOn = false;
			vsyncOff.isOn = true;
		}		
		// Cleared last, after every control is set, so the dialog opens with no pending changes
		// even if setting the sliders ran their change handlers.
		UnsavedChanges = false;
	}
	/// <summary>
	/// Applies keybinds, graphics and sound first, then copies the gameplay controls into pcscr and
	/// calls its ApplyGameplay. Each Apply method clears UnsavedChanges.
	/// </summary>
	public void ApplyGameplay(){
		pcscr.ApplyKeybinds();
		ApplyGraphics();
		ApplySound();
		//gameplay sliders
		pcscr.fov = fovSlider.value;
		pcscr.sensitivity = sensSlider.value * 100;
		//crouch sneak
		if(crouchToggle.isOn){
			pcscr.isCrouchToggle = true;
		}
		else{
			pcscr.isCrouchToggle = false;
		}
		if(sneakToggle.isOn){
			pcscr.isSneakToggle = true;
		}
		else{
			pcscr.isSneakToggle = false;
		}
		//dialogue on/off
		if(storyOn.isOn){
			pcscr.dialogue = 1;
		}
		else{
			pcscr.dialogue = 0;
		}
		//theme
		if(themeBlack.isOn){
			pcscr.theme = 1;
		}
		else{
			pcscr.theme = 0;
		}
		pcscr.ApplyGameplay();
		UnsavedChanges = false;
	}
	
	/// <summary>
	/// Texture and AA come from the tracked fields rather than the toggles; aniso and vsync are
	/// read from the On toggle alone.
	/// </summary>
	public void ApplyGraphics(){
		//apply texres
		pcscr.textres = theTexRes;
		//apply aa
		pcscr.antialiasing = theAA;
		//apply aniso
		if(anisoOn.isOn){
			pcscr.aniso = 1;
		}
		else{
			pcscr.aniso = 0;
		}
		//apply vsync
		if(vsyncOn.isOn){
			pcscr.vsync = 1;
		}
		else{
			pcscr.vsync = 0;
		}
		pcscr.ApplyGraphics();
		UnsavedChanges = false;
	}

	/// <summary>
	/// Stores both the preset and custom pairs plus the mode flag, so either pair survives a later
	/// mode switch. pcscr.ApplyGraphics pushes them out.
	/// </summary>
	public void ApplyColors(){
		pcscr.PrimeColor = PreviewPrime;
		pcscr.SecondaryColor = PreviewSec;
		pcscr.CustomPrime = CustPreviewPrime;
		pcscr.CustomSec = CustPreviewSec;
		pcscr.useCustColors = usingCustom;
		pcscr.ApplyGraphics();
		UnsavedColors = false;
	}

	public void ApplySound(){
		pcscr.mastervol = masterSlider.value;
		pcscr.musicvol = musicSlider.value;
		pcscr.soundvol = fxSlider.value;
		pcscr.ambientvol = ambientSlider.value;
		if(Mute.isOn){
			pcscr.mute = 0;
		}
		else{
			pcscr.mute = 1;
		}
		pcscr.ApplySound();
		UnsavedChanges = false;
	}

	// reset to defaults
	public void RestoreGameplay(){
		//gameplay sliders
		fovSlider.value = 80;
		sensSlider.value = 4;
		//crouch sneak
		crouchToggle.isOn = true;
		crouchHold.isOn = false;

		sneakToggle.isOn = true;
		sneakHold.isOn = false;
		//dialogue on/off
		storyOn.isOn = true;
		storyOff.isOn = false;
		//theme
		themeBlack.isOn = true;
		themeClassic.isOn = false;
		// Unlike ResetGameplay, this switches pcscr's theme objects right away and resets the
		// keybinds directly.
		pcscr.blackTheme.SetActive(true);
		pcscr.classicTheme.SetActive(false);	
		//keybinds
		pcscr.ResetKeybinds();
	}

	// GRAPHICS SPECIFIC RESTORE

	//reset colors just to prefs
	private void RevertColors(){
		// Throws away unsaved color previews by reloading everything from pcscr, just like the
		// color section of OpenSettingsMenu.
		if(pcscr.useCustColors){
			usingCustom = true;
			usePresetColor.isOn = false;
			useCustomColor.isOn = true;
		}
		else{
			usingCustom = false;
			usePresetColor.isOn = true;
			useCustomColor.isOn = false;
		}
		PreviewPrime = pcscr.PrimeColor;
		PreviewSec = pcscr.SecondaryColor;
		CustPreviewPrime = pcscr.CustomPrime;
		CustPreviewSec = pcscr.CustomSec;
		
		primRSlider.value = pcscr.CustomPrime.r*255;
		primGSlider.value = pcscr.CustomPrime.g*255;
		primBSlider.value = pcscr.CustomPrime.b*255;
		
		secRSlider.value = pcscr.CustomSec.r*255;
		secGSlider.value = pcscr.CustomSec.g*255;
		secBSlider.value = pcscr.CustomSec.b*255;
		
		primRValue.text = "" + primRSlider.value;
		primGValue.text = "" + primGSlider.value;
		primBValue.text = "" + primBSlider.value;
		secRValue.text = "" + secRSlider.value;
		secGValue.text = "" + secGSlider.value;
		secBValue.text = "" + secBSlider.value;
		
		SetTestColor();
	}

	/// <summary>
	/// Resets only the tab that is active, and flags UnsavedChanges so the defaults still need
	/// saving. If no tab is active, only the flag changes.
	/// </summary>
	public void RestoreDefaults(){
		if(GameplayTab.activeSelf){
			pcscr.ResetKeybinds();
			ResetGameplay();
		}
		else if(RenderingTab.activeSelf){
			ResetGraphics();
		}
		else if(AudioTab.activeSelf){	
			ResetSound();
		}
		UnsavedChanges = true;
	}
	private void ResetGameplay(){
		//gameplay sliders
		fovSlider.value = 80;
		sensSlider.value = 4;
		fovText.text = "" + fovSlider.value.ToString("F0");
		sensText.text = "" + sensSlider.value.ToString("F1");
		//crouch sneak
		crouchToggle.isOn = true;
		crouchHold.isOn = false;
		
		sneakToggle.isOn = true;
		sneakHold.isOn = false;
		//dialogue on/off
		storyOn.isOn = true;
		storyOff.isOn = false;
		//theme
		themeBlack.isOn = true;
		themeClassic.isOn = false;
	}

	private void ResetGraphics(){
		texHigh.isOn = true;
		texMed.isOn = false;
		texLow.isOn = false;
		// Defaults: high textures, 2x AA, aniso on and vsync on.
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
	private void ResetSound(){
		// Defaults: master 1, music 0.7, effects 0.8, ambient 0.75, unmuted.
		masterSlider.value = 1;
		musicSlider.value = .7f;
		fxSlider.value = .8f;
		ambientSlider.value = .75f;
		masterValue.text = "" + masterSlider.value.ToString("F2");
		musicValue.text = "" + musicSlider.value.ToString("F2");
		fxValue.text = "" + fxSlider.value.ToString("F2");
		ambientValue.text = "" + ambientSlider.value.ToString("F2");
		//mute
		Mute.isOn = false;
		UnMute.isOn = true;
	}
	public void CloseSettingsMenu(){
		SettingsMenu.SetActive(false);
		PauseMenu.SetActive(true);
		EnableTitle();
		// Each screen change writes a code to pcscr.menu: 0 here, 1 for settings and the main
		// menu, 2 for the color tab, 3 for credits, 4 for the level menu, 5 for the tutorial menu
		// and 6 for the tutorial prompt.
		pcscr.menu = 0;
	}
	public void CancelButton(){
		// With pending changes, the save prompt decides where to go next through SaveChanges or
		// DiscardChanges.
		if(UnsavedChanges){
			SaveGameplayPrompt();
		}
		else{
			CloseSettingsMenu();
		}
	}
	public void CancelColors(){
		if(UnsavedColors){
			SaveColorsPrompt();
		}
		else{
			CloseColorTab();
		}
	}
	
	//Simple Menu Navigation Shell
	
	//level select
	public void OpenLevelMenu(){
		MainMenu.SetActive(false);
		LevelMenu.SetActive(true);
		
		//show the next level after the last one you completed, inteded to not give it away who knows
		for(int lv = 0; lv < 10; lv++){
			if(lv > PlayerPrefs.GetInt("LatestLevel")){
				levelNameText[lv].text = "Encrypted";
				LevelLocks[lv].SetActive(true);
			}
		}
		// Preselects level 0 and Level_1 each time the menu opens.
		SceneToLoad = "Level_1";
		SelectLevel(0);
		
		recentlyClicked = 0f;
		
		pcscr.menu = 4;

		InterruptingPlaythrough = true;
	}
	public void CloseLevelMenu(){
		LevelMenu.SetActive(false);
		MainMenu.SetActive(true);
		pcscr.menu = 1;
		InterruptingPlaythrough = false;
	}
	
	public void OpenGameplayTab(){
		GameplayTab.SetActive(true);
		AudioTab.SetActive(false);
		RenderingTab.SetActive(false);
	}
	public void OpenRenderingTab(){
		GameplayTab.SetActive(false);
		AudioTab.SetActive(false);
		RenderingTab.SetActive(true);
	}
	public void OpenAudioTab(){
		GameplayTab.SetActive(false);
		AudioTab.SetActive(true);
		RenderingTab.SetActive(false);
	}

	//colors
	public void OpenColorTab(){
		//revert colors to prefs
		RevertColors();
		RenderingTab.SetActive(false);
		TabsWindow.SetActive(false);
		ColorTab.SetActive(true);
		pcscr.menu = 2;
	}
	public void CloseColorTab(){
		RenderingTab.SetActive(true);
		ColorTab.SetActive(false);
		TabsWindow.SetActive(true);
		pcscr.menu = 1;
	
	}
	//keybind text
	public void BindKey(int ToBind){
		// isBindingKeys and KeyToBeBound hand capture of the next key to pcscr; the change is
		// flagged at once.
		BindPopUp.SetActive(true);
		//tell the main script we're binding
		pcscr.isBindingKeys = true;
		pcscr.KeyToBeBound = ToBind;
		UnsavedChanges = true;
	}
	public void CloseBindPopUp(){
		BindPopUp.SetActive(false);
	}
	
	
	//save changes to gameplay prompt
	public void SaveGameplayPrompt(){
		SaveChangesPopUp.SetActive(true);
	}
	public void SaveColorsPrompt(){
		SaveColorsPopUp.SetActive(true);
	}

	public void SaveColors(){
		ApplyColors();
		SaveColorsPopUp.SetActive(false);
		ColorTab.SetActive(false);
		RenderingTab.SetActive(true);
		TabsWindow.SetActive(true);
		pcscr.menu = 1;
		UnsavedColors = false;
	}
	public void DiscardColors(){
		SaveColorsPopUp.SetActive(false);
		ColorTab.SetActive(false);
		RenderingTab.SetActive(true);
		TabsWindow.SetActive(true);
		pcscr.menu = 1;
		UnsavedColors = false;
	}

	/// <summary>
	/// Applies everything, then routes by nextTab: 0 closes settings, and 1 to 3 open the gameplay,
	/// rendering or audio tab.
	/// </summary>
	public void SaveChanges(){
		ApplyGameplay();
		ApplyGraphics();
		ApplySound();
		SaveChangesPopUp.SetActive(false);
		UnsavedChanges = false;
		//find what new tab we need
		if(nextTab == 0){
			CloseSettingsMenu();
		}
		else if(nextTab == 1){
			OpenGameplayTab();
		}
		else if(nextTab == 2){
			OpenRenderingTab();
		}
		else if(nextTab == 3){
			OpenAudioTab();
		}
	}
	public void DiscardChanges(){		
		SaveChangesPopUp.SetActive(false);
		UnsavedChanges = false;
		//find what new tab we need
		if(nextTab == 0){
			CloseSettingsMenu();
		}
		else if(nextTab == 1){
			OpenGameplayTab();
		}
		else if(nextTab == 2){
			OpenRenderingTab();
		}
		else if(nextTab == 3){
			OpenAudioTab();
		}
	}
	/// <summary>
	/// Target the save prompt routes to; it starts at 0.
	/// </summary>
	private int nextTab = 0;
	


	
	
	//toggle Title
	public void DisableTitle(){
		Title.SetActive(false);
	}
	
	public void EnableTitle(){
		Title.SetActive(true);
	}
	private string SceneToLoad;
	
	public void SetScene(string levstring){
		SceneToLoad = levstring;
	}

	//level select menu
	public Sprite[] levelScreenshot;
	public int[] levelHostiles;
	public string[] levelThreat;
	public int[] levelDetection;
	public string[] levelTime;
	public Text[] levelNameText;
	public string[] levelNames;
	public Text Hostiles, Threat, Detection, BestDetection, LevelTime, BestLevelTime;

	public Image Screenshot;

	private bool levelLocked;

	public void LoadLevel(){


		// Needs an unlocked selection and a scene name; otherwise LockedSound plays. Setting vol
		// to 1 hands the load to the fade in Update.
		if(!levelLocked && SceneToLoad != null){
			PlayerPrefs.SetInt("AtWraith1", 0);
			PlayerPrefs.SetInt("AtWraith2", 0);
			LevelMenu.SetActive(false);
			LoadingScreen.SetActive(true);
			Screen.lockCursor = true;	
			vol = 1f;
		}
		else{
			MusicLoop.PlayOneShot(LockedSound);
		}
	}
	// steam stuff
	private bool IsSteamBuild = true;
	/// <summary>
	/// Acts only when IsSteamBuild is set and Steam has initialized. It sets the achievement,
	/// stores the stats and runs callbacks so the unlock is sent.
	/// </summary>
	private void GainAchievement(string achieveName){
		if(IsSteamBuild && SteamManager.Initialized){
			Steamworks.SteamUserStats.SetAchievement(achieveName);
			Steamworks.SteamUserStats.StoreStats();
			Steamworks.SteamAPI.RunCallbacks();
		}
	}
	
	public void NewGame(){
		GainAchievement("SkipTutorial");
		// Starts a fresh run at PreLevel1 with the same reset progress prefs the fade writes for
		// the first scenes; the fade does the actual load.
		PlayerPrefs.SetInt("ShotgunLevel", 11);
		PlayerPrefs.SetInt("PistolLevel", 11);
		PlayerPrefs.SetInt("NewRunThrough", 1);
		PlayerPrefs.SetInt("FurthestLevel", 0);
		
		PlayerPrefs.SetFloat("PlayTime", 0f);
		PlayerPrefs.SetInt("HasDied", 0);
		PlayerPrefs.SetInt("HasBeenDetected", 0);

		SceneToLoad = "PreLevel1";
		MainMenu.SetActive(false);
		LoadingScreen.SetActive(true);
		Screen.lockCursor = true;						
		vol = 1f;
	}

	public void OpenCreditsMenu(){
		MainMenu.SetActive(false);
		Credits.SetActive(true);

		pcscr.menu = 3;
	}

	public void LoadTutorial(string TutorialName){
		SceneToLoad = TutorialName;
		MainMenu.SetActive(false);
		LoadingScreen.SetActive(true);
		Screen.lockCursor = true;						
		vol = 1f;
	}
	public void OpenTutorialPrompt(){
		TutorialPropmtMenu.SetActive(true);
		pcscr.menu = 6;
	}
	public void OpenTutorialMenu(){
		TutorialMenu.SetActive(true);
		pcscr.menu = 5;
	}
	public void CloseTutorialMenu(){
		TutorialMenu.SetActive(false);
		pcscr.menu = 1;
	}


	public string[] SceneNames;

	public GameObject[] LevelLocks;



	/// <summary>
	/// -5 means nothing has been selected yet.
	/// </summary>
	private int SelectedLevel = -5;
	private int lastSelected = -5;
	/// <summary>
	/// Counts down after a pick; SelectLevel sets it to 1 and Update lowers it each frame.
	/// </summary>
	private float recentlyClicked = 0f;
	private float nextClickDelay = 0.1f;
	
	public void SelectLevel(int lev){

			
		// A locked level shows placeholder text and the extra screenshot at index 10, so
		// levelScreenshot needs 11 entries. SceneToLoad is cleared and levelLocked set, and either
		// one blocks LoadLevel.
		if(lev > PlayerPrefs.GetInt("LatestLevel")){
			Screenshot.sprite = levelScreenshot[10];
			Hostiles.text = "????";
			Threat.text = "????";
			Detection.text = "????";
			LevelTime.text = "????";

			BestDetection.text = "???";
			BestLevelTime.text = "???";
			SelectedLevel = lev;
			levelLocked = true;
			recentlyClicked = 0f;						
			lastSelected = SelectedLevel;
			SceneToLoad = null;
		}
		else{
			// Picking level 0, or any level other than the saved FurthestLevel, counts as
			// interrupting a playthrough, which makes the fade rewrite the run prefs. Continuing
			// at FurthestLevel keeps them.
			if(lev != PlayerPrefs.GetInt("FurthestLevel") || lev == 0){
				InterruptingPlaythrough = true;
			}
			else{
				InterruptingPlaythrough = false;
			}

			Screenshot.sprite = levelScreenshot[lev];
			Hostiles.text = "" + levelHostiles[lev];
			Threat.text = "" + levelThreat[lev];
			Detection.text = "" + levelDetection[lev];
			// Best records show only when SetDetections is greater than the index. The per-level
			// keys count from 1, so lev 0 reads Level1Detections; keys exist only for indices 0 to
			// 8.
			if(PlayerPrefs.GetInt("SetDetections") > lev){
				if(lev == 0){
					BestDetection.text = "" + PlayerPrefs.GetInt("Level1Detections");
				}
				else if(lev == 1){
					BestDetection.text = "" + PlayerPrefs.GetInt("Level2Detections");
				}
				else if(lev == 2){
					BestDetection.text = "" + PlayerPrefs.GetInt("Level3Detections");
				}
				else if(lev == 3){
					BestDetection.text = "" + PlayerPrefs.GetInt("Level4Detections");
				}
				else if(lev == 4){
					BestDetection.text = "" + PlayerPrefs.GetInt("Level5Detections");
				}
				else if(lev == 5){
					BestDetection.text = "" + PlayerPrefs.GetInt("Level6Detections");
				}
				else if(lev == 6){
					BestDetection.text = "" + PlayerPrefs.GetInt("Level7Detections");
				}
				else if(lev == 7){
					BestDetection.text = "" + PlayerPrefs.GetInt("Level8Detections");
				}
				else if(lev == 8){
					BestDetection.text = "" + PlayerPrefs.GetInt("Level9Detections");
				}
				
				float tempTime = 0f;
				if(lev == 0){
					tempTime = PlayerPrefs.GetFloat("Level1Time");
				}
				else if(lev == 1){
					tempTime = PlayerPrefs.GetFloat("Level2Time");
				}
				else if(lev == 2){
					tempTime = PlayerPrefs.GetFloat("Level3Time");
				}
				else if(lev == 3){
					tempTime = PlayerPrefs.GetFloat("Level4Time");
				}
				else if(lev == 4){
					tempTime = PlayerPrefs.GetFloat("Level5Time");
				}
				else if(lev == 5){
					tempTime = PlayerPrefs.GetFloat("Level6Time");
				}
				else if(lev == 6){
					tempTime = PlayerPrefs.GetFloat("Level7Time");
				}
				else if(lev == 7){
					tempTime = PlayerPrefs.GetFloat("Level8Time");
				}
				else if(lev == 8){
					tempTime = PlayerPrefs.GetFloat("Level9Time");
				}
				// Seconds are rounded, then split into minutes and zero-padded seconds: 125.4
				// becomes 125, then 2 minutes and 5 seconds, shown as "2:05". 59.6 rounds to 60
				// and shows "1:00".
				tempTime = Mathf.RoundToInt(tempTime);
				float tempMin = 0;
				float tempSec = tempTime;
				if(tempTime/60f >= 1f){
					tempMin = Mathf.FloorToInt(tempTime/60f);
					tempSec = tempTime - (tempMin*60);
				}
				if(tempSec < 10){
					BestLevelTime.text = "" + tempMin + ":0" + tempSec;
				}
				else{
					BestLevelTime.text = "" + tempMin + ":" + tempSec;
				}
			}
			else{
				BestDetection.text = "???";
				BestLevelTime.text = "???";
			}
			LevelTime.text = levelTime[lev];
			SelectedLevel = lev;
			levelLocked = false;
			// Stays false until the next left-button release sets it in Update.
			Unclicked = false;
			recentlyClicked = 1f;
			lastSelected = SelectedLevel;
		}
	}
	private bool Unclicked = true;
}
