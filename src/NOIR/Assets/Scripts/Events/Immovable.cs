/*
 * Carries only a public isLifted flag; its Start and Update are empty.
 */
using UnityEngine;

public class Immovable : MonoBehaviour {
	public bool isLifted;

	void Start () {
	
	}

	void Update () {
	
	}
}
