using UnityEngine;

public class RenderFalse : MonoBehaviour {
	private bool once = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Hides the renderer on the first Update and then removes itself. once covers the frame
		// before removal.
		if (once == true) {
			once = false;
			gameObject.renderer.enabled = false;
			Destroy (gameObject.GetComponent<RenderFalse>());
		}
	}
}
