/*
 * When any collider enters, staggers the player toward StaggerDir with the set speed and duration
 * and plays a sound, unless the player is already staggering; the trigger then removes itself if
 * DestroyOnTrigger is set.
 */
using UnityEngine;

public class PushPlayerTrigger : MonoBehaviour {
	private PC1 pcscr;
	public Transform StaggerDir;
	public float speed = 8;
	public float duration = 0.8f;
	public bool DestroyOnTrigger = true;

	// Use this for initialization
	void Start () {
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
		if (StaggerDir != null)
		{
			// Detaching keeps the direction marker alive and fixed in the world when this object
			// moves or is destroyed.
			StaggerDir.parent = null;
		}
	}
	
	void OnTriggerEnter () {
		if (pcscr.staggering == false)
		{
			pcscr.Stagger(StaggerDir, speed, duration);
			pcscr.MakeNoise(pcscr.transform.position, false, 1f, pcscr.sounds[34], false);
		}
		if (DestroyOnTrigger == true)
		{
			Destroy(gameObject);	
		}
	}
}
