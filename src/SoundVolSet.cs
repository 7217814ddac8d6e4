using UnityEngine;

public class SoundVolSet : MonoBehaviour {
	private AudioSource aud;
	private PC1 pcscr;
	private float baseVol = 1;
	
	// Use this for initialization
	void Start () {
		aud = gameObject.GetComponent<AudioSource>();
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
		// The editor volume becomes the base, scaled each frame by sound and master volume.
		// Example: 0.8 × 0.5 × 1 gives 0.4.
		baseVol = aud.volume;
	}
	
	// Update is called once per frame
	void Update () {
		aud.volume = pcscr.soundvol * pcscr.mastervol * baseVol;
	}
}
