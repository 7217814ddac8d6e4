/*
 * When any collider enters, calls Use on the assigned door only while it is opening or open,
 * leaving a closed door untouched.
 */
using UnityEngine;

public class VentCloseTrigger : MonoBehaviour {
	public Door doorscr;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter () {
		if (doorscr != null) {
			if (doorscr.isOpening || doorscr.isOpen) {
				doorscr.Use();
			}
		}
	}
}
