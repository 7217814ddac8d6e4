/*
 * Cycles the tex array through the _AlphaMap texture, holding each entry for rate seconds and
 * scaling rate by rateChange on each advance.
 */
using UnityEngine;

public class AlphaSwap : MonoBehaviour {
	
	public Texture2D[] tex;
	private bool Set = false;
	public int i = 0;
	public float rate = 0.2f;
	public float timer = 0.2f;
	public float rateChange = 1;
	public bool oneCycle;
	public bool killAfterCycle;
	private Texture2D text;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		if (Set == false)
		{
			timer = rate;
			renderer.material.SetTexture("_AlphaMap", tex[i]);
			Set = true;
		}
		
		timer -= 1 * Time.deltaTime;
		
		if (timer <= 0)
		{
			
			// With oneCycle set, a timeout on the last texture removes this component, and also
			// the whole object if killAfterCycle is set.
			if (oneCycle == true && i == tex.Length - 1)
			{
				Destroy (gameObject.GetComponent<AlphaSwap>());
				
				if (killAfterCycle == true)
				{
					Destroy (gameObject.gameObject);
				}
			} 
			
			if (i < tex.Length - 1)
			{
				i += 1;
				rate *= rateChange;
			}
			else
			{
				i = 0;
			}
			
			// Clearing Set makes the next Update apply tex[i] and reload the timer.
			Set = false;
		}
	}
}
