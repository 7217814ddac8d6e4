using UnityEngine;

public class BecomeTransPhys : MonoBehaviour {
	private float timer = 1;
	
	// Update is called once per frame
	void Update () {
		timer -= 1 * Time.deltaTime;
		if (timer <= 0) {
			gameObject.layer = 16;
			Destroy(gameObject.GetComponent<BecomeTransPhys>());
		}
	}
}
