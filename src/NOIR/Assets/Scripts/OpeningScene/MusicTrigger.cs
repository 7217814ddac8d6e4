/*
 * Starts Track through the player's script when anything enters the trigger, then destroys itself
 * so the track starts only once.
 */
using UnityEngine;

public class MusicTrigger : MonoBehaviour {

	PC1 pcscr;
	public AudioClip Track;
	void Start () {
	pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	void OnTriggerEnter(){
		pcscr.StartMusic(Track);
		Destroy(gameObject);
	}
}
