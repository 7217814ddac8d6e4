/*
 * Fades the start colour alpha of each listed particle system in, keeps them visible, fades them
 * out once lifeTime has elapsed, and destroys the object a second after they reach zero. Alpha is
 * kept on a 0–255 scale and divided by 255 when applied.
 */
using UnityEngine;

public class FadeOutParticle : MonoBehaviour {

	public bool fadingIn = true;
	public bool fadingOut;
	private float alpha = 0;
	public float lifeTime = 2;
	public ParticleSystem[] partSyst;
	private float delay = 1;
	public AudioSource soundSource;
	
	void Start () {
	
	}
	
	void Update () {
		
	if(fadingIn && alpha < 255){
		// At 400 per second the fade-in takes about 0.64 seconds; the fade-out, at 255 per second,
		// takes one second.
		alpha += 400 * Time.deltaTime;
		if (alpha > 255) {
			alpha = 255;
			fadingIn = false;
		}
		for(int i = 0; i < partSyst.Length; i++){
		partSyst[i].startColor = new Color(partSyst[i].startColor.r, partSyst[i].startColor.g, partSyst[i].startColor.b, alpha / 255);
		}
		}
		
		if(fadingOut){
			if(alpha > 0){
				alpha -= 255 * Time.deltaTime;
				if (alpha < 0) {
					alpha = 0;
					for(int j = 0; j < partSyst.Length; j++){
						partSyst[j].startColor = new Color(partSyst[j].startColor.r, partSyst[j].startColor.g, partSyst[j].startColor.b, alpha / 255);
				}
				}
				for(int j = 0; j < partSyst.Length; j++){
						partSyst[j].startColor = new Color(partSyst[j].startColor.r, partSyst[j].startColor.g, partSyst[j].startColor.b, alpha / 255);
				}
			} else {
				delay -= 1 * Time.deltaTime;
				if (delay <= 0){
					Destroy(gameObject);
				}
			}
		}
		
		// The countdown starts at once and overlaps the fade-in, so with lifeTime 2 the fade-out
		// begins two seconds after start.
		lifeTime -= 1 * Time.deltaTime;
		if (lifeTime <= 0 && !fadingOut){
			fadingIn = false;
			fadingOut = true;
		}
	}
}
