/*
 * Ends the tutorial when something enters this trigger or when EndTut is called. Both paths run
 * the same steps: pause the game, free the cursor, hide the HUD, show the config root in the
 * player's chosen theme and open the tutorial-complete menu, and then destroy this object.
 */
using UnityEngine;

public class EndTutorial : MonoBehaviour {

	PC1 pcscr;
	void Start () {
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	/// <summary>
	/// No collider is passed in, so any collider entering the trigger ends the tutorial, not only
	/// the player.
	/// </summary>
	void OnTriggerEnter(){
		pcscr.isPaused = true;
        Time.timeScale = 0;
        Screen.lockCursor = false;
        pcscr.isPaused = true;
        pcscr.DisableHUD();
        Time.timeScale = 0;
        Screen.lockCursor = false;
        pcscr.ConfigMaster.SetActive(true);
        // Theme 1 selects the black theme; any other value falls back to the classic one.
        if (pcscr.theme == 1) {
            pcscr.blackTheme.SetActive(true);
            pcscr.classicTheme.SetActive(false);
        }
        else
        {
            pcscr.blackTheme.SetActive(false);
            pcscr.classicTheme.SetActive(true);
        }
        pcscr.GUIscr.OpenTutorialCompleteMenu();
		Destroy (gameObject);
	}
	
	public void EndTut(){
		pcscr.isPaused = true;
        Time.timeScale = 0;
        Screen.lockCursor = false;
        pcscr.isPaused = true;
        pcscr.DisableHUD();
        Time.timeScale = 0;
        Screen.lockCursor = false;
        pcscr.ConfigMaster.SetActive(true);
        if (pcscr.theme == 1) {
            pcscr.blackTheme.SetActive(true);
            pcscr.classicTheme.SetActive(false);
        }
        else
        {
            pcscr.blackTheme.SetActive(false);
            pcscr.classicTheme.SetActive(true);
        }
        pcscr.GUIscr.OpenTutorialCompleteMenu();
		Destroy (gameObject);
	}
}
