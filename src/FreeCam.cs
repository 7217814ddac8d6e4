/*
 * Flies the object around from keyboard input each frame: W/S move along the camera's forward, A/D
 * along this object's right and Space/LeftControl along its up, each scaled by a speed chosen from
 * Tab, the number keys and LeftShift. The distance per frame is speed times frame time, so speed 5
 * at 60 frames per second moves about 0.083 units a frame.
 */
using UnityEngine;

public class FreeCam : MonoBehaviour {
	public Transform Cam;
	Vector3 moveDirection = Vector3.zero;
	private float speed = 5.0f;
	float moveX;
	float moveY;
	float moveZ;
	private bool slow;
	float rideSpeed = 2.0f;
	public float TempSpeed = 5;
	public bool overrideSpeed;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// When both keys of a pair are held, the first tested wins: W over S, A over D, Space over
		// LeftControl.
		if(Input.GetKey (KeyCode.W)) {
			moveZ = 1;
		}
		else if (Input.GetKey (KeyCode.S)) {
			moveZ = -1;
		}
		else {
			moveZ = 0;
		}
		if (Input.GetKey (KeyCode.A)) {
			moveX = -1;
		}
		else if (Input.GetKey (KeyCode.D)) {
			moveX = 1;	
		}
		else {
			moveX = 0;
		}
		
		if (Input.GetKey (KeyCode.Space)) {
			moveY = 1;
		}
		else if (Input.GetKey (KeyCode.LeftControl))
		{
			moveY = -1;
		}
		else {
			moveY = 0;
		}
		if (Input.GetKeyDown(KeyCode.Tab)) {
			// Tab toggles between slow (1.75) and normal (5) and drops any number-key speed.
			overrideSpeed = false;
			if (slow == false) {
				slow = true;
				speed = 1.75f;
			}
			else {
				slow = false;
				speed = 5f;
			}
		}
		if (Input.GetKeyDown(KeyCode.Alpha1)) {
			// Keys 1 to 9 pick speeds from 1.5 to 3.5 in steps of 0.25 and store them in rideSpeed
			// so they survive a LeftShift boost.
			speed = 1.5f;
			rideSpeed = speed;
			overrideSpeed = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha2)) {
			speed = 1.75f;
			rideSpeed = speed;
			overrideSpeed = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha3)) {
			speed = 2f;
			rideSpeed = speed;
			overrideSpeed = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha4)) {
			speed = 2.25f;
			rideSpeed = speed;
			overrideSpeed = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha5)) {
			speed = 2.5f;
			rideSpeed = speed;
			overrideSpeed = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha6)) {
			speed = 2.75f;
			rideSpeed = speed;
			overrideSpeed = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha7)) {
			speed = 3f;
			rideSpeed = speed;
			overrideSpeed = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha8)) {
			speed = 3.25f;
			rideSpeed = speed;
			overrideSpeed = true;
		}
		if (Input.GetKeyDown(KeyCode.Alpha9)) {
			speed = 3.5f;
			rideSpeed = speed;
			overrideSpeed = true;
		}
		if (Input.GetKey (KeyCode.LeftShift)) {
			// Holding LeftShift forces 10; after release, the next frame restores the number-key
			// speed if one is set, otherwise the slow or normal speed.
			speed = 10f;
		}
		else if (overrideSpeed == false) {
			if (slow == false) {
			speed = 5f;
			}
			else {
			speed = 1.75f;
			}
		}
		else if (overrideSpeed == true && speed != rideSpeed)
		{
			speed = rideSpeed;
		}
		transform.Translate(transform.right * moveX * speed * Time.deltaTime, Space.World);
		transform.Translate(transform.up * moveY * speed * Time.deltaTime, Space.World);
		transform.Translate(Cam.forward * moveZ * speed * Time.deltaTime, Space.World);
	}
}
