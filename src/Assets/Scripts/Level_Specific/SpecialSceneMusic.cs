using UnityEngine;

public class SpecialSceneMusic : MonoBehaviour {


	// Use this for initialization
	void Start () {

		AudioSource scr = gameObject.GetComponent<AudioSource>();

		// Volume is set only when SetSound is 1; otherwise the AudioSource keeps its own volume.
		if (PlayerPrefs.GetInt("SetSound") == 1) {

			float muhVol = PlayerPrefs.GetFloat("MusicVol");
			float muhVol2 = PlayerPrefs.GetFloat("MasterVol");

			// Music 0.8 and master 0.5 give 0.8 * 0.5 * 0.75 = 0.3.
			scr.volume = muhVol * muhVol2 * 0.75f;

		}	

		scr.Play();

		// Removes only this component, so the music keeps playing.
		Destroy (gameObject.GetComponent<SpecialSceneMusic>());

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
