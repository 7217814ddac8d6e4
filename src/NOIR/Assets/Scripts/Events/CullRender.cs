/*
 * Entering its trigger, or calling RemoteCull, hides each non-null renderer in Cull and shows each
 * one in UnCull.
 */
using UnityEngine;

public class CullRender : MonoBehaviour {

	public Renderer[] Cull;
	public Renderer[] UnCull;
	
	void OnTriggerEnter(){
	RemoteCull();
	}
	
	public void RemoteCull(){
	for(int i = 0; i < Cull.Length; i++){
	if (Cull[i] != null){
	Cull[i].enabled = false;
	}
	}
	for(int i = 0; i < UnCull.Length; i++){
	if (UnCull[i] != null){
	UnCull[i].enabled = true;
	}
	}
	}
}
