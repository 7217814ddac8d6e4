using UnityEngine;

public class Unparent : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Detaches on the first Update and then removes itself.
		transform.parent = null;
		Destroy (gameObject.GetComponent<Unparent>());
	}
}
