using UnityEngine;

public class Destroy : MonoBehaviour {
	public float timer = 10;
	
	// Update is called once per frame
	void Update () {
		timer -= 1 * Time.deltaTime;
		if (timer <= 0) {
			Destroy (gameObject);
		}
	}
}
