/*
 * Moves a projectile along its facing each frame and probes ahead of sphereNode, by sphere cast or
 * by raycast, up to CastDistance on projectileMask. The object hit decides the result: the player
 * takes damage and a vent cover shatters into pushed pieces. In sphere mode a Breakable also
 * breaks and a dynamic rigidbody is pushed. The sphere mode survives vents, breakables and dynamic
 * rigidbodies, while the ray mode is destroyed by any hit.
 */
using UnityEngine;

public class Projectile : MonoBehaviour {

	public float speed = 20;
	public float damage = 25;
	public LayerMask projectileMask;
	
	/// <summary>
	/// Selects the sphere-cast branch in Update; false uses a thin raycast from the same node.
	/// </summary>
	public bool useSpherecast = true;
	public Transform sphereNode;
	public float radius = 1;
	public float force = 500;
	public float CastDistance = 2;
	
	PC1 pcscr;

	// Use this for initialization
	void Start () {
	pcscr = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	// Update is called once per frame
	void Update () {
		// transform.forward is already a world direction, hence Space.World.
		transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
		if(useSpherecast == true) {
		RaycastHit hit;
			// In this branch the projectile is destroyed only on the player, a kinematic rigidbody
			// or a hit with no rigidbody. Vents, breakables and dynamic rigidbodies let it fly on,
			// so it can hit them again on later frames.
			if(Physics.SphereCast(sphereNode.position, radius, transform.forward, out hit, CastDistance, projectileMask)) {
				if(hit.collider.gameObject.GetComponent<PC1>() != null) {
					hit.collider.gameObject.GetComponent<PC1>().GetHit(damage, 1);
					// Destroys the root so the whole projectile hierarchy goes, not just this
					// child.
					Destroy(transform.root.gameObject);
				}
				else if(hit.collider.transform.root.gameObject.name == "Vent Cover") {
					DestroyVent(hit.collider.transform.root.gameObject, transform.forward);
				}
				else if(hit.collider.gameObject.GetComponent<Breakable>() != null) {
					hit.collider.gameObject.GetComponent<Breakable>().Break(force, transform.forward);
				}
				else if(hit.rigidbody != null) {
				// Kinematic bodies cannot be pushed, so they stop the projectile; dynamic bodies
				// get force at the hit point instead.
				if(hit.rigidbody.isKinematic) {
						Destroy(transform.root.gameObject);
					}
					else{
					hit.rigidbody.AddForceAtPosition(transform.forward * force, hit.point);
					}
				}
				else {
					Destroy(transform.root.gameObject);
				}
			}
		}
		else {
			RaycastHit hit;
			if(Physics.Raycast(sphereNode.position, transform.forward, out hit, CastDistance, projectileMask)) {
				if(hit.collider.gameObject.GetComponent<PC1>() != null) {
						hit.collider.gameObject.GetComponent<PC1>().GetHit(damage, 0);
					}
				else if(hit.collider.transform.root.gameObject.name == "Vent Cover") {
					DestroyVent(hit.collider.transform.root.gameObject, transform.forward);
				}
				else if(hit.rigidbody != null) {
						hit.rigidbody.AddForceAtPosition(transform.forward * force, hit.point);
				}
				// The ray branch always ends the projectile on any hit, after applying the
				// matching effect.
				Destroy(transform.root.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Detaches the child "ventCoverBroken" from the vent, moves it to the "vent" child's position
	/// and hides that child. It plays pcscr.sounds[36], removes any Door on the "frame" child, and
	/// throws every rigidbody piece. The detached pieces are no longer found by later calls.
	/// </summary>
	public void DestroyVent(GameObject vent, Vector3 dir)
	{
		if(vent.transform.FindChild("ventCoverBroken") != null) {
		GameObject temp = vent.transform.FindChild("ventCoverBroken").gameObject;
		//match position
		if(vent.transform.FindChild("vent") != null) {
			temp.transform.position = vent.transform.FindChild("vent").transform.position;
		}
		
		temp.transform.parent = null;
			pcscr.MakeNoise(vent.transform.position, true, 0.18f, pcscr.sounds[36], false);
			if(vent.transform.FindChild("vent") != null) {
				vent.transform.FindChild("vent").gameObject.SetActive(false);
				}
			// Expects a "frame" child; its absence would throw here.
			if(vent.transform.FindChild("frame").gameObject.GetComponent<Door>() != null) {
					Destroy(vent.transform.FindChild("frame").gameObject.GetComponent<Door>());
				}
		
		Rigidbody[] rigids = temp.GetComponentsInChildren<Rigidbody>();
		for(int i = 0; i < rigids.Length; i++)
		{
			rigids[i].gameObject.AddComponent<Destroy>();
			// Each piece gets a Destroy component with timer 10 and is made non-kinematic and
			// visible before forces apply.
			rigids[i].gameObject.GetComponent<Destroy>().timer = 10;
			rigids[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;
			rigids[i].renderer.enabled = true;
			float Rand = Random.Range(0.8f, 1.2f);
			
			float randUp = Random.Range(-0.4f, 0.4f);
			float randX = Random.Range(-0.8f, 0.8f);
			float randY = Random.Range(-0.8f, 0.8f);
			float randZ = Random.Range(-0.8f, 0.8f);
			
			Vector3 randRot = new Vector3(randX, randY, randZ);
			
			Vector3 dirs = dir + Vector3.up * randUp;
			
			// Example: Rand 1.1 and randUp 0.2 push a piece with 110 along dir tilted 0.2 upward,
			// and torque is the random axis scaled by 200.
			float thisForce = 100 * Rand;
			rigids[i].AddForce(dirs * thisForce);
			rigids[i].AddTorque(randRot * 200);
		}
		}
	}
}
