/*
 * Each hit subtracts damage from health. At zero or below, every rigidbody on the object or its
 * children becomes a visible, free, pushed piece that removes itself after ten seconds, and then
 * the object is destroyed.
 */
using UnityEngine;

public class Breakable : MonoBehaviour {

	public int BreakType = 1;
	public float health = 100;

	public void GetHit (float damage, float force, Vector3 dir) {
		health -= damage;
		if (health <= 0) {
			Break(force, dir);
		}
	}

	public void Break (float force, Vector3 dir) {
		Rigidbody[] pieces = gameObject.GetComponentsInChildren<Rigidbody>();
		for (int i = 0; i < pieces.Length; i++) {
			// Unparenting first keeps the pieces alive when the object is destroyed.
			pieces[i].transform.parent = null;
			pieces[i].gameObject.AddComponent<Destroy>();
			pieces[i].gameObject.GetComponent<Destroy>().timer = 10;
			pieces[i].isKinematic = false;
			pieces[i].renderer.enabled = true;
			pieces[i].AddForce(dir * force);
		}
		Destroy (gameObject);
	}
}
