using UnityEngine;

public class RemoveNav : MonoBehaviour {
	public float timer = 10;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer -= 1 * Time.deltaTime;
		// After timer seconds removes the collider first, then this component.
		if (timer <= 0) {
			Destroy (gameObject.collider);
			Destroy(gameObject.GetComponent<RemoveNav>());	
		}
	}
}
