/*
 * Bypasses the linked FireWall the first time the player enters this trigger, then removes only
 * this component, not its object.
 */
using UnityEngine;

public class FirewallUnlock : MonoBehaviour {

	public FireWall wallscr;
	private PC1 pcscr;
	void Start () {
	pcscr = GameObject.Find("Player").GetComponent<PC1>();	
	}
	
	void OnTriggerEnter(Collider hit){
	if(hit.gameObject.GetComponent<PC1>()){
	wallscr.BypassFirewall();
	Destroy(this);
	}
	}
}
