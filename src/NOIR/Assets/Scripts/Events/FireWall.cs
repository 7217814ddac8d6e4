/*
 * Runs a security barrier that checks the player's Clearance on contact. At or above
 * clearanceLevel, the parent mesh collider and this trigger are switched off, the root gets
 * GrantedMat and the granted sound plays. Below it, the denied sound plays, the required level is
 * stored on the player and the player may be staggered. Either way the wall's AlphaSwap animation
 * restarts at index 0, and Update watches that index to hide or destroy the wall, or to start the
 * shell dialogue. BypassFirewall unlocks the barrier the same way without the check.
 */
using UnityEngine;

public class FireWall : MonoBehaviour {

	public GameObject wall;
	private AlphaSwap swap;
	private bool playerIn;
	private bool unlocked;
	public int clearanceLevel = 1;
	public GameObject Sound;
	public AudioClip[] clips;
	public bool shellOnHit;
	public int shellWords;
	public int shellWordGroup;
	public Material GrantedMat;
	private PC1 pcscr;
	bool playerHasBeenHere;
	public GameObject LoopSound;
	public Transform StaggerDir;
	
	void Start () {

	pcscr = GameObject.Find("Player").GetComponent<PC1>();	
	swap = wall.GetComponent<AlphaSwap>();
	}
	
	void Update () {
	
	// The shell dialogue fires only once, because shellOnHit is cleared. It needs the animation at
	// its last frame, a prior trigger entry and a still-locked wall.
	if(swap.i >= swap.tex.Length-1 && unlocked == false && shellOnHit && playerHasBeenHere){
	shellOnHit = false;
	pcscr.BeginShellTalk(shellWords, shellWordGroup);
	}
		
	// Once the animation has finished, a locked wall is hidden after the player leaves, and an
	// unlocked wall is destroyed.
	if(swap.i >= swap.tex.Length-1 && playerIn == false && unlocked == false){
	wall.renderer.enabled = false;
	}else if (swap.i >= swap.tex.Length-1 && unlocked == true){
	Destroy(wall);
	}
	}
	
	void OnTriggerEnter(Collider hit){
	// This is set for any collider, before the player check below.
	playerHasBeenHere = true;
	if(hit.gameObject.GetComponent<PC1>() && unlocked == false){
	playerIn = true;
	if(pcscr.Clearance >= clearanceLevel){
	transform.GetComponentInParent<MeshCollider>().enabled = false;
	transform.root.gameObject.renderer.material = GrantedMat;
	pcscr.makeWords(5, 5);
	this.gameObject.collider.enabled = false;
	
	if (LoopSound != null){
	Destroy (LoopSound);
	}
	
	MakeNoise(transform.position, 1, clips[1]);
	unlocked = true;
	// Resetting the index to 0 replays the wall animation, and Update acts again when it reaches
	// the end.
	swap.i = 0;
	wall.renderer.enabled = true;
	}else{
	MakeNoise(transform.position, 0.3f, clips[0]);
	swap.i = 0;
	wall.renderer.enabled = true;
	pcscr.makeWords(8, 4);
	pcscr.reqClearance = clearanceLevel;
	
	// Stagger is skipped when no StaggerDir is assigned or the player is already staggering.
	if (StaggerDir != null && pcscr.staggering == false){
	pcscr.Stagger(StaggerDir, 8, 0.8f);
	}
	
	}
	}
	}
	
	public void BypassFirewall(){
		transform.root.gameObject.renderer.material = GrantedMat;
		pcscr.makeWords(5, 5);
		this.gameObject.collider.enabled = false;
		if (LoopSound != null){
		Destroy (LoopSound);
		}
		MakeNoise(transform.position, 1, clips[1]);
		unlocked = true;
		swap.i = 0;
		// Unlike the trigger path, this one tolerates a wall or parent MeshCollider that is
		// already gone.
		if (wall != null){
		wall.renderer.enabled = true;
		}
		if(transform.GetComponentInParent<MeshCollider>() != null){
		transform.GetComponentInParent<MeshCollider>().enabled = false;
		}
	}
	
	void OnTriggerExit(Collider hit){
	if(hit.gameObject.GetComponent<PC1>()){
	playerIn = false;	
	}
	}	
	void MakeNoise(Vector3 spot, float vol, AudioClip theSound){
	GameObject Noise = Instantiate(Sound, spot, transform.rotation) as GameObject;
	// The clip volume is the requested level scaled by the player's sound and master volumes, for
	// example 0.3 × 0.8 × 0.5 = 0.12.
	Noise.GetComponent<AudioSource>().volume = vol * pcscr.soundvol * pcscr.mastervol;
	Noise.GetComponent<AudioSource>().clip = theSound;
	Noise.GetComponent<AudioSource>().Play();
	}
}
