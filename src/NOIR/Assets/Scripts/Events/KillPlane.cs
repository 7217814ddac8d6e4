/*
 * Acts on the player while something is inside the trigger. With Teleport off, the player takes a
 * 200 hit. With Teleport on, the player is moved to Destination and turned to its yaw, with a
 * remote cull first when that is configured.
 */
using UnityEngine;

public class KillPlane : MonoBehaviour {
	
	PC1  pc;
	public Transform Destination;
	public Transform Destination2;
	public bool ChangeRenderOnTeleport;
	public CullRender rendscr;
	public bool Teleport = true;
	
	void Start () {
	pc = GameObject.Find("Player").GetComponent<PC1>();
	}
	
	/// <summary>
	/// No collider is passed in, so any object entering the trigger applies the effect to the
	/// player.
	/// </summary>
	void OnTriggerEnter(){
		if(!Teleport){
		pc.GetHit(200, 2);
		} else if (Destination != null){
		if (ChangeRenderOnTeleport && rendscr != null){
		rendscr.RemoteCull();
		}
		pc.transform.position = Destination.position;
		// Only the y angle is copied; the player's x and z angles are kept.
		pc.transform.eulerAngles = new Vector3(pc.transform.eulerAngles.x, Destination.transform.eulerAngles.y, pc.transform.eulerAngles.z);
		}
	}	
	
		void OnTriggerStay(){
		if(!Teleport){
		pc.GetHit(200, 2);
		} else if (Destination != null){
		if (ChangeRenderOnTeleport && rendscr != null){
		rendscr.RemoteCull();
		}
		pc.transform.position = Destination.position;
		pc.transform.eulerAngles = new Vector3(pc.transform.eulerAngles.x, Destination.transform.eulerAngles.y, pc.transform.eulerAngles.z);
		}
	}	
}
