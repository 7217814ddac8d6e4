/*
 * Plays the "interact" animation on this object, or on Anim when it is set, with an optional
 * sound, each time Interaction is called. Calls stop after the first one when interactOnce is set.
 */
using UnityEngine;

public class Interact : MonoBehaviour {

	PC1 pcscr;
	public bool interactOnce = true;
	public GameObject Anim;
	public bool interacted;
	public AudioClip useSound;
	public float useVolume = 1;
	
	void Start () {
	pcscr = GameObject.Find("Player").GetComponent<PC1>();	
	}
	
	void Update () {
	
	}
	
	public void Interaction(){
	if(!interacted || !interactOnce){
	// An animation that is already playing is not restarted and plays no sound, but the call still
	// counts as an interaction.
	if(Anim == null && gameObject.GetComponent<Animation>() != null){
		if (!animation.IsPlaying("interact")){
		animation.Play("interact");
			if (useSound != null){
			pcscr.MakeNoise(transform.position, true, useVolume, useSound, true);
			}
		}
		}else if (Anim != null && !Anim.animation.IsPlaying("interact")){
		Anim.animation.Play("interact");
		if (useSound != null){
			pcscr.MakeNoise(transform.position, true, useVolume, useSound, true);
			}
		}
	
		// Destroy takes effect at the end of the frame, so interacted is still set below.
		if (interactOnce){
			Destroy(gameObject.GetComponent<Interact>());
		}
	
	interacted = true;
	}
	}
}
