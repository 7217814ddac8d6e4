/*
 * Moves a sliding door between a closed position (min) and an open position (max), along world up
 * or along the main door's right axis. The main door and its child parts each carry this component
 * and share state by writing their flags onto the main door and onto the first parts components
 * found under it. Use starts, reverses or ends the motion, and Update moves the door and switches
 * the flags when it passes a limit. While the door is open, Update counts down and then starts
 * closing it with a sound. A trigger entry during closing reopens the door, and FightToOpen
 * unlocks it once the linked enemies are null or have no health.
 */
using UnityEngine;

public class Door : MonoBehaviour {

	public bool isOpening;
	public bool isClosing;
	private bool paused;
	public bool inaccessible;
	public bool isLocked;
	public int lockType;
	public bool isOpen;
	public float max = 3.5f;
	public float min;
	private float closeTimer = 5f;
	private float openTime = 6f;

	public bool wasLocked;
	public int parts = 2;

	public Transform door;
	public GameObject mainDoor;
	/// <summary>
	/// Filled in Start from every Door under mainDoor; the loops index it up to parts, so parts
	/// must not exceed that count.
	/// </summary>
	private Door[] script;
	private PC1 playerScr;
	public float closeSpeed = 5f;

	public bool onTheSide;
	public bool oneSide;
	public bool sideUnlocked;

	public Material UnlockedMat;
	public Material LockedMat;

	public string OpenDirection = "Up";
	private bool isVent;

	public bool FightToOpen;
	public Warden KillToOpen1;
	public Orc KillToOpen2;
	public bool CeilingVent;

	void Start () {
		script = mainDoor.GetComponentsInChildren<Door>();
		// The travel distance is taken before min is overwritten. For example, max 3.5 and min 0
		// give 3.5, so a door at y = 2 ends with min 2 and max 5.5.
		float difference = max - min;

		// Up uses world y and Right/Left use local x, matching the limit checks in Update; any
		// other string keeps the inspector min.
		if(OpenDirection == "Up"){
			min = door.transform.position.y;		
		}else if(OpenDirection == "Right" || OpenDirection == "Left"){
			min = door.transform.localPosition.x;
		}

		// Left moves toward decreasing local x, so its open limit lies below min.
		if(OpenDirection != "Left"){
			max = min + difference;
		}else{
			max = min - difference;
		}

		playerScr = GameObject.Find("Player").GetComponent<PC1>();

		// Vents are detected by the root object's name and close after 4 seconds instead of 6.
		if(transform.root.gameObject.transform.name == "Vent Cover"){
			isVent = true;
			openTime = 4f;
		}
		// The main door pushes its direction and limits onto every Door under it, including
		// itself, so all parts stop at the same values.
		if(mainDoor == this.gameObject){
			Door[] allChildScr = transform.GetComponentsInChildren<Door>();
			foreach(Door script in allChildScr){
				script.OpenDirection = this.OpenDirection;
				script.min = min;
				script.max = max;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(renderer != null){
			if(wasLocked && !isLocked && renderer.material != UnlockedMat){
				renderer.material = UnlockedMat;
			}
		}

		// Holding the timer at openTime while the door is not open makes each countdown start
		// fresh once the door is fully open.
		if(isOpen == false){
			closeTimer = openTime;
		}

		if(isOpening){
			if(!paused){
				if(OpenDirection == "Up"){
					door.Translate(Vector3.up * closeSpeed * Time.deltaTime, Space.World);
				}else if(OpenDirection == "Right"){
					door.Translate(mainDoor.transform.right * closeSpeed * Time.deltaTime, Space.World);
				}else if(OpenDirection == "Left"){
					door.Translate(mainDoor.transform.right * -1 * closeSpeed * Time.deltaTime, Space.World);
				}

				// && binds tighter than ||, so each direction is paired with its own test; Left
				// checks <= because its max is below min.
				if(OpenDirection == "Up" && door.position.y >= max || OpenDirection == "Right" && door.localPosition.x >= max || OpenDirection == "Left" && door.localPosition.x <= max){
					mainDoor.GetComponent<Door>().isOpen = true;
					mainDoor.GetComponent<Door>().isOpening = true;

					for(int i = 0; i < parts; i++){
						script[i].isOpen = true;
						script[i].isOpening = false;
					}

					isOpen = true;
					isOpening = false;
				}
			}
		}else if(isClosing){
			if(!paused){
				if(OpenDirection == "Up"){
					door.Translate( Vector3.up * -closeSpeed *  Time.deltaTime, Space.World);
				}else if(OpenDirection == "Right"){
					door.Translate(mainDoor.transform.right * -closeSpeed *  Time.deltaTime, Space.World);
				}else if(OpenDirection == "Left"){
					// The two negations give +right, the reverse of the Left opening move.
					door.Translate(mainDoor.transform.right * -1  * -closeSpeed *  Time.deltaTime, Space.World);
				}

				if(OpenDirection == "Up" && door.position.y <= min || OpenDirection == "Right" && door.localPosition.x <= min || OpenDirection == "Left" && door.localPosition.x >= min){
					mainDoor.GetComponent<Door>().isOpen = false;
					mainDoor.GetComponent<Door>().isClosing = false;

					for(int i = 0; i < parts; i++){
						script[i].isOpen = false;
						script[i].isClosing = false;
					}

					isOpen = false;
					isClosing = false;
				}
			}
		}else if(isOpen){
		
			// With openTime 6 the door starts closing about 6 seconds after fully opening, or 4
			// seconds for a vent.
			closeTimer -= 1 * Time.deltaTime;

			if(closeTimer <= 0){
				if(!isVent){
					playerScr.MakeNoise(transform.position, true, 0.4f, playerScr.sounds[7], false);
				}else{
					playerScr.MakeNoise(transform.position, true, 0.4f, playerScr.sounds[9], false);
				}
				closeTimer = openTime;
				mainDoor.GetComponent<Door>().isOpen = false;
				mainDoor.GetComponent<Door>().isClosing = true;
				for(int i = 0; i < parts; i++){
					script[i].isOpen = false;
					script[i].isClosing = true;
					
				}
				isOpen = false;
				isClosing = true;
			}
		}

		// Each linked enemy counts as beaten when it is null or its health is <= 0. Unlock clears
		// FightToOpen on the parts, which ends these per-frame checks.
		if(FightToOpen){
			if(KillToOpen1 == null && KillToOpen2 == null){
				Unlock();
			}else if(KillToOpen1 == null && KillToOpen2.health <= 0){
				Unlock();
			}else if(KillToOpen1 != null){
				if(KillToOpen2 == null && KillToOpen1.health <= 0){
					Unlock();
				}else if(KillToOpen2 != null && KillToOpen1.health <= 0 && KillToOpen2.health <= 0){
					Unlock();
				}
			}
		}
	
	}

	/// <summary>
	/// Any collider entering while the door closes turns it back to opening; isOpen stays false, so
	/// Update's open-limit check finishes the move.
	/// </summary>
	void OnTriggerEnter(){
		if(isClosing){
			Door[] script = mainDoor.GetComponentsInChildren<Door>();
			mainDoor.GetComponent<Door>().isOpening = true;
			mainDoor.GetComponent<Door>().isClosing = false;
			
			for(int i = 0; i < parts; i++){
				script[i].isOpening = true;
				script[i].isClosing = false;
			}
		}
	}

	public void Lock(){

		print("locked");
		Door[] script = mainDoor.GetComponentsInChildren<Door>();
		mainDoor.GetComponent<Door>().isLocked = true;
		// Writes the lock to the main door and the parts, and swaps in LockedMat only where one is
		// assigned.
		mainDoor.GetComponent<Door>().lockType = 8;

		if(LockedMat != null){
			renderer.material = LockedMat;
		}

		for(int i = 0; i < parts; i++){
			script[i].isLocked = true;
			script[i].lockType = 8;
			if(script[i].LockedMat != null){
				script[i].renderer.material = script[i].LockedMat;
			}
		}
	
	}

	public void Unlock(){

		// Clears the lock and FightToOpen on the parts; Update keeps UnlockedMat applied
		// afterwards for doors that had wasLocked set.
		Door[] script = mainDoor.GetComponentsInChildren<Door>();
		mainDoor.GetComponent<Door>().isLocked = false;
		if(UnlockedMat != null){
			renderer.material = UnlockedMat;
		}


		for(int i = 0; i < parts; i++){
			script[i].isLocked = false;
			script[i].FightToOpen = false;
			if(script[i].UnlockedMat != null){
				script[i].renderer.material = script[i].UnlockedMat;
			}
		}
	
	}

	public void Use(){
		// A ceiling vent is not slid open; it is passed to the player's DestroyVent along with the
		// aim direction.
		if(CeilingVent == false){
			Door[] script = mainDoor.GetComponentsInChildren<Door>();
			// A one-sided door unlocks its side only when used while onTheSide is true. From the
			// other side, it shows words instead.
			if(oneSide == true && sideUnlocked == false){
				if(onTheSide == true){
					sideUnlocked = true;
					mainDoor.GetComponent<Door>().sideUnlocked = true;
					for(int i = 0; i < parts; i++){
						script[i].sideUnlocked = true;
					}
					playerScr.makeWords(5, 3);
				}else if(sideUnlocked == false){
					playerScr.makeWords(5, 6);
				}
			}
			
			// This check runs after the side check, so a side unlocked in this same call skips
			// this sound and opens at once.
			if(oneSide == true && sideUnlocked == false && isOpen == false && isOpening == false){
				playerScr.MakeNoise(playerScr.transform.position, false, 0.5f, playerScr.sounds[31], false);
			}
			
			// The state is read from this instance: a closed, idle door opens; a door that is
			// still opening reverses; an open door starts closing.
			if(isOpen == false && isOpening == false){
				if(oneSide == false || (oneSide == true && sideUnlocked == true)){
					mainDoor.GetComponent<Door>().isOpening = true;
					mainDoor.GetComponent<Door>().isClosing = false;
					if(!isVent){
						playerScr.MakeNoise(transform.position, true, 0.5f, playerScr.sounds[8], false);
					}else{
						playerScr.MakeNoise(transform.position, true, 0.4f, playerScr.sounds[9], false);
					}
					for(int i = 0; i < script.Length - 1; i++){
						script[i].isOpening = true;
						script[i].isClosing = false;
					}
				}
			}else if(isOpen == false && isOpening == true){
				mainDoor.GetComponent<Door>().isOpening = false;
				mainDoor.GetComponent<Door>().isClosing = true;
				if(!isVent){
					playerScr.MakeNoise(transform.position, true, 0.4f, playerScr.sounds[7], false);
				}else{
					playerScr.MakeNoise(transform.position, true, 0.4f, playerScr.sounds[9], false);
				}
				
				for(int i = 0; i < parts; i++){
					script[i].isOpening = false;
					script[i].isClosing = true;
				}
			}else if(isOpen == true){
				mainDoor.GetComponent<Door>().isOpening = false;
				mainDoor.GetComponent<Door>().isClosing = true;
				mainDoor.GetComponent<Door>().isOpen = false;
				if(!isVent){
					playerScr.MakeNoise(transform.position, true, 0.4f, playerScr.sounds[7], false);
				}else{
					playerScr.MakeNoise(transform.position, true, 0.4f, playerScr.sounds[9], false);
				}
				for(int i = 0; i < parts; i++){
					script[i].isOpening = false;
					script[i].isClosing = true;
					script[i].isOpen = false;
				}
			}
		}else{
			playerScr.DestroyVent(transform.root.gameObject, playerScr.aimNode.forward);
		}
	}

	/// <summary>
	/// DoorTrigger calls this with true on enter and false on exit; the value is mirrored to the
	/// main door and the parts for Use.
	/// </summary>
	public void OnTheSide(bool isTrue){

		onTheSide = isTrue;
		Door[] script = mainDoor.GetComponentsInChildren<Door>();
		mainDoor.GetComponent<Door>().onTheSide = isTrue;
		for(int i = 0; i < parts; i++){
			script[i].onTheSide = isTrue;
		}
	}
}
