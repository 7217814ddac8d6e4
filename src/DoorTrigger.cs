using UnityEngine;

/// <summary>
/// Any collider in this trigger marks the root Door as being used from its allowed side.
/// </summary>
public class DoorTrigger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider hit){
		transform.root.gameObject.GetComponent<Door>().OnTheSide(true);
	}
	
	void OnTriggerExit(Collider hit){
		transform.root.gameObject.GetComponent<Door>().OnTheSide(false);
	}
}
