/*
 * Turns a thrown object's first collision with anything not named Player into an impact: it alerts
 * enemies within 30 units, damages a struck Enemy, adds HeavyThrown and removes itself so this
 * runs once. Knockback uses the direction captured from the velocity in Start.
 */
using UnityEngine;

public class Thrown : MonoBehaviour {

	bool doThings = true;
	bool heavy;
	
	Vector3 dir;
	
	public LayerMask EnemyMask;
	public GameObject navTemp;

	public LayerMask InTheWayMask;

	private Transform Player;

	// Use this for initialization
	void Start () {
	
		InTheWayMask = GameObject.Find("Player").GetComponent<PC1>().fallMask;

		Player = GameObject.Find("Player").transform;
		dir = rigidbody.velocity.normalized;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision hit) {

		if (hit.gameObject.name != "Player") {

			float speed = 10f;
				
			float weightMulti = 1;
				
			if (rigidbody.mass >= 30) {
					
				weightMulti = 1;
					
			}else {
					
				// Objects under 30 mass hit softer: mass 15 gives weightMulti 0.5, so damage 5 (10
				// on a head) and force 100.
				weightMulti = rigidbody.mass / 30;
					
			}
				
			speed *= weightMulti;
				
			MakeSound(transform, 30);
				
			if (hit.transform.root.gameObject.GetComponent<Enemy>()) {

				if (hit.gameObject.tag == "Head") {

					// Head-tagged colliders take double damage; the Enemy is found on the root of
					// the struck hierarchy.
					hit.transform.root.gameObject.GetComponent<Enemy>().GetHit(speed * 2, speed * 2 * 0.9f, true, hit.collider, hit.contacts[0].point, dir, 200f * weightMulti, 1);

				}else {

					hit.transform.root.gameObject.GetComponent<Enemy>().GetHit(speed, speed * 0.9f, true, hit.collider, hit.contacts[0].point, dir, 200f * weightMulti, 1);
					
				}
					
			}
				
			gameObject.AddComponent<HeavyThrown>();
				
			if (gameObject.layer == 21) {
					
				gameObject.GetComponent<HeavyThrown>().heavy = true;
					
			}
				
			if (gameObject.layer == 30) {
					
				gameObject.layer = 16; 
					
			}
				
			Destroy(gameObject.GetComponent<Thrown>());


		}
	}

	Vector3 CastDown(Transform pos) {
		
		RaycastHit hit;
		
		Vector3 muh = pos.position;
		
		// Starts 0.05 above the object and casts along the player's down direction for up to 100
		// units, so the sound lands on the surface below; without a hit the object's own position
		// is used.
		if (Physics.Raycast(new Vector3(muh.x, pos.position.y + 0.05f, muh.z), Player.up * -1, out hit, 100, InTheWayMask)) {
			return hit.point;
			
		}
		
		return pos.position;
	}
	
	void MakeSound(Transform place, float radius) {
		
		Vector3 pos = CastDown(place);
		
		Collider[] cols = Physics.OverlapSphere(pos, radius, EnemyMask);
		
		GameObject temp = Instantiate(navTemp, transform.position, Quaternion.identity) as GameObject;
		
		for (int i = 0; i < cols.Length; i++) {
			
			if (cols[i].transform.root.gameObject.GetComponent<Enemy>()) {
				
				Enemy scr = cols[i].transform.root.gameObject.GetComponent<Enemy>();
				
				// Enemies that already heard a sound get 0.5; others get a random value that rises
				// with their distance band: under 20, 20 to 40, 40 and beyond.
				float speed = 0.5f;
				
				if (!scr.soundHeard) {
						
					if (scr.distance < 20) {
							
						speed = Random.Range(0.1f, 0.5f);
							
					}else if (scr.distance >= 20 && scr.distance < 40) {
							
						speed = Random.Range(0.5f, 1.5f);
							
					}else if (scr.distance >= 40) {
							
						speed = Random.Range(2.5f, 5.5f);
							
					}	
						
					
				}
				
				scr.DetectSound(pos, temp, speed);
				
			}
		}
	}
}
