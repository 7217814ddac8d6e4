/*
 * When a collider enters or stays inside, and either the trigger is not a scene or the player's
 * dialogue is 1 and the StartWords preference is 1, it wakes the target enemy and swaps doors
 * (non-scene only), saves a checkpoint, locks the camera on a target, activates the animated
 * scene, and by default destroys its root. OnTriggerStay repeats the same steps, so a scene
 * trigger fires once its condition turns true while something is still inside.
 */
using UnityEngine;

public class TriggerEnemy : MonoBehaviour {
	public GameObject targetEnemy;
	private Enemy enscr;
	public bool useOnce = true;
	private PC1 pcscr;
	public bool lockCam;
	public Transform lookTarget;
	public bool Checkpoint;
	public int checkpointNum = 1;
	public GameObject[] DisableDoors;
	public GameObject[] EnableDoors;
	public bool isScene;
	public GameObject AnimatedScene;

	// Use this for initialization
	void Start () {
		if (targetEnemy != null) {
			enscr = targetEnemy.GetComponent<Enemy>();
		}
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	void OnTriggerEnter () {
		// A non-scene trigger needs targetEnemy set, because enscr is used without a check.
		if (isScene == false || (pcscr.dialogue == 1 && PlayerPrefs.GetInt("StartWords") == 1)) {
			if (isScene == false) {
				enscr.WakeUp();
			}
			if (Checkpoint == true)
			{
				pcscr.SaveCheckPoint(checkpointNum);
			}
			if (lockCam == true) {
				pcscr.StartSpecialCam(lookTarget);
			}
			if (isScene == false) {
				SwapDoors();
			}
			if (useOnce == true) {
				// Destroy takes effect at the end of the frame, so the scene activation below
				// still runs.
				Destroy(transform.root.gameObject);
			}
			if (isScene == true && AnimatedScene != null) {
				AnimatedScene.SetActive(true);	
			}
		}
	}
	
	void OnTriggerStay () {
		if (isScene == false || (pcscr.dialogue == 1 && PlayerPrefs.GetInt("StartWords") == 1)) {
			if (isScene == false) {
				enscr.WakeUp();
			}
			if (Checkpoint == true)
			{
				pcscr.SaveCheckPoint(checkpointNum);
			}
			if (lockCam == true) {
				pcscr.StartSpecialCam(lookTarget);
			}
			
			if (isScene == false) {
				SwapDoors();
			}
			if (useOnce == true) {
				Destroy(transform.root.gameObject);
			}
			if (isScene == true && AnimatedScene != null) {
				AnimatedScene.SetActive(true);	
			}
		}
	}
	
	void SwapDoors() {
		// Every entry in both arrays must be non-null; disabling runs before enabling, so a door
		// in both lists ends up active.
		if (DisableDoors.Length > 0) {
			for (int i = 0; i < DisableDoors.Length; i++) {
				DisableDoors[i].SetActive(false);	
			}
		}
		for (int i = 0; i < EnableDoors.Length; i++) {
			EnableDoors[i].SetActive(true);	
		}
	}
}
