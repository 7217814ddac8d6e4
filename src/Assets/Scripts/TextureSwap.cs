/*
 * Cycles the renderer's main texture through tex, holding each for rate seconds and multiplying
 * rate by rateChange on each step forward, e.g. 0.2, 0.1, 0.05 with rateChange 0.5; wrapping to
 * index 0 keeps the current rate.
 */
using UnityEngine;

public class TextureSwap : MonoBehaviour {

	public Texture2D[] tex;
	public float rate = 0.2f;

	public float rateChange = 1f;

	public bool oneCycle;
	
	public bool killAfterCycle;
	
	public float timer = 0.2f;
	
	bool Set;
	
	public int i;
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (!Set) {
			
			timer = rate;
			
			renderer.material.mainTexture = tex[i];
			Set = true;
			
		}
		
		timer -= 1 * Time.deltaTime;
		
		if (timer <= 0) {
			
			if (oneCycle && i == tex.Length - 1) {
				
				// Destroy takes effect at the end of the frame, so the index still wraps to 0
				// below.
				Destroy(gameObject.GetComponent<TextureSwap>());

				if (killAfterCycle) {
					
					Destroy(gameObject);

				}
				
			}
			
			if (i < tex.Length - 1) {
				
				i++;
				
				rate *= rateChange;
				
			}else {
				
				i = 0;
				
			}
			
			Set = false;
			
		}
		
	}
}
