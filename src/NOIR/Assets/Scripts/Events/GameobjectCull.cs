/*
 * When anything enters the trigger, this deactivates each object in Cull and activates each one in
 * UnCull, skipping nulls, and it can destroy itself so it fires only once.
 */
using UnityEngine;

public class GameobjectCull : MonoBehaviour {

	public GameObject[] Cull;
	public GameObject[] UnCull;
	public bool DestroyAfterUse;
	
	void Start () {
	
	}
	
	void OnTriggerEnter(){
	for(int i = 0; i < Cull.Length; i++){
	if (Cull[i] != null && Cull[i].activeSelf){
	Cull[i].SetActive(false);
	}
	}
	// This loop runs after Cull, so an object listed in both arrays ends up active.
	for(int i = 0; i < UnCull.Length; i++){
	if (UnCull[i] != null && !UnCull[i].activeSelf){
	UnCull[i].SetActive(true);
	}
	}
	if(DestroyAfterUse){
	Destroy (this.gameObject);
	}
	}	
}
