/*
 * Drives the main menu scene with Unity's immediate-mode GUI: OnGUI redraws the page picked by the
 * integer menu field each pass, and Update handles Escape, leaving the credits and the timed scene
 * load. Settings pages edit working fields, and only their Apply buttons push values to
 * QualitySettings, the music source or the public key fields and save them to PlayerPrefs. Start
 * reads the same PlayerPrefs keys back for each group whose Set flag is 1. Starting a level goes
 * through StartLoad, which shows a loading texture, fades the loop music and switches scenes about
 * two real seconds later.
 */
using UnityEngine;

/// <summary>
/// Class for all the OnGUI menu in the main menu scene.
/// </summary>
public class MainMenu : MonoBehaviour {
    /// <summary>
    /// Centre column of buttons, sized once from the screen size when the component is created: x
    /// at 35% of the width, 30% wide and 10% tall. On 1920x1080, box3 is (672, 475.2, 576, 108).
    /// </summary>
    private Rect box0 = new Rect(Screen.width * 0.35f, Screen.height * 0.08f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box1 = new Rect(Screen.width * 0.35f, Screen.height * 0.2f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect altbox1 = new Rect(Screen.width * 0.35f, Screen.height * 0.2f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box2 = new Rect(Screen.width * 0.35f, Screen.height * 0.32f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box3 = new Rect(Screen.width * 0.35f, Screen.height * 0.44f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box4 = new Rect(Screen.width * 0.35f, Screen.height * 0.56f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box5 = new Rect(Screen.width * 0.35f, Screen.height * 0.68f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box6 = new Rect(Screen.width * 0.35f, Screen.height * 0.79f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box7 = new Rect(Screen.width * 0.35f, Screen.height * 0.9f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect altbox1L;
    /// <summary>
    /// Left column, same rows and size as the centre column but at 5% of the width, so on 1920x1080
    /// each left box starts at x 96.
    /// </summary>
    private Rect box0l = new Rect(Screen.width * 0.05f, Screen.height * 0.08f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box1l = new Rect(Screen.width * 0.05f, Screen.height * 0.2f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box2L;
    private Rect box2l = new Rect(Screen.width * 0.05f, Screen.height * 0.32f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box3l = new Rect(Screen.width * 0.05f, Screen.height * 0.44f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box3L;
    private Rect box4L;
    private Rect box4l = new Rect(Screen.width * 0.05f, Screen.height * 0.56f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box5l = new Rect(Screen.width * 0.05f, Screen.height * 0.68f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box5L;
    private Rect box6l = new Rect(Screen.width * 0.05f, Screen.height * 0.79f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box6L;
    private Rect box7l = new Rect(Screen.width * 0.05f, Screen.height * 0.9f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box7L;
    /// <summary>
    /// Right column at 65% of the width. The keybind page uses it with the left and centre columns
    /// to fit three columns of buttons.
    /// </summary>
    private Rect box0r = new Rect(Screen.width * 0.65f, Screen.height * 0.08f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box1r = new Rect(Screen.width * 0.65f, Screen.height * 0.2f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box2r = new Rect(Screen.width * 0.65f, Screen.height * 0.32f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box3r = new Rect(Screen.width * 0.65f, Screen.height * 0.44f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box4r = new Rect(Screen.width * 0.65f, Screen.height * 0.56f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box5r = new Rect(Screen.width * 0.65f, Screen.height * 0.68f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box6r = new Rect(Screen.width * 0.65f, Screen.height * 0.79f, Screen.width * 0.3f, Screen.height * 0.1f);
    private Rect box7r = new Rect(Screen.width * 0.65f, Screen.height * 0.9f, Screen.width * 0.3f, Screen.height * 0.1f);
    public GUISkin menuStyle;
    public GUISkin bindBox;
    private int levelPage;
    public GameObject title;
    /// <summary>
    /// Seconds left on the full-screen loading texture. Level buttons and StartLoad set it to 10
    /// and Update counts it down, so the overlay stays up through the two-second wait before the
    /// scene changes.
    /// </summary>
    private float loadDelay;
    public Texture2D LoadScreen;
    /// <summary>
    /// Texture limit picked on the graphics page: 0 full, 1 half, 2 quarter. ApplyGraphics passes
    /// it to QualitySettings.masterTextureLimit.
    /// </summary>
    private int textres;
    /// <summary>
    /// Indices into ColorName for the two tile colours. The graphics page cycles each through 0 to
    /// 6.
    /// </summary>
    private int tileColPrim;
    private int tileColSec;
    /// <summary>
    /// Sound toggle state. A value of 1 shows the "Unmuted" button and makes ApplySound set the
    /// listener volume to 1, and 0 sets it to 0.
    /// </summary>
    private int mute;
    /// <summary>
    /// True while the keybind page waits for the next key or mouse press. KeyToBeBound holds the
    /// action index from 0 to 19 that the press will be given to.
    /// </summary>
    private bool isBindingKeys;
    private int KeyToBeBound;
    public AudioSource LoopMusic;
    /// <summary>
    /// Set by StartLoad and never cleared here. While true, Update fades the music and then loads
    /// levelToLoad.
    /// </summary>
    private bool isPreLoad;
    public string levelToLoad;
    private float startLoadTime;
    /// <summary>
    /// Real time of the last fade step, so the music volume drops at most once every 0.03 seconds.
    /// </summary>
    private float lastVolChange;

    /// <summary>
    /// Active bindings. ApplyKeybinds saves them, SetKeybindsToPrefs loads them, and Pause and
    /// Shoot are also read by Update to move between pages.
    /// </summary>
    public KeyCode forward = KeyCode.W;
    public KeyCode left = KeyCode.A;
    public KeyCode right = KeyCode.D;
    public KeyCode back = KeyCode.S;
    public KeyCode jump = KeyCode.Space;
    public KeyCode crouch = KeyCode.LeftControl;
    public KeyCode reload = KeyCode.R;
    public KeyCode use = KeyCode.F;
    public KeyCode tap = KeyCode.T;
    public KeyCode toggleSpeed = KeyCode.G;
    public KeyCode LeanLeft = KeyCode.Q;
    public KeyCode LeanRight = KeyCode.E;
    public KeyCode Melee = KeyCode.F;
    public KeyCode Pause = KeyCode.Escape;
    public KeyCode Slide = KeyCode.LeftShift;
    public KeyCode Shoot = KeyCode.Mouse0;
    public KeyCode Dodge = KeyCode.Mouse1;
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

    /// <summary>
    /// Working copies edited by BindKey on the keybind page. They reach the public fields and
    /// PlayerPrefs only through ApplyKeybinds, so leaving with Return or Escape keeps the old
    /// bindings.
    /// </summary>
    private KeyCode menuforward = KeyCode.W;
    private KeyCode menuleft = KeyCode.A;
    private KeyCode menuright = KeyCode.D;
    private KeyCode menuback = KeyCode.S;
    private KeyCode menujump = KeyCode.Space;
    private KeyCode menucrouch = KeyCode.LeftControl;
    private KeyCode menureload = KeyCode.R;
    private KeyCode menuuse = KeyCode.F;
    private KeyCode menuTap = KeyCode.T;
    private KeyCode menuMelee = KeyCode.LeftShift;
    private KeyCode menuLeanL = KeyCode.Q;
    private KeyCode menuLeanR = KeyCode.E;
    private KeyCode menuPause = KeyCode.Escape;
    private KeyCode menuShoot = KeyCode.Mouse0;
    private KeyCode menuDodge = KeyCode.Mouse1;
    private KeyCode menuweapon1 = KeyCode.Alpha1;
    private KeyCode menuweapon2 = KeyCode.Alpha2;
    private KeyCode menuweapon3 = KeyCode.Alpha3;
    private KeyCode menuweapon4 = KeyCode.Alpha4;
    private KeyCode menuweapon5 = KeyCode.Alpha5;
    private KeyCode menuweapon6 = KeyCode.Alpha6;

    /// <summary>
    /// Current page: 1 main, 2 level select, 3 options, 4 graphics, 5 gameplay, 6 sound, 7
    /// keybinds, 8 quit prompt, 9 tutorials, 10 new game prompt, 11 credits.
    /// </summary>
    private int menu = 1;
    /// <summary>
    /// Anti-aliasing sample count. The graphics page cycles it through 0, 2, 4 and 8, and only
    /// those four values draw a button in that row.
    /// </summary>
    private int antialiasing = 2;
    private int vsync = 1;
    private int aniso = 1;
    private int dialogue = 1;
    /// <summary>
    /// Same defaults as SetGameplayVarToCurrentSettings restores when no gameplay settings have
    /// been saved.
    /// </summary>
    private float fov = 70f;
    private float sensitivity = 400f;
    private float musicvol = 0.6f;
    public float soundvol = 0.7f;
    /// <summary>
    /// Scale on the music slider. The music source plays at musicvol * baseVol, so the default 0.6
    /// slider gives a volume of 0.33.
    /// </summary>
    private float baseVol = 0.55f;
    /// <summary>
    /// Fade factor from 1 down that multiplies the music volume while a scene load is pending.
    /// StartLoad resets it to 1.
    /// </summary>
    private float musicFade = 1f;
    /// <summary>
    /// Names shown on the two tile colour buttons. Both indices run from 0 to 6, so the array needs
    /// at least seven entries.
    /// </summary>
    public string[] ColorName;
    public Texture Credits;
    public GameObject cred;
    public Texture Version;

    /// <summary>
    /// Called on start. Sets time scale and applies all the player preferences to the game.
    /// </summary>
    private void Start() {
        // The loadDelay countdown in Update uses scaled deltaTime, so a time scale of 1 keeps it
        // moving. Unlocking the cursor lets the mouse click the GUI buttons.
        Time.timeScale = 1f;
        Screen.lockCursor = false;

        // Each settings group loads only when its Set flag is 1, and ApplyGraphics, ApplyGameplay,
        // ApplySound and ApplyKeybinds are the only methods here that write those flags. On a
        // first run GetInt returns 0 for the missing key, so the field defaults stay.
        if (PlayerPrefs.GetInt("SetGraphics") == 1) {
            textres = PlayerPrefs.GetInt("TextureRes");
            antialiasing = PlayerPrefs.GetInt("AntiAliasing");
            vsync = PlayerPrefs.GetInt("VSync");
            aniso = PlayerPrefs.GetInt("Aniso");
            tileColPrim = PlayerPrefs.GetInt("TileColorPrimary");
            tileColSec = PlayerPrefs.GetInt("TileColorSecondary");
            // Applies the loaded values to QualitySettings and also writes them back to
            // PlayerPrefs unchanged.
            ApplyGraphics();
        }
        if (PlayerPrefs.GetInt("SetGameplay") == 1) {
            dialogue = PlayerPrefs.GetInt("Dialogue");
            fov = PlayerPrefs.GetFloat("FOV");
            sensitivity = PlayerPrefs.GetFloat("Sensitivity");
            ApplyGameplay();
        }
        if (PlayerPrefs.GetInt("SetSound") == 1) {
            musicvol = PlayerPrefs.GetFloat("MusicVol");
            soundvol = PlayerPrefs.GetFloat("SoundVol");
            mute = PlayerPrefs.GetInt("Mute");
            // Sets the music source volume and the listener volume from the loaded values.
            ApplySound();
        }
        if (PlayerPrefs.GetInt("SetKeys") == 1) {
            // Order matters: first parse the saved names into the public keys, then copy them into
            // the menu working fields, because ApplyKeybinds copies those working fields back over
            // the public ones before saving.
            SetKeybindsToPrefs();
            SetKeybindsToCurrentSettings();
            ApplyKeybinds();
        }
    }

    private void Update() {
        if (isPreLoad) {
            // Uses realtimeSinceStartup, so the two-second wait does not depend on the time scale.
            // The branch stays active on every frame until the scene changes.
            if (Time.realtimeSinceStartup - startLoadTime > 2f) {
                Application.LoadLevel(levelToLoad);
            }
            else if (LoopMusic.volume > 0f && Time.realtimeSinceStartup - lastVolChange > 0.03 && LoopMusic.volume > 0f) {
                musicFade -= 0.018f;
                LoopMusic.volume = musicvol * baseVol * musicFade;
                lastVolChange = Time.realtimeSinceStartup;
                // After the 56th step musicFade is -0.008, so the product goes negative. It is
                // pinned to 0, and the volume > 0 test then stops further steps.
                if (LoopMusic.volume < 0f) {
                    LoopMusic.volume = 0f;
                }
            }
        }
        // Runs every frame even when no load is pending, so loadDelay simply goes further below
        // zero and the overlay stays hidden.
        loadDelay -= 1f * Time.deltaTime;
        if (Input.GetKeyDown(Pause)) {
            // Escape from level select, options, tutorials, quit, new game or credits goes back to
            // the main page.
            if (menu == 2 || menu == 3 || menu == 8 || menu == 9 || menu == 10 || menu == 11) {
                menu = 1;
            }
            else if (menu != 1 && menu != 2 && menu != 3) {
                menu = 3;
                isBindingKeys = false;
            }
        }
        // On the credits page, the fire binding (Mouse0 by default) also returns to the main page.
        if (Input.GetKeyDown(Shoot) && menu == 11) {
            menu = 1;
        }
    }

    /// <summary>
    /// All the OnGUI for every tab in the main menu.
    /// </summary>
    private void OnGUI() {
        // Background color tint.
        Color col = new Color(0.1f, 1f, 1f, 1f);
        GUI.color = col;

        GUI.skin = menuStyle;
        GUI.color = col;

        float m_resX = Screen.width;
        float m_resY = Screen.height;

        // While a load is pending, only the full-screen loading texture is drawn and every page's
        // buttons are skipped.
        if (loadDelay > 0f) {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), LoadScreen, ScaleMode.StretchToFill, false);
            return;
        }

        // Version badge in the lower right, with a height half its width: 192x96 on a 1920-wide
        // screen.
        GUI.DrawTexture(new Rect(m_resX * 0.8f, m_resY * 0.9f, m_resX * 0.1f, m_resX * 0.1f/2), Version);

        // Main Menu
        if (menu == 1) {

            // Enable title sprites
            title.renderer.enabled = true;

            // A click changes menu during this pass. The page blocks after level select are
            // separate if statements, so the new page can start drawing in the same OnGUI call.
            if (GUI.Button(box2, "New Game")) {
                menu = 10;
            }
            if (GUI.Button(box3, "Level Select")) {
                menu = 2;
            }
            if (GUI.Button(box4, "Tutorial")) {
                menu = 9;
            }
            if (GUI.Button(box5, "Options")) {
                menu = 3;
            }
            if (GUI.Button(box6, "Credits")) {
                menu = 11;
            }
            if (GUI.Button(box7, "Quit Game")) {
                menu = 8;
            }
        }
        // Level Selection
        else if (menu == 2) {
            GUI.color = Color.white;
            // Highest level unlocked. GetInt returns 0 when the key is missing, so Level 1 is
            // always shown. Level n appears once latest is n-1 or more; with latest 3, levels 1 to
            // 4 show.
            int latest = PlayerPrefs.GetInt("LatestLevel");

            // Levels 1 to 5 use the left column and levels 6 to 10 the centre column.
            if (latest >= 0 && GUI.Button(box1l, "Level 1")) {
                PlayerPrefs.SetInt("StartWords", 1);
                loadDelay = 10f;
                StartLoad("Level_1");
            }
            if (latest >= 1 && GUI.Button(box2l, "Level 2")) {
                PlayerPrefs.SetInt("StartWords", 1);
                loadDelay = 10f;
                StartLoad("Level_2");
            }
            if (latest >= 2 && GUI.Button(box3l, "Level 3")) {
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Level_3");
            }
            if (latest >= 3 && GUI.Button(box4l, "Level 4")) {
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Level_4");
            }
            if (latest >= 4 && GUI.Button(box5l, "Level 5")) {
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Level_5");
            }
            if (latest >= 5 && GUI.Button(box1, "Level 6")) {
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Level_6");
            }
            if (latest >= 6 && GUI.Button(box2, "Level 7")) {
                // When the player has already gone past level 7, the AtWraith1 flag is reset to 0
                // before loading. Levels 8 and 9 do the same with AtWraith2 and AtWraith3.
                if (latest > 6) {
                    PlayerPrefs.SetInt("AtWraith1", 0);
                }
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Level_7");
            }
            if (latest >= 7 && GUI.Button(box3, "Level 8")) {
                if (latest > 7) {
                    PlayerPrefs.SetInt("AtWraith2", 0);
                }
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Level_8");
            }
            if (latest >= 8 && GUI.Button(box4, "Level 9")) {
                if (latest > 8) {
                    PlayerPrefs.SetInt("AtWraith3", 0);
                }
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Level_9");
            }
            if (latest >= 9 && GUI.Button(box5, "Level 10")) {
                PlayerPrefs.SetInt("StartWords", 1);
                loadDelay = 10f;
                // The tenth button loads the scene named Boss rather than a numbered level.
                StartLoad("Boss");
            }
            
            if (GUI.Button(box6, "Return")) {
                menu = 1;
            }
        }
        // Training Missions
        if (menu == 9) {
            // Each tutorial button loads its own scene name through StartLoad, after setting
            // StartWords to 1 like every other load path in this menu.
            if (GUI.Button(box1, "Movement")) {
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Movement");
            }
            if (GUI.Button(box2, "Basic Sneaking")) {
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Simple Sneak");
            }
            if (GUI.Button(box3, "Sneaking")) {
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Harder Sneak");
            }
            if (GUI.Button(box4, "Takedowns")) {
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Knockout");
            }
            if (GUI.Button(box5, "Shooting")) {
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Shooting");
            }
            if (GUI.Button(box6, "Important Stuff")) {
                loadDelay = 10f;
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Bathroom");
            }
            if (GUI.Button(box7, "Return")) {
                menu = 1;
            }
        }
        // Options Menu
        if (menu == 3) {
            // Each settings button first loads the working fields from the stored settings, so the
            // page opens showing what is in effect, not values left over from an unapplied visit.
            if (GUI.Button(box3, "Keybinds")) {
                SetKeybindsToCurrentSettings();
                menu = 7;
            }
            if (GUI.Button(box4, "Graphics")) {
                SetGraphicsVarToCurrentSettings();
                menu = 4;
            }
            if (GUI.Button(box5, "Gameplay")) {
                SetGameplayVarToCurrentSettings();
                menu = 5;
            }
            if (GUI.Button(box6, "Sound")) {
                SetSoundVarToCurrentSettings();
                menu = 6;
            }
            if (GUI.Button(box7, "Return")) {
                menu = 1;
            }
        }
        // Graphics Settings
        if (menu == 4) {
            // Graphics labels are long, so the skin's button font is shrunk here and set back to
            // 38 at the end of this page.
            menuStyle.button.fontSize = 28;

            // Cycles 0 to 1 to 2 and back to 0. Only the button matching the current value is
            // drawn, so the label shows the setting now selected.
            if (textres == 0 && GUI.Button(box0, "Texture Resolution Full")) {
                textres = 1;
            }
            if (textres == 1 && GUI.Button(box0, "Texture Resolution 1/2")) {
                textres = 2;
            }
            if (textres == 2 && GUI.Button(box0, "Texture Resolution 1/4")) {
                textres = 0;
            }
            // Cycles 0 to 2 to 4 to 8 and back to 0. A sample count from QualitySettings outside
            // these four draws no anti-aliasing button.
            if (antialiasing == 0 && GUI.Button(box1, "AntiAliasing Off")) {
                antialiasing = 2;
            }
            if (antialiasing == 2 && GUI.Button(box1, "AntiAliasing x2")) {
                antialiasing = 4;
            }
            if (antialiasing == 4 && GUI.Button(box1, "AntiAliasing x4")) {
                antialiasing = 8;
            }
            if (antialiasing == 8 && GUI.Button(box1, "AntiAliasing x8")) {
                antialiasing = 0;
            }
            // A vSyncCount other than 0 or 1, read in SetGraphicsVarToCurrentSettings, leaves this
            // row empty.
            if (vsync == 1 && GUI.Button(box2, "VSync On")) {
                vsync = 0;
            }
            if (vsync == 0 && GUI.Button(box2, "VSync Off")) {
                vsync = 1;
            }
            if (aniso == 1 && GUI.Button(box3, "Anisotropic Filtering On")) {
                aniso = 0;
            }
            if (aniso == 0 && GUI.Button(box3, "Anisotropic Filtering Off")) {
                aniso = 1;
            }
            // Steps the colour index 0 to 6 and wraps to 0 after 6. ColorName is indexed before
            // the click test, so an index loaded from prefs must already be within the array.
            if (GUI.Button(box4, "Primary Color: " + ColorName[tileColPrim])) {
                if (tileColPrim < 6) {
                    tileColPrim++;
                }
                else {
                    tileColPrim = 0;
                }
            }
            if (GUI.Button(box5, "Secondary Color: " + ColorName[tileColSec])) {
                if (tileColSec < 6) {
                    tileColSec++;
                }
                else {
                    tileColSec = 0;
                }
            }
            // Apply saves and returns to options. Return leaves without saving, and the next visit
            // reloads the working fields.
            if (GUI.Button(box6, "Apply")) {
                ApplyGraphics();
                menu = 3;
            }
            if (GUI.Button(box7, "Return")) {
                menu = 3;
            }
            // Restores the size the other pages use on the same shared skin.
            menuStyle.button.fontSize = 38;
        }
        // Gameplay Settings
        if (menu == 5) {
            // Field of view slider runs from 1 to 179, and the text beside it shows the raw float.
            fov = GUI.HorizontalSlider(box3, fov, 1f, 179f);
            GUI.Label(new Rect(Screen.width * 0.25f, box3.y, Screen.width * 0.1f, box3.height), "Field of View");
            // Concatenation with an empty string turns the float into its default string form for
            // the label.
            GUI.Label(new Rect(Screen.width * 0.66f, box3.y, Screen.width * 0.1f, box3.height), string.Empty + fov);
            // Sensitivity slider from 1 to 1000. ApplyGameplay only saves it, and nothing in this
            // class reads it back after that.
            sensitivity = GUI.HorizontalSlider(box4, sensitivity, 1f, 1000f);
            GUI.Label(new Rect(Screen.width * 0.225f, box4.y, Screen.width * 0.15f, box4.height), "Mouse Sensitivity");
            GUI.Label(new Rect(Screen.width * 0.66f, box4.y, Screen.width * 0.1f, box4.height), string.Empty + sensitivity);
            // Dialogue toggles between 1 (on) and 0 (off). Other values draw no button.
            if (dialogue == 1) {
                if (GUI.Button(box5, "Dialogue On")) {
                    dialogue = 0;
                }
            }
            else if (dialogue == 0 && GUI.Button(box5, "Dialogue Off")) {
                dialogue = 1;
            }
            if (GUI.Button(box6, "Apply")) {
                ApplyGameplay();
                menu = 3;
            }
            if (GUI.Button(box7, "Return")) {
                menu = 3;
            }
        }
        // Sound Settings
        if (menu == 6) {
            // Both volume sliders run from 0 to 1. Sound effects volume is saved by ApplySound but
            // not applied to any audio source here.
            musicvol = GUI.HorizontalSlider(box3, musicvol, 0f, 1f);
            GUI.Label(new Rect(Screen.width * 0.24f, box3.y, Screen.width * 0.12f, box3.height), "Music");
            GUI.Label(new Rect(Screen.width * 0.66f, box3.y, Screen.width * 0.14f, box3.height), string.Empty + musicvol);
            soundvol = GUI.HorizontalSlider(box4, soundvol, 0f, 1f);
            GUI.Label(new Rect(Screen.width * 0.24f, box4.y, Screen.width * 0.12f, box4.height), "Sound Effects");
            GUI.Label(new Rect(Screen.width * 0.66f, box4.y, Screen.width * 0.14f, box4.height), string.Empty + soundvol);
            // Mute value 1 is labelled Unmuted and 0 Muted, matching ApplySound, which gives the
            // listener volume 1 or 0.
            if (mute == 1 && GUI.Button(box5, "Unmuted")) {
                mute = 0;
            }
            if (mute == 0 && GUI.Button(box5, "Muted")) {
                mute = 1;
            }
            if (GUI.Button(box6, "Apply")) {
                ApplySound();
                menu = 3;
            }
            if (GUI.Button(box7, "Return")) {
                menu = 3;
            }
        }
        // Keybinds Menu
        if (menu == 7) {
            // Until a button is picked, this draws 20 action buttons in three columns. Each one
            // records an index from 0 to 19 that BindKey maps to the matching menu field.
            if (!isBindingKeys) {
                if (GUI.Button(box0l, "Forward- " + menuforward)) {
                    isBindingKeys = true;
                    KeyToBeBound = 0;
                }
                if (GUI.Button(box1l, "BackWard- " + menuback)) {
                    isBindingKeys = true;
                    KeyToBeBound = 1;
                }
                if (GUI.Button(box2l, "Right- " + menuright)) {
                    isBindingKeys = true;
                    KeyToBeBound = 2;
                }
                if (GUI.Button(box3l, "Left- " + menuleft)) {
                    isBindingKeys = true;
                    KeyToBeBound = 3;
                }
                if (GUI.Button(box4l, "Jump- " + menujump)) {
                    isBindingKeys = true;
                    KeyToBeBound = 4;
                }
                if (GUI.Button(box5l, "Crouch- " + menucrouch)) {
                    isBindingKeys = true;
                    KeyToBeBound = 5;
                }
                if (GUI.Button(box6l, "Reload- " + menureload)) {
                    isBindingKeys = true;
                    KeyToBeBound = 6;
                }
                if (GUI.Button(box5r, "Use/Pickup- " + menuuse)) {
                    isBindingKeys = true;
                    KeyToBeBound = 7;
                }
                if (GUI.Button(box0, "Tap- " + menuTap)) {
                    isBindingKeys = true;
                    KeyToBeBound = 8;
                }
                // The Kick button edits menuMelee, which ApplyKeybinds copies into Melee.
                if (GUI.Button(box1, "Kick- " + menuMelee)) {
                    isBindingKeys = true;
                    KeyToBeBound = 9;
                }
                if (GUI.Button(box2, "Lean Left- " + menuLeanL)) {
                    isBindingKeys = true;
                    KeyToBeBound = 10;
                }
                if (GUI.Button(box3, "Lean Right- " + menuLeanR)) {
                    isBindingKeys = true;
                    KeyToBeBound = 11;
                }
                if (GUI.Button(box4, "Fire- " + menuShoot)) {
                    isBindingKeys = true;
                    KeyToBeBound = 12;
                }
                if (GUI.Button(box5, "Weapon 1- " + menuweapon1)) {
                    isBindingKeys = true;
                    KeyToBeBound = 13;
                }
                if (GUI.Button(box6, "Weapon 2- " + menuweapon2)) {
                    isBindingKeys = true;
                    KeyToBeBound = 14;
                }
                // Return keeps the working copies unapplied. They are overwritten from the public
                // keys on the next visit.
                if (GUI.Button(box7, "Return")) {
                    menu = 3;
                }
                if (GUI.Button(box0r, "Weapon 3- " + menuweapon3)) {
                    isBindingKeys = true;
                    KeyToBeBound = 15;
                }
                if (GUI.Button(box1r, "Weapon 4- " + menuweapon4)) {
                    isBindingKeys = true;
                    KeyToBeBound = 16;
                }
                if (GUI.Button(box2r, "Weapon 5- " + menuweapon5)) {
                    isBindingKeys = true;
                    KeyToBeBound = 17;
                }
                if (GUI.Button(box3r, "Weapon 6- " + menuweapon6)) {
                    isBindingKeys = true;
                    KeyToBeBound = 18;
                }
                if (GUI.Button(box4r, "Dodge- " + menuDodge)) {
                    isBindingKeys = true;
                    KeyToBeBound = 19;
                }
                // Only this button copies the edits into the public keys and saves them.
                if (GUI.Button(box7r, "Apply Keybinds")) {
                    ApplyKeybinds();
                    menu = 3;
                }
            }
            else {
                // Input.anyKeyDown is true for the whole frame, while OnGUI runs once per event,
                // so the Event checks pick the actual key or mouse event. Escape is excluded so it
                // reaches Update, which cancels the capture instead.
                if (Input.anyKeyDown && (Event.current.isKey || Event.current.isMouse) && Event.current.keyCode != KeyCode.Escape) {
                    if (Event.current.isKey) {
                        BindKey(KeyToBeBound, Event.current.keyCode);
                    }
                    else if (Event.current.isMouse) {
                        // Mouse buttons 0 to 5 map to Mouse0 to Mouse5. Any higher button index
                        // keeps this Mouse0 default.
                        KeyCode keyCode = KeyCode.Mouse0;
                        switch (Event.current.button) {
                            case 0:
                                keyCode = KeyCode.Mouse0;
                                break;
                            case 1:
                                keyCode = KeyCode.Mouse1;
                                break;
                            case 2:
                                keyCode = KeyCode.Mouse2;
                                break;
                            case 3:
                                keyCode = KeyCode.Mouse3;
                                break;
                            case 4:
                                keyCode = KeyCode.Mouse4;
                                break;
                            case 5:
                                keyCode = KeyCode.Mouse5;
                                break;
                        }
                        BindKey(KeyToBeBound, keyCode);
                    }
                }

                // Draws the prompt with the bind skin, then switches back so later drawing in this
                // pass uses the menu skin.
                GUI.skin = bindBox;
                GUI.Box(box3, "Press Any Key");
                GUI.skin = menuStyle;
            }
        }
        // Quit Menu
        if (menu == 8) {
            GUI.Box(box3, "Are You Sure?");
            if (GUI.Button(box4, "Yes")) {
                // Application.Quit has no effect in the editor, so this button only closes a built
                // player.
                Application.Quit();
            }
            if (GUI.Button(box5, "No")) {
                menu = 1;
            }
        }
        // Start from Tutorial
        if (menu == 10) {
            // New game offers the tutorial: Yes loads the Movement scene, and No loads PreLevel1.
            GUI.Box(box3, "Play Tutorial?");
            if (GUI.Button(box4, "Yes")) {
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("Movement");
            }
            if (GUI.Button(box5, "No")) {
                PlayerPrefs.SetInt("StartWords", 1);
                StartLoad("PreLevel1");
            }
        }
        // Credits
        if (menu == 11) {
            // Credits cover the whole screen. Update leaves this page on Escape or the fire key.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), Credits);
        }
    }

    /// <summary>
    /// Applies the graphics settings selected in the menu to the game.
    /// </summary>
    private void ApplyGraphics() {
        // Each value goes both to the live QualitySettings and to PlayerPrefs. vsync and aniso are
        // applied only when they are exactly 0 or 1.
        QualitySettings.masterTextureLimit = textres;
        PlayerPrefs.SetInt("TextureRes", textres);
        QualitySettings.antiAliasing = antialiasing;
        PlayerPrefs.SetInt("AntiAliasing", antialiasing);
        if (vsync == 1) {
            QualitySettings.vSyncCount = 1;
            PlayerPrefs.SetInt("VSync", 1);
        }
        else if (vsync == 0) {
            QualitySettings.vSyncCount = 0;
            PlayerPrefs.SetInt("VSync", 0);
        }
        if (aniso == 1) {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
            PlayerPrefs.SetInt("Aniso", 1);
        }
        else if (aniso == 0) {
            QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
            PlayerPrefs.SetInt("Aniso", 0);
        }
        PlayerPrefs.SetInt("TileColorPrimary", tileColPrim);
        PlayerPrefs.SetInt("TileColorSecondary", tileColSec);
        // Marks graphics as saved so Start and SetGraphicsVarToCurrentSettings will read them
        // back. Save writes PlayerPrefs to disk now.
        PlayerPrefs.SetInt("SetGraphics", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sets the current main menu variables to the game's current settings.
    /// </summary>
    private void SetGraphicsVarToCurrentSettings() {
        // Once graphics have been saved, the working fields are read from the live
        // QualitySettings, not from prefs, except the two tile colours, which exist only in prefs.
        if (PlayerPrefs.GetInt("SetGraphics") == 1) {
            textres = QualitySettings.masterTextureLimit;
            antialiasing = QualitySettings.antiAliasing;
            vsync = QualitySettings.vSyncCount;
            // ForceEnable counts as on. Any other mode leaves aniso as it was.
            if (QualitySettings.anisotropicFiltering == AnisotropicFiltering.Enable || QualitySettings.anisotropicFiltering == AnisotropicFiltering.ForceEnable) {
                aniso = 1;
            }
            else if (QualitySettings.anisotropicFiltering == AnisotropicFiltering.Disable) {
                aniso = 0;
            }
            tileColPrim = PlayerPrefs.GetInt("TileColorPrimary");
            tileColSec = PlayerPrefs.GetInt("TileColorSecondary");
            return;
        }
        // Defaults for a player who has never applied graphics: full textures, 2x anti-aliasing,
        // vsync and anisotropic filtering on, and colour indices 0 and 6.
        textres = 0;
        antialiasing = 2;
        vsync = 1;
        aniso = 1;
        tileColPrim = 0;
        tileColSec = 6;
    }

    /// <summary>
    /// Applies the gameplay settings selected in the menu to the game.
    /// </summary>
    private void ApplyGameplay() {
        // Gameplay values are only saved here. Nothing in this class applies them to a camera or
        // input.
        PlayerPrefs.SetInt("Dialogue", dialogue);
        PlayerPrefs.SetFloat("FOV", fov);
        PlayerPrefs.SetFloat("Sensitivity", sensitivity);
        PlayerPrefs.SetInt("SetGameplay", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sets the current main menu variables to the game's current settings.
    /// </summary>
    private void SetGameplayVarToCurrentSettings() {
        if (PlayerPrefs.GetInt("SetGameplay") == 1) {
            dialogue = PlayerPrefs.GetInt("Dialogue");
            fov = PlayerPrefs.GetFloat("FOV");
            sensitivity = PlayerPrefs.GetFloat("Sensitivity");
            return;
        }
        // Defaults match the field initialisers: dialogue on, field of view 70, sensitivity 400.
        dialogue = 1;
        fov = 70f;
        sensitivity = 400f;
    }

    /// <summary>
    /// Applies the audio settings selected in the menu to the game.
    /// </summary>
    private void ApplySound() {
        // The music volume is the slider times baseVol: slider 1 gives 0.55, and the default 0.6
        // gives 0.33.
        LoopMusic.volume = musicvol * baseVol;
        // A mute value of 1 gives full listener volume and 0 silences everything through the
        // listener.
        if (mute == 1) {
            AudioListener.volume = 1f;
        }
        else if (mute == 0) {
            AudioListener.volume = 0f;
        }
        PlayerPrefs.SetFloat("MusicVol", musicvol);
        PlayerPrefs.SetFloat("SoundVol", soundvol);
        PlayerPrefs.SetInt("Mute", mute);
        PlayerPrefs.SetInt("SetSound", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sets the current main menu variables to the game's current settings.
    /// </summary>
    private void SetSoundVarToCurrentSettings() {
        if (PlayerPrefs.GetInt("SetSound") == 1) {
            musicvol = PlayerPrefs.GetFloat("MusicVol");
            soundvol = PlayerPrefs.GetFloat("SoundVol");
            mute = PlayerPrefs.GetInt("Mute");
            return;
        }
        // Defaults when no sound settings are saved. mute is set to 1 here, which the page shows
        // as Unmuted.
        musicvol = 0.6f;
        soundvol = 0.7f;
        mute = 1;
    }

    /// <summary>
    /// Binds the corrosponding key.
    /// </summary>
    /// <param name="keyToBind">The key to the action to be rebinded.</param>
    /// <param name="newKey">The new key that will be bound to keyToBind action.</param>
    private void BindKey(int keyToBind, KeyCode newKey) {
        // Action indices match the keybind page buttons, 0 for forward through 19 for dodge. An
        // index outside 0 to 19 changes nothing but still ends the capture below.
        if (keyToBind == 0) {
            menuforward = newKey;
        }
        else if (keyToBind == 1) {
            menuback = newKey;
        }
        else if (keyToBind == 2) {
            menuright = newKey;
        }
        else if (keyToBind == 3) {
            menuleft = newKey;
        }
        else if (keyToBind == 4) {
            menujump = newKey;
        }
        else if (keyToBind == 5) {
            menucrouch = newKey;
        }
        else if (keyToBind == 6) {
            menureload = newKey;
        }
        else if (keyToBind == 7) {
            menuuse = newKey;
        }
        else if (keyToBind == 8) {
            menuTap = newKey;
        }
        else if (keyToBind == 9) {
            menuMelee = newKey;
        }
        else if (keyToBind == 10) {
            menuLeanL = newKey;
        }
        else if (keyToBind == 11) {
            menuLeanR = newKey;
        }
        else if (keyToBind == 12) {
            menuShoot = newKey;
        }
        else if (keyToBind == 13) {
            menuweapon1 = newKey;
        }
        else if (keyToBind == 14) {
            menuweapon2 = newKey;
        }
        else if (keyToBind == 15) {
            menuweapon3 = newKey;
        }
        else if (keyToBind == 16) {
            menuweapon4 = newKey;
        }
        else if (keyToBind == 17) {
            menuweapon5 = newKey;
        }
        else if (keyToBind == 18) {
            menuweapon6 = newKey;
        }
        else if (keyToBind == 19) {
            menuDodge = newKey;
        }
        // Ends capture mode so the next OnGUI pass draws the button list again with the new key in
        // its label.
        isBindingKeys = false;
    }

    /// <summary>
    /// Applies the keybinds selected in the menu to the game.
    /// </summary>
    private void ApplyKeybinds() {
        // Copies the 20 working bindings into the public keys. Pause, Slide, toggleSpeed and
        // weapons 7 to 0 are not editable here and keep their values.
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
        Dodge = menuDodge;
        // Keys are stored as enum names so SetKeybindsToPrefs can turn them back with Enum.Parse.
        // The pref names LeanL and LeanR differ from the field names.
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
        // Set only after all 20 names are written, so Start parses them only once they all exist.
        PlayerPrefs.SetInt("SetKeys", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Sets the keybinds to the ones saved in player preferences.
    /// </summary>
    private void SetKeybindsToPrefs() {
        // Enum.Parse throws on any string that is not a KeyCode name. Start calls this only after
        // SetKeys is 1, which ApplyKeybinds writes together with every name read here.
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
        weapon6 = (KeyCode)System.Enum.Parse(typeof(KeyCode), PlayerPrefs.GetString("weapon6"));
    }
    
    /// <summary>
    /// Sets the menu var of keybindings to the game's current keybindings.
    /// </summary>
    private void SetKeybindsToCurrentSettings() {
        // Loads the working copies from the active keys. The keybind page calls this on entry, and
        // Start calls it before ApplyKeybinds.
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
        menuDodge = Dodge;
    }

    /// <summary>
    /// Function to load a new level.
    /// </summary>
    private void StartLoad(string LevelToLoad) {
        // Starts the loading overlay and the pending load. Update fades the music and calls
        // Application.LoadLevel once two real seconds have passed since startLoadTime.
        loadDelay = 10f;
        isPreLoad = true;
        musicFade = 1f;
        levelToLoad = LevelToLoad;
        // Real time, not scaled time, so the two-second wait in Update holds whatever the time
        // scale is.
        startLoadTime = Time.realtimeSinceStartup;
    }
}
