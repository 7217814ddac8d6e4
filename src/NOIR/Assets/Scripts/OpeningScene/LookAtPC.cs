/*
 * Turns the object each frame to face the player, or Target when set, because that LookAt runs
 * second. It can then keep just one Euler axis of the result.
 */
using UnityEngine;

public class LookAtPC : MonoBehaviour {
	
	private Transform Player;
	public bool notPlayer;
	public Transform Target;
	public bool move = true;
	public float moveDist = 1;
	
	public bool straighten = true;
	public int straighteningAxis = 2; //1 - x, 2 - y, 3 - z
	
	void Start () {
	Player = GameObject.Find("Player").transform;
	}
	
	void Update () {
		if(!notPlayer){
		transform.LookAt(Player);
		}
		if (Target != null){
		transform.LookAt(Target);
		}
		// Setting move to false moves the object moveDist units forward along its own axis one
		// time, then the flag resets.
		if(!move){
		transform.Translate(new Vector3(0, 0, moveDist));
		move = true;
		}
		if(straighten){
			if(straighteningAxis == 1){
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0f, 0f);
			}else if(straighteningAxis == 2){
			// Axis 2, the default, keeps only the yaw so the object stays upright.
			transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0f);
			}else if(straighteningAxis == 3){
			transform.eulerAngles = new Vector3(0f, 0f, transform.eulerAngles.z);
			}
		}
	}
}
