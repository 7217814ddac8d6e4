using UnityEngine;

public class Warden : MonoBehaviour
{
	
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 moveDirection2 = Vector3.zero;
	private Vector3 moveDirection3 = Vector3.zero;
	public Transform Bip01;
	public Transform Pelvis;
	public Transform Head;
	public Transform CoverCheck;
	public Transform lowCoverCheck;
	public LayerMask coverAndPlayerMask;
	public LayerMask controllerMask;
	public LayerMask StepMask;
	public LayerMask StepLosMask;
	public LayerMask InTheWayMask;
	public Transform sideCheck;
	public float distance;
	public LayerMask EnemyMask;
	private bool isPlayerInCover = false;
	private float coverCheckTimer = 1;
	public bool isLowBlocked;
	public Transform PathCheck;
	public int action = 1; //what the Enemy is doing. 1 = patrol, 2 = pursue, 3 = point, 4 = investigate, 5 = search, 6 = stop
	public float speed = 5.0f;
	public float walkSpeed = 1.0f;
	public float maxSpeed = 5.0f; //for the pursue, the maximum speed the Enemy can move
	public Transform Player; //Player position
	private PC1 pcscript;
	public Transform lowPlayer; //Low player look position on the Player object
	public Transform highPlayer; //High player look position on the Player object
	//difference between adjacent angle readings of the player as the player leans from side to side while standing still
	//& the non-adjacent reading difference
	private float aimAngle = 0;
	public float PCAngle; //angle from the Enemy point
	public float PCAngle2; //angle from the Enemy pointer
	public float PCAngleVert; //vertical angle from the Enemy point
	public float pointAngle; //angle between the pointPointer and the enemy
	public float pointAngle2; //angle between the pointPointer2 and the enemy
	public Transform Pointer; //Points the enemy head at the player center
	public Transform PointerVertical; //Points vertically
	public Transform Pointer2; //Points the enemy head at the player top or bottom
	public Transform pointPointer; //Points the enemy at a flat horizontal place, used for calculating angle between enemy and obj
	public Transform pointPointer2; //used for calculating horizontal and vertical angles between enemy and player
	public Transform[] route; //list of patrol points
	public Vector3[] searchRoute; //list of search points
	public int currentPoint; //current point in the route the Enemy is heading to
	public int searchPoint; //point in search route the enemy is heading to
	public int weapon = 1; //1 = unarmed, 2 = sword, 3 = rifle (etc to be added)
	public float health = 400; //current health of the enemy
	public float maxHealth = 400; // max health of the enemy
	public float stamina = 100; //stamina, used for pursuing
	private float seenPlayerTime = 0; //time after recently discovering the player
	public Transform pointing; //used to hold the object the enemy is pointing to
	private Vector3 direction;
	public Transform Body;
	public GameObject projectile; //used to hold the prefab for the project if the enemy uses a gun
	public GameObject MuzzleFlash; //used to hold the prefab for the muzzle flash on the enemy gun
	public Transform fireNode; //where the bullets are fired from
	private float shotCooldown = 0.5f; //the time before the enemy can shoot again
	private int routeLength; //how many stops on the given route
	public string EnemyName = "GRAVE WARDEN"; //the name of the enemy
	public float targetDistance = 5; //how close the enemy should get to a target point before going to the next
	public float coolDown = 1; //time for enemy AI to cool down before attacking player
	public bool circularRoute; //a placeholder in case we decide to give guards circular routes
	public int routeDir = 1;
	public bool setRoute = true; //if this is false then the enemy will not be given a route and will instead start chasing the player
	public Transform NPTarget; //no point target for scripted movement in cutscenes
	private float searchTimer = 5; //if the player lost it sets how much the enemy would search for
	private int fightStyle = 1; // 1 = lantern, 2 = melee, 3 = ranged
	private float fightStyleTimer = 0; // swaps between fight styles after timer ticks down
	private float dieTimer = 0; // fades body and destroys it after it falls down in combat
	public float soundReactTimer = 1; // how long the enemy takes to react to a sound
	private bool flinching = false; // if he got off some martial arts badassery/shot and is reeling - can't move
	private bool staggering = false; // if he is getting knocked back rapidly
	public float helmetHealth = 20; // health of the helmet that can be knocked off
	public CharacterController controller; // controller of the enemy
	public GameObject selfPrefab; //reference to self used for cutscenes when objects are deleted but appear later for deaths
	private float checkIfMovingTimer = 3;
	public bool soundHeard = false; // if the enemy just heard a sound (to be set by other presets to inform this to make a noise)
	public Vector3 soundPos; // the spot of the sound heard, to check it out
	public GameObject soundNav; // the spot for the enemy's navmesh to target in that area
	public Texture2D dead; // the texture to use when the enemy is dead
	public Texture2D unconcscious; // the textur eto use when the enemy is unconcioust
	public GameObject Icon; //the icon to show when the enemy is dead or unconcious
	private bool dontMove = false;
	private int failedReroutes = 0;
	public GameObject navTemp;
	public Transform Caster;
	public GameObject PointHolder;
	private int nextStyle = 0; //what fighting style the enemy next wants to use (1 is melee, 2 is ranged)
	private bool sightBlocked = false; //is something in the way for the enemy to see the Player?
	private float lateral = 0; //how fast the controller moves left or right
	private float latTimer = 0;
	public Transform HeadForward; //the object that has his head point forward
	private float searchRotSpeed = 0;
	private int searchRotStage = 0;
	private bool isSearching = false;
	private bool startedSearch = false;
	private bool angleWide = false;
	public int searchStage = 0; //how far along in the search the Enemy is
	private float checkForPathDelay = 0;
	private Enemy enscr;
	private float getHitSoundTimer = 0.2f;
	private int timesHit = 0;
	private float staggerSpeed = 0;
	public Transform StaggerHold;
	private float turnAroundDelay = 0; //for when a guard gets shot by surprise and needs to turn around
	public bool HasLeftRoute = false; //if the guard being on a route has left the route
	public bool isChasingAroundTable = false; //for when a guard declares the player is around a corner after
											  //a sound therefore making it travel a little further than he should
	public GameObject Sound2D; //prefab of 2D sound to be played
	public GameObject Sound3D; // prefab of 3D sound to be played
	public AudioClip[] clips; //0 = laser hit, 1 = sword slash, 2 = sword thrust, 3 = sword 2, 4 = lantern swing, 5 = laughing
							  //6 = searching, 7 = getting hit, 8 = bullet hit, 9 = parachute enemy dead, 10 falling on ground
	public LayerMask VentMask;
	private float investigateCheckTimer = 0.2f;
	
	//walking sounds!
	private float stepTimer = 1.3f; //footstep timer
	private float stepSpeed = 4.0f; //time before footstep sound is made
	private float searchingSoundTimer; //how long before guard will play scanner sound when searching
	public bool isLooking = true; //is the guard still eagerly looking for Player?
	private float stepSoundDelay = 0;
	private float stepSoundMin = 1;
	private float stepSoundMax = 6;
	//end walking sounds
	
	public Transform VertDir; // vertical direction object entity has, used to attack vertically	
	//warden specifics
	public bool hasShield; //does the warden have a shield active with him?
	public bool isHelmeted; // does he still have a helmet?
	public GameObject shield; // the shield he has
	public bool isPhantom; //this is whether the Warden will chase the player or only patrol the route when player is in sight. Will not work with PhantomSpawn
	public bool isKnockoutTutorial = false; //used with the shield knockdown tutorial, he will not shoot the player at first
	
	public NavMeshAgent agent;
	public GameObject NavPrefab;
	public GameObject StartHold; //hold like a patrol point holder but for when there are no patrols, so the warden will stand still instead
	private Vector3 lastSpot;
	private int timesDistChecked = 0;
	
	//start of his attack behaviour
	private float endRouteTurn;
	private int endRouteTurnStage = 0;
	private bool bashTime = false;
	private float leapSpeed = 0;
	public EnemyMelee melscr1; //melee scripts for hand 1, etc
	private int nextAttack = 0; //what the next attack from the warden will be
	private bool notTurning; //stops him from turning after a sudden attack
	//end of his attack behaviour
	public GameObject lanternAttack;
	public Transform lanternSpawn;
	private float lanternDelay = 1; //time before next lantern throw can happen
	private float fightTurnSpeed = 70;
	public GameObject Sword; //The sword he carries
	public Transform SwordBone; // The graveward's sword bone
	public GameObject Lantern; //the lantern the warden carries
	private bool stopMove; //used for forcing the Warden to stop moving
	//end of warden specifics

	private bool hasAwardedKill = false; //used for keeping track of which kills should count towards an achievement
	public Material DroppedMaterial; //used when the Warden's sword or lantern is dropped
	
	public bool isSpecial; //for making the PC1 present instead of thralls when this warden dies
	private float introDelay; //time to stand before getting shocked by the parachutist
	private bool wasPursuing; //if the warden was chasing the player before, make it obvious when he suddenly sees the player
	private AudioSource laughing;
	private float lowCheckTimer; //time before checking for low player obstacles again

	public GameObject TeleportEffect; //what is spawned when the warden teleports to the route start for an attack
	public GameObject SpawnedTeleportEffect1; //reference for the frist teleport, this happens in the beginning only
	public GameObject SpawnedTeleportEffect2; //reference for the second teleport spawned on the route start only
	public bool willPoint; //will the Warden indicate where the player is by pointing?
	private bool hasPointedAtPlayer;
	private Transform PlayerCrouchNode; //placeholder for if player crouches that the enemy will try to shoot at lower
	public Door doorToLock; //door to lock if he finds Player, used only for ACT 6 Church
	private bool hasBeenAlerted; //used in ACT 6 Church only


	// Use this for initialization
	void Start ()
	{
		// Float, FloatSlow and Blocked keep the default layer, so these layer 1 clips take
		// priority over them when both play.
		animation["Wait"].layer = 1;
		animation["Introduce"].layer = 1;
		animation["Die"].layer = 1;
		animation["Discover"].layer = 1;
		animation["Run"].layer = 1;
		animation["Walk"].layer = 1;
		animation["Thrust"].layer = 1;
		animation["Chop"].layer = 1;
		animation["Sweep"].layer = 1;
		animation["Lantern"].layer = 1;
		animation["EndOfRoute"].layer = 1;
		animation["LostHim"].layer = 1;
		
		Player = GameObject.Find("Player").transform;
		lowPlayer = Player.FindChild("LookNode2");
		highPlayer = Player.Find("LookNode1");
		pcscript = (PC1)Player.GetComponent(typeof(PC1));
		controller = (CharacterController)gameObject.GetComponent(typeof(CharacterController));
		enscr = (Enemy)gameObject.GetComponent(typeof(Enemy));
		
		// A second sight origin 1.9 units below CoverCheck, parented to the warden, used to look
		// for low obstacles toward the crouch node.
		GameObject GO1 = (GameObject)Instantiate(PointHolder, CoverCheck.position, CoverCheck.rotation);
		lowCoverCheck = GO1.transform;
		lowCoverCheck.Translate(new Vector3(0, -1.9f, 0));
		lowCoverCheck.parent = gameObject.transform;
		
		PlayerCrouchNode = Player.FindChild("PlayerNodeLow");
		
		// create animation events to finish the damage stances
		AnimationEvent eventA1 = new AnimationEvent();
        // These times are where each clip's swing ends. StopDamage switches the blade off and
        // halts movement there.
        eventA1.functionName = "StopDamage";
        eventA1.time = 0.8333f; 
        animation.GetClip("Thrust").AddEvent(eventA1);
		
		AnimationEvent eventC1 = new AnimationEvent();
        eventC1.functionName = "StopDamage";
        eventC1.time = 1.125f; 
        animation.GetClip("Chop").AddEvent(eventC1);
		
		AnimationEvent eventC2 = new AnimationEvent();
        eventC2.functionName = "StopDamage";
        eventC2.time = 0.9583f; 
        animation.GetClip("Sweep").AddEvent(eventC2);

		// The agent is kept off its own object and inactive except inside MakePath.
		GameObject GO2 = (GameObject)Instantiate(NavPrefab, transform.position, transform.rotation);
		agent = GO2.GetComponent<NavMeshAgent>();
		agent.gameObject.SetActive(false);
		
		// A stationary warden with no route gets a single point at his spawn, so route[0] exists
		// for Update, the search return and TeleportToRoute.
		if (action == 6 && route.Length == 0) {
			Transform[] R = new Transform[1];
			GameObject GO = (GameObject)Instantiate(StartHold, transform.position, transform.rotation);
			R[0] = GO.transform;
			route = R;
		}

	}
	
	// Update is called once per frame
	void Update ()
	{
		// lateral tilts forward movement sideways. A value of 1 moves diagonally at 45 degrees to
		// the right.
		moveDirection = new Vector3(lateral, 0, 1); //a direction the Enemy will always face to
		moveDirection = transform.TransformDirection(moveDirection);
		
		moveDirection2 = new Vector3(1, 0, 0); //calculates the direction for the left
		moveDirection2 = transform.TransformDirection(moveDirection2); //and right movements of the Enemy
		
		moveDirection3 = new Vector3(0, -10, 0); //calculates the direction for the left
		moveDirection3 = transform.TransformDirection(moveDirection3);
		
		
		//gets the distance between the Enemy and the player using the x and z values of the enemy and player, as x and z are
		//vectors on the ground plane. Height is removed from distance calculations.
		if (Player != null)
		{
			// Flat distance ignores height. A player 3 units away and 10 units up gives distance
			// 3.
			Vector3 FlatEnemy = new Vector3(Player.position.x, transform.position.y, Player.position.z);
			distance = Vector3.Distance(FlatEnemy, transform.position);
		}
		
		//get the distance between the current patrol target and the enemy
		if (route.Length > 0) {
			// targetDistance is the flat distance to the current goal. In point it is NPTarget, in
			// search it is the current search point, and otherwise it is the current route point.
			// It is only computed when route is not empty. Once the search route is used up, it
			// keeps its last value.
			if (action != 3) {
				Vector3 FlatRoute = new Vector3(0, 0, 0);
				
				if (action != 5) {
					FlatRoute = new Vector3(route[currentPoint].position.x, transform.position.y, route[currentPoint].position.z);
				}
				else
				{
					if (searchPoint < searchRoute.Length) {
						FlatRoute = new Vector3(searchRoute[searchPoint].x, transform.position.y, searchRoute[searchPoint].z);
					}
				}
				if (searchPoint < searchRoute.Length || action != 5) {
				targetDistance = Vector3.Distance(FlatRoute, transform.position);
				}
			}
			else //if the enemy is in the point action
			{
				Vector3 FlatRoute = new Vector3(NPTarget.position.x, transform.position.y, NPTarget.position.z);
				targetDistance = Vector3.Distance(FlatRoute, transform.position);
			}
		}
	
		//The following finds the angle between the object pointing at the player and the head
		//to find out how far away the players head is from the enemy's view
		PCAngle = Quaternion.Angle(Pointer.transform.rotation, HeadForward.rotation);
		PCAngle2 = Quaternion.Angle(Pointer2.transform.rotation, HeadForward.rotation);

		pointAngle = Quaternion.Angle(pointPointer.transform.rotation, transform.rotation);
		pointAngle2 = Quaternion.Angle(pointPointer2.transform.rotation, transform.rotation);
	
		enscr.PCAngle = PCAngle;
		enscr.distance = distance;
		
		
		//----start of hearing sounds
		
		if (enscr.newSound) {
			// newSound is a one-frame handoff from Enemy. It is turned into the local soundHeard,
			// and Enemy is mirrored only on frames without a new sound.
			soundHeard = true; //skips gettign checked every update by just setting it here
			enscr.newSound = false;
		}
		else
		{
			enscr.soundHeard = soundHeard;
		}

		//----end of hearing sounds
		
		
		if(Time.timeScale != 0 && health > 0)
		{
		
			// A constant pull of 10 units per second along the local down axis, applied every
			// unpaused frame.
			controller.Move(moveDirection3 * Time.deltaTime); //keep the enemy on the ground!!
			
			//Stamina
			if (stamina < 100) {
				// Stamina regains 3 per second on patrol and 0.5 per second in other actions, and
				// none while pursuing. It can end one frame slightly above 100.
				if (action == 1) {
					stamina += 3 * Time.deltaTime;
				}
				else if (action != 2) {
					stamina += 0.5f * Time.deltaTime;
				}
			}
			//end of stamina
			
			if (action == 2 && laughing == null) {
				// laughing is set only by MakeNoise for clips[5]. It becomes null when that
				// follow-sound is destroyed about 22 seconds later, so the laugh is not stacked.
				MakeNoise(Head.position, true, false, 0.6f, clips[5], 12, 30, true, 22);
			}
			
			if (animation.IsPlaying("Walk") && !isSpecial) {
				animation["FloatSlow"].AddMixingTransform(Bip01, false);
				animation.CrossFade("FloatSlow", 1.0f);
			}
			else if (action != 6 && !animation.IsPlaying("Introduce") && introDelay <= 0) {
				animation["Float"].AddMixingTransform(Bip01, false);
				animation.CrossFade("Float", 1.0f);
			}
			
			if (lateral != 0) {
				latTimer -= 1 * Time.deltaTime;
				if (latTimer <= 0) {
					lateral = 0;
					latTimer = 0;
				}
			}
			if (checkForPathDelay > 0) {
				checkForPathDelay -= 1 * Time.deltaTime;
			}
			if (getHitSoundTimer > 0) {
				getHitSoundTimer -= 1 * Time.deltaTime;
			}
			if (searchingSoundTimer > 0) {
				searchingSoundTimer -= 1 * Time.deltaTime;
			}
			
			if(animation.IsPlaying("EndOfRoute"))
			{
				isSearching = true;
			}
			else
			{
				isSearching = false;
			}
			
			if (soundHeard) {
				soundReactTimer -= 1 * Time.deltaTime;
				if (soundReactTimer <= 0) {
					HearSound(soundPos, soundNav);
				}
			}
			
			
			if (action != 2) {
				bashTime = false;
			}
			
			if (action != 1 && action != 6) {
				HasLeftRoute = true;
			}
			
			coverCheckTimer -= 1 * Time.deltaTime;
			if(coverCheckTimer <= 0 && !staggering)
			{	
				//-----analyze the player being in cover
				CoverCheck.LookAt(lowPlayer);
				float rayRange = 100;
				if (distance < 40) {
					rayRange = 100;
				}
				else if (distance >= 40 && distance < 150){
					rayRange = 200;
				}
				else if (distance >= 150 && distance < 400){
					rayRange = 400;
				}
				else if (distance >= 400 && distance < 800){
					rayRange = 900;
				}
				else if (distance >= 800){
					rayRange = 1500;
				}
			
				//if view between player and enemy is blocked by a non solid object and is under a certain angle
				RaycastHit hit;
				// A thin capsule is cast from CoverCheck toward lowPlayer, and the first hit on
				// coverAndPlayerMask decides whether he sees the player. Range grows with flat
				// distance. For example, distance 120 gives range 200, and distance 500 gives 900.
				if (Physics.CapsuleCast(CoverCheck.position + Vector3.up * 0.1f, CoverCheck.position - Vector3.up * 0.1f, 0.1f, CoverCheck.forward, out hit, rayRange, coverAndPlayerMask)) {
					
					
					if (hit.transform.root.gameObject.name == "Player") //if it's the player, don't hide dumbass, shoot!
					{
						bool caught = true;
						bool isCaughtStandingPeek = false;
 						// Standing-peek window for PCAngle from 80 up to 100. It scores closeness
 						// as dist = 1 - distance/20, which is zero at 20 units or more, and
 						// centring as angle = 1 - (PCAngle - 80)/20. The player is caught when the
 						// sum reaches 1. For example, distance 10 and PCAngle 90 give 0.5 + 0.5 =
 						// 1, so he is caught. A stealth-running player (speed 5 while moving or
 						// jumping) gets the angle term multiplied by 1.5.
 						if (PCAngle < 100 && PCAngle >= 80) {
							float dist = 1;
							if (distance < 20) {
								dist = 1 - (distance / 20);
							}
							else{
								dist = 0;
							}
							
							float angle = 1;
							if (PCAngle < 100) {
								angle = 1 - ((PCAngle - 80) / 20);
							}
							else{
								dist = 0;
							}
							
							if (pcscript.speed == 5) {
								if (pcscript.moving || pcscript.jumping) {
									angle *= 1.5f;
								}
							}
							
							if (dist + angle >= 1) {
								isCaughtStandingPeek = true;
							}
							else{
								isCaughtStandingPeek = false;
							}
							
							if (Player.position.y - transform.position.y > 4) {
								isCaughtStandingPeek = false;
							}
						}
						
						if (PCAngle < 80 || isCaughtStandingPeek) //if the player is in range, see him.
						{	
							caught = true;
							
							// Height forgiveness: a player high enough above the warden is not
							// caught. The allowed height is 3.5 within 5 units, 4.5 from 5 to 8,
							// and 5.5 beyond 8. This check is skipped when a stealth-running
							// player is moving or jumping within 8 units.
							if (distance >= 8 || pcscript.speed != 5 || (!pcscript.moving && !pcscript.jumping)) { //once they get too close the jump doesn't matter anymore
								//calculate how far above the terrain the enemy is:
								float high = Player.position.y - transform.position.y;
							
								if (distance <= 5 && high > 3.5f) {
									caught = false;
								}
								else if (distance > 5 && distance <= 8 && high > 4.5f) {
									caught = false;
								}
								else if (distance > 8 && high > 5.5f) {
									caught = false;
								}
							}
						}						
						else if (distance < 8 && pcscript.speed == 5 && (pcscript.moving || pcscript.jumping)) //if the player is peeking around, he has a little forgiveness at close range if player is stealth running
						{
							caught = true;
						}
						else
						{
							caught = false;
						}
						
						if (caught) //if the player has been noticed
						{
							// Discover plays only when he was not already pursuing, pointing or
							// searching. A special warden waits through introDelay instead.
							// lanternDelay is randomised so the first throw doesn't come at a
							// fixed time.
							if (action != 2 && action != 3 && action != 5) { //only play video if they have been searching for an intruder or something in their own time
								if (!isSpecial) {
									animation["Discover"].AddMixingTransform(Pelvis, true);
									animation.CrossFade("Discover", 0.1f);
								}
								else {
									introDelay = 1;
								}
								lanternDelay = Random.Range(0.15f, 1.5f);
							}
							seenPlayerTime = 0;
							isPlayerInCover = false;
							if (action != 2 && shotCooldown < 0.5f) {
								shotCooldown = 0.5f;
							}
							if (action == 1 || action == 5 || action == 6) {
								if (laughing == null) {
									MakeNoise(Head.position, true, false, 0.6f, clips[5], 12, 30, true, 22);
								}
							}
							
							if (action == 1 || action == 6) {
								pcscript.Detections += 1; //add a detection to the game mode scripts, depending on the game
							}
							
							if (doorToLock != null) {
								doorToLock.Lock();
							}
							
							if (action == 5 && isChasingAroundTable) {
								LowObstacleCheck();
							}
							// The switch to pursuit is gated on isLowBlocked. While a low obstacle
							// within 4 units sits between them, the warden keeps his current
							// action even though he saw the player.
							if (!isLowBlocked) {
								isChasingAroundTable = false;
								checkForPathDelay = 0;
								action = 2;
								stopMove = false;
								startedSearch = false;
								searchTimer = 10;
								isLooking = false;
							}
						}
						
						//end of the code for sighting the player
						
					} //end of found player if
					else if(action == 2) //if the player was found, and he is chasing the player, check for vents before sighting
					{
						// During pursuit, sight of anything other than the player ends the chase.
						// A vent cover with a ventCoverBroken child makes him swing the lantern at
						// it. Anything else sends him searching along a navmesh path to the ground
						// under the player.
						bool goForSearch = true;
						if(hit.transform.root.gameObject.name == "Vent Cover")
						{
							GameObject Vent = hit.transform.root.gameObject;
							if (Vent.transform.FindChild("ventCoverBroken") != null)
							{
								goForSearch = false;
								if (!animation.IsPlaying("Lantern") && !animation.IsPlaying("Thrust") && !animation.IsPlaying("Chop") && !animation.IsPlaying("Sweep")) {
									animation["Lantern"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
									animation.CrossFade("Lantern", 0.3f);
								}
							}
							else
							{
								goForSearch = true;
							}
						}
						
						
						if (goForSearch) {
							MakePathToPlayer();//attempt to head towards the player
							// An empty path means the navmesh found no route, so he skips walking
							// and goes straight to the look-around stage.
							if (searchRoute.Length > 0) {
								MakeSound(transform, 20); //make a noise for finding the player on this search
								searchPoint = 0;
								action = 5;
								searchStage = 1;
								startedSearch = false;
								speed = 5;
								searchTimer = 10;
								isLooking = false;
								targetDistance = 5;
							}
							else {
								action = 5;
								searchStage = 2;
								isLooking = true;
								SearchAnim();
								startedSearch = true;
							}
						}
					}
					else
					{
						isPlayerInCover = true;
					}
				} //end of the hit if
				
				checkPath();
				// Re-arms the sight check for a random 0.05 to 0.1 seconds, so sight and path
				// checks run a few times a second rather than every frame.
				coverCheckTimer = Random.Range(0.05f, 0.1f);
			} //end of the cover check code
		

			//-----end of cover code


				
			if (staggering) 
			{
				// Pushes the warden backwards at staggerSpeed, which decays by 12 per second. For
				// example, a speed of 6 lasts 0.5 seconds. StaggerHold is destroyed on the frame
				// the speed reaches zero.
				if(staggerSpeed > 0)
				{
					controller.Move(moveDirection * -staggerSpeed * Time.deltaTime); //walk the other way!
					staggerSpeed -= 12 * Time.deltaTime;
					if (staggerSpeed <= 0) {
						Destroy(StaggerHold.gameObject);
					}
				}
			}
			//codes depending on the actions the guard is doing below
			
			else if (action == 1) //if the action is at patrol
			{
				if (!animation.IsPlaying("LostHim")) {
					if (targetDistance < 0.25f) {
						
						// Routes ping-pong. With three points the order is 0, 1, 2, 1, 0, 1 and so
						// on, playing EndOfRoute at each end. A circular route, or one with a
						// single point, wraps to 0 instead.
						if (routeDir == 1) {
							if (currentPoint < route.Length - 1) {
								currentPoint += 1;
							}
							else{
								if (circularRoute || route.Length == 1) {
									currentPoint = 0;
								}
								else{
									routeDir = 2;
									currentPoint -= 1;
									animation["EndOfRoute"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
									animation.CrossFade("EndOfRoute", 0.5f);
									endRouteTurnStage = 0;
									endRouteTurn = 0;
								}
							}
						}
						else if (routeDir == 2) {
							if (currentPoint > 0) {
								currentPoint -= 1;
							}
							else{
								if (circularRoute) {
									currentPoint = route.Length - 1;
								}
								else{
									routeDir = 1;
									currentPoint += 1;
									animation["EndOfRoute"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
									animation.CrossFade("EndOfRoute", 0.5f);
									endRouteTurnStage = 0;
									endRouteTurn = 0;
								}
							}
						}
					}
						
					if (action == 1){
						if (animation.IsPlaying("EndOfRoute")) {
							// endRouteTurn is set to 216 degrees per second and back to 0 by
							// StartEndRouteTurnSpeed and StopEndRouteTurnSpeed.
							transform.Rotate(transform.up * -endRouteTurn * Time.deltaTime);
						}
						else{
							
							pointPointer.LookAt(route[currentPoint]);
							pointPointer.eulerAngles = new Vector3(0, pointPointer.eulerAngles.y, 0);
							// Only the y and w parts of the rotation are kept, so the turn stays
							// about the vertical axis. He only walks once within 10 degrees of the
							// target.
							Quaternion targetRot = Quaternion.LookRotation(route[currentPoint].position - transform.position);
							targetRot.x = 0;
							targetRot.z = 0;
							transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, 3 * Time.deltaTime);
							
							if (pointAngle < 10) {
								speed = walkSpeed;
								
								controller.Move(moveDirection * speed * Time.deltaTime);
								animation["Walk"].AddMixingTransform(Pelvis, true);
								animation.CrossFade("Walk", 0.5f);
							}
						}
					}
				}
			}
			else if (action == 2) //if the action is to pursue the player
			{
				if (isSpecial) {
					pcscript.canAttractEnemies = false;
					
					if (introDelay > 0)
					{
						introDelay -= 1 * Time.deltaTime;
						if (introDelay <= 0 && !wasPursuing) {
							animation.CrossFade("Introduce", 0.1f);
						}
					}
				}
				
				if (!animation.IsPlaying("Discover") && !animation.IsPlaying("Introduce") && introDelay <= 0) { // if the enemy has seen the Player, begin chasing
				
					lowCheckTimer -= 1 * Time.deltaTime;
					if (lowCheckTimer <= 0) {
						LowObstacleCheck();
					}
					
					// Combo follow-ups are picked from the attack just played. Thrust leads to
					// Chop. Chop leads to Thrust or, on a coin flip within 3 units, Sweep. Sweep
					// leads to Chop. The combo is dropped once the player is 5 or more units away.
					if (!animation.IsPlaying("Thrust") && !animation.IsPlaying("Chop") && !animation.IsPlaying("Sweep") && nextAttack != 0) {
						if (distance >= 5) {
							nextAttack = 0;
						}
						else if (PCAngle < 90) { //if the enemy is pursuing, and is within range and sight
							if (nextAttack == 1) {
								animation["Chop"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
								animation.CrossFade("Chop", 0.3f);
							}
							else if (nextAttack == 2) {
								int rand = Random.Range (0, 2);
								if (rand == 0 || distance > 3) {
									animation["Thrust"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
									animation.CrossFade("Thrust", 0.3f);
								}
								else{
									animation["Sweep"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
									animation.CrossFade("Sweep", 0.3f);
								}
							}
							else if (nextAttack == 3) {
								animation["Chop"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
								animation.CrossFade("Chop", 0.3f);
							}
						}
					}
					
					// Throws the lantern when the player is beyond 10 units, or beyond 3 while
					// low-blocked, and no other attack is playing. lanternDelay is refilled only
					// in FireLantern and on discovery.
					if (distance > 10 || (isLowBlocked && distance > 3)) { //whether or not to throw the lantern at range
						if (!animation.IsPlaying("Lantern") && !animation.IsPlaying("Thrust") && !animation.IsPlaying("Chop") && !animation.IsPlaying("Sweep")) {
							lanternDelay -= 1 * Time.deltaTime;
							if (lanternDelay <= 0) {
								animation["Lantern"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
								animation.CrossFade("Lantern", 0.3f);
							}
						}
					}
					
					
					
						
						if (nextAttack == 0 && !animation.IsPlaying("Thrust") && !animation.IsPlaying("Chop") && !animation.IsPlaying("Sweep") && !animation.IsPlaying("Lantern")) {
							if (!isLowBlocked) {
								animation["Run"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
								animation.CrossFade("Run", 0.3f);
							}
							else{
								animation["Blocked"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
								animation.CrossFade("Blocked", 0.3f);
							}
						}
						
						
						//check for the new animations once you near the player
						if ((distance < 5 && animation.IsPlaying("Run")) || (distance < 3 && animation.IsPlaying("Blocked"))) {
							// The opening attack is a Thrust beyond 3 units. Within 3 units it is
							// a coin flip between Thrust and Sweep. Random.Range on ints excludes
							// the upper bound, so rand is 0 or 1.
							if (PCAngle < 90) {
								int rand = Random.Range (0, 2);
								if (rand == 0 || distance > 3) {
									animation["Thrust"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
									animation.CrossFade("Thrust", 0.3f);
								}
								else{
									animation["Sweep"].AddMixingTransform(Pelvis, true); //mesh have attacks appear on top of body
									animation.CrossFade("Sweep", 0.3f);
								}
							}
						}
						
						//next attack timer for charging a second attack after
						if (!isLowBlocked) {
							// Records which attack is playing so the block above can choose its
							// follow-up once it ends. A low-blocked warden only does this within 3
							// units.
							if (distance < 5 && !animation.IsPlaying("Run") && nextAttack == 0) {
								if (animation.IsPlaying("Thrust")) {
									nextAttack = 1;
								}
								else if (animation.IsPlaying("Chop")) {
									nextAttack = 2;
								}
								else if (animation.IsPlaying("Sweep")) {
									nextAttack = 3;
								}
							}
						}
						else{
							if (distance < 3 && nextAttack == 0) {
								if (animation.IsPlaying("Thrust")) {
									nextAttack = 1;
								}
								else if (animation.IsPlaying("Chop")) {
									nextAttack = 2;
								}
								else if (animation.IsPlaying("Sweep")) {
									nextAttack = 3;
								}
							}
						}
						
						//pathing for the run towards the player
						if (animation.IsPlaying("Run") || animation.IsPlaying("Blocked")) {
							// While running or blocked he snaps toward the player at Slerp rate
							// 15, faster than the fight turn.
							Quaternion targetRot = Quaternion.LookRotation(Player.position - transform.position);
							targetRot.x = 0;
							targetRot.z = 0;
							transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, 15 * Time.deltaTime);
						}
						else {
							// After StopNoTurn drops fightTurnSpeed to 5, it climbs back at 60 per
							// second to a cap of 70. That takes about 1.1 seconds, so the warden
							// turns slowly right after an attack.
							if (!notTurning) {
								if (fightTurnSpeed < 70) {
									fightTurnSpeed += 60 * Time.deltaTime;
								}
								if (fightTurnSpeed > 70) {
									fightTurnSpeed = 70;
								}
								//speeding up the rate that he turns
								Quaternion targetRot = Quaternion.LookRotation(Player.position - transform.position);
								targetRot.x = 0;
								targetRot.z = 0;
								transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, fightTurnSpeed * Time.deltaTime);
							}
						}
						
						
						
						//The enemy moving towards the player
						if ((distance > 2 && animation.IsPlaying("Sweep")) ||
							distance > 3) {
							// Moves in only beyond 3 units, or beyond 2 during a Sweep. The speed
							// is 7 units per second, or 3 while throwing. StopDamage sets
							// stopMove, which holds him in place until StopNoTurn clears it.
							if (PCAngle < 90 && !isLowBlocked && !stopMove) {
								if (!animation.IsPlaying("Lantern")) {
									controller.Move(moveDirection * 7 * Time.deltaTime);
								}
								else{
									controller.Move(moveDirection * 3 * Time.deltaTime);
								}
							}
						}
				} //end of players seen check
				else if (animation.IsPlaying("Discover")) {
					Quaternion targetRot = Quaternion.LookRotation(Player.position - transform.position);
					targetRot.x = 0;
					targetRot.z = 0;
					transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, 5 * Time.deltaTime);
				}
				
			}//end of code where action is at pursue
			else if (action == 5) { //action is at search
				wasPursuing = true;
				if (searchStage != 2) {
					checkIfMovingTimer -= 1 * Time.deltaTime;
					if (checkIfMovingTimer <= 0) {
						// Stuck detection while searching. A lastSpot equal to the zero vector
						// means no sample has been taken yet. Two checks in a row that find less
						// than 1 unit of flat movement count as stuck. That ends the search in
						// stage 3 and sets dontMove otherwise, which starts the look-around in
						// stage 1.
						if (lastSpot == new Vector3(0, 0, 0)) {
							lastSpot = transform.position;
							checkIfMovingTimer = 3;
						}
						else if (timesDistChecked == 0) {
							Vector3 FlatPos = new Vector3(transform.position.x, lastSpot.y, transform.position.z);
							float dist = Vector3.Distance(lastSpot, FlatPos);
							
							if (dist < 1) {
								checkIfMovingTimer = 2;
								timesDistChecked = 1;
							}
							else{
								checkIfMovingTimer = 2;
								timesDistChecked = 0;
								lastSpot = transform.position;
							}
						}
						else{
							Vector3 FlatPos = new Vector3(transform.position.x, lastSpot.y, transform.position.z);
							float dist = Vector3.Distance(lastSpot, FlatPos);
							
							if (dist < 1) {
								checkIfMovingTimer = 3;
								timesDistChecked = 0;
								lastSpot = new Vector3(0, 0, 0);
								if (searchStage == 3) {
									action = 6;
								}
								else{
									dontMove = true;
								}
							}
							else{
								checkIfMovingTimer = 2;
								timesDistChecked = 0;
								lastSpot = transform.position;
							}
						}
					}
				}
				
				if (dontMove && !startedSearch && searchStage == 1) {
					isLooking = true;
					startedSearch = true;
					SearchAnim();
					searchStage = 2;
				}
				
				if (searchStage == 1) { //and they are moving around to investigate stuff

					investigateCheckTimer -= 1 * Time.deltaTime;
					
					if (targetDistance < 1) {
						if(searchPoint < searchRoute.Length - 1)
						{
							searchPoint += 1;
						}
						else
						{
							searchStage = 2;
							isLooking = true;
							SearchAnim();
							startedSearch = true;
						}
					}
					else if (searchPoint >= searchRoute.Length - 1 && targetDistance < 3 && investigateCheckTimer <= 0) {
						// Near the last search point, within 3 units, a controller less than 2
						// units ahead ends the walk early. This is re-checked every 0.2 to 0.35
						// seconds.
						bool CheckForGuard = GuardCheckFront();
						if (CheckForGuard) {
							searchStage = 2;
							isLooking = true;
							SearchAnim();
							startedSearch = true;
						}
						else{
							investigateCheckTimer = Random.Range(0.2f, 0.35f);
						}
					}
					
					
					if (searchStage == 1) {
						
						pointPointer.LookAt(searchRoute[searchPoint]);
						pointPointer.eulerAngles = new Vector3(0, pointPointer.eulerAngles.y, 0);
						
						float angleIncr = 0;
						if (isChasingAroundTable) {
							angleIncr = 3;
						}
						
						Quaternion targetRot = Quaternion.LookRotation(searchRoute[searchPoint] - transform.position);
						targetRot.x = 0;
						targetRot.z = 0;
						transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, (10 + angleIncr) * Time.deltaTime);
						
						
						
						if (pointAngle < 10) {
							
							float speedIncr = 0;
							if (isChasingAroundTable) {
								speedIncr =  2;
							}
							controller.Move(moveDirection * (speed + speedIncr) * Time.deltaTime);
							animation["Run"].AddMixingTransform(Pelvis, true);
							animation.CrossFade("Run", 0.3f);
							
							angleWide = false;
						}
						else{
							if (!angleWide) {
								angleWide = true;
							}
						}
					}
				}
				// Stage 2 spins at searchRotSpeed while EndOfRoute plays. When it ends, he returns
				// to patrol from point 1 heading forward. With a single-point route he stands in
				// action 6 instead.
				if (searchStage == 2) {
					if(isSearching) //animation code
					{
						transform.Rotate(transform.up * searchRotSpeed * Time.deltaTime);
					}
					else if(!isSearching) //third part, search started and is finished
					{
						animation["LostHim"].AddMixingTransform(Pelvis, true);
						animation.CrossFade("LostHim", 0.5f);
						
						if (route.Length > 1) {
							action = 1;
							currentPoint = 1;
							routeDir = 1;
						}
						else{
							action = 6;
						}
						
						isLowBlocked = false;
						speed = walkSpeed;
						targetDistance = 10;
						searchStage = 0;
						startedSearch = false;
					}
				} //end of search stage 2
			} //end of search action
			else if (action == 6 && !animation.IsPlaying("LostHim")) { //if the action is to stop
				if (!isSpecial) {
					animation["Walk"].AddMixingTransform(Pelvis, true);
					animation.CrossFade("Walk", 0.3f);
				}
				else{
					wasPursuing = false;
					pcscript.canAttractEnemies = true;
					animation["Wait"].AddMixingTransform(Pelvis, true);
					animation.CrossFade("Wait", 1f);
				}
			}
		} //end of time       
	}
	
	/// <summary>
	/// Sword and lantern become free physics objects on layer 16. EnemyMelee is removed, so the
	/// dropped blade no longer deals damage.
	/// </summary>
	public void DropStuff() {
		Sword.renderer.material = DroppedMaterial;
		Lantern.renderer.material = DroppedMaterial;
		melscr1.gameObject.collider.isTrigger = false;
		melscr1.gameObject.transform.parent = null;
		Sword.GetComponent<MeshCollider>().enabled = true;
		Sword.rigidbody.isKinematic = false;
		melscr1.gameObject.rigidbody.isKinematic = false;
		melscr1.gameObject.layer = 16;
		Sword.transform.parent = melscr1.gameObject.transform;
		Destroy(melscr1.gameObject.GetComponent<EnemyMelee>());
		Lantern.GetComponent<MeshCollider>().convex = true;
		Lantern.transform.parent = null;
		Lantern.rigidbody.isKinematic = false;
		Lantern.gameObject.layer = 16;
	}
	
	public void FinishDeath() {
		Destroy(gameObject);
	}
	
	void Step() {
		bool left = true;
		bool right = true;
		int chosenOne = 1;
		
		// Probe points are Instantiated copies of PointHolder that remove themselves after 2
		// seconds through the Destroy component.
		GameObject check2 = (GameObject)Instantiate(PointHolder, sideCheck.position, sideCheck.rotation);
		check2.transform.Translate(check2.transform.right * -1, Space.World);
		check2.AddComponent("Destroy");
		check2.GetComponent<Destroy>().timer = 2;
		check2.transform.LookAt(Player.position);
		
		
		GameObject check = (GameObject)Instantiate(PointHolder, sideCheck.position, sideCheck.rotation);
		check.transform.Translate(check.transform.right, Space.World);
		check.AddComponent("Destroy");
		check.GetComponent<Destroy>().timer = 2;
		check.transform.LookAt(Player.position);
		
		//checks for free spaces to the left and right
		RaycastHit hit;
		// The left flag is decided by the ray along transform.right and the point offset one unit
		// to the right. The right flag mirrors this. A side counts as free only when nothing on
		// StepMask is within 2 units and the player is the first StepLosMask hit from the offset
		// point. The controllerMask ray must then hit nothing or this warden itself.
		if (Physics.Raycast(sideCheck.position, transform.right, out hit, 2, StepMask)) {
			left = false; 
		}
		else if(!sightBlocked)
		{
			RaycastHit hit2;
			if (Physics.Raycast(check.transform.position, check.transform.forward, out hit2, 50, StepLosMask)) {
				if(hit2.collider.gameObject == Player.gameObject) //shoot the player!
				{
					RaycastHit hit3;
					if (Physics.Raycast(check.transform.position, check.transform.forward, out hit3, 50, controllerMask)) {
						if(hit3.collider.gameObject == gameObject) //shoot around body, not the enemy
						{
							left = true;
						}
						else
						{
							left = false;
						}
					}
					else{
						left = true; 
					}
				}
				else{
					left = false;
				}
			}
		}
		RaycastHit hit4;
		if (Physics.Raycast(sideCheck.position, -transform.right, out hit4, 2, StepMask)) {
			right = false; 
		}
		else if(!sightBlocked)
		{
			RaycastHit hit5;
			if (Physics.Raycast(check2.transform.position, check2.transform.forward, out hit5, 50, StepLosMask)) {
				if(hit5.collider.gameObject == Player.gameObject) //shoot the player!
				{
					RaycastHit hit6;
					if (Physics.Raycast(check2.transform.position, check2.transform.forward, out hit6, 50, controllerMask)) {
						if(hit6.collider.gameObject == gameObject) //shoot around body, not the enemy
						{
							right = true;
						}
						else
						{
							right = false;
						}
					}
					else{
						right = true; 
					}
				}
				else{
					right = false;
				}
			}
		}
		
		//chooses which way to move, makes a certain one occur more so..
		int dirCheck = Random.Range(1, 3);
		// Range(1, 3) gives 1 or 2 with equal chance. The side rolled is preferred, and the other
		// is used only if the rolled side is blocked. chosenOne is 0 when both sides are blocked.
		if (dirCheck == 1) {
			if (left) {
				chosenOne = 1;
			}
			else if(right){
				chosenOne = 2;
			}
		}
		else if (dirCheck == 2) {
			if (right) {
				chosenOne = 2;
			}
			else if(left){
				chosenOne = 1;
			}
		}
		
		if (!right && !left) {
			chosenOne = 0;
		}
		
		//end of space checker
		
		int randStep = Random.Range(1, 13);
		
		//If Warden has a shield, then lengthen the timer between steps a lot.
		if (hasShield) {
			stepTimer = Random.Range(2, 5);
		}
		else{
			stepTimer = Random.Range(1f, 2f);
		}
		
		// Random.Range(1, 13) yields 1 to 12, so about one step in four waits 5, 6 or 7 seconds.
		// The int overloads above likewise give whole seconds only, 2 to 4 with a shield.
		if (randStep <= 3) {
			stepTimer = Random.Range(5, 8);
		}
		stepSpeed = 1.8f;
	}
	
	/// <summary>
	/// A short capsule 0.4 units ahead checks for obstacles. A locked door stops him only while
	/// pursuing, pointing or searching. An opening or open door lets him move, and nothing in the
	/// way clears dontMove.
	/// </summary>
	void checkPath()
	{
		RaycastHit hit;
			if (Physics.CapsuleCast(PathCheck.position, PathCheck.position + Vector3.up * 0.8f, 0.6f, transform.forward, out hit, 0.4f, InTheWayMask)) {
				
				if(hit.transform.gameObject.GetComponent<Door>() != null)
				{
					int doorCheck = OpenDoor(hit.transform.gameObject);
					if (doorCheck == 1) {
						if (action == 2 || action == 3 || action == 5) {
							dontMove = true;
						}
					}
					else if (doorCheck == 2 || doorCheck == 3) {
						dontMove = false;
					}
				}
				
			}
			else{
				dontMove = false;
			}
	}
	
	void checkForGuards()
	{
		RaycastHit hit;
		if (Physics.Raycast(sideCheck.position, sideCheck.forward, out hit, 5, controllerMask)) {
			float angle = Quaternion.Angle(transform.rotation, hit.collider.gameObject.transform.rotation);
			bool isAction6 = false;
			if (hit.collider.gameObject.GetComponent<Guard>() != null) {
				if (hit.collider.gameObject.GetComponent<Guard>().action == 6) {
					isAction6 = true;
				}
			}
			if (hit.collider.gameObject.GetComponent<Warden>() != null) {
				if (hit.collider.gameObject.GetComponent<Warden>().action == 6) {
					isAction6 = true;
				}
			}
			// Steps aside for a controller ahead that faces more than 45 degrees away, or that
			// stands still in action 6. He needs 2 units free to his right and 3 units free ahead
			// of the offset point. Otherwise he waits with dontMove set.
			if (angle > 45 || isAction6) {
				bool clearToStepAside = true;
				
				GameObject check = (GameObject)Instantiate(PointHolder, sideCheck.position, sideCheck.rotation);
				check.transform.Translate(check.transform.right);
				check.AddComponent("Destroy");
				check.GetComponent<Destroy>().timer = 2;
				
				RaycastHit hit1;
				if (Physics.Raycast(sideCheck.position, transform.right, out hit1, 2, StepMask)) {
					clearToStepAside = false; 
				}
				else if (Physics.Raycast(check.transform.position, check.transform.forward, out hit1, 3, StepMask)) {
					clearToStepAside = false; 
				}
				
				if (clearToStepAside) {
					dontMove = false;
					
					// lateral is added to the forward move and cleared when latTimer runs out in
					// Update. Patrol uses 0.5 for 3 seconds, and pursuit uses 1 for 2 seconds.
					if (action == 1) {
						lateral = 0.5f;
						latTimer = 3;
					}
					else if (action == 2) {
						lateral = 1;
						latTimer = 2;
					}
				}
				else{
					dontMove = true;
				}
			}
		}
		else
		{
			dontMove = false;
		}
	}
	
	/// <summary>
	/// Return codes: 1 means the door can't be used (inaccessible, locked, or one-sided and not
	/// unlocked). 2 means Use was called on a closed or closing door. 3 means it is already open or
	/// opening. 4 means there is no Door component.
	/// </summary>
	int OpenDoor(GameObject theDoor) { //returns 1 if can't, 2 if the door is opening/open
		if (theDoor.GetComponent<Door>() != null) {
			Door tempDoor = theDoor.GetComponent<Door>();
			if (tempDoor.inaccessible || tempDoor.isLocked || (tempDoor.oneSide && !tempDoor.sideUnlocked)) {
				return 1;
			}
			else if((tempDoor.isOpen == false && !tempDoor.isOpening) || tempDoor.isClosing){
				tempDoor.Use();
				return 2;
			}
			else{
				return 3;
			}
		}
		else{
			return 4;
		}
	}
	
	public void HearSound(Vector3 spot, GameObject nav) {
		if (!isSpecial) {
			// && binds tighter than ||. A warden that is patrolling or standing reacts to sounds,
			// and so does any warden whose isLooking is set, whatever his action.
			if (action != 5 && action != 2 && action != 4 || isLooking) {
				float dist = 0;
				// Only sounds within 5 units of height are followed. A sound 3 units below gives
				// dist 3 and is followed. A sound more than 5 units above is forced to dist 6 and
				// ignored.
				if (transform.position.y > spot.y) {
					dist = transform.position.y - spot.y;
				}
				else if(transform.position.y < spot.y)
				{
					if (transform.position.y < spot.y - 5) {
						dist = 6;
					}
				}
				
				if (dist < 5) {
					MakePath(spot);
					if (searchRoute.Length > 0) {
						searchPoint = 0;
						action = 5;
						searchStage = 1;
						startedSearch = false;
						speed = 5;
						searchTimer = 10;
						isLooking = false;
						targetDistance = 5;
					}
					else {
						action = 5;
						searchStage = 2;
						isLooking = true;
						SearchAnim();
						startedSearch = true;
					}
				}
			}
		}
		// Cleared whether or not the sound was followed, so each heard sound is handled only once.
		soundHeard = false;
	}
	
	/// <summary>
	/// Alerts every Guard and Warden within radius that is not pursuing or pointing, and is not
	/// searching unless still looking. The nav node is spawned at this warden's position, not at
	/// place.
	/// </summary>
	void MakeSound(Transform place, float radius) {
		Collider[] cols = Physics.OverlapSphere(place.position, radius, EnemyMask);
		
		//creates a path node from the player and adds it to any available units that utilise navmesh
		
		GameObject navNode = (GameObject)Instantiate(navTemp, transform.position, Quaternion.identity);
		
		for (int i = 0; i < cols.Length; i++) {
			if(cols[i].transform.root.gameObject.GetComponent<Guard>() != null)
			{
				Guard tempEnemy = cols[i].transform.root.gameObject.GetComponent<Guard>();
				if (tempEnemy.action != 5 || (tempEnemy.isLooking && tempEnemy.action == 5)) {
					if (tempEnemy.action != 2 && tempEnemy.action != 3) {
						// A listener with a reaction already pending keeps its timer, so repeated
						// alerts do not push his reaction back. The delay bands use the listener's
						// own distance to the player. For example, 15 units gives 1.5 to 2.5
						// seconds.
						if (!tempEnemy.soundHeard) {
							if (tempEnemy.distance < 10) {
								tempEnemy.soundReactTimer = Random.Range(0.1f, 0.5f);
							}
							else if (tempEnemy.distance >= 10 && tempEnemy.distance < 20) {
								tempEnemy.soundReactTimer = Random.Range(1.5f, 2.5f);
							}
							else if (tempEnemy.distance >= 20 && tempEnemy.distance < 30) {
								tempEnemy.soundReactTimer = Random.Range(2.5f, 3.5f);
							}
							else if (tempEnemy.distance >= 30) {
								tempEnemy.soundReactTimer = Random.Range(3.5f, 6f);
							}
						}
						tempEnemy.soundPos = place.position;
						tempEnemy.soundNav = navNode;
						tempEnemy.soundHeard = true;
					}
				}
			}
			else if (cols[i].transform.root.gameObject.GetComponent<Warden>() != null)
			{
				Warden tempEnemy = cols[i].transform.root.gameObject.GetComponent<Warden>();
				if (tempEnemy.action != 5 || (tempEnemy.isLooking && tempEnemy.action == 5)) {
					if (tempEnemy.action != 2 && tempEnemy.action != 3) {
						if (!tempEnemy.soundHeard) {
							if (tempEnemy.distance < 10) {
								tempEnemy.soundReactTimer = Random.Range(0.1f, 0.5f);
							}
							else if (tempEnemy.distance >= 10 && tempEnemy.distance < 20) {
								tempEnemy.soundReactTimer = Random.Range(1.5f, 2.5f);
							}
							else if (tempEnemy.distance >= 20 && tempEnemy.distance < 30) {
								tempEnemy.soundReactTimer = Random.Range(2.5f, 3.5f);
							}
							else if (tempEnemy.distance >= 30) {
								tempEnemy.soundReactTimer = Random.Range(3.5f, 6f);
							}
						}
						tempEnemy.soundPos = place.position;
						tempEnemy.soundNav = navNode;
						tempEnemy.soundHeard = true;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The effect is placed on the ground under route[0], 0.2 units up, and lasts 5 seconds.
	/// </summary>
	public void SpawnTeleportEffect() {
		if (TeleportEffect != null && route.Length > 0) {
			Vector3 castPos1 = CastDown(route[0]);
			Vector3 castPos = new Vector3(castPos1.x, castPos1.y + 0.2f, castPos1.z);
			GameObject GO = (GameObject)Instantiate(TeleportEffect, castPos, transform.rotation);
			SpawnedTeleportEffect2 = GO;
			if (SpawnedTeleportEffect2.GetComponent<FadeOutParticle>() != null) {
				FadeOutParticle darkFX = SpawnedTeleportEffect2.GetComponent<FadeOutParticle>();
				darkFX.lifeTime = 5;
				if (darkFX.soundSource != null) {
					darkFX.soundSource.gameObject.SetActive(true);
				}
			}
		}
	}
	
	public void SpawnFinalTeleportEffect() {
		if (TeleportEffect != null) {
			GameObject GO = (GameObject)Instantiate(TeleportEffect, transform.position, transform.rotation);
			SpawnedTeleportEffect1 = GO;
		}
	}
	
	public void TeleportToRoute() {
		print ("teleporting");
		if (route.Length > 0) {
			if (TeleportEffect != null) {
				if (SpawnedTeleportEffect1 != null) {
					FadeOutParticle[] partScripts = SpawnedTeleportEffect1.GetComponentsInChildren<FadeOutParticle>();
					foreach(FadeOutParticle partScript in partScripts)
					{
						partScript.fadingIn = false;
						partScript.fadingOut = true;
					}
				}
				if (SpawnedTeleportEffect2 != null) {
					FadeOutParticle[] partScripts = SpawnedTeleportEffect2.GetComponentsInChildren<FadeOutParticle>();
					foreach(FadeOutParticle partScript in partScripts)
					{
						partScript.fadingIn = false;
						partScript.fadingOut = true;
					}
				}
			}
			// Lands on the ground under route[0], facing route[1] when there is one, otherwise
			// taking route[0]'s yaw. With no route he stands in action 6.
			Vector3 castPos2 = CastDown(route[0]);
			transform.position = new Vector3(castPos2.x, castPos2.y + 0.2f, castPos2.z);
			if (route.Length > 1) {
				transform.LookAt(route[1].position, transform.up);
				transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
			}
			else{
				transform.eulerAngles = new Vector3(0, route[0].eulerAngles.y, 0);
			}
		}
		else{
			action = 6;
		}
	}
	
	/// <summary>
	/// Looks up to 10 units down for ground. With no hit it returns the point unchanged.
	/// </summary>
	Vector3 CastDown(Transform pos) {
		RaycastHit hit;
		if (Physics.Raycast(pos.position, transform.up * -1, out hit, 10, InTheWayMask)) {
			return hit.point;
		}
		else{
			return pos.position;
		}
	}
	
	bool GuardCheckFront() {
		RaycastHit hit;
		if (Physics.Raycast(sideCheck.position, sideCheck.forward, out hit, 2, controllerMask)) {
			return true;
		}
		else{
			return false;
		}
	}
	
	/// <summary>
	/// Targets the ground within 10 units under the player, or the player's own position when there
	/// is none.
	/// </summary>
	void MakePathToPlayer()
	{
		RaycastHit hit;
		if (Physics.Raycast(Player.position, Player.up * -1, out hit, 10, InTheWayMask)) {
			MakePath(hit.point);
		}
		else{
			MakePath(Player.position);
		}
	}
	
	/// <summary>
	/// Only an obstacle within 4 units sets isLowBlocked, and only a hit on the player clears it. A
	/// miss or a farther hit leaves the flag as it was.
	/// </summary>
	private void LowObstacleCheck() {
		lowCoverCheck.transform.LookAt(PlayerCrouchNode);
		float rayRange2 = 100;
		if (distance < 40) {
			rayRange2 = 100;
		}
		else if (distance >= 40 && distance < 150){
			rayRange2 = 200;
		}
		else if (distance >= 150 && distance < 400){
			rayRange2 = 400;
		}
		else if (distance >= 400 && distance < 800){
			rayRange2 = 900;
		}
		else if (distance >= 800){
			rayRange2 = 1500;
		}
		RaycastHit hit;
		if (Physics.CapsuleCast(lowCoverCheck.transform.position + Vector3.up * 0.1f, lowCoverCheck.transform.position - Vector3.up * 0.1f, 0.1f, lowCoverCheck.transform.forward, out hit, rayRange2, coverAndPlayerMask)) {
				if (hit.transform.root.gameObject.name == "Player") //if it's the player, don't hide dumbass, shoot!
				{
					isLowBlocked = false;
				}
				else if(hit.distance <= 4)
				{
					isLowBlocked = true;
					if (fightStyle != 1) { //if the guard was in ranged or melee, pause animations for a bit
						if (fightStyle == 2) {
							if (weapon == 2) {
								animation.CrossFade("UnCrouch", 0.1f);
							}
							else if(weapon == 3)
							{
								animation.CrossFade("UnCrouchShotgun", 0.1f);
							}
						}
						fightStyle = 1; //and go back to the melee style
						fightStyleTimer = Random.Range(4, 8);
					}
				}
		}
		// Re-arms in 0.05 to 0.1 seconds. Pursuit calls this whenever the timer reaches zero.
		lowCheckTimer = Random.Range(0.05f, 0.1f);
	}
	
	public void NoticeAlert() {
		MakeSound(transform, 15);
	}
	
	/// <summary>
	/// A minDist of 0 keeps the prefab's distances, or the step range when isStep is set.
	/// soundFollow attaches the sound to the warden and fixes its lifetime at 22 seconds.
	/// </summary>
	void MakeNoise(Vector3 spot, bool is3D, bool isStep, float vol, AudioClip theSound, float minDist, float maxDist, bool soundFollow, float duration) {
		if (!is3D) {
			GameObject Sound = (GameObject)Instantiate(Sound2D, spot, transform.rotation);
			Sound.GetComponent<AudioSource>().clip = theSound;
			Sound.GetComponent<AudioSource>().volume = vol * pcscript.soundvol * pcscript.mastervol;
			Sound.GetComponent<AudioSource>().Play();
			if (Sound.GetComponent<Destroy>() != null) {
				Sound.GetComponent<Destroy>().timer = duration;
			}
		}
		else{
			GameObject Sound = (GameObject)Instantiate(Sound3D, spot, transform.rotation);
			AudioSource soundSrc = Sound.GetComponent<AudioSource>();
			soundSrc.clip = theSound;
			if (Sound.GetComponent<Destroy>() != null) {
				Sound.GetComponent<Destroy>().timer = duration;
			}
			
			if (isStep) {
				soundSrc.minDistance = stepSoundMin;
				soundSrc.maxDistance = stepSoundMax;
			}
			if (minDist != 0) {
				soundSrc.minDistance = minDist;
				soundSrc.maxDistance = maxDist;
			}
			soundSrc.volume = vol * pcscript.soundvol * pcscript.mastervol;
			soundSrc.Play();
			if (soundFollow) {
				Sound.transform.parent = gameObject.transform;
				Sound.GetComponent<Destroy>().timer = 22;
			}
			// Only the laugh clip is tracked, so Update can tell when a laugh is still playing.
			if (theSound == clips[5]) {
				laughing = soundSrc;
			}
		}
	}
	
	public void GetTapped() { //when shot by a pellet
		health -= 0.5f;
		startedSearch = false;
		if (action == 1 || action == 6) {
			pcscript.Detections += 1; //add a detection to the game mode scripts, depending on the game
		}
		if (doorToLock != null) {
			doorToLock.Lock();
		}
		action = 2;
		stopMove = false;
		if (!isSpecial) {
			animation["Discover"].AddMixingTransform(Pelvis, true);
			animation.CrossFade("Discover", 0.1f);
		}
		else {
			introDelay = 1;
		}
	}
	
	public void StartRot() {
		searchRotSpeed = 200;
		searchRotStage = 1;
	}
	
	/// <summary>
	/// Each call advances one step in degrees per second, running 200, 0, 35, 210, 125 and 0.
	/// StartRot sets stage 1, so the calls after it give 0, 35, 210, 125 and 0. Stage 6 onward
	/// leaves the speed unchanged.
	/// </summary>
	public void RotSpeed() {
		if (searchRotStage == 0) {
			searchRotSpeed = 200;
		}
		else if (searchRotStage == 1) {
			searchRotSpeed = 0;
		}
		else if (searchRotStage == 2) {
			searchRotSpeed = 35;
		}
		else if (searchRotStage == 3) {
			searchRotSpeed = 210;
		}
		else if (searchRotStage == 4) {
			searchRotSpeed = 125;
		}
		else if (searchRotStage == 5) {
			searchRotSpeed = 0;
		}
		searchRotStage += 1;
	}
	
	public void StartEndRouteTurnSpeed() {
		endRouteTurn = 216;
	}
	public void StopEndRouteTurnSpeed() {
		endRouteTurn = 0;
	}
	
	void PlayWalk() {
		animation["Walk"].AddMixingTransform(Pelvis, true);
		animation.CrossFade("Walk", 1.0f);
	}
	
	public void StartDamage() {
		melscr1.isPowered = true;
	}
	
	/// <summary>
	/// Also sets stopMove, which holds the warden until StopNoTurn.
	/// </summary>
	public void StopDamage() {
		melscr1.isPowered = false;
		stopMove = true;
	}
	
	public void StartNoTurn() {
		notTurning = true;
	}
	
	/// <summary>
	/// Resets the combo and starts turning again from speed 5, ramping back to 70.
	/// </summary>
	public void StopNoTurn() {
		notTurning = false;
		nextAttack = 0;
		fightTurnSpeed = 5;
		stopMove = false;
	}
	
	public void StopLeap() {
		leapSpeed = 0;
	}
	
	public void StartLeap() {
		leapSpeed = 8;
	}
	
	public void PlaySwordSound() {
		if (animation.IsPlaying("Sweep")) {
			if (animation["Sweep"].time < 0.75f) {
				MakeNoise(Head.position, true, false, 0.4f, clips[1], 0, 0, true, 20);
			}
			else {
				MakeNoise(Head.position, true, false, 0.4f, clips[3], 0, 0, true, 20);
			}
		}
		else if (animation.IsPlaying("Thrust")) {
			MakeNoise(Head.position, true, false, 0.4f, clips[2], 0, 0, true, 20);
		}
		else if (animation.IsPlaying("Chop")) {
			MakeNoise(Head.position, true, false, 0.4f, clips[4], 0, 0, true, 20);
		}
	}
	
	void SearchAnim() {
		animation.Play("EndOfRoute");
		if (searchingSoundTimer <= 0) {
			MakeNoise(Head.position, true, false, 0.2f, clips[4], 0, 0, true, 20);
			searchingSoundTimer = 30;
		}
		SpawnTeleportEffect();
		isSearching = true;
	}
	
	/// <summary>
	/// Returns at once when already dead, so death effects and the kill count run only once.
	/// </summary>
	public void GetHit(float Damage, float staminaLoss, bool restartFlinch, Collider col, Vector3 hitPoint, Vector3 direction, float force, int flinchType) { //for use by melee and ranged weapons!
		if (health <= 0) {
			return;
		}
		if (getHitSoundTimer <= 0) {
			getHitSoundTimer = 0.2f;
		}

		
		health -= Damage;
		stamina -= staminaLoss;
		if(health <= 0)
		{
			health = 0;
			if (enscr == pcscript.CurrentEnemy) { //take this guy off the enemy health bar next to the enemy icon
				pcscript.UpdateCurrentEnemy();
				pcscript.CurrentEnemy = null;
			}
			
			if(SpawnedTeleportEffect1 != null && SpawnedTeleportEffect1.GetComponent<FadeOutParticle>() != null)
			{
				FadeOutParticle darkFX = SpawnedTeleportEffect1.GetComponent<FadeOutParticle>();
				if (darkFX.lifeTime > 1) {
					darkFX.lifeTime = 1;
				}
			}
			
			if(SpawnedTeleportEffect2 != null && SpawnedTeleportEffect2.GetComponent<FadeOutParticle>() != null)
			{
				FadeOutParticle darkFX = SpawnedTeleportEffect2.GetComponent<FadeOutParticle>();
				if (darkFX.lifeTime > 1) {
					darkFX.lifeTime = 1;
				}
			}
			
			
			// A DoubleKillTimer of 0 starts a new streak with a 2-second window, and each further
			// kill adds 1 second. Achievements trigger at exactly 2, 3 and 5 recent kills.
			if (!hasAwardedKill) {
				if (pcscript.DoubleKillTimer == 0) {
					pcscript.DoubleKillTimer = 2;
					pcscript.RecentKills = 1;
				}
				else {
					pcscript.DoubleKillTimer += 1;
					pcscript.RecentKills += 1;
					
					if (pcscript.RecentKills == 2) {
						pcscript.GainAchievement("DoubleAchieve");
					}
					if (pcscript.RecentKills == 3) {
						pcscript.GainAchievement("TripleAchieve");
					}
					if (pcscript.RecentKills == 5) {
						pcscript.GainAchievement("QuintAchieve");
					}
				}
				hasAwardedKill = true;
			}
			
			
			animation.CrossFade("Die");
			MakeNoise(transform.position, true, false, 0.1f, clips[7], 10, 40, false, 20);
			MakeNoise(transform.position, false, false, 0.15f, clips[9], 20, 50, false, 60);
			pcscript.canAttractEnemies = true;
		}
		
		// Every hit, lethal or not, also turns him to pursuit, counts a detection when he was
		// patrolling or standing, and locks doorToLock.
		if (action != 2 && shotCooldown < 0.5f) {
			shotCooldown = 0.5f;
		}
		
		startedSearch = false;
		if (action != 2) {
			turnAroundDelay = 0.4f;
		}
		if (action == 1 || action == 5 || action == 6) {
			if (laughing == null) {
				MakeNoise(Head.position, true, false, 0.6f, clips[5], 12, 30, true, 22); //shouts a warning to the others if challenged first
			}
		}
		
		if (action == 1 || action == 6) {
			pcscript.Detections += 1; //add a detection to the game mode scripts, depending on the game
		}
		if (doorToLock != null) {
			doorToLock.Lock();
		}
		action = 2;
		stopMove = false;
		seenPlayerTime = 0;
	}
	
	public void FireLantern() {
		GameObject Lant = (GameObject)Instantiate(lanternAttack, lanternSpawn.position, lanternSpawn.rotation);
		if (PCAngle < 20) {
			Lant.transform.LookAt(pcscript.aimNode.position);
		}
		if (!isLowBlocked) {
			lanternDelay = Random.Range(3, 6);
		}
		else{
			lanternDelay = Random.Range(0.5f, 1.25f);
		}
		MakeNoise(lanternSpawn.position, true, false, 0.5f, clips[8], 8, 40, false, 20);
	}
	
	/// <summary>
	/// The NavMeshAgent lives on a separate object that stays inactive. It is switched on and moved
	/// to the warden just long enough to calculate a path. The corners are copied into searchRoute,
	/// and searchPoint restarts at 0.
	/// </summary>
	private void MakePath(Vector3 routeTarget) {
		agent.gameObject.SetActive(true);
		agent.transform.position = transform.position;
		
		
		var path = agent.path;
		agent.CalculatePath(routeTarget, path);
		int pLen = path.corners.Length;
		Vector3[] newRoute = new Vector3[pLen];
		for (int i = 0; i < pLen; i++) {
			newRoute[i] = path.corners[i];
		}
		searchRoute = newRoute;
		searchPoint = 0;
		agent.gameObject.SetActive(false);
	}
}
