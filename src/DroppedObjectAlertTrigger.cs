/*
 * When a collider named "Plant" enters, enemies within radius of AlertZone are sent a sound at
 * AlertSpot. Further entries are then ignored for 10 seconds while Update counts down delay.
 */
using UnityEngine;

public class DroppedObjectAlertTrigger : MonoBehaviour {

	public Transform AlertSpot;
	public Transform AlertZone;
	public float radius = 30;
	private float delay;
	private PC1 pcscr;
	private LayerMask EnemyMask;
	public GameObject navTemp;

	void Start () {
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
		EnemyMask = pcscr.EnemyMask;
		navTemp = pcscr.navTemp;

	}

	void Update () {

		if (delay > 0) {
			
			delay -= 1 * Time.deltaTime;
			
			if(delay < 0){
				delay = 0;
			}
			
		}
	}

	void OnTriggerEnter(Collider hit) {

		if (delay <= 0 && hit.name == "Plant") {
			MakeSound(AlertZone, radius);	
			delay = 10;
		}
	}

	

	public void MakeSound(Transform place, float radius) {
		
		Collider[] hitColliders = Physics.OverlapSphere(place.position, radius, EnemyMask);
		// One navTemp copy is created per sound, even if no enemy is found, and the same copy is
		// passed to every alerted enemy.
		GameObject temp = Instantiate(navTemp, transform.position, Quaternion.identity) as GameObject;
		
		for (int i = 0; i < hitColliders.Length; i++) {
			
			
			// Colliders on child objects lead to the Enemy on their root.
			if (hitColliders[i].transform.root.gameObject.GetComponent<Enemy>() != null) {
				
				Enemy Scr = hitColliders[i].transform.root.gameObject.GetComponent<Enemy>();
				// An enemy that has already heard a sound keeps 0.5. Otherwise, the delay grows
				// with distance: for example, an enemy at distance 30 waits 0.2 to 0.5 seconds,
				// and one at 45 waits 2.5 to 5.5.
				float hearingTimer = 0.5f;
				
				if(Scr.soundHeard == false){
					if(Scr.distance < 20f){
						hearingTimer = Random.Range(0.05f, 0.2f);
					}else if(Scr.distance >= 20f && Scr.distance < 40f){
						hearingTimer = Random.Range(0.2f, 0.5f);
					}else if(Scr.distance >= 40f){
						hearingTimer = Random.Range(2.5f, 5.5f);
					}
				}
				
					Scr.DetectSound(AlertSpot.position, temp, hearingTimer);
			}
		}
	}
}
