/*
 * Runs a fight that StartFight begins: it puts every orc not at action 2 into a search state,
 * locks the door and sets isTriggered. From then on, Update lowers Server to serverLow and unlocks
 * the door on any frame when each assigned KillToOpen orc is missing or has health at or below
 * zero.
 */
using UnityEngine;

public class StealthChallenge : MonoBehaviour {
	public Orc[] orcs;
	public bool isTriggered;
	public Door unLockDoor;
	public Transform Server;
	public Orc KillToOpen1;
	public Orc KillToOpen2;
	private float serverLow = -27.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (isTriggered)
		{
			if (Server.position.y != serverLow)
			{
				// Server moves three units per second until its y passes serverLow, then is
				// snapped to exactly serverLow so the inequality test stops further moves.
				Server.Translate(transform.up * -3 * Time.deltaTime);
				
				if (Server.position.y < serverLow)
				{	
					Server.position = new Vector3(Server.position.x, serverLow, Server.position.z);
				}
			}
		}
				
		if (isTriggered == true) {
			// With neither orc assigned, the door unlocks on the first triggered frame; Unlock is
			// called again every frame once the condition holds.
			if (KillToOpen1 == null && KillToOpen2 == null) {
				unLockDoor.Unlock();	
			}
			else if (KillToOpen1 != null || KillToOpen2 != null) {
				if (KillToOpen2 == null && KillToOpen1.health <= 0) {
					unLockDoor.Unlock();	
				}
				else if (KillToOpen2 != null) {
					if (KillToOpen1 == null && KillToOpen2.health <= 0) {
						unLockDoor.Unlock();	
					}
					else if (KillToOpen1 != null && KillToOpen2 != null) {
						if (KillToOpen1.health <= 0 && KillToOpen2.health <= 0) {
							unLockDoor.Unlock();	
						}	
					}
				}
			}
		}
	}

	public void StartFight() {
		for (int i = 0; i < orcs.Length; i++) {
			if (orcs[i].action != 2) {
				orcs[i].action = 5;
				orcs[i].searchStage = 2;
				orcs[i].isLooking = true;
				orcs[i].SearchAnim();
				orcs[i].startedSearch = true;
			}	
		}
		unLockDoor.Lock();
		isTriggered = true;
	}
}
