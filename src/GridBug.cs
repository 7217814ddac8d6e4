/*
 * Runs a patrolling enemy that walks a route of waypoints, watches for the player with throttled
 * capsule casts and facing-angle tests, and switches to combat to turn and fire. When stamina runs
 * out it is knocked out and later gets up, and when health runs out it becomes a physics body. The
 * action field is the state shared by Update, GetHit, GetTapped and checkFront, and each of those
 * steps can raise the alarm through the same sequence: shot delay, alert sound, detection count
 * and a switch to action 2. Start must run first, because it caches the player references and
 * hooks StepSound into the Walk clip.
 */
using UnityEngine;

public class GridBug : MonoBehaviour {

	public Transform Player;
	private PC1 pcscript;
	public Transform lowPlayer;
	
	/// <summary>
	/// Waypoints for patrol; currentPoint indexes this array and must stay in range whenever it is
	/// not empty.
	/// </summary>
	public Transform[] route;
	public int currentPoint = 0;
	
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 moveDirection2 = Vector3.zero;
	private Vector3 moveDirection3 = Vector3.zero;
	
	public float speed = 0.5f;
	
	private float distance = 10;
	public float targetDistance = 10;
	private float aimAngle = 0;
	
	public float PCAngle;
	public float PCAngle2;
	
	public float pointAngle;
	public float pointAngle2;
	
	public Transform Pointer;
	public Transform Pointer2;
	
	public Transform pointPointer;
	public Transform pointPointer2;
	
	public CharacterController controller;
	
	public Transform HeadForward;
	
	public float health = 30;
	public float maxHealth = 30;
	public float stamina = 100;
	public string EnemyName = "SECURITY SPIDER";
	
	private Enemy enscr;
	
	public int action = 1; //1 is patrol, 2 is combat, 3 is knockedout
	public Transform CoverCheck;
	public LayerMask coverAndPlayerMask;
	public LayerMask shotMask;
	private float coverCheckTimer = 1;
	private float searchTimer = 5;
	
	public float seenPlayerTime = 0;
	
	public bool isPlayerInCover = false;
	
	private bool isLooking = true;
	/// <summary>
	/// 1 walks up the route indices and 2 walks down them.
	/// </summary>
	public int routeDir = 1;
	
	/// <summary>
	/// Counts down every frame, and Fire needs it at zero or below. The first sighting sets it to
	/// 1.25, which delays the opening shot.
	/// </summary>
	private float shotCooldown = 0.5f;
	public float coolDown = 1f;
	
	public float knockoutTimer;
	public bool circularRoute;

	public GameObject projectile;
	public Transform fireNode;

	public GameObject deadCol;
	public bool isOnCeiling;
	private int heightMult = 1;
	public bool down;
	private float blinkTimer = 1;
	private float blinkSpeed = 1;
	private float deadTimer = 5;
	
	public GameObject Icon;
	private GameObject theIcon;
	private Renderer iconRend;
	private bool iconSet;
	public Texture2D dead;
	public Texture2D unconcscious;
	
	public LayerMask PlayerMask;

	public AnimationClip DieHigh;
	
	public GameObject Sound2D;
	public GameObject Sound3D;
	
	public AudioClip[] sounds;
	private bool isFlinching;
	private float stepSoundDelay;
	private float stepSoundMin = 1;
	private float stepSoundMax = 6;
	public GameObject selfPrefab;

	public Material Yellow;
	public Material Red;
	public Material White;
	private bool isYellow = true;

	public Renderer meshRend;
	
	// Use this for initialization
	void Start () {
		Player = GameObject.Find("Player").transform;
		lowPlayer = Player.FindChild ("LookNode2");
		
		pcscript = Player.GetComponent <PC1>();
		
		controller = gameObject.GetComponent <CharacterController>();
		
		enscr = (Enemy)gameObject.GetComponent (typeof(Enemy));

		// On the ceiling, the default clip becomes DieHigh.
		if (isOnCeiling)
		{
			animation.clip = DieHigh;
		}

		// Adds an event 0.208 s into each Walk loop that calls StepSound.
		AnimationEvent animationEvent = new AnimationEvent();
        animationEvent.functionName = "StepSound";
        animationEvent.time = 0.208f;
        animation.GetClip("Walk").AddEvent(animationEvent);
	}
	
	// Update is called once per frame
	void Update () {
	
		moveDirection = new Vector3(0, 0, 1);
		moveDirection = transform.TransformDirection(moveDirection);
		
		moveDirection2 = new Vector3(1, 0, 0);
		moveDirection2 = transform.TransformDirection(moveDirection2);
		
		moveDirection3 = new Vector3(0, (-10*heightMult), 0);
		moveDirection3 = transform.TransformDirection(moveDirection3);
		
		if (Player != null) {
			// Horizontal distance, measured at the bug's own height.
			distance = Vector3.Distance(new Vector3(Player.position.x, transform.position.y, Player.position.z), transform.position);
		}
		
		// With an empty route, targetDistance keeps its last value (10 at start), so the waypoint
		// step below is never reached.
		if (route.Length > 0)
		{
			Vector3 routePoint = new Vector3(0, 0, 0);
			routePoint = new Vector3(route[currentPoint].position.x, transform.position.y, route[currentPoint].position.z);
			targetDistance = Vector3.Distance(routePoint, transform.position);
		}

		// PCAngle is how far Pointer's rotation is from the head's facing. The sight check, Fire
		// and the Enemy component all use it.
		PCAngle = Quaternion.Angle(Pointer.transform.rotation, HeadForward.rotation);
		PCAngle2 = Quaternion.Angle(Pointer2.transform.rotation, HeadForward.rotation);
		enscr.PCAngle = PCAngle;

		pointAngle = Quaternion.Angle(pointPointer.transform.rotation, HeadForward.rotation);
		pointAngle2 = Quaternion.Angle(pointPointer2.transform.rotation, HeadForward.rotation);

		// All behaviour pauses while the game is paused or the bug is dead.
		if (Time.timeScale != 0 && health > 0)
		{
		
			controller.Move(moveDirection3 * Time.deltaTime);
			
			shotCooldown -= 1 * Time.deltaTime;

			// down covers the knockout countdown and both get-up animations, and it blocks sight
			// checks and patrol.
			if (knockoutTimer > 0 || animation.IsPlaying("GetUp") || animation.IsPlaying("GetUpHigh")) {
				down = true;
			} else {
				down = false;
			}
			
			if (animation.IsPlaying("Flinch1")) {
				isFlinching = true;
			} else {
				isFlinching = false;
			}

			if (stepSoundDelay > 0) {
				stepSoundDelay -= 1 * Time.deltaTime;
			}

			//cover
			coverCheckTimer -= 1 * Time.deltaTime;
			if (coverCheckTimer <= 0 && !down && !isFlinching && action != 3)
			{
				CoverCheck.LookAt(lowPlayer);
				
				
				float checkRange = 100;
				
				// The cast reach grows with distance, for example a player 120 units away gives a
				// range of 200.
				if (distance < 40)
				{
					checkRange = 100;
				}
				else if (distance >= 40 && distance < 150)
				{
					checkRange = 200;
				}
				else if (distance >= 150 && distance < 400)
				{
					checkRange = 400;
				}
				else if (distance >= 400 && distance < 800)
				{
					checkRange = 900;
				}
				else if (distance >= 800)
				{
					checkRange = 1500;
				}
				
				RaycastHit hit;
				if (Physics.CapsuleCast(CoverCheck.position+Vector3.up*0.1f, CoverCheck.position-Vector3.up*0.1f, 0.1f, CoverCheck.forward, out hit, checkRange, coverAndPlayerMask)) {
					if (hit.transform.root.gameObject.name == "Player")
					{ 
						bool canSee = true;
						
						bool forced = false;
						// The peripheral band is 80–100°. Here closeness and angle add up, for
						// example at 10 units and 90° the values are 0.5 + 0.5 = 1, so the bug
						// sees the player. A player moving at speed 5 raises angleMod to 0.75.
						if (PCAngle < 100 && PCAngle >= 80)
						{
							float distanceMod = 1;
							if (distance < 20)
							{ 
								distanceMod = 1 - (distance / 20);
							}
							else {
								distanceMod = 0;
							}
							
							float angleMod = 1;
							if (PCAngle < 100)
							{
								angleMod = 1 - ((PCAngle - 80) / 20);
							}
							else {
								distanceMod = 0;
							}
							if (pcscript.speed == 5)
							{
		                		if (pcscript.moving || pcscript.jumping)
								{
									angleMod *= 1.5f;
								}
							}
								
							if (distanceMod + angleMod >= 1)
							{
								forced = true;
							} else {
								forced = false;
							}
						}
						
						// Outside the front view and the peripheral pass, the player is noticed
						// only within 8 units when moving or jumping at speed 5.
						if (PCAngle < 80 || forced)
						{
							canSee = true;
						}
						else {
							if (distance < 8 && pcscript.speed == 5)
							{
								if (pcscript.moving || pcscript.jumping)
								{
									canSee = true;
								}
								else {
									canSee = false;
								}			
							}
							else {
								canSee = false;
							}
						}

						
		                // A player who is neither moving nor jumping is never seen, whatever the
		                // results above.
		                if (pcscript.moving == false && pcscript.jumping == false) {
							canSee = false;
						}
									
						if (canSee)
						{
							if (action != 2)
							{
								animation.CrossFade("Attack", 0.1f);
							}

							seenPlayerTime = 0;
							
							if (action == 2 && isPlayerInCover && shotCooldown < 0.5f)
							{
								shotCooldown = 0.5f;
							}

							if (action == 1)
							{
								shotCooldown = 1.25f;
								MakeNoise (fireNode.position, true, 50, 10, 0.4f, sounds[4]);
							}
							
							isPlayerInCover = false;

							if (action == 1 || action == 6)
							{
								pcscript.Detections++;
							}

							action = 2;
							searchTimer = 10;

							isLooking = false;
						}
					}
					else {
						// Something in the mask blocked the line first, so the player counts as in
						// cover, which the combat branch uses to start its give-up timer.
						isPlayerInCover = true;
					}
				}
				
				coverCheckTimer = Random.Range(0.05f, 0.1f);
			}
			
			if (action == 1)
			{
				if (down == false)
				{
					checkFront();

					// Advances the waypoint index. A non-circular route of length 3 visits
					// 0,1,2,1,0,1…, while a circular one visits 0,1,2,0…, and a single point stays
					// at 0.
					if (targetDistance < 0.25f)
					{
						if (routeDir == 1)
						{
							if (currentPoint < route.Length - 1)
							{
								currentPoint += 1;
							}
							else if (circularRoute || route.Length == 1)
							{
								currentPoint = 0;
							}
							else {
								routeDir = 2;
								currentPoint -= 1;
							}
						}
						else if (routeDir == 2)
						{
							if (currentPoint > 0)
							{
								currentPoint -= 1;
							}
							else if (circularRoute || route.Length == 1)
							{
								currentPoint = route.Length - 1;
							}
							else {
								routeDir = 1;
								currentPoint += 1;
							}
						}

						// LookAround plays at each waypoint, and walking resumes only after it
						// ends.
						animation.CrossFade("LookAround", 0.5f);
					}

					if (action == 1 && ! animation.IsPlaying("LookAround") && route.Length > 0)
					{
						// The pointer is flattened to yaw so pointAngle compares headings only.
						// pointAngle was measured earlier this frame, so it reflects the previous
						// frame's pointer.
						pointPointer.LookAt(route[currentPoint].position);
						pointPointer.eulerAngles = new Vector3(0, pointPointer.eulerAngles.y, 0);
						
						Quaternion rot = Quaternion.LookRotation(route[currentPoint].position - transform.position);
						rot.x = 0;
						if (isOnCeiling == false) {
							rot.z = 0;
						}
						else {
							// On the ceiling, the bug keeps its own x and z tilt and takes only
							// the new yaw.
							rot.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, rot.eulerAngles.y, transform.rotation.eulerAngles.z);
						}
						transform.rotation = Quaternion.Slerp (transform.rotation, rot, 3 * Time.deltaTime);
						
						// The bug walks only once it is facing within 5° of the waypoint, so it
						// turns in place first.
						if (pointAngle < 5)
						{
							controller.Move(moveDirection * speed * Time.deltaTime);
							animation.CrossFade("Walk", 0.1f);
						}
					}
				}
			}
			else if (action == 2 && !isFlinching)
			{
				if (down == false)
				{
					animation.CrossFade("Attack", 0.1f);

					if (isPlayerInCover == false)
					{
						Quaternion rot2 = Quaternion.LookRotation(Player.position - transform.position);
						rot2.x = 0;
						
						if (isOnCeiling == false) {
							rot2.z = 0;
						}
						else {
							rot2.eulerAngles = new Vector3(transform.rotation.eulerAngles.x, rot2.eulerAngles.y, transform.rotation.eulerAngles.z);
						}

						transform.rotation = Quaternion.Slerp (transform.rotation, rot2, 15 * Time.deltaTime);
						
						// Fires only when the player is within 10° of the head's facing and the
						// cooldown has run out.
						if (PCAngle < 10 && shotCooldown <= 0)
						{
							Fire ();
						}
					}
					else {
						// The player stays in cover with no new sighting; sightings reset this,
						// and after 5 s the bug returns to patrol.
						seenPlayerTime += 1 * Time.deltaTime;
						
						if (seenPlayerTime > 5)
						{
							action = 1;
						}
					}
				}
			}
			else if (action == 3)
			{
				// Blinks in the last 10 s of the knockout: red when blinkTimer reaches 0, and
				// yellow again at -blinkSpeed. Each cycle shortens blinkSpeed by 0.15 (1, 0.85,
				// 0.7 … 0.25), then clamps it to 0.2.
				if (knockoutTimer <= 10 && health > 0)
				{
					blinkTimer -= 1 * Time.deltaTime;
					if (blinkTimer <= 0 && isYellow == true)
					{
						meshRend.material = Red;
						isYellow = false;
					}
					else if (blinkTimer <= -blinkSpeed && isYellow == false)
					{
						meshRend.material = Yellow;
						isYellow = true;
						
						if (blinkSpeed > 0.2f)
						{
							blinkSpeed -= 0.15f;
						}
						
						if (blinkSpeed < 0.2f)
						{
							blinkSpeed = 0.2f;
						}

						blinkTimer = blinkSpeed;
					}
				}
				
				if (iconSet == false)
				{
					iconSet = true;
				}
				
				knockoutTimer -= 1 * Time.deltaTime;
				// With knockoutTimer starting at 90, the bug gets up after about 90 s, with full
				// stamina, and goes back to patrol.
				if (knockoutTimer <= 0)
				{	
					iconSet = false;
					
					meshRend.material = Red;

					stamina = 100;
					animation.CrossFade("GetUp");
					action = 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Damage always applies. The bug is alerted unless knocked out, and a detection is counted
	/// only for hits above 3 while it was not in combat. Death turns it into a physics body.
	/// Running out of stamina knocks it out only if no knockout countdown is already running.
	/// </summary>
	public void GetHit (float Damage, float staminaLoss, bool restartFlinch, Collider col, Vector3 hitPoint, Vector3 direction, float force) {
	
		health -= Damage;
		stamina -= staminaLoss;
		
		if (action == 2 && isPlayerInCover && shotCooldown < 0.5f) {
			shotCooldown = 0.5f;
		}

		if (action == 1) {
			shotCooldown = 1.25f;
			MakeNoise (fireNode.position, true, 50, 10, 0.4f, sounds[4]);
		}
		
		if (action != 3) {
		
		if (action == 1 || action == 6)
		{
			if (Damage > 3)
			{
				pcscript.Detections++;
			}
		}
		
		action = 2;

		}
		
		seenPlayerTime = 0;

		if (!animation.IsPlaying("KnockedOut")) {
			animation.CrossFade("Flinch1", 0.02f);
		}

		if (health <= 0)
		{
			health = 0;

			//Update Info Menu if on one
			if (enscr == pcscript.CurrentEnemy)
			{
				pcscript.UpdateCurrentEnemy();
			}
			
			meshRend.material = White;
			MakeNoise (transform.position, false, 7, 1, 0.5f, sounds[1]);
			Ragdoll (hitPoint, direction, force);
		}
		else if (stamina <= 0 && knockoutTimer <= 0) {
			action = 3;
			meshRend.material = Yellow;
			isYellow = true;
			MakeNoise (transform.position, true, 8, 1, 0.7f, sounds[3]);
			animation.CrossFade("KnockedOut", 0.1f);
			knockoutTimer = 90;
		}
	}
	
	/// <summary>
	/// Colliders on layer-10 rigidbodies are switched off. The bug is placed under the detached
	/// deadCol, which gets the hit force plus an upward push of 1000. Destroying the controller,
	/// Enemy and this component stops all further Update logic.
	/// </summary>
	private void Ragdoll(Vector3 hitpoint, Vector3 direction, float force)
	{
		Rigidbody[] rigs = transform.GetComponentsInChildren <Rigidbody>();
		foreach (Rigidbody rig in rigs)
		{
			if (rig.gameObject.layer == 10)
			{
				rig.collider.enabled = false;
			}
		}
	
		if (isOnCeiling == false) {
			animation.Play("Die");
		}
		else {
			animation.Play("DieHigh");
		}
		meshRend.material = White;
		deadCol.transform.parent = null;
		transform.parent = deadCol.transform;
		
		deadCol.SetActive(true);
		deadCol.rigidbody.AddForceAtPosition(direction * force, hitpoint);
		deadCol.rigidbody.AddForce(0, 1000, 0);
		
		Destroy (controller);
		Destroy (enscr);
		Destroy (gameObject.GetComponent ("GridBug"));
	}

	/// <summary>
	/// Debounced: a call within 0.14 s of the last one stays silent and also restarts the 0.14 s
	/// window.
	/// </summary>
	void StepSound()
	{
		if (stepSoundDelay <= 0)
		{
			MakeNoise(transform.position, true, 10, 2.5f, 0.05f, sounds[2]);
		}

		stepSoundDelay = 0.14f;
	}

	/// <summary>
	/// Picks the 3D or 2D prefab and scales volume by the player's sound and master settings. Only
	/// footstep clips (sounds[2]) get a 2 s Destroy timer; others keep the prefab's value.
	/// </summary>
	public void MakeNoise (Vector3 spot, bool is3D, float maxDist, float minDist, float volume, AudioClip theSound)
	{
		GameObject clone;
		if (is3D == true)
		{
			clone = Instantiate (Sound3D, spot, transform.rotation) as GameObject;
		}
		else {
			clone = Instantiate (Sound2D, spot, transform.rotation) as GameObject;
		}
		
		clone.GetComponent<AudioSource>().clip = theSound;
		clone.GetComponent<AudioSource>().volume = volume * pcscript.soundvol * pcscript.mastervol;
		clone.GetComponent<AudioSource>().maxDistance = maxDist;
		clone.GetComponent<AudioSource>().minDistance = minDist;
		clone.GetComponent<AudioSource>().Play();
		
		if (theSound == sounds[2])
		{
			clone.GetComponent<Destroy>().timer = 2;
		}
	}
	
	/// <summary>
	/// A light 0.5-damage touch that always puts the bug into combat without a flinch.
	/// </summary>
	public void GetTapped()
	{
		health -= 0.5f;

		if (action == 2 && isPlayerInCover && shotCooldown < 0.5f) {
			shotCooldown = 0.5f;
		}
		
		if (action == 1) {
			shotCooldown = 1.25f;
			MakeNoise (fireNode.position, true, 50, 10, 0.4f, sounds[4]);
		}
		
		if (action == 1 || action == 6)
		{
			pcscript.Detections++;
		}
		
		action = 2;
		seenPlayerTime = 0;
		isPlayerInCover = false;
	}
	
	/// <summary>
	/// A short 0.2-unit capsule sweep from the head; anything in PlayerMask just ahead on the
	/// patrol path raises the same alarm as being seen.
	/// </summary>
	private void checkFront()
	{
		RaycastHit theHit;
		Vector3 p1 = HeadForward.position;
		Vector3 p2 = HeadForward.position - Vector3.up*0.45f;
		float radius = 0.2f;
		if (Physics.CapsuleCast(p1, p2, radius, HeadForward.forward, out theHit, 0.2f, PlayerMask) ) {
			print (theHit.collider.gameObject.name);

			if (action == 2 && isPlayerInCover && shotCooldown < 0.5f) {
				shotCooldown = 0.5f;
			}
			
			if (action == 1) {
				shotCooldown = 1.25f;
				MakeNoise (fireNode.position, true, 50, 10, 0.4f, sounds[4]);
			}
			
			if (action == 1 || action == 6)
			{
				pcscript.Detections++;
			}
			
			action = 2;
			seenPlayerTime = 0;
			isPlayerInCover = false;
		}
	}
	
	/// <summary>
	/// The hit is instant: a 100-unit ray along shotMask deals 10 damage if its first collider has
	/// PC1. If the ray hits some other collider, nothing is fired, and if no collider is hit, the
	/// shot still goes out. A hit on an Enemy hierarchy still resets the cooldown so the bug waits
	/// before retrying.
	/// </summary>
	private void Fire()
	{
		fireNode.LookAt(lowPlayer.position);

		float damage = 10;
		
		bool canFire = true;

		RaycastHit theHit;
		
		if (Physics.Raycast(fireNode.position, fireNode.forward, out theHit, 100, shotMask)) {
			if (theHit.collider.gameObject.GetComponent<PC1>() != null) {
				theHit.collider.gameObject.GetComponent<PC1>().GetHit(damage, 1);
				
			}
			else {
				canFire = false;
			}
			
			if (theHit.transform.root.gameObject.GetComponent<Enemy>() != null)
			{
				shotCooldown = coolDown;
			}
		}
		
		if (canFire == true) {
			MakeNoise(fireNode.position, true, 30, 6, 1, sounds[0]);

			shotCooldown = coolDown;
		
			GameObject clone;
			// The projectile prefab is spawned alongside the instant ray damage.
			clone = Instantiate (projectile, fireNode.position, fireNode.rotation) as GameObject;
		}
	}
}
