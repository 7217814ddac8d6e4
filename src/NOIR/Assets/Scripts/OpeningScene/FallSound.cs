/*
 * On the first trigger entry, plays entry 26 of the player's sounds array at this spot, then
 * destroys itself.
 */
using UnityEngine;

public class FallSound : MonoBehaviour {

	PC1 pcscr;
	void Start () {
	pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	void OnTriggerEnter(){
	pcscr.MakeNoise(transform.position, false, 1, pcscr.sounds[26], false);
	Destroy(gameObject);
	}
}
