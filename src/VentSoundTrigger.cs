/*
 * When any collider enters, turns the player's vent sounds on or off according to StartSound,
 * resetting the step counter to 24 when turning on and to 0 when turning off, but only on an
 * actual change; CanPlayVentSound is set on every entry.
 */
using UnityEngine;

public class VentSoundTrigger : MonoBehaviour {
	public bool StartSound;
	private PC1 pcscr;
	
	// Use this for initialization
	void Start () {
		 pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	void OnTriggerEnter () {
		if (StartSound == true) {
			if (pcscr.ventSounds == false) {
				pcscr.ventSounds = true;
				pcscr.step = 24;
			}
			pcscr.CanPlayVentSound = true;
		}
		else {
			if (pcscr.ventSounds == true) {
				pcscr.step = 0;
				pcscr.ventSounds = false;
			}
			pcscr.CanPlayVentSound = false;
		}
	}
}
