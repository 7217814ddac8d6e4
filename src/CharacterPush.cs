using UnityEngine;

public class CharacterPush : MonoBehaviour {
	public float pushPower = 2.0f;
	
	/// <summary>
	/// Runs when the CharacterController hits a collider while moving. Kinematic bodies, bodies
	/// tagged Player and downward hits are skipped. Velocity is replaced, not added. Example:
	/// pushPower 2 and direction (1,0,0) give velocity (2,0,0).
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit hit)  {
		Rigidbody body = hit.collider.attachedRigidbody;
	
		// no rigidbody
		if (body == null || body.isKinematic || body.tag == "Player")
			return;

		// We dont want to push objects below us
		if (hit.moveDirection.y < -0.3f)
			return;
	
		// Calculate push direction from move direction,
		// we only push objects to the sides never up and down
		Vector3 pushDir = new Vector3 (hit.moveDirection.x, 0, hit.moveDirection.z);
	
		// If you know how fast your character is trying to move,
		// then you can also multiply the push velocity by that.
	
		// Apply the push
		body.velocity = pushDir * pushPower;
	}
}
