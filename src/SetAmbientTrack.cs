/*
 * When any collider enters, switches the player's ambient music to AmbientTrack, which Start
 * replaces with the music already playing unless it is one of the two named vent tracks.
 */
using UnityEngine;

public class SetAmbientTrack : MonoBehaviour {
	private PC1 pcscr;
	public AudioClip AmbientTrack;
	public AudioClip[] tracks;

	// Use this for initialization
	void Start () {
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
		// AmbientTrack must be assigned, since its name is read here.
		if (AmbientTrack.name != "Inside Vents" && AmbientTrack.name != "Inside Vents2") {
			AmbientTrack = pcscr.AmbientMusic.clip;
		}
	}
	
	void OnTriggerEnter () {
		pcscr.ChangeAmbientMusic(AmbientTrack);
	}
}
