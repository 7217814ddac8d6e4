/*
 * Scrolls the main texture vertically by Time.time × scrollSpeed, e.g. offset 5 after 10 seconds
 * at 0.5, while grow climbs to maxGrowth and then falls back, with doneUp choosing the direction.
 */
using UnityEngine;

public class UVscroll : MonoBehaviour {

	private float offset;
	public float scrollSpeed = 0.5f;
	
	private float grow = 2f;
	public float growRate = 0.1f;
	private float actualGrowRate;
	
	public float maxGrowth = 4f;
	public float minGrowth = 2f;
	
	private bool done;
	
	private bool doneUp;
	private bool doneDown;
	
	// Update is called once per frame
	void Update () {
		offset = Time.time * scrollSpeed;
		
		growRate *= Time.deltaTime;
		
		if (grow <= maxGrowth && !doneUp) {
			
			grow += growRate *  Time.deltaTime;
			
		}else {
			
			doneUp = true;
			
			grow -= growRate *  Time.deltaTime;
			
			// Reaching minGrowth clears doneUp so grow climbs again.
			if (grow <= minGrowth) {
				
				grow += growRate *  Time.deltaTime;
				
				doneUp = false;
				
			}
			
		}
		
		
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(0, offset));
	}
}
