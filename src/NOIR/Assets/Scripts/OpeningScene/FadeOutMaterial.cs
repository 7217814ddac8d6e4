/*
 * Fades a material's alpha and, after a full fade-out and a one-second delay, ends the opening
 * sequence, turns the HUD on and destroys its object. Start disables this component, so Update
 * runs only after it is enabled again.
 */
using UnityEngine;

public class FadeOutMaterial : MonoBehaviour {

	public bool fadingIn = true;
	public bool fadingOut;
	private float alpha = 1;
	public Material partSyst;
	private float delay = 1;
	
	private PC1 pcscr;
	
	void Start () {
	// Alpha starts at 1, so the fade-in branch does nothing unless alpha has been lowered.
	partSyst.color = new Color(partSyst.color.r, partSyst.color.g, partSyst.color.b, alpha);
	pcscr = GameObject.Find("Player").GetComponent<PC1>();
	gameObject.GetComponent<FadeOutMaterial>().enabled = false;
	}
	
	void Update () {
		
	if(fadingIn && alpha < 1){
		alpha += 400 * Time.deltaTime;
		if (alpha > 1) {
			alpha = 1;
			fadingIn = false;
		}
		partSyst.color = new Color(partSyst.color.r, partSyst.color.g, partSyst.color.b, alpha);
		}
		
		if(fadingOut){
			if(alpha > 0){
				// At 0.5 per second, a full fade from 1 to 0 takes about two seconds.
				alpha -= 0.5f * Time.deltaTime;
				if (alpha < 0) {
					alpha = 0;
					for(int j = 0; j < 1; j++){
						partSyst.color = new Color(partSyst.color.r, partSyst.color.g, partSyst.color.b, alpha);
				}
				} else {
					for(int j = 0; j < 1; j++){
						partSyst.color = new Color(partSyst.color.r, partSyst.color.g, partSyst.color.b, alpha);
				}
			}
			} else {
				// This delay only counts down once alpha has reached 0.
				delay -= 1 * Time.deltaTime;
				if (delay <= 0){
					pcscr.OpeningSequence = false;
					pcscr.EnableHUD();
					Destroy(gameObject);
				}
			}
		}
	}
	
}
