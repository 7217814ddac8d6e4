/*
 * Holds the player's settings from the main menu and applies them: graphics quality and level tile
 * colors, gameplay options, audio volumes, and key bindings. Each group is saved to PlayerPrefs
 * with a Set flag, and Start checks that flag to reload the group. Key bindings live in two
 * copies: public fields the game reads, and private menu fields that the rebind UI edits. A rebind
 * begins when isBindingKeys is set and KeyToBeBound names a slot. OnGUI, or Update for Left Shift,
 * captures the next key, BindKey stages it, and ApplyKeybinds later commits and saves it. Update
 * also steps back through menu panels on the Pause key, using menu as the screen code and GUIscr
 * to show and hide panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuVariables : MonoBehaviour {
    /// <summary>
    /// Screen code read by Update. On 3 any key hides the credits and sets 1. Pause on 2, 4, 5 or 6
    /// closes that panel and sets 1, unless colors are unsaved on 2. Pause on 1 closes the settings
    /// menu and sets 0, unless there are unsaved changes. Pause on 0 does nothing.
    /// </summary>
    public int menu = 0;

    //Telling the script when it is okay to let the player bind keys
    public bool isBindingKeys = false;

    /// <summary>
    /// Slot number that the capture code passes to BindKey. Slots run from 0 to 24 and match the
    /// KeyText indices; for example, 0 is forward, 1 is back, 12 is shoot and 24 is drop.
    /// </summary>
    public int KeyToBeBound;
    /// <summary>
    /// When true, ApplyGraphics paints the tiles with CustomPrime and CustomSec instead of
    /// PrimeColor and SecondaryColor; it is saved as UseCustomColors, 0 or 1.
    /// </summary>
    public bool useCustColors;
	/// <summary>
	/// Labels showing each slot's key, indexed like BindKey's slots, so the array needs at least 25
	/// entries. ApplyKeybinds refreshes every index except 16 to 18.
	/// </summary>
	public Text[] KeyText;

	//optional(?) gameobject for if you want an object in your level to effect how the game visually looks for settings that aren't necessarily a setting

	public GameObject blackTheme;
	public GameObject classicTheme;

	/// <summary>
	/// PrimeColor and SecondaryColor are saved under the PreTile keys, and CustomPrime and
	/// CustomSec under the Tile keys. Only r, g and b are loaded and saved, so alpha keeps whatever
	/// value the field already has.
	/// </summary>
	public UnityEngine.Color PrimeColor;
	public UnityEngine.Color SecondaryColor;
	public UnityEngine.Color CustomPrime;
	public UnityEngine.Color CustomSec;

	//below is a variable for how the script accesses objects in the GUI so that the names of GUI objects do not have to be hard coded in the MainMenuVariables script
	public MainMenuControl GUIscr;

	//this variable effects the dropdown box for quality levels and its selection
	public int textres;

	//Anything having to do with changing level colors
	public Renderer LevelGeo;
	public Material TileMat;
	/// <summary>
	/// Per-channel copies of the custom colors. RevertToCustomColor fills them from the saved
	/// values, and ApplyGraphics seeds them once on the first color save.
	/// </summary>
	public float tilePrimR;
	public float tilePrimG;
	public float tilePrimB;
	public float tileSecR;
	public float tileSecG;
	public float tileSecB;
	//-----------------------------

	//----------------This is for setting how looped music is done, you need some kind of object that is always playing audio to set this. thats what LoopMusic is for-----
	public AudioSource LoopMusic;
	//-----------------------------------

	private bool dontExit;

	//Main menu keybind settings.
	public KeyCode forward = KeyCode.W;
	public KeyCode left = KeyCode.A;
	public KeyCode right = KeyCode.D;
	public KeyCode back = KeyCode.S;
	public KeyCode jump = KeyCode.Space;	
	public KeyCode crouch = KeyCode.LeftControl;	
	public KeyCode reload = KeyCode.R;
	public KeyCode use = KeyCode.F;
	public KeyCode tap = KeyCode.T;
	public KeyCode toggleSpeed = KeyCode.Tab;
	public KeyCode LeanLeft = KeyCode.Q;
	public KeyCode LeanRight = KeyCode.E;
	public KeyCode Melee = KeyCode.LeftShift;
	public KeyCode Pause = KeyCode.Escape;
	public KeyCode Slide = KeyCode.LeftShift;
	public KeyCode Shoot = KeyCode.Mouse0;
	public KeyCode Dodge = KeyCode.Mouse1;
    public KeyCode Drop = KeyCode.Mouse1;
    public KeyCode NextWheel = KeyCode.Y;
    public KeyCode PreviousWheel = KeyCode.U;
    public KeyCode Holler = KeyCode.C;

	//Keybind settings for weapon selection
	public KeyCode weapon1 = KeyCode.Alpha1;	
	public KeyCode weapon2 = KeyCode.Alpha2;	
	public KeyCode weapon3 = KeyCode.Alpha3;	
	public KeyCode weapon4 = KeyCode.Alpha4;
	public KeyCode weapon5 = KeyCode.Alpha5;
	public KeyCode weapon6 = KeyCode.Alpha6;
	public KeyCode weapon7 = KeyCode.Alpha7;
	public KeyCode weapon8 = KeyCode.Alpha8;
	public KeyCode weapon9 = KeyCode.Alpha9;
	public KeyCode weapon0 = KeyCode.Alpha0;
	//-----------------------

	//Also Keybind setting variables used when binding new keybinds.
	KeyCode menuforward = KeyCode.W;
	KeyCode menuleft = KeyCode.A;
	KeyCode menuright = KeyCode.D;
	KeyCode menuback = KeyCode.S;
	KeyCode menujump = KeyCode.Space;	
	KeyCode menucrouch = KeyCode.LeftControl;	
	KeyCode menureload = KeyCode.R;
	KeyCode menuuse = KeyCode.F;
	KeyCode menuTap = KeyCode.T;
	KeyCode menuMelee = KeyCode.LeftShift;	
	KeyCode menuLeanL = KeyCode.Q;
	KeyCode menuLeanR = KeyCode.E;
	KeyCode menuPause = KeyCode.Escape;	
	KeyCode menuShoot = KeyCode.Mouse0;	
	KeyCode menuDodge = KeyCode.Mouse1;
    KeyCode menuNextWheel = KeyCode.Y;
    KeyCode menuPreviousWheel = KeyCode.U;
    KeyCode menuHoller = KeyCode.C;
    KeyCode menuweapon1 = KeyCode.Alpha1;	
	KeyCode menuweapon2 = KeyCode.Alpha2;	
	KeyCode menuweapon3 = KeyCode.Alpha3;	
	KeyCode menuweapon4 = KeyCode.Alpha4;	
	KeyCode menuweapon5 = KeyCode.Alpha5;	
	KeyCode menuweapon6 = KeyCode.Alpha6;
	KeyCode menutoggleSpeed = KeyCode.Tab;
    KeyCode menuDrop = KeyCode.Mouse1;


    //-------------
    //Settings Variables-Set to default values and changed by OnGUI Settings Menu Functions
    public int theme = 1;
    public int dialogue = 1;
	public float sensitivity = 400f;
	public float musicvol = .6f;
	public float soundvol = .7f;
	public float ambientvol = .75f;
	public float mastervol = 1f;
	/// <summary>
	/// Extra scale on music in ApplySound; with the defaults, 0.6 * 0.55 * 1 gives the loop a
	/// volume of 0.33.
	/// </summary>
	float baseVol = .55f;
	/// <summary>
	/// 1 leaves AudioListener at full volume and 0 silences it; ApplySound ignores any other value.
	/// </summary>
	public int mute = 1;
	/// <summary>
	/// Passed straight to QualitySettings.antiAliasing as the sample count and saved unchanged.
	/// </summary>
	public int antialiasing = 2;
	/// <summary>
	/// Only 0 and 1 are acted on: ApplyGraphics applies and saves just these two values, and aniso
	/// follows the same rule.
	/// </summary>
	public int vsync = 1;
	public int aniso = 1;
	public float fov = 80f;
	public bool isCrouchToggle = true;
	public bool isSneakToggle = true;
	//--------------
	
	// Use this for initialization
	void Start () {
        // Requires LevelGeo to be assigned before Start; ApplyGraphics reads the material again
        // whenever LevelGeo is set.
        TileMat = LevelGeo.renderer.material;
		// Each settings group loads only if its Set flag is 1. PlayerPrefs.GetInt returns 0 for a
		// missing key, so on a first run every field keeps its declared default and nothing is
		// written. Each Apply call writes the loaded values back and sets its flag again.
		if(PlayerPrefs.GetInt("SetGraphics") == 1)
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
			// Any stored value other than 0 counts as using custom colors.
			int use = PlayerPrefs.GetInt("UseCustomColors");
			if(use == 0)
				useCustColors = false;
			else
				useCustColors = true;

			// Pushes the loaded quality values into QualitySettings and the loaded colors into the
			// tile material.
			ApplyGraphics();
		}
		if(PlayerPrefs.GetInt("SetGameplay") == 1)
		{
			fov = PlayerPrefs.GetFloat("FOV");
			dialogue = PlayerPrefs.GetInt("Dialogue");
			sensitivity = PlayerPrefs.GetFloat("Sensitivity");
			theme = PlayerPrefs.GetInt("Theme");
			// Only an exact 1 turns the toggle on; a missing key reads as 0 and turns it off.
			if(PlayerPrefs.GetInt("CrouchToggle") == 1)
				isCrouchToggle = true;
			else
				isCrouchToggle = false;
			if(PlayerPrefs.GetInt("SneakToggle") == 1)
				isSneakToggle = true;
			else
				isSneakToggle = false;
			ApplyGameplay();
		}
		if(PlayerPrefs.GetInt("SetSound") == 1)
		{
			mastervol = PlayerPrefs.GetFloat("MasterVol");
			musicvol = PlayerPrefs.GetFloat("MusicVol");
			soundvol = PlayerPrefs.GetFloat("SoundVol");
			ambientvol = PlayerPrefs.GetFloat("AmbientVol");
			mute = PlayerPrefs.GetInt("Mute");
			ApplySound();

		}
		if(PlayerPrefs.GetInt("SetKeys") == 1)
		{
			// The order matters. First the live fields are read from prefs, then copied into the
			// staging fields, then ApplyKeybinds copies staging back and refreshes the labels.
			// Without the middle step, the staging defaults would overwrite the loaded keys.
			SetKeybindsToPrefs();
			SetKeybindsToCurrentSettings();
			ApplyKeybinds();
		}

	}
		
	// Update is called once per frame
	void Update () {
		// While a rebind waits, Left Shift is caught here through Input.GetKeyDown rather than
		// through an OnGUI event, and it is bound to the pending slot. BindKey then clears
		// isBindingKeys.
		if(Input.GetKeyDown(KeyCode.LeftShift) && isBindingKeys)
		{
			BindKey(KeyToBeBound, KeyCode.LeftShift);
			GUIscr.CloseBindPopUp();

		}



		// Menu navigation is skipped while the loading screen is up, while a rebind waits, and for
		// one Update after Escape cancelled a rebind, so that press does not also close a panel.
		if(GUIscr.LoadingScreen.activeSelf == false && isBindingKeys == false && dontExit == false)
		{

				// On the credits screen any key returns to the main menu, Pause included, because
				// this branch is checked before the Pause test.
				if(menu == 3)
				{
					if(Input.anyKeyDown)
					{
						GUIscr.Credits.SetActive(false);
						GUIscr.MainMenu.SetActive(true);
						menu = 1;
					}
				}
				else if(Input.GetKeyDown(Pause))
				{
					if(menu == 0)
					{

					}
					else if(menu == 1)
					{
            // With unsaved changes, a save prompt opens and menu stays 1, so a later Pause reaches
            // this test again.
            if (GUIscr.UnsavedChanges)
            {
              print("unsaved changes " + GUIscr.UnsavedChanges);
              GUIscr.SaveGameplayPrompt();
            }
            else
            {
                print("no unsaved changes " + GUIscr.UnsavedChanges);
                GUIscr.CloseSettingsMenu();
						    menu = 0;
            }

					}
					else if(menu == 2)
					{
						// Same pattern for the color tab: unsaved colors open a prompt and keep
						// menu at 2.
						if(GUIscr.UnsavedColors)
						{
							GUIscr.SaveColorsPrompt();
						}
						else
						{
							GUIscr.CloseColorTab();
							menu = 1;
						}
					}
					else if(menu == 4)
					{
						GUIscr.CloseLevelMenu();
						menu = 1;
					}
					else if(menu == 5)
					{
						GUIscr.TutorialMenu.SetActive(false);
						menu = 1;
					}
					else if(menu == 6)
					{
						GUIscr.TutorialPropmtMenu.SetActive(false);
						menu = 1;
					}

				}

		}

		// Cleared at the end of every Update, so dontExit can block navigation for at most one
		// frame.
		dontExit = false;
				 		
	}
	void OnGUI(){

		// Rebind capture: the first key or mouse event while isBindingKeys is set is stored in
		// slot KeyToBeBound and the popup closes. Escape cancels the rebind instead, so Escape can
		// never be bound here.
		if(isBindingKeys)
		{
			if(Input.anyKeyDown)
			{
				if(Event.current.isKey || Event.current.isMouse)
				{
					if(Event.current.keyCode != KeyCode.Escape)
					{
						if(Event.current.isKey)
							BindKey(KeyToBeBound, Event.current.keyCode);	
						else if(Event.current.isMouse){
						 	// Mouse buttons 0 to 5 map to Mouse0 to Mouse5; any higher button
						 	// number keeps this Mouse0 default.
						 	KeyCode convertedMouse = KeyCode.Mouse0;
							switch(Event.current.button) {
								case 0:
									convertedMouse = KeyCode.Mouse0;
									break;
								case 1:
									convertedMouse = KeyCode.Mouse1;
									break;
								case 2:
									convertedMouse = KeyCode.Mouse2;
									break;
								case 3:
									convertedMouse = KeyCode.Mouse3;
									break;
								case 4:
									convertedMouse = KeyCode.Mouse4;
									break;
								case 5:
									convertedMouse = KeyCode.Mouse5;
									break;
							}
							BindKey(KeyToBeBound, convertedMouse);
							}

						GUIscr.CloseBindPopUp();
					}
					else
					{
						// Reached only for Escape. It sets dontExit so that the next Update skips
						// its menu handling.
						if(Event.current.keyCode == KeyCode.Escape)
						{
							isBindingKeys = false;	
							dontExit = true;
							GUIscr.CloseBindPopUp();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Turns a KeyCode name into the label shown in KeyText. For example, Alpha3 becomes 3, Mouse0
	/// becomes Left Click and Mouse1 becomes Right Click, while any other name, such as LeftShift,
	/// is returned unchanged.
	/// </summary>
	private string ConvertKeyText(string txt)
	{
			if(txt == "Alpha1")
				return "1";
			if(txt == "Alpha2")
				return "2";
			if(txt == "Alpha3")
				return "3";
			if(txt == "Alpha4")
				return "4";
			if(txt == "Alpha5")
				return "5";
			if(txt == "Alpha6")
				return "6";
			if(txt == "Alpha7")
				return "7";
			if(txt == "Alpha8")
				return "8";
			if(txt == "Alpha9")
				return "9";
			if(txt == "Alpha0")
				return "0";
			if(txt == "Mouse0")
				return "Left Click";
			if(txt == "Mouse1")
				return "Right Click";

		return txt;
	}

	/// <summary>
	/// Writes default keys into the staging slots and their labels only; nothing reaches the live
	/// fields or PlayerPrefs until ApplyKeybinds runs. Slot 1 gets S because slot 1 is back. Slots
	/// 16 to 18 are not touched, so their staged keys stay as they were.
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
	/// Stores newKey in the staging field for slot keyToBind and updates that slot's label. Slots
	/// are: 0 forward, 1 back, 2 right, 3 left, 4 jump, 5 crouch, 6 reload, 7 use, 8 tap, 9 melee,
	/// 10 and 11 lean left and right, 12 shoot, 13 to 18 weapons 1 to 6, 19 dodge, 20 toggle speed,
	/// 21 holler, 22 and 23 next and previous wheel, 24 drop.
	/// </summary>
	void BindKey(int keyToBind, KeyCode newKey)
	{
		if(keyToBind == 0){
			menuforward = newKey;
			KeyText[0].text = ConvertKeyText(menuforward.ToString());
		}
		if(keyToBind == 1){
			menuback = newKey;
			KeyText[1].text = ConvertKeyText(menuback.ToString());
		}
		if(keyToBind == 2){
			menuright = newKey;
			KeyText[2].text = ConvertKeyText(menuright.ToString());
		}
		if(keyToBind == 3){
			menuleft = newKey;
			KeyText[3].text = ConvertKeyText(menuleft.ToString());
		}
		if(keyToBind == 4){
			menujump = newKey;
			KeyText[4].text = ConvertKeyText(menujump.ToString());
		}
		if(keyToBind == 5){
			menucrouch = newKey;
			KeyText[5].text = ConvertKeyText(menucrouch.ToString());
		}
		if(keyToBind == 6){
			menureload = newKey;
			KeyText[6].text = ConvertKeyText(menureload.ToString());
		}
		if(keyToBind == 7){
			menuuse = newKey;
			KeyText[7].text = ConvertKeyText(menuuse.ToString());
		}
		if(keyToBind == 8){
			menuTap = newKey;
			KeyText[8].text = ConvertKeyText(menuTap.ToString());
		}
		if(keyToBind == 9){
			menuMelee = newKey;
			KeyText[9].text = ConvertKeyText(menuMelee.ToString());
		}
		if(keyToBind == 10){
			menuLeanL = newKey;
			KeyText[10].text = ConvertKeyText(menuLeanL.ToString());
		}
		if(keyToBind == 11){
			menuLeanR = newKey;
			KeyText[11].text = ConvertKeyText(menuLeanR.ToString());
		}
		if(keyToBind == 12){
			menuShoot = newKey;
			KeyText[12].text = ConvertKeyText(menuShoot.ToString());
		}
		if(keyToBind == 13){
			menuweapon1 = newKey;
			KeyText[13].text = ConvertKeyText(menuweapon1.ToString());
		}
		if(keyToBind == 14){
			menuweapon2 = newKey;
			KeyText[14].text = ConvertKeyText(menuweapon2.ToString());
		}
		if(keyToBind == 15){
			menuweapon3 = newKey;
			KeyText[15].text = ConvertKeyText(menuweapon3.ToString());
		}
		if(keyToBind == 16){
			menuweapon4 = newKey;
			KeyText[16].text = ConvertKeyText(menuweapon4.ToString());
		}
		if(keyToBind == 17){
			menuweapon5 = newKey;
			KeyText[17].text = ConvertKeyText(menuweapon5.ToString());
		}
		if(keyToBind == 18){
			menuweapon6 = newKey;
			KeyText[18].text = ConvertKeyText(menuweapon6.ToString());
		}
		if(keyToBind == 19){
			menuDodge = newKey;
			KeyText[19].text = ConvertKeyText(menuDodge.ToString());
		}
		if(keyToBind == 20){
			menutoggleSpeed = newKey;
			KeyText[20].text = ConvertKeyText(menutoggleSpeed.ToString());
		}
		if(keyToBind == 21)
		{
			menuHoller = newKey;
			KeyText[21].text = ConvertKeyText(menuHoller.ToString());
		}
		if(keyToBind == 22)
		{
			menuNextWheel = newKey;
			KeyText[22].text = ConvertKeyText(menuNextWheel.ToString());
		}
		if(keyToBind == 23)
		{
			menuPreviousWheel = newKey;
			KeyText[23].text = ConvertKeyText(menuPreviousWheel.ToString());
		}
		if(keyToBind == 24)
		{
			menuDrop = newKey;
			KeyText[24].text = ConvertKeyText(menuDrop.ToString());
		}
		// Binding mode ends whatever slot was given, so each capture binds exactly one key. A slot
		// outside 0 to 24 changes nothing else.
		isBindingKeys = false;
	}
	
	/// <summary>
	/// Commits the staged keys to the live fields, refreshes the labels, and saves each live key as
	/// its KeyCode name so that SetKeybindsToPrefs can parse it back.
	/// </summary>
	public void ApplyKeybinds()
	{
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

		// Keys are saved as enum names such as LeftControl, and the SetKeys flag below tells Start
		// to reload them.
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
		PlayerPrefs.SetInt("SetKeys", 1);

		PlayerPrefs.Save();

	
	}
	/// <summary>
	/// Parses each saved name back into a KeyCode for the live fields. Enum.Parse throws on an
	/// empty or unknown name, so every key below except Drop must already be saved. Start calls
	/// this only when SetKeys is 1, and ApplyKeybinds writes all of these keys together with that
	/// flag.
	/// </summary>
	public void SetKeybindsToPrefs()
	{
		forward = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("forward"));
		back = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("back"));
		right = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("right"));
		left = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("left"));
		jump = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("jump"));
		crouch = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("crouch"));
		reload = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("reload"));
		use = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("use"));
		tap = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("tap"));
		Melee = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Melee"));
		LeanLeft = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("LeanL"));
		LeanRight = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("LeanR"));
		Shoot = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Shoot"));
		Dodge = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Dodge"));
		weapon1 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon1"));
		weapon2 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon2"));
		weapon3 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon3"));
		weapon4 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon4"));
		weapon5 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon5"));
		weapon6 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon6"));
        toggleSpeed = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("toggleSpeed"));
        Holler = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Holler"));
		NextWheel = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("NextWheel"));
		PreviousWheel = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("PreviousWheel"));
        // A missing Drop entry reads as an empty string. Instead of parsing it, the current Drop
        // key is stored, so the live Drop keeps its value and the next load finds an entry.
        if (PlayerPrefs.GetString("Drop") == string.Empty)
        {
            PlayerPrefs.SetString("Drop", Drop.ToString());
        }
        else
        {
            Drop = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("Drop"));
        }


	}

	/// <summary>
	/// Copies the live keys into the staging slots, so that the rebind UI starts from the keys the
	/// game currently uses.
	/// </summary>
	public void SetKeybindsToCurrentSettings()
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

	/// <summary>
	/// Saves the gameplay fields, writing the two booleans as 1 or 0, and sets SetGameplay so that
	/// Start reloads them. Nothing is pushed to other objects here.
	/// </summary>
	public void ApplyGameplay()
	{
		if(isCrouchToggle)
			PlayerPrefs.SetInt("CrouchToggle", 1);
		else
			PlayerPrefs.SetInt("CrouchToggle", 0);

		if(isSneakToggle)
			PlayerPrefs.SetInt("SneakToggle", 1);
		else
			PlayerPrefs.SetInt("SneakToggle", 0);


		PlayerPrefs.SetInt("Theme", theme);
        PlayerPrefs.SetInt("Dialogue", dialogue);
        PlayerPrefs.SetFloat("FOV", fov);
		PlayerPrefs.SetFloat("Sensitivity", sensitivity);
		PlayerPrefs.SetInt("SetGameplay", 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Loads the saved custom color channels into the tile floats; a key that was never saved reads
	/// as 0.
	/// </summary>
	public void RevertToCustomColor()
	{
		tilePrimR = PlayerPrefs.GetFloat("TilePrimR");
		tilePrimG = PlayerPrefs.GetFloat("TilePrimG");
		tilePrimB = PlayerPrefs.GetFloat("TilePrimB");
		tileSecR = PlayerPrefs.GetFloat("TileSecR");
		tileSecG = PlayerPrefs.GetFloat("TileSecG");
		tileSecB = PlayerPrefs.GetFloat("TileSecB");
	}

	/// <summary>
	/// Pushes the quality settings and tile colors to the engine and the material. It then saves
	/// both color pairs, whichever pair is in use, so switching useCustColors later still has both
	/// pairs stored.
	/// </summary>
	public void ApplyGraphics()
	{

		// 0 keeps full texture resolution, and each step up drops one mip level; for example, 1
		// gives half-size textures.
		QualitySettings.masterTextureLimit = textres;
		PlayerPrefs.SetInt("TextureRes", textres);

		QualitySettings.antiAliasing = antialiasing;
		PlayerPrefs.SetInt("AntiAliasing", antialiasing);

		if(vsync == 1)
		{
			QualitySettings.vSyncCount = 1;
			PlayerPrefs.SetInt("VSync", 1);
		}	
		else if(vsync == 0)
		{
			QualitySettings.vSyncCount = 0;
			PlayerPrefs.SetInt("VSync", 0);
		}	

		if(aniso == 1)
		{
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
			PlayerPrefs.SetInt("Aniso", 1);
		}
		else if(aniso == 0)
		{
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
			PlayerPrefs.SetInt("Aniso", 0);
		}

		// Reads the material again while LevelGeo is set; otherwise the material taken in Start is
		// used.
		if(LevelGeo != null)
		{
			TileMat = LevelGeo.material;
		}
		if(useCustColors == false)
		{
			// The shader properties _SkyColor and _GridColor take the primary and secondary color
			// respectively.
			TileMat.SetColor ("_SkyColor", PrimeColor);
			TileMat.SetColor("_GridColor", SecondaryColor);
		}
		else
		{
			// SetColors stays 0 until the end of this method sets it to 1, so the tile floats are
			// seeded from the custom colors only on the first save.
			if(PlayerPrefs.GetInt("SetColors") == 0)
			{
				tilePrimR = CustomPrime.r;
				tilePrimG = CustomPrime.g;
				tilePrimB = CustomPrime.b;
				tileSecR = CustomSec.r;
				tileSecG = CustomSec.g;
				tileSecB = CustomSec.b;
			}

			TileMat.SetColor("_SkyColor", CustomPrime);
			TileMat.SetColor("_GridColor",CustomSec);
		}
		PlayerPrefs.SetFloat("PreTilePrimR", PrimeColor.r);
		PlayerPrefs.SetFloat("PreTilePrimG", PrimeColor.g);
		PlayerPrefs.SetFloat("PreTilePrimB", PrimeColor.b);

		PlayerPrefs.SetFloat("PreTileSecR", SecondaryColor.r);
		PlayerPrefs.SetFloat("PreTileSecG", SecondaryColor.g);
		PlayerPrefs.SetFloat("PreTileSecB", SecondaryColor.b);


		PlayerPrefs.SetFloat("TilePrimR", CustomPrime.r);
		PlayerPrefs.SetFloat("TilePrimG", CustomPrime.g);
		PlayerPrefs.SetFloat("TilePrimB", CustomPrime.b);

		PlayerPrefs.SetFloat("TileSecR", CustomSec.r);
		PlayerPrefs.SetFloat("TileSecG", CustomSec.g);
		PlayerPrefs.SetFloat("TileSecB", CustomSec.b);

		if(useCustColors == false)
			PlayerPrefs.SetInt("UseCustomColors", 0);
		else
			PlayerPrefs.SetInt("UseCustomColors", 1);

		PlayerPrefs.SetInt("SetColors", 1);
		PlayerPrefs.SetInt("SetGraphics", 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Applies the music volume and mute state, then saves all four volumes. soundvol and
	/// ambientvol are only saved here, not applied.
	/// </summary>
	public void ApplySound()
	{
		// Music volume is the product of the music slider, baseVol and master volume: 0.6 * 0.55 *
		// 1 = 0.33 by default, and 0 whenever master is 0.
		LoopMusic.volume = musicvol * baseVol * mastervol;
		if(mute == 1)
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
        // SetSound makes Start reload these values and call this method again.
        PlayerPrefs.SetInt("SetSound", 1);
        PlayerPrefs.Save();
	}
}
