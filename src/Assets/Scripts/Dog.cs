/*
 * Drives a dog enemy as a state machine keyed by the integer `action`: 1 walks a waypoint route, 2
 * chases the player and bites at close range, 5 follows a NavMesh search path, and 6 stands idle.
 * Each Update first measures flat distances and facing angles and mirrors them to the sibling
 * Enemy component. It then runs a capsule-cast sight check on a short random timer that can switch
 * `action`, and finally moves the dog in the branch for the current action. Sounds arrive through
 * Enemy.newSound or through MakeSound from other enemies, and after a delay HearSound turns them
 * into a search path built by MakePath. Start registers StopDamage as an event on the bite clips,
 * and GetHit leads to Ragdoll, which hands the body to physics and removes this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dog : MonoBehaviour {
	/// <summary>
	/// State selector read by Update and HearSound: 1 patrol, 2 chase and bite, 5 search, 6 idle; 3
	/// and 4 are only tested, with 3 measuring targetDistance to NPTarget.
	/// </summary>
	public int action = 1;
	public float speed = 6;
	public float walkSpeed = 1;
	public float maxSpeed = 6;
	public int weapon = 1;
	
	/// <summary>
	/// Each *Col transform pairs with the bone of the same name below; Ragdoll makes every bone a
	/// child of its collider so the physics bodies carry the skeleton.
	/// </summary>
	public Transform PelvisCol;
	public Transform HeadCol;
	public Transform Spine1Col;
	public Transform Spine2Col;
	public Transform ShoulderRCol;
	public Transform ArmR1Col;
	public Transform ArmR2Col;
	public Transform HandRCol;
	public Transform WeaponCol;
	public Transform PickupCol;
	public Transform ShoulderLCol;
	public Transform ArmL1Col;
	public Transform ArmL2Col;
	public Transform HandLCol;
	public Transform LegR1Col;
	public Transform LegR2Col;
	public Transform FootRCol;
	public Transform LegL1Col;
	public Transform LegL2Col;
	public Transform FootLCol;
	public Transform Origin;
	public Transform Pelvis;
	public Transform Head;
	public Transform Neck;
	public Transform Spine1;
	public Transform Spine2;
	public Transform ShoulderR;
	public Transform ArmR1;
	public Transform ArmR2;
	public Transform HandR;
	public Transform ShoulderL;
	public Transform ArmL1;
	public Transform ArmL2;
	public Transform HandL;
	public Transform Weapon;
	public Transform LegR1;
	public Transform LegR2;
	public Transform FootR;
	public Transform LegL1;
	public Transform LegL2;
	public Transform FootL;
	
	/// <summary>
	/// GetHit subtracts damage, and reaching zero or less calls Ragdoll; on waking, stamina is
	/// reset to this value.
	/// </summary>
	public float health = 100;
	/// <summary>
	/// Regained at 3 per second while patrolling and 0.5 per second in any state other than chase;
	/// it is not raised above 100 by this code.
	/// </summary>
	public float stamina = 100;
	public int difficulty = 1;
	public Transform CoverCheck;
	/// <summary>
	/// Start overwrites these masks and the sound, icon and helper prefabs below with the values
	/// held by the sibling Enemy, so inspector values here are replaced.
	/// </summary>
	public LayerMask coverAndPlayerMask;
	public LayerMask controllerMask;
	public LayerMask StepMask;
	public LayerMask StepLosMask;
	public LayerMask InTheWayMask;
	public Transform sideCheck;
	/// <summary>
	/// Set when the sight cast hits something other than the player while the dog is not chasing.
	/// </summary>
	private bool isPlayerInCover = false;
	
	public Transform PathCheck;
	
	public Transform Player;
	PC1 pcscript;
	public Transform lowPlayer;
	/// <summary>
	/// Flat distance to the current patrol waypoint, search corner or NPTarget; the patrol branch
	/// advances at 0.25 and the search stages at 1.
	/// </summary>
	public float targetDistance = 5;
	/// <summary>
	/// Horizontal distance to the player with height ignored, so a player 3 units up and 4 across
	/// reads as 4.
	/// </summary>
	public float distance;
	private float aimAngle;
	public float PCAngle;
	public float PCAngle2;
	public float PCAngleVert;
	public float pointAngle;
	public float pointAngle2;
	
	/// <summary>
	/// Raised back to 0.5 on the first sighting or first hit when the dog was not already chasing.
	/// </summary>
	private float shotCooldown = 0.5f;
	
	public Transform Pointer;
	public Transform PointerVertical;
	public Transform Pointer2;
	public Transform pointPointer;
	public Transform pointPointer2;
	
	public float coolDown = 1;
	/// <summary>
	/// 1 walks the route by rising index, 2 by falling index; the patrol branch flips it at the
	/// ends of a non-circular route.
	/// </summary>
	public int routeDir = 1;
	public bool setRoute = true;
	public Transform[] route;
	/// <summary>
	/// Corner points copied from the last NavMesh path made by MakePath and indexed by searchPoint.
	/// </summary>
	public Vector3[] searchRoute;
	public int currentPoint;
	public int searchPoint;
	private float searchTimer = 5;
	
	private float seenPlayerTime;
	
	public Transform pointing;
	
	private Vector3 direction;
	
	public Transform Body;
	public GameObject projectile;
	public GameObject MuzzleFlash;
	public Transform fireNode;
	
	private int routeLength;
	public bool circularRoute;
	
	public Transform NPTarget;
	
	private float fightStyleTimer;
	private int fightStyle = 1;
	private float stepTimer = 1.3f;
	private float stepSpeed = 4;
	private bool isLooking = true;
	
	private float dieTimer;
	private bool flinching;
	private bool staggering;
	
	public CharacterController controller;
	public GameObject selfPrefab;
	public bool soundHeard;
	public Vector3 soundPos;
	public GameObject soundNav;
	public float soundReactTimer = 1;
	
	private float stepSoundMin = 1;
	private float stepSoundMax = 6;
	private float getHitSoundTimer = 0.2f;
	
	public Texture2D dead;
	public Texture2D unconcscious;
	public GameObject Icon;
	private GameObject theIcon;
	public float helmetHealth = 20;
	private float checkIfMovingTimer = 5;
	
	private bool dontMove;
	private int failedReroutes;
	public GameObject navTemp;
	public Transform Caster;
	public GameObject PointHolder;
	private float fireDelay = 1;
	
	private float fightTurnSpeed = 15;
	private int nextStyle;
	
	private bool sightBlocked;
	private Vector3 moveDirection = Vector3.zero;
	private float lateral;
	private float latTimer;
	private Vector3 moveDirection2 = Vector3.zero;
	private Vector3 moveDirection3 = Vector3.zero;
	
	public Transform HeadForward;
	
	private float coverCheckTimer = 1;
	
	private float searchRotSpeed;
	private int searchRotStage;
	private bool isSearching;
	private bool startedSearch;
	public int searchStage;
	private bool angleWide;
	private Enemy enscr;
	
	public int hasKey = -1;
	
	private int timesHit;
	
	private float staggerSpeed;
	public Transform StaggerHold;
	
	private float turnAroundDelay;
	
	public bool HasLeftRoute;
	
	private bool isConscious = true;
	public GameObject Sound2D;
	public GameObject Sound3D;
	public AudioClip[] clips;
	private float searchingSoundTimer;
	private float stepSoundDelay;
	private float walkshootTimer = 15;
	
	public LayerMask VentMask;
	public Transform VertDir;
	
	public bool hasShield;
	public bool isHelmeted;
	public GameObject shield;
	public bool isPhantom;
	public bool isKnockoutTutorial;
	
	public NavMeshAgent agent;
	public GameObject NavPrefab;
	private float dodgeDelay = 2;
	private float slowTurn = 0.16f;
	public GameObject StartHold;
	
	private Vector3 lastSpot;
	private int timesDistChecked;
	private float endRouteTurn;
	private int endRouteTurnStage;
	private bool bashTime;
	
	private float leapSpeed;
	/// <summary>
	/// Starts at 3 so the first bite chosen is Bite1, then cycles Bite1, Bite2, Bite3.
	/// </summary>
	private int lastBite = 3;
	public EnemyMelee melscr1;
	private float unconsciousTimer;
	
	private int nextAttack;
	private bool notTurning;
	
	public GameObject ProjectileAttack;
	public Transform ProjectileSpawn;
	public GameObject Sword;
	public GameObject SwordBelt;
	public GameObject Lantern;
	private bool stopMove;
	public Material DroppedMaterial;
	
	public bool isSpecial;
	private float introDelay;
	private bool wasPursuing;
	private AudioSource laughing;
	public GameObject Emote;
	public GameObject Key;
	public GameObject SpawnKey;
	
	private int combatType;
	private bool isMelee;
	private float shootingBreak;
	private float shootingBreakTimer;
	private bool holdFire;
	private float blinkTimer = 1;
	private float blinkSpeed = 1;
	private float dodgeSpeed;
	private bool meleeIsAnimating;
	private bool closedTheDistance;
	private bool justShot;
	private float OrcMeleeSpeed;
	private bool isMeleeShooting;
	private Renderer iconRend;
	private bool isIdle;
	
	void Start () {
		// Layer 1 lets the bite clips blend over the run and idle clips on layer 0 instead of
		// replacing them.
		animation["Bite1"].layer = 1;
		animation["Bite2"].layer = 1;
		animation["Bite3"].layer = 1;
		// StopDamage switches melscr1.isPowered off at these clip times, ending each bite's damage
		// window.
		AddAnimEvent(0.333f, "StopDamage", "Bite1");
		AddAnimEvent(0.333f, "StopDamage", "Bite2");
		AddAnimEvent(0.375f, "StopDamage", "Bite3");
		// Looks the player up by object name, so a scene without an object named "Player" fails
		// here.
		Player = GameObject.Find("Player").transform;
		lowPlayer = Player.FindChild("LookNode2");
		pcscript = Player.GetComponent<PC1>();
		controller = gameObject.GetComponent<CharacterController>();
		
		enscr = gameObject.GetComponent<Enemy>();
		coverAndPlayerMask = enscr.coverAndPlayerMask;
		controllerMask = enscr.controllerMask;
		StepMask = enscr.StepMask;
		StepLosMask = enscr.StepLosMask;
		InTheWayMask = enscr.InTheWayMask;
		Sound2D = enscr.Sound2D;
		Sound3D = enscr.Sound3D;
		Icon = enscr.Icon;
		dead = enscr.dead;
		unconcscious = enscr.unconcscious;
		navTemp = enscr.navTemp;
		PointHolder = enscr.PointHolder;
		StartHold = enscr.StartHold;
		
		// The agent lives on its own instance and is kept inactive; MakePath turns it on only
		// while computing a path.
		GameObject NP = Instantiate(NavPrefab, transform.position, transform.rotation) as GameObject;
		agent = NP.GetComponent<NavMeshAgent>();
		agent.gameObject.SetActive(false);
		
		// An idle dog with no route gets one waypoint at its spawn point, so route[currentPoint]
		// and the route length checks in Update have something to use.
		if(action == 6 && route.Length == 0){
			Transform[] RT = new Transform[1];
			GameObject HD2 = Instantiate(StartHold, transform.position, transform.rotation) as GameObject;
			RT[0] = HD2.transform;
			route = RT;
		}
		
		// Remembered so that waking from unconsciousness returns the dog to idle rather than to
		// patrol.
		if(action == 6){
			isIdle = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// lateral is the sideways part of the forward move, so 0.5 turns a forward step into a
		// diagonal one in the dog's local space.
		moveDirection = new Vector3(lateral, 0, 1);
		moveDirection = transform.TransformDirection(moveDirection);
		moveDirection2 = new Vector3(1,0,0);
		moveDirection2 = transform.TransformDirection(moveDirection2);
		// A constant downward move of 10 units per second applied through the controller each
		// frame while the dog is conscious and alive.
		moveDirection3 = new Vector3(0, -10, 0);
		moveDirection3 = transform.TransformDirection(moveDirection3);
		Vector3 flatPlayerPos = new Vector3(Player.position.x, transform.position.y, Player.position.z);
		distance = Vector3.Distance(flatPlayerPos, transform.position);
		// targetDistance is only refreshed when a route exists; in search mode past the last
		// corner it keeps its old value instead of using the zero vector.
		if(route.Length > 0){
			if(action != 3){
				Vector3 SRV;
				if(action != 5){
					SRV = new Vector3(route[currentPoint].position.x, transform.position.y, route[currentPoint].position.z);
				} else {
					if(searchPoint < searchRoute.Length){
						SRV = new Vector3(searchRoute[searchPoint].x, transform.position.y, searchRoute[searchPoint].z);
					} else {
						SRV = new Vector3(0,0,0);
					}
				}
				if(searchPoint < searchRoute.Length || action != 5){
					targetDistance = Vector3.Distance(SRV, transform.position);
				}
			} else {
				Vector3 NPTD = new Vector3(NPTarget.position.x, transform.position.y, NPTarget.position.z);
				targetDistance = Vector3.Distance(NPTD, transform.position);
			}
		}
		// Angles between the pointer transforms and the head or body facing; a smaller value means
		// the target is closer to straight ahead.
		PCAngle = Quaternion.Angle(Pointer.transform.rotation, HeadForward.rotation);
		PCAngle2 = Quaternion.Angle(Pointer2.transform.rotation, HeadForward.rotation);
		// pointPointer is aimed at the waypoint and flattened, so pointAngle is the yaw still left
		// to turn before the branches below allow walking.
		pointAngle = Quaternion.Angle(pointPointer.transform.rotation, transform.rotation);
		pointAngle2 = Quaternion.Angle(pointPointer2.transform.rotation, transform.rotation);
		
		enscr.PCAngle = PCAngle;
		enscr.distance = distance;
		
		// A new sound from Enemy is consumed once here; otherwise the dog's own heard state is
		// copied back so Enemy sees it.
		if(enscr.newSound){
			soundHeard = true;
			enscr.newSound = false;
		} else {
			enscr.soundHeard = soundHeard;
		}
		
		
		// Skips all behaviour while the game is paused with a time scale of zero.
		if(Time.timeScale != 0){
			if(health > 0 && isConscious){
				controller.Move(moveDirection3 * Time.deltaTime);
				if(stamina < 100){
					if(action == 1){
						stamina += (3 * Time.deltaTime);
					} else if(action != 2) {
						stamina += (0.5f * Time.deltaTime);
					}
				}
				
				if(getHitSoundTimer > 0){
					getHitSoundTimer -= (1 * Time.deltaTime);
				}
				
				if(searchingSoundTimer > 0){
					searchingSoundTimer -= (1 * Time.deltaTime);
				}
				if(animation.IsPlaying("Searching")){
					isSearching = true;
				} else {
					isSearching = false;
				}
				
				// HearSound clears soundHeard, so the reaction happens once per heard sound after
				// the delay MakeSound chose.
				if(soundHeard){
					soundReactTimer -= (1 * Time.deltaTime);
					if(soundReactTimer <= 0){
						HearSound(soundPos, soundNav);
					}
				}
				if(action != 2){
					bashTime = false;
				}
				
				// Latched once the dog is neither patrolling nor idle; nothing in this class sets
				// it back to false.
				if(action != 1 && action != 6){
					HasLeftRoute = true;
				}
				
				// The sight check runs on its own timer, reset to 0.05–0.1 seconds at the end, and
				// is skipped while staggering.
				coverCheckTimer -= (1 * Time.deltaTime);
				if(coverCheckTimer <= 0 && !staggering){
					CoverCheck.LookAt(lowPlayer);
					// Cast length grows with distance in bands: under 40 casts 100, 40–150 casts
					// 200, 150–400 casts 400, 400–800 casts 900 and beyond that 1500; at distance
					// 60 the cast is 200 long.
					float limit = 100;
					if(distance < 40){
						limit = 100;
					} else if(distance >= 40 && distance < 150) {
						limit = 200;
					} else if(distance >= 150 && distance < 400) {
						limit = 400;
					} else if(distance >= 400 && distance < 800) {
						limit = 900;
					} else if(distance >= 800) {
						limit = 1500;
					}
					RaycastHit hit3;
					// A thin capsule from CoverCheck toward the player's low node; a first hit
					// whose root is named Player means nothing in coverAndPlayerMask stands
					// between them.
					if (Physics.CapsuleCast(CoverCheck.position + (Vector3.up * 0.1f), CoverCheck.position - (Vector3.up * 0.1f), 0.1f, CoverCheck.forward, out hit3, limit, coverAndPlayerMask)) {
						if(hit3.transform.root.gameObject.name == "Player"){
							bool canSee = true;
							bool seenFromSide = false;
							// Peripheral band of 80 to 100 degrees: closeness rises as the player
							// comes within 20 units and edgeFactor falls from 1 at 80 degrees to 0
							// at 100. For distance 10 at 90 degrees the sum is 0.5 + 0.5 = 1, so
							// the player is seen, and a moving player at speed 5 raises edgeFactor
							// to 0.75.
							if(PCAngle < 100 && PCAngle >= 80){
								float closeness = 1;
								if(distance < 20){
									closeness = 1 - (distance / 20);
								} else {
									closeness = 0;
								}
								float edgeFactor = 1;
								if(PCAngle < 100){
									edgeFactor = 1 - ((PCAngle - 80) / 20);
								} else {
									closeness = 0;
								}
								if(pcscript.speed == 5){
									if(pcscript.moving || pcscript.jumping){
										edgeFactor *= 1.5f;
									}
								}
								if(closeness + edgeFactor >= 1){
									seenFromSide = true;
								} else {
									seenFromSide = false;
								}
								
								// A player more than 4 units above the dog is never seen from the
								// side.
								if(pcscript.transform.position.y - transform.position.y > 4){
									seenFromSide = false;
								}
							}
							if(PCAngle < 80 || seenFromSide){
								canSee = true;
								// Height cut-offs apply unless a fast-moving player is within 8
								// units: over 3.5 up within 5 units, over 4.5 up at 5–8, or over
								// 5.5 up beyond 8 hides the player. At distance 6 a player 5 above
								// is hidden.
								if(distance >= 8 || pcscript.speed != 5 || (!pcscript.moving && !pcscript.jumping)){
									float heightDiff = pcscript.transform.position.y - transform.position.y;
									if(distance <= 5 && heightDiff > 3.5){
										canSee = false;
									} else if(distance > 5 && distance <= 8 && heightDiff > 4.5){
										canSee = false;
									} else if(distance > 8 && heightDiff > 5.5){
										canSee = false;
									}
								}
							} else {
								// Behind the dog only a player within 8 units at speed 5 who is
								// moving or jumping is noticed.
								if(distance < 8 && pcscript.speed == 5){
									if(pcscript.moving || pcscript.jumping){
										canSee = true;
									} else {
										canSee = false;
									}
								} else {
									canSee = false;
								}
							}
							if(canSee){
								
								// fireDelay and the intro delay are reset only on the switch into
								// chase, not on every sighting while already chasing.
								if(action != 2 && action != 3){
									if(isSpecial){
										introDelay = 1;
									}
									fireDelay = Random.Range(0.15f, 1f);
								}
								seenPlayerTime = 0;
								isPlayerInCover = false;
								
								if(action != 2 && shotCooldown < 0.5f){
									shotCooldown = 0.5f;
								}
								action = 2;
								startedSearch = false;
								searchTimer = 10;
								isLooking = false;
								
							}
						} else {
							// Losing sight mid-chase starts a search at the player's current
							// position and calls MakeSound with radius 20 so guards and wardens
							// nearby react as well.
							if(action == 2){
								MakePath(Player.position);
								MakeSound(transform, 20);
								searchPoint = 0;
								action = 5;
								searchStage = 1;
								startedSearch = false;
								speed = 5;
								searchTimer = 10;
								isLooking = false;
								targetDistance = 5;
							} else {
								isPlayerInCover = true;
							}
						}
						// Runs only after the cast hits something, and only while patrolling or
						// chasing.
						if(action == 1 || action == 2){
							checkForGuards();
						}
					}
					
					// Runs on every sight tick whether or not the cast hit anything, so door
					// handling and dontMove stay current.
					checkPath();
					
					coverCheckTimer = Random.Range(0.05f, 0.1f);
				}
				
				
				
				if(staggering){
					// Pushes the dog backward along its move direction while the speed drops by 12
					// per second; the hold object is destroyed once the speed reaches zero.
					if(staggerSpeed > 0){
						controller.Move(moveDirection * -staggerSpeed * Time.deltaTime);
						staggerSpeed -= 12 * Time.deltaTime;
						if(staggerSpeed <= 0){
							Destroy(StaggerHold.gameObject);
						}
					}
				} else if(action == 1 && !animation.IsPlaying("WakeUp")){
					// Waypoint stepping: forward moves to the next index, while a circular or
					// single-point route wraps to 0; otherwise the dog reverses, steps back one
					// and plays EndOfRoute. A three-point open route visits 0, 1, 2, 1, 0, 1, 2
					// and so on.
					if(targetDistance < 0.25f){
						if(routeDir == 1){
							if(currentPoint < route.Length - 1){
								currentPoint ++;
							} else if(circularRoute || route.Length == 1) {
								currentPoint = 0;
							} else {
								routeDir = 2;
								currentPoint--;
								animation.CrossFade("EndOfRoute", 0.5f);
								endRouteTurnStage = 0;
								endRouteTurn = 0;
							}
						} else if(routeDir == 2){
							if(currentPoint > 0){
								currentPoint --;
							} else if(circularRoute) {
								currentPoint = route.Length - 1;
							} else {
								routeDir = 1;
								currentPoint++;
								animation.CrossFade("EndOfRoute", 0.5f);
								endRouteTurnStage = 0;
								endRouteTurn = 0;
							}
						}
					}
					if(action == 1){
						// During EndOfRoute the turn speed comes from EndRouteTurnSpeed, which
						// steps through its values each time it is called.
						if(animation.IsPlaying("EndOfRoute")){
							transform.Rotate(transform.up * endRouteTurn * Time.deltaTime);
						} else {
							pointPointer.LookAt(route[currentPoint]);
							pointPointer.eulerAngles = new Vector3(0, pointPointer.eulerAngles.y, 0);
						
							Quaternion targetRotation = Quaternion.LookRotation(route[currentPoint].position - transform.position);
							// Zeroing x and z keeps the turn to the vertical axis so the dog does
							// not tip toward a waypoint at another height.
							targetRotation.x = 0;
							targetRotation.z = 0;
							transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 3 * Time.deltaTime);
							
							// The dog only walks once it faces within 10 degrees of the waypoint,
							// so it turns on the spot first.
							if(pointAngle < 10){
								speed = walkSpeed;
								controller.Move(moveDirection * speed * Time.deltaTime);
								animation.CrossFade("Walk", 0.5f);
							}
						}
					}
				} else if(action == 2 && !animation.IsPlaying("WakeUp")){
					if(isSpecial){
						// A special dog blocks the player from attracting enemies while it chases;
						// the intro clip plays only the first time, before any search has set
						// wasPursuing.
						pcscript.canAttractEnemies = false;
						if(introDelay > 0){
							introDelay -= 1 * Time.deltaTime;
							if(introDelay <= 0 && !wasPursuing){
								animation.CrossFade("Introduce", 0.1f);
							}
						}
					}
					if(!animation.IsPlaying("Discover") && !animation.IsPlaying("Introduce") && introDelay <= 0){
						if(distance > 1.5f){
							
							animation.CrossFade("Run");
							// Runs at 8 when the player is within 45 degrees of its head and at 6
							// otherwise, turning toward the player as it goes.
							if(PCAngle < 45){
								controller.Move(moveDirection * 8 * Time.deltaTime);
							} else {
								controller.Move(moveDirection * 6 * Time.deltaTime);
							}
							
							TurnToPlayer(15);
						} else {
							animation.CrossFade("Idle");
							TurnToPlayer(20);
						}
						// Within 1.5 units a new bite starts only when none is playing; the Neck
						// mixing transform limits the bite clip to the neck and its children.
						if(distance <= 1.5f && !animation.IsPlaying("Bite1") && !animation.IsPlaying("Bite2") && !animation.IsPlaying("Bite3")){
							if(lastBite == 3){
								animation["Bite1"].AddMixingTransform(Neck, true);
								animation.CrossFade("Bite1", 0.2f);
								lastBite = 1;
							} else if(lastBite == 1){
								animation["Bite2"].AddMixingTransform(Neck, true);
								animation.CrossFade("Bite2", 0.2f);
								lastBite = 2;
							} else if(lastBite == 2){
								animation["Bite3"].AddMixingTransform(Neck, true);
								animation.CrossFade("Bite3", 0.2f);
								lastBite = 3;
							}
							
						}
					} else if(animation.IsPlaying("Discover")){
						TurnToPlayer(20);
					}
				} else if(action == 5 && !animation.IsPlaying("WakeUp")) {
					wasPursuing = true; 
					if(searchStage != 2){
						// Stuck check: every 5 seconds the position is sampled; if the dog moved
						// under 1 unit it is checked again 2 seconds later against the same spot.
						// Still under 1 means stuck, so in stage 3 it goes idle and otherwise it
						// sets dontMove. A zero lastSpot marks "no sample yet".
						checkIfMovingTimer -= (1 * Time.deltaTime);
						if(checkIfMovingTimer <= 0){
							if(lastSpot == new Vector3(0,0,0)){
								lastSpot = transform.position;
								checkIfMovingTimer = 5;
							} else {
								if(timesDistChecked == 0){
									Vector3 dv2 = new Vector3(transform.position.x, lastSpot.y, transform.position.z);
									float dist3 = Vector3.Distance(lastSpot, dv2); 
									if(dist3 < 1){
										checkIfMovingTimer = 2;
										timesDistChecked = 1;
									} else {
										checkIfMovingTimer = 5;
										timesDistChecked = 0;
										lastSpot = transform.position;
									}
								} else {
									Vector3 dv2 = new Vector3(transform.position.x, lastSpot.y, transform.position.z);
									float dist3 = Vector3.Distance(lastSpot, dv2); 
									if(dist3 < 1){
										checkIfMovingTimer = 5;
										timesDistChecked = 0;
										lastSpot = new Vector3(0,0,0);
										
										if(searchStage == 3){
											action = 6;
										} else {
											dontMove = true;
										}
									} else {
										checkIfMovingTimer = 5;
										timesDistChecked = 0;
										lastSpot = transform.position;
									}
								}
							}
						}
					}
				
					// Being stuck during the approach cuts it short and starts the look-around at
					// once.
					if(dontMove && !startedSearch && searchStage == 1){
						isLooking = true;
						startedSearch = true;
						SearchAnim ();
						searchStage = 2;
					}
				
				
					if(searchStage == 1){
						// An empty path or the last corner reached moves to the look-around; the
						// stage check below keeps an empty searchRoute from being indexed.
						if(targetDistance < 1 || searchRoute.Length == 0){
							if(searchPoint < searchRoute.Length - 1){
								searchPoint ++;
							} else {
								searchStage = 2;
								isLooking = true;
								SearchAnim ();
								startedSearch = true;
							}
						}
						if(searchStage == 1){
							
							
							pointPointer.LookAt(searchRoute[searchPoint]);
							pointPointer.eulerAngles = new Vector3(0, pointPointer.eulerAngles.y, 0);
						
							Quaternion targetRotation = Quaternion.LookRotation(searchRoute[searchPoint] - transform.position);
							targetRotation.x = 0;
							targetRotation.z = 0;
							transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 10 * Time.deltaTime);
							
							// As on patrol, it only runs at speed once it faces within 10 degrees
							// of the corner.
							if(pointAngle < 10){
								controller.Move(moveDirection * speed * Time.deltaTime);
								animation.CrossFade("Run", 0.3f);
								
								angleWide = false;
							}else if(!angleWide){ angleWide = true; }
						}
						
					}
				
					if(searchStage == 2){
						// While Searching plays the dog spins at searchRotSpeed, which RotSpeed
						// and StartRot set; when the clip ends a path back to the current waypoint
						// is built.
						if(isSearching){
							transform.Rotate(transform.up * searchRotSpeed * Time.deltaTime);
						} else if(!isSearching){
							searchStage = 3;
							MakePath(route[currentPoint].position);
						}
					}
				
					if(searchStage == 3){
						// Stage 3 walks the path home and finishes at its last corner.
						if(targetDistance < 1){
							if(searchPoint < searchRoute.Length - 1){
								searchPoint ++;
							} else {
								searchStage = 4;
							}
						}
						if(searchStage == 3){
							if(searchRoute.Length > 0){
								pointPointer.LookAt(searchRoute[searchPoint]);
								pointPointer.eulerAngles = new Vector3(0, pointPointer.eulerAngles.y, 0);
		
								Quaternion targetRotation = Quaternion.LookRotation(searchRoute[searchPoint] - transform.position);
								targetRotation.x = 0;
								targetRotation.z = 0;
								transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 6 * Time.deltaTime);
							}
							
							if(pointAngle < 10){
								speed = walkSpeed;
								controller.Move(moveDirection * speed * Time.deltaTime);
								animation.CrossFade("Walk", 0.5f);
							}
						}
					}
				
					// Back home: a dog with a route of more than one point resumes patrol, any
					// other goes idle, and the speed drops to walking.
					if(searchStage == 4){
						if(isMelee){
							animation.CrossFade("Sheathe", 0.4f);
							isMelee = false;
						}
						if(route.Length > 1){
							action = 1;
						} else {
							action = 6;
						}
						speed = walkSpeed;
						targetDistance = 10;
						searchStage = 0;
						startedSearch = false;
					}
				} else if(action == 6 && !animation.IsPlaying("WakeUp") && !animation.IsPlaying("Sheathe")) {
					if(!isSpecial){
						animation.CrossFade("Idle", 0.3f);
					} else {
						wasPursuing = false;
						pcscript.canAttractEnemies = true;
						animation.CrossFade("Wait", 0.3f);
					}
				}
			} else if(!isConscious){
				// When the timer runs out the dog wakes, goes back to idle or patrol depending on
				// isIdle, and its stamina is set to its health.
				unconsciousTimer -= (1 * Time.deltaTime);
				if(unconsciousTimer <= 0){
					animation.CrossFade("WakeUp", 0.5f);
					isConscious = true;
					if(isIdle){
						action = 6;
					} else {
						action = 1;
					}
					stamina = health;
					unconsciousTimer = 0;
					if(theIcon != null){
						Destroy(theIcon);
					}
				} else {
					// The icon is created on the first unconscious frame and shows the unconscious
					// texture.
					if(theIcon == null){
						theIcon = Instantiate(Icon, transform.position, Quaternion.identity) as GameObject;
						iconRend = theIcon.GetComponentInChildren<Renderer>();
						iconRend.material.mainTexture = unconcscious;
					} else {
						// In the last 10 seconds the icon blinks faster: hidden from 0 to
						// -blinkSpeed, then shown for the next blinkSpeed, which shrinks by 0.15
						// each cycle down to 0.2. With blinkSpeed 1 it is hidden for 1 second,
						// shown for 0.85, hidden for 0.85, and so on.
						if(unconsciousTimer <= 10){
							blinkTimer -= (1 * Time.deltaTime);
							if(blinkTimer <= 0 && iconRend.enabled){
								iconRend.enabled = false;
							} else if(blinkTimer <= -blinkSpeed && !iconRend.enabled) {
								iconRend.enabled = true;
								if(blinkSpeed > 0.2f){
									blinkSpeed -= 0.15f;
								}
								if(blinkSpeed < 0.2f){
									blinkSpeed = 0.2f;
								}
								blinkTimer = blinkSpeed;
							}
						}
					}
					if(!animation.IsPlaying("KnockedOut")){
						animation.CrossFade("Unconscious", 0.3f);
					}
					// Keeps the icon floating 1.75 units above the dog.
					theIcon.transform.position = transform.position + (Vector3.up * 1.75f);
				}
			}
		}
	}
	
	/// <summary>
	/// Turns the sword and lantern into loose physics props on layer 16 with the dropped material;
	/// the sword is parented to the melee object, whose EnemyMelee component is removed.
	/// </summary>
	public void DropStuff(){
		Sword.renderer.material = DroppedMaterial;
		Lantern.renderer.material = DroppedMaterial;
		melscr1.gameObject.collider.isTrigger = false;
		melscr1.gameObject.transform.parent = null;
		Sword.GetComponent<MeshCollider>().enabled = true;
		Sword.rigidbody.isKinematic = false;
		melscr1.gameObject.rigidbody.isKinematic = false;
		melscr1.gameObject.layer = 16;
		Sword.transform.parent = melscr1.gameObject.transform;
		Destroy (melscr1.gameObject.GetComponent<EnemyMelee>());
		Lantern.GetComponent<MeshCollider>().convex = true;
		Lantern.transform.parent = null;
		Lantern.rigidbody.isKinematic = false;
		Lantern.gameObject.layer = 16;
	}
	
	public void FinishDeath(){
		Destroy (gameObject);
	}
	
	/// <summary>
	/// Chooses a side step: a side is ruled out if StepMask geometry lies within 2 units. It is
	/// also ruled out if, from a marker one unit to that side, the line toward the player does not
	/// reach the player first, or the controller-mask cast hits another controller before this dog.
	/// </summary>
	void Step(){
		bool step1 = true;
		bool step2 = true;
		int movePref = 1;
		
		
		// The markers are aimed at the player and given a Destroy component with timer 2.
		GameObject tempTurn = Instantiate(PointHolder, sideCheck.position, sideCheck.rotation) as GameObject;
		tempTurn.transform.Translate(tempTurn.transform.right * -1);
		tempTurn.AddComponent<Destroy>();
		tempTurn.GetComponent<Destroy>().timer = 2;
		tempTurn.transform.LookAt(Player.position);
		
		GameObject tempTurn2 = Instantiate(PointHolder, sideCheck.position, sideCheck.rotation) as GameObject;
		tempTurn2.transform.Translate(tempTurn2.transform.right);
		tempTurn2.AddComponent<Destroy>();
		tempTurn2.GetComponent<Destroy>().timer = 2;
		tempTurn2.transform.LookAt(Player.position);
		
		RaycastHit hit;
		if(Physics.Raycast(sideCheck.position, transform.right, out hit, 2, StepMask)){
			step1 = false;
		} else {
			// When sightBlocked is true the line-of-sight tests are skipped and the side stays
			// allowed unless a wall is near.
			if(!sightBlocked && Physics.Raycast(tempTurn2.transform.position, tempTurn2.transform.forward, out hit, 50, StepLosMask)){
				if(hit.collider.gameObject == Player.gameObject){
					if(Physics.Raycast(tempTurn2.transform.position, tempTurn2.transform.forward, out hit, 50, controllerMask)){
						if(hit.collider.gameObject == gameObject){
							step1 = true;
						} else {
							step1 = false;
						}
					} else {
						step1 = true;
					}
				} else {
					step1 = false;
				}
			}
		}
		
		RaycastHit hit2;
		if(Physics.Raycast(sideCheck.position, -transform.right, out hit2, 2, StepMask)){
			step2 = false;
		} else {
			if(!sightBlocked && Physics.Raycast(tempTurn.transform.position, tempTurn.transform.forward, out hit2, 50, StepLosMask)){
				if(hit2.collider.gameObject == Player.gameObject){
					if(Physics.Raycast(tempTurn.transform.position, tempTurn.transform.forward, out hit2, 50, controllerMask)){
						if(hit2.collider.gameObject == gameObject){
							step2 = true;
						} else {
							step2 = false;
						}
					} else {
						step2 = true;
					}
				} else {
					step2 = false;
				}
			}
		}
		
		// With int bounds Random.Range excludes the maximum, so this is 1 or 2 and picks which
		// open side is preferred; movePref becomes 0 when both are closed.
		int randMove = Random.Range(1, 3);
		if(randMove == 1){
			if(step1){
				movePref = 1;
			} else if(step2){
				movePref = 2;
			}
		} else if(randMove == 2){
			if(step2){
				movePref = 2;
			} else if(step1){
				movePref = 1;
			}
		}
		if(!step2 && !step1){
			movePref = 0;
		}
		
		// The next step wait is 2 to 4 whole seconds with a shield or 1 to 2 seconds without; a
		// draw of 1–3 out of 12 gives a longer wait of 5 to 7.
		int randStep = Random.Range(1, 13);
		if(hasShield){
			stepTimer = Random.Range(2,5);
		} else {
			stepTimer = Random.Range(1f, 2f);
		}
		if(randStep <= 3){
			stepTimer = Random.Range(5, 8);
		}
		stepSpeed = 1.8f;
	}
	
	/// <summary>
	/// Uses the same side tests as Step, but only combat types 2 and 3 act on them, by cross-fading
	/// a sidestep clip.
	/// </summary>
	void Dodge(){
		bool dodge1 = true;
		bool dodge2 = true;
		int movePref = 1;
		
		
		GameObject tempTurn = Instantiate(PointHolder, sideCheck.position, sideCheck.rotation) as GameObject;
		tempTurn.transform.Translate(tempTurn.transform.right * -1);
		tempTurn.AddComponent<Destroy>();
		tempTurn.GetComponent<Destroy>().timer = 2;
		tempTurn.transform.LookAt(Player.position);
		
		GameObject tempTurn2 = Instantiate(PointHolder, sideCheck.position, sideCheck.rotation) as GameObject;
		tempTurn2.transform.Translate(tempTurn2.transform.right);
		tempTurn2.AddComponent<Destroy>();
		tempTurn2.GetComponent<Destroy>().timer = 2;
		tempTurn2.transform.LookAt(Player.position);
		
		RaycastHit hit;
		if(Physics.Raycast(sideCheck.position, transform.right, out hit, 2, StepMask)){
			dodge1 = false;
		} else {
			if(!sightBlocked && Physics.Raycast(tempTurn2.transform.position, tempTurn2.transform.forward, out hit, 50, StepLosMask)){
				if(hit.collider.gameObject == Player.gameObject){
					if(Physics.Raycast(tempTurn2.transform.position, tempTurn2.transform.forward, out hit, 50, controllerMask)){
						if(hit.collider.gameObject == gameObject){
							dodge1 = true;
						} else {
							dodge1 = false;
						}
					} else {
						dodge1 = true;
					}
				} else {
					dodge1 = false;
				}
			}
		}
		
		RaycastHit hit2;
		if(Physics.Raycast(sideCheck.position, -transform.right, out hit2, 2, StepMask)){
			dodge2 = false;
		} else {
			if(!sightBlocked && Physics.Raycast(tempTurn.transform.position, tempTurn.transform.forward, out hit2, 50, StepLosMask)){
				if(hit2.collider.gameObject == Player.gameObject){
					if(Physics.Raycast(tempTurn.transform.position, tempTurn.transform.forward, out hit2, 50, controllerMask)){
						if(hit2.collider.gameObject == gameObject){
							dodge2 = true;
						} else {
							dodge2 = false;
						}
					} else {
						dodge2 = true;
					}
				} else {
					dodge2 = false;
				}
			}
		}
		
		if(combatType == 3 || combatType == 2){
			
			// A closed right side gives SidestepL, a closed left side SidestepR, and both open
			// gives a coin flip; both closed still reaches SidestepL and only sets the 1-second
			// delay.
			if(!dodge1){
				animation.CrossFade("SidestepL",0.2f);
			} else if(!dodge2){
				animation.CrossFade("SidestepR",0.2f);
			}
			
			if(dodge1 && dodge2){
				int randMove = Random.Range(1, 3);
				if(randMove == 1){
					animation.CrossFade("SidestepL",0.2f);
				}else if(randMove > 1){
					animation.CrossFade("SidestepR",0.2f);
				}
			}
			// dodgeSpeed is -1 for left and 1 for right; SetLatSpeed10 scales it into the lateral
			// move, and EndDodgeMove clears it.
			if(animation.IsPlaying("SidestepL")){
				dodgeSpeed = -1f;
			}
			if(animation.IsPlaying("SidestepR")){
				dodgeSpeed = 1f;
			}
			if(!dodge1 && !dodge2){
				dodgeDelay = 1;
			} else {
				// With int bounds the next dodge waits 3 to 5 seconds.
				dodgeDelay = Random.Range(3,6);
				OrcMeleeSpeed = 6;
			}
		}
	}
	
	/// <summary>
	/// DrawDagger and SheatheDagger swap which of the sword and the belt model is visible.
	/// </summary>
	public void DrawDagger(){
		Sword.SetActive(true);
		SwordBelt.SetActive(false);
	}
	public void SheatheDagger(){
		SwordBelt.SetActive(true);
		Sword.SetActive(false);
	}
	
	/// <summary>
	/// These set OrcMeleeSpeed to fixed values; none of them reads or limits the value.
	/// </summary>
	public void SetSpeed180(){ OrcMeleeSpeed = 180; }
	public void SetSpeed15(){ OrcMeleeSpeed = 15; }
	public void SetSpeed4(){ OrcMeleeSpeed = 4;}
	public void SetSpeed0(){ OrcMeleeSpeed = 0; }
	
	/// <summary>
	/// With dodgeSpeed -1 this makes lateral -0.4, so each forward move in Update drifts 0.4 to the
	/// left per unit forward.
	/// </summary>
	void SetLatSpeed10(){ lateral = 0.4f * dodgeSpeed; }
	void SetLatSpeed0(){ lateral = 0f; }
	
	/// <summary>
	/// Slerp moves a fraction turnRate * deltaTime of the remaining turn each frame, so 15 at 60
	/// frames per second covers a quarter of the gap per frame; x and z are zeroed to keep the turn
	/// to the vertical axis.
	/// </summary>
	void TurnToPlayer(float turnRate){
		Quaternion targetRotation = Quaternion.LookRotation(Player.position - transform.position);
		targetRotation.x = 0;
		targetRotation.z = 0;
		transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, turnRate * Time.deltaTime);
	}
	
	/// <summary>
	/// Adds an event to the named clip at the given time in seconds, and Unity then calls the
	/// method of that name on this GameObject when playback passes it.
	/// </summary>
	void AddAnimEvent(float functionTime, string functionName, string animationName){
		AnimationEvent animEvent = new AnimationEvent();
		animEvent.functionName = functionName;
		animEvent.time = functionTime;
		animation.GetClip(animationName).AddEvent(animEvent);
	}
	
	/// <summary>
	/// Sweeps a capsule 0.4 units ahead at body height for InTheWayMask obstacles and lets OpenDoor
	/// handle any door found.
	/// </summary>
	void checkPath(){
		RaycastHit hit;
		if (Physics.CapsuleCast(PathCheck.position, PathCheck.position + (Vector3.up * 0.8f), 0.6f, transform.forward, out hit, 0.4f, InTheWayMask)) {
			if(hit.transform.gameObject.GetComponent<Door>() != null){
				int ret = OpenDoor(hit.transform.gameObject);
				// A door that cannot be opened holds the dog in chase, NPTarget or search modes; a
				// door that was opened or is already open clears the hold, and an obstacle that is
				// not a door leaves dontMove unchanged.
				if(ret == 1){
					if(action == 2 || action == 3 || action == 5){
						dontMove = true;
					}
				} else if(ret == 2 || ret == 3){
					dontMove = false;
				}
			}
		} else {
			dontMove = false;
		}
	}
	
	/// <summary>
	/// Looks 5 units ahead for another controller; one facing more than 45 degrees away or an idle
	/// Guard or Warden makes the dog try to slip past to the right.
	/// </summary>
	void checkForGuards(){
		RaycastHit hit;
		if(Physics.Raycast(sideCheck.position, sideCheck.forward, out hit, 5, controllerMask)){
			float guardAngle = Quaternion.Angle(transform.rotation, hit.collider.gameObject.transform.rotation);
			bool guardIsIdle = false;
			if(hit.collider.gameObject.GetComponent<Guard>() != null && hit.collider.gameObject.GetComponent<Guard>().action == 6){
				guardIsIdle = true;
			}
			if(hit.collider.gameObject.GetComponent<Warden>() != null && hit.collider.gameObject.GetComponent<Warden>().action == 6){
				guardIsIdle = true;
			}
			if(guardAngle > 45 || guardIsIdle){
				bool findClearSpot = true;
				GameObject tempTurn = Instantiate(PointHolder, sideCheck.position, sideCheck.rotation) as GameObject;
				tempTurn.transform.Translate(tempTurn.transform.right);
				tempTurn.AddComponent<Destroy>();
				tempTurn.GetComponent<Destroy>().timer = 2;
				// The right side counts as clear only if nothing in StepMask lies within 2 units
				// to the right and, from a marker shifted one unit, within 3 units ahead.
				if(Physics.Raycast(sideCheck.position, transform.right, out hit, 2, StepMask)){
					findClearSpot = false;
				} else {
					if(Physics.Raycast(tempTurn.transform.position, tempTurn.transform.forward, out hit, 3, StepMask)){
						findClearSpot = false;
					}
				}
				if(findClearSpot){
					dontMove = false;
					// Clear space gives a sideways drift of 0.5 for 3 seconds on patrol or 1 for 2
					// seconds in chase; otherwise the dog holds still.
					if(action == 1){
						lateral = 0.5f;
						latTimer = 3;
					} else if(action == 2){
						lateral = 1;
						latTimer = 2;
					}
				} else {
					dontMove = true;
				}
			}
		} else {
			dontMove = false;
		}
	}
	
	/// <summary>
	/// Return codes: 1 for a door the dog cannot pass (inaccessible, locked or one-sided and not
	/// unlocked), 2 after calling Use on a closed or closing door, 3 for one already open or
	/// opening, and 4 for an object with no Door.
	/// </summary>
	int OpenDoor(GameObject theDoor){
		if(theDoor.GetComponent<Door>() != null){
			Door ds = theDoor.GetComponent<Door>();
			if(ds.inaccessible || ds.isLocked || (ds.oneSide && !ds.sideUnlocked)){
				return 1;
			} else {
				if((!ds.isOpen && !ds.isOpening) || ds.isClosing){
					ds.Use();
					return 2;
				} else {
					return 3;
				}
			}
		} else {
			return 4;
		}
	}
	
	/// <summary>
	/// Special dogs ignore sounds, and a dog already searching, chasing or in action 4 reacts only
	/// while isLooking; soundHeard is cleared in every case.
	/// </summary>
	public void HearSound(Vector3 spot, GameObject nav){
		if(!isSpecial){
			if((action != 5 && action != 2 && action != 4) || isLooking){
				float height = 0;
				// Sounds at least 5 below or more than 5 above are ignored: with the dog at y 10,
				// a sound at y 4 or y 16 is ignored and one at y 14 starts a search.
				if(transform.position.y > spot.y){
					height = transform.position.y - spot.y;
				} else if(transform.position.y < spot.y){
					if(transform.position.y < spot.y - 5){
						height = 6;
					}
				}
				if(height < 5){
					MakePath(spot);
					searchPoint = 0;
					action = 5;
					searchStage = 1;
					startedSearch = false;
					speed = 5;
					searchTimer = 10;
					isLooking = false;
					targetDistance = 5;
				}
			}
		}
		soundHeard = false;
	}
	
	/// <summary>
	/// Alerts every Guard or Warden whose root has a collider within the radius on controllerMask;
	/// each shares one nav object placed at this dog's position.
	/// </summary>
	void MakeSound(Transform place, float radius){
		Collider [] colliders = Physics.OverlapSphere (place.position, radius, controllerMask);
		GameObject placeNav = Instantiate(navTemp, transform.position, Quaternion.identity) as GameObject;
		for (int i = 0; i < colliders.Length; i++){
			if(colliders[i].transform.root.gameObject.GetComponent<Guard>() != null){
				Guard gd = colliders[i].transform.root.gameObject.GetComponent<Guard>();
				// Listeners that are chasing or in action 3 are skipped, and so are those
				// searching unless they are looking around.
				if(gd.action != 5 || (gd.isLooking && gd.action == 5)){
					if(gd.action != 2 && gd.action != 3){
						// The delay is set only if the listener has not heard a sound yet, so
						// repeated alerts and several colliders on one guard keep the first delay;
						// it grows with the listener's own distance to the player, from 0.1–0.5
						// seconds under 10 units to 3.5–6 seconds at 30 or more.
						if(!gd.soundHeard){
							if(gd.distance < 10){
								gd.soundReactTimer = Random.Range(0.1f, 0.5f);
							} else if(gd.distance >= 10 && gd.distance < 20) {
								gd.soundReactTimer = Random.Range(1.5f, 2.5f);
							} else if(gd.distance >= 20 && gd.distance < 30) {
								gd.soundReactTimer = Random.Range(2.5f, 3.5f);
							} else if(gd.distance >= 30) {
								gd.soundReactTimer = Random.Range(3.5f, 6f);
							}
						}
						gd.soundPos = place.position;
						gd.soundNav = placeNav;
						gd.soundHeard = true;
					}
				}
			} else if(colliders[i].transform.root.gameObject.GetComponent<Warden>() != null){
				Warden gd = colliders[i].transform.root.gameObject.GetComponent<Warden>();
				if(gd.action != 5 || (gd.isLooking && gd.action == 5)){
					if(gd.action != 2 && gd.action != 3){
						if(!gd.soundHeard){
							if(gd.distance < 10){
								gd.soundReactTimer = Random.Range(0.1f, 0.5f);
							} else if(gd.distance >= 10 && gd.distance < 20) {
								gd.soundReactTimer = Random.Range(1.5f, 2.5f);
							} else if(gd.distance >= 20 && gd.distance < 30) {
								gd.soundReactTimer = Random.Range(2.5f, 3.5f);
							} else if(gd.distance >= 30) {
								gd.soundReactTimer = Random.Range(3.5f, 6f);
							}
						}
						gd.soundPos = place.position;
						gd.soundNav = placeNav;
						gd.soundHeard = true;
					}
				}
			}
		}
	}
	
	public void NoticeAlert(){
		MakeSound(transform, 15);
	}
	
	/// <summary>
	/// Volume is scaled by the player's sound volume; for 3D sounds a non-zero minDist overrides
	/// the step distances, and soundFollow attaches the sound to the dog with a Destroy timer of
	/// 22.
	/// </summary>
	void MakeNoise(Vector3 spot, bool is3D, bool isStep, float vol, AudioClip theSound, float minDist, float maxDist, bool soundFollow){
		vol *= pcscript.soundvol;
		if(!is3D){
			GameObject nSound = Instantiate(Sound2D, spot, transform.rotation) as GameObject;
			nSound.GetComponent<AudioSource>().clip = theSound;
			nSound.GetComponent<AudioSource>().volume = vol;
			nSound.GetComponent<AudioSource>().Play();
		} else {
			GameObject nSound = Instantiate(Sound3D, spot, transform.rotation) as GameObject;
			AudioSource nas = nSound.GetComponent<AudioSource>();
			nas.clip = theSound;
			if(isStep){
				nas.minDistance = stepSoundMin;
				nas.maxDistance = stepSoundMax;
			}
			if(minDist != 0){
				nas.minDistance = minDist;
				nas.maxDistance = maxDist;
			}
			nas.volume = vol;
			nas.Play();
			
			if(soundFollow){
				nSound.transform.parent = gameObject.transform;
				nSound.GetComponent<Destroy>().timer = 22;
			}
			
			// The source playing clips[5] is kept in laughing.
			if(theSound == clips[5]){
				laughing = nas;
			}
		}
	}
	
	/// <summary>
	/// A light tap takes 0.5 health and forces chase; it does not check for health reaching zero.
	/// </summary>
	public void GetTapped(){
		health -= 0.5f;
		startedSearch = false;
		action = 2;
		if(isSpecial){
			introDelay = 1;
		}
	}
	
	/// <summary>
	/// StartRot begins the look-around turn at -180 degrees per second and sets stage 1, so the
	/// next RotSpeed call stops it.
	/// </summary>
	public void StartRot(){
		searchRotSpeed = -180;
		searchRotStage = 1;
	}
	/// <summary>
	/// Each call applies the speed for the current stage and moves on: -180, 0, 405, 0, 240, 0
	/// degrees per second; after stage 5 the last value stays.
	/// </summary>
	public void RotSpeed(){
		if(searchRotStage == 0){
			searchRotSpeed = -180;
		} else if(searchRotStage == 1){
			searchRotSpeed = 0;
		} else if(searchRotStage == 2){
			searchRotSpeed = 360 + 45;
		} else if(searchRotStage == 3){
			searchRotSpeed = 0;
		} else if(searchRotStage == 4){
			searchRotSpeed = 200 + 40;
		} else if(searchRotStage == 5){
			searchRotSpeed = 0;
		}
		searchRotStage++;
	}
	
	/// <summary>
	/// Steps through turn speeds of 308.5, 0, 216 and 0 degrees per second for EndOfRoute; the
	/// patrol branch resets the stage to 0 when that clip starts.
	/// </summary>
	public void EndRouteTurnSpeed(){
		if(endRouteTurnStage == 0){
			endRouteTurn = 308.5f;
		} else if(endRouteTurnStage == 1){
			endRouteTurn = 0;
		} else if(endRouteTurnStage == 2){
			endRouteTurn = 216;
		} else if(endRouteTurnStage == 3){
			endRouteTurn = 0;
		}
		searchRotSpeed = endRouteTurn;
		endRouteTurnStage++;
	}
	
	public void EndDodgeMove(){
		dodgeSpeed = 0;
	}
	public void StartDodgeShooting(){
		holdFire = false;
	}
	public void EndDodgeShooting(){
		holdFire = true;
	}
	
	void SetCombatType(){
		combatType = 3;
		// Int bounds exclude the maximum: difficulty 1 draws 1–8 with 1–4 giving type 1 and 5–7
		// type 2, while difficulties 2, 3 and 4 draw from 1–9, 1–10 and 1–10 with their own
		// thresholds.
		if(difficulty == 1){
			int rv = Random.Range(1, 9);
			if(rv <= 4){
				combatType = 1;
			} else if(rv > 4 && rv <= 7){
				combatType = 2;
			} else if(rv > 7){
				combatType = 3;
			}
		} else if(difficulty == 2){
			int rv = Random.Range(1, 10);
			if(rv <= 3){
				combatType = 1;
			} else if(rv > 3 && rv <= 6){
				combatType = 2;
			} else if(rv > 6){
				combatType = 3;
			}
		} else if(difficulty == 3){
			int rv = Random.Range(1, 11);
			if(rv <= 2){
				combatType = 1;
			} else if(rv > 2 && rv <= 4){
				combatType = 2;
			} else if(rv > 4){
				combatType = 3;
			}
		} else if(difficulty == 4){
			int rv = Random.Range(1, 11);
			if(rv <= 1){
				combatType = 1;
			} else if(rv > 1 && rv <= 3){
				combatType = 2;
			} else if(rv > 3){
				combatType = 3;
			}
		}
		combatType = 3;
			
		// Random.Range(1, 2) with int bounds always returns 1.
		if(combatType == 2 || combatType == 3){
			dodgeDelay = Random.Range(1, 2);
		}
		if(combatType == 1){
			walkshootTimer = Random.Range(5, 15);
		}
		fireDelay = 0.5f;
	}
	
	/// <summary>
	/// A one-second cross-fade back to the walk clip.
	/// </summary>
	void PlayWalk(){
		animation.CrossFade("Walk", 1);
	}
	
	/// <summary>
	/// StartDamage and StopDamage switch the melee hitbox's isPowered flag on and off.
	/// </summary>
	public void StartDamage(){
		melscr1.isPowered = true;
	}
	public void StopDamage(){
		melscr1.isPowered = false;
	}
	public void StartNoTurn(){
		notTurning = true;
	}
	public void StopNoTurn(){
		notTurning = false;
	}
	
	/// <summary>
	/// Picks the swing sound by the clip now playing, with Sweep using clips[1] for its first 0.75
	/// seconds and clips[3] after that; the sound follows the dog.
	/// </summary>
	public void PlaySwordSound(){
		if(animation.IsPlaying("Sweep")){
			if(animation["Sweep"].time < 0.75f){
				MakeNoise(Head.position, true, false, 0.4f, clips[1], 0, 0, true);
			} else {
				MakeNoise(Head.position, true, false, 0.4f, clips[3], 0, 0, true);
			}
		} else if(animation.IsPlaying("Thrust")){
			MakeNoise(Head.position, true, false, 0.4f, clips[2], 0, 0, true);
		} else if(animation.IsPlaying("Chop")){
			MakeNoise(Head.position, true, false, 0.4f, clips[4], 0, 0, true);
		}
	}
	
	void SearchAnim() {
		// Play starts the clip at once; the searching sound timer is set to 30 only when it has
		// run out.
		animation.Play("Searching");
		if(searchingSoundTimer <= 0){
			searchingSoundTimer = 30;
		}
		// Setting isSearching here keeps search stage 2 from treating the clip as finished in the
		// same frame, since Update read IsPlaying before this call.
		isSearching = true;
	}
	
	/// <summary>
	/// Ignored while unconscious; stamina is not lost during WakeUp, any hit forces chase, and
	/// health at zero or below passes the hit data on to Ragdoll.
	/// </summary>
	public void GetHit(float Damage, float staminaLoss, bool restartFlinch, Collider col, Vector3 hitPoint, Vector3 direction, float force, int flinchType){
		if(isConscious){
			if(getHitSoundTimer <= 0){
				getHitSoundTimer = 0.2f;
			}
			health -= Damage;
			if(!animation.IsPlaying("WakeUp")){
				stamina -= staminaLoss;
			}
			if(action != 2 && shotCooldown < 0.5f){
				shotCooldown = 0.5f;
			}
			startedSearch = false;
			if(action != 2){
				turnAroundDelay = 0.4f;
			}
			action = 2;
			seenPlayerTime = 0;
			if(health <= 0){
				Ragdoll(col, hitPoint, direction, force);
			}
		}
	}
	
	public void Ragdoll(Collider col, Vector3 hitPoint, Vector3 direction, float force){
		if(Emote != null){
			Destroy (Emote);
		}
		// Every child rigidbody becomes non-kinematic and moves to layer 22 so physics now drives
		// the body.
		Rigidbody [] rbs = transform.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rb in rbs){
			rb.isKinematic = false;
			rb.gameObject.layer = 22;
		}
		
		// A carried key is dropped as a Pickup 0.6 units up, with its power set to the key value.
		if(hasKey != -1){
			GameObject SK = Instantiate(SpawnKey, transform.position, transform.rotation) as GameObject;
			SK.transform.Translate(SK.transform.up * 0.6f);
			SK.gameObject.GetComponent<Pickup>().power = hasKey;
			Destroy (Key);
			hasKey = -1;
		}
		
		// PelvisCol becomes the root and each bone hangs under its collider, which hangs under the
		// parent bone, so the collider bodies move the skeleton; the dog itself is parented to the
		// pelvis.
		PelvisCol.parent = null;
		Pelvis.parent = PelvisCol;
		transform.parent = PelvisCol;
		
		LegL1Col.parent = Pelvis;
		LegL1.parent = LegL1Col;
		LegL2Col.parent = LegL1;
		LegL2.parent = LegL2Col;
		FootLCol.parent = LegL2;
		FootL.parent = FootLCol;
		
		LegR1Col.parent = Pelvis;
		LegR1.parent = LegR1Col;
		LegR2Col.parent = LegR1;
		LegR2.parent = LegR2Col;
		FootRCol.parent = LegR2;
		FootR.parent = FootRCol;
		
		Spine1Col.parent = Pelvis;
		Spine1.parent = Spine1Col;
		Spine2Col.parent = Spine1;
		Spine2.parent = Spine2Col;
		HeadCol.parent = Spine2;
		Head.parent = HeadCol;
		
		ArmL1Col.parent = Spine2;
		ArmL1.parent = ArmL1Col;
		ArmL2Col.parent = ArmL1;
		ArmL2.parent = ArmL2Col;
		HandLCol.parent = ArmL2;
		HandL.parent = HandLCol;
		
		ArmR1Col.parent = Spine2;
		ArmR1.parent = ArmR1Col;
		ArmR2Col.parent = ArmR1;
		ArmR2.parent = ArmR2Col;
		HandRCol.parent = ArmR2;
		HandR.parent = HandRCol;
		
		// A known hit collider gets force × 50 at the hit point; without one the pelvis gets force
		// × 100.
		if(col != null){
			if(col.rigidbody != null){
				col.rigidbody.AddForceAtPosition(direction * force * 50, hitPoint);
			}
		} else {
			PelvisCol.rigidbody.AddForce(direction * force * 100);
		}
		
		// Removing the controller and Animation stops them from moving the body and posing bones
		// that the rigidbodies now control.
		Destroy (gameObject.GetComponent<CharacterController>());
		Destroy (gameObject.GetComponent<Animation>());
		// OutGuard and Enemy on the pelvis take over the body with copied health, stamina, icons,
		// the first clip and a 90 timer, marked dead only if health is gone; this Dog component is
		// then removed.
		OutGuard og1 = PelvisCol.gameObject.AddComponent<OutGuard>();
		Enemy ens2 = PelvisCol.gameObject.AddComponent<Enemy>();
		og1.health = health;
		og1.stamina = stamina;
		og1.timer = 90;
		og1.dead = dead;
		og1.unconcscious = unconcscious;
		og1.Icon = Icon;
		og1.VentMask = VentMask;
		og1.Sound = Sound2D;
		og1.clips = new AudioClip[1];
		og1.clips[0] = clips[0];
		og1.DroppedMaterial = DroppedMaterial;
		if(health <= 0){
			og1.isDead = true;
		}
		Destroy (gameObject.GetComponent<Dog>());
	}
	
	public void FireProjectile(float accx, float accy){
		GameObject firedObject = Instantiate(ProjectileAttack, ProjectileSpawn.position, ProjectileSpawn.rotation) as GameObject;
		// Aims at the player only when the player is within 20 degrees of the head; otherwise the
		// spawn point's facing is kept.
		if(PCAngle < 20){
			firedObject.transform.LookAt(Player.position);
		}
		
		// Random spread of up to ±accx and ±accy degrees about the x and y axes.
		float randx = Random.Range(accx * -1, accx);
		float randy = Random.Range(accy * -1, accy);
		firedObject.transform.Rotate(new Vector3(randx, randy, 0));
		MakeNoise(ProjectileSpawn.position, true, false, 0.5f, clips[8], 8, 40, false);
		fireDelay = 0.25f;
	}
	
	void MakePath(Vector3 routeTarget){
		// The agent is switched on only long enough to compute a path from the dog's current
		// position, and the corners are copied into searchRoute with searchPoint reset to 0.
		agent.gameObject.SetActive(true);
		agent.transform.position = transform.position;
		NavMeshPath path = agent.path;
		agent.CalculatePath(routeTarget, path);
		int length = path.corners.Length;
		Vector3[] addRoute = new Vector3[length];
		for(int i = 0; i < length; i++){
			addRoute[i] = path.corners[i];
		}
		// An empty corner list sends search stage 1 straight to the look-around.
		searchRoute = addRoute;
		searchPoint = 0;
		agent.gameObject.SetActive(false);
	}
}
