/*
 * Keeps this object's audio volume at its authored value times the player's sound and master
 * volumes, muting it in Start until the first Update applies the scale.
 */
using UnityEngine;

public class VolumeConform : MonoBehaviour {
	private PC1 pcscr;
	private float vol = 1;
	
	// Use this for initialization
	void Start () {
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
		if (gameObject.audio != null) {
			vol = gameObject.audio.volume;
			gameObject.audio.volume = 0;		
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (gameObject.audio != null) {
			// With authored volume 0.8, soundvol 0.5 and mastervol 1, the volume becomes 0.4; it
			// is written only when it differs.
			if (gameObject.audio.volume != (vol * pcscr.soundvol * pcscr.mastervol))
			{
				gameObject.audio.volume = vol * pcscr.soundvol * pcscr.mastervol;
			}
		}
	}
}
