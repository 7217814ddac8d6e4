using UnityEngine;

public class HeavyThrown : MonoBehaviour {
	public bool heavy;
	private float timer = 10;
	private bool colset;
	private float colTimer = 1;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Counts only while heavy is set. After 10 seconds the object moves to layer 20, becomes
		// kinematic and removes this component.
		if (heavy == true) {
			timer -= 1 * Time.deltaTime;
			if (timer <= 0) {
				gameObject.layer = 20;
				rigidbody.isKinematic = true;
				Destroy(gameObject.GetComponent<HeavyThrown>());	
			}
		}
	}
}
