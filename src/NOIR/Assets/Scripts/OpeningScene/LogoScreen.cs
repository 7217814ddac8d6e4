/*
 * Shows the logo for 6.7 seconds, or until any key is pressed. It then fades the sound out over
 * about one second and loads the Main Menu scene. The saved music volume is used only when
 * SetSound is 1.
 */
using UnityEngine;

public class LogoScreen : MonoBehaviour {


	public AudioSource sound;
	private float timer = 6.7f;
	private float vol = 1;
	bool Continue;
	private float musicvol = 1;
	
	void Start () {
		if(PlayerPrefs.GetInt("SetSound") == 1){
		musicvol = PlayerPrefs.GetFloat("MusicVol");
		}
	}
	
	void Update () {
		if(Input.anyKeyDown)
		{
		Continue = true;
		}
		
		timer -= 1 * Time.deltaTime;
	if(timer <= 0 || Continue){
		if(vol > 0)
		{vol -= 1 * Time.deltaTime;
		sound.volume = vol * musicvol;}
		else {
		vol = 0;
		sound.volume = 0;
		Application.LoadLevel("Main Menu");
		}
	}
	}
}
