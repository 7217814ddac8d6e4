/*
 * Moves the object every frame along MoveVector, in its local space, at speed units per second.
 */
using UnityEngine;

public class Move : MonoBehaviour {

	public Vector3 MoveVector = new Vector3(0, 0, 1);
	public float speed = 10;
	void Start () {
	
	}

	void Update () {
	transform.Translate(MoveVector * speed * Time.deltaTime);
	}
}
