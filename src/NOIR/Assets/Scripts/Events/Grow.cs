/*
 * Grows the object uniformly by Rate units per second on every axis. With DestroyAtMax it destroys
 * itself once the x scale reaches maxPerc times its starting x scale.
 */
using UnityEngine;

public class Grow : MonoBehaviour {

	Vector3 size;
	public float Rate = 10;
	public bool DestroyAtMax = true;
	public float maxPerc = 4;
	
	void Start () {
	// This turns the factor into an absolute x scale: a starting x of 2 with the default factor of
	// 4 gives a limit of 8.
	maxPerc = transform.localScale.x * maxPerc;
	size = transform.localScale;
	}
	
	void Update () {
	if(!DestroyAtMax || transform.localScale.x < maxPerc){
	size.x += Rate * Time.deltaTime;
	size.y += Rate * Time.deltaTime;
	size.z += Rate * Time.deltaTime;
	transform.localScale = size;
	}
	if(DestroyAtMax){
	if(transform.localScale.x >= maxPerc){
	Destroy(gameObject);
	}
	}
	}
}
