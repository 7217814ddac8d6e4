/*
 * On any trigger entry, calls Cull on each listed PhysicsCull and then UnCull on each one in the
 * other list, skipping nulls. The trigger stays in place and fires again on every entry.
 */
using UnityEngine;

public class PhysicsCullTrigger : MonoBehaviour {

		public 	PhysicsCull[] Cull;
		public 	PhysicsCull[] UnCull;

	void Start () {
	
	}
	
	void OnTriggerEnter(){
	for(int i = 0; i < Cull.Length; i++){
	if (Cull[i] != null){
	Cull[i].Cull();
	}
	}
	for(int i = 0; i < UnCull.Length; i++){
	if (UnCull[i] != null){
	UnCull[i].UnCull();
	}
	}
	}
}
