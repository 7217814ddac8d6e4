/*
 * Makes every child rigidbody dynamic but asleep at start, and can later deactivate or reactivate
 * them. Cull hides only bodies still within 5 units of their recorded start, so bodies that have
 * moved further stay active. UnCull reactivates all of them and puts them to sleep.
 */
using UnityEngine;

public class PhysicsCull : MonoBehaviour {

	public bool CanCull;
	public bool CullAtStart = true;
	public Rigidbody[] phys;
	public Vector3[] startPos;
	public bool isCulled;
	
	void Start () {
	phys = transform.GetComponentsInChildren<Rigidbody>();
	ActivatePhysics();
	// Cull reads startPos, which is filled only when CanCull is set.
	if(CanCull){
	RecordStartPos();
	}
	if(CanCull && CullAtStart){
	Cull();
	}
	}
	
	void Update () {
	
	}
	
	void ActivatePhysics(){
	for(int i = 0; i < phys.Length; i++){
	// After unparenting, later moves of this object no longer carry the bodies with it.
	phys[i].transform.parent = null;
	phys[i].isKinematic = false;
	phys[i].Sleep();
	}
	}
	
	void RecordStartPos(){
	startPos = new Vector3[phys.Length];
	for(int i = 0; i < phys.Length; i++){
		if(phys[i] != null){
		startPos[i] = phys[i].transform.position;
		}
	}
	}
	
	public void Cull(){
	
	for(int i = 0; i < phys.Length; i++){
		if(phys[i] != null){
		float dist = Vector3.Distance(startPos[i], phys[i].position);
		if (dist < 5){
		phys[i].gameObject.SetActive(false);
		}
		}
	}
	
	
	}
	
	public void UnCull(){
	
	for(int i = 0; i < phys.Length; i++){
		if(phys[i] != null){
		phys[i].gameObject.SetActive(true);
		phys[i].Sleep();
		}
	}
	
	}
}
