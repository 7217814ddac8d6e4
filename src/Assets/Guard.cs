/*
 * Drives one enemy guard as a per-frame state machine keyed by the integer action: patrol, attack,
 * search and idle each have a branch in Update, and transitions between them happen inside those
 * branches and in HearSound, GetHit and GetTapped. Each Update recomputes flat distances and
 * pointer angles, then a line-of-sight cast that runs every 0.05 to 0.1 seconds decides whether
 * the guard sees the player, loses him or stays unaware. Many small methods only set speeds, flags
 * or stage counters that Update reads on later frames, and Start attaches some of them to
 * animation clips as events. Search paths come from a NavMeshAgent that stays inactive except
 * while MakePath copies its path corners into searchRoute. When health or stamina reaches zero,
 * Ragdoll turns the skeleton into physics bodies, copies the state onto new OutGuard and Enemy
 * components on the pelvis collider, and removes this component.
 */
using UnityEngine;

public class Guard : MonoBehaviour {

	public Transform PelvisCol;
	public Transform HeadCol;
	public Transform HelmetCol;
	public Transform Spine1Col;
	public Transform Spine2Col;
	public Transform Spine3Col;
	public Transform ShoulderRCol;
	public Transform ShoulderLCol;
	public Transform ArmR1Col;
	public Transform ArmR2Col;
	public Transform HandRCol;
	public Transform WeaponCol;
	public Transform PickupCol;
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
	public Transform Spine1;
	public Transform Spine2;
	public Transform Spine3;
	public Transform ShoulderR;
	public Transform ShoulderL;
	public Transform ArmR1;
	public Transform ArmR2;
	public Transform HandR;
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
	public Transform CoverCheck;
	public Transform lowCoverCheck;
	public LayerMask coverAndPlayerMask;
	public LayerMask controllerMask;
	public LayerMask StepMask;
	public LayerMask StepLosMask;
	public LayerMask InTheWayMask;
	public Transform Barrel;
	public Transform Effect;
	public Transform sideCheck;

	/// <summary>
	/// Set by the sight check: false when the player is seen, true when the first hit on the sight
	/// cast is something other than the player while not attacking.
	/// </summary>
	private bool isPlayerInCover;
	/// <summary>
	/// Rebuilt each frame in Update from the current rotation: local forward plus the lateral
	/// sidestep, used for walking, running, leaping and stagger pushback.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;
	/// <summary>
	/// Local right axis, used for sidesteps; StepR moves along it and StepL against it.
	/// </summary>
	private Vector3 moveDirection2 = Vector3.zero;
	/// <summary>
	/// Constant downward move applied every frame while active so the CharacterController stays
	/// pressed to the ground.
	/// </summary>
	private Vector3 moveDirection3 = Vector3.zero;
	/// <summary>
	/// Counts down to the next sight check; each check resets it to 0.05 to 0.1 seconds, so the
	/// costly cast runs about 10 to 20 times a second instead of every frame.
	/// </summary>
	private float coverCheckTimer = 1.0f;
	public Transform PathCheck;

	/// <summary>
	/// Only 1, 2, 5 and 6 have behaviour branches in Update; 3 makes targetDistance measure to
	/// NPTarget, and 4 is tested in checkPath and HearSound.
	/// </summary>
	public int action = 1;
	//1 is patrol, 2 is attack, 3 is due investigation, 4 is investigate sound, 5 is searching, 6 is idle

	public Transform Player;
	public PC1 pcscript;
	public Transform lowPlayer;
	public float distance;
	public float speed = 5f;
	public float walkSpeed = 1f;
	public float maxSpeed = 5.0f;
	public int weapon = 1;
	public float health = 100.0f;
	public float maxHealth = 100.0f;
	public float stamina = 100.0f;
	public string EnemyName = "SECURITY PROGRAM 0";

	private float aimAngle;
	public float PCAngle;
	public float PCAngle2;
	public float PCAngleVert;
	public float pointAngle;
	public float pointAngle2;
	public Transform Pointer;
	public Transform PointerVertical;
	public Transform Pointer2;
	public Transform pointPointer;
	public Transform pointPointer2;
	/// <summary>
	/// Patrol waypoints indexed by currentPoint; Update reads route[currentPoint] every frame
	/// whenever route is non-empty and action is neither 3 nor 5.
	/// </summary>
	public Transform[] route;
	/// <summary>
	/// Corner points of the last nav mesh path built by MakePath, walked in order by searchPoint
	/// while action is 5.
	/// </summary>
	public Vector3[] searchRoute;
	public int currentPoint;
	public int searchPoint;
	/// <summary>
	/// Sub-state of action 5: 1 runs along searchRoute, 2 plays the search animation while
	/// spinning, 3 runs the route at full speed, 4 hands back to patrol or idle, and 0 is written
	/// on exit.
	/// </summary>
	public int searchStage;
	public float targetDistance = 5.0f;
	/// <summary>
	/// Seconds until the next shot may fire; drops by one per second every active frame and can go
	/// negative, which Fire reads as ready.
	/// </summary>
	private float shotCooldown = 0.5f;
	private float seenPlayerTime = 0.0f;
	public float coolDown = 1.0f;
	public Transform pointing;

	private Vector3 direction;
	public Transform Body;
	public GameObject projectile;
	public GameObject MuzzleFlash;
	public Transform fireNode;
	/// <summary>
	/// Walking direction along a non-circular route: 1 moves to higher indices, 2 to lower ones.
	/// </summary>
	public int routeDir = 1;
	private int routeLength;
	public bool circularRoute = false;
	public Transform NPTarget;

	public bool setRoute = true;
	private float searchTimer = 5.0f;
	/// <summary>
	/// Time left on the current fightStyle; when it reaches zero in attack a new style is rolled
	/// and the timer is set to a whole number from 2 to 7.
	/// </summary>
	private float fightStyleTimer = 0.0f;
	private float dieTimer = 0.0f;
	/// <summary>
	/// Recomputed each frame from which animations play; flinching covers flinch and stagger clips,
	/// staggering only the stagger clips, and both block movement and firing.
	/// </summary>
	private bool flinching = false;
	private bool staggering = false;
	public CharacterController controller;
	public GameObject selfPrefab;
	/// <summary>
	/// Latched from enscr.newSound in Update; while true soundReactTimer counts down and HearSound
	/// then runs with soundPos and soundNav.
	/// </summary>
	public bool soundHeard = false;
	public Vector3 soundPos;
	public GameObject soundNav;
	public Texture2D dead;
	public Texture2D unconcscious;
	public GameObject Icon;
	/// <summary>
	/// Set when checkPath or checkForGuards finds the way ahead blocked; it cancels the run-up
	/// fight style and during a search run starts the in-place search.
	/// </summary>
	private bool dontMove = false;
	private int failedReroutes = 0;
	public GameObject navTemp;
	public LayerMask EnemyMask;
	public Transform Caster;
	public GameObject PointHolder;
	private int fightStyle = 1;
	//1 is shoot, 2 is crouch shoot, 3 is run up
	private int nextStyle = 0;

	/// <summary>
	/// While a sound is pending this counts down, and HearSound is called each frame once it is at
	/// or below zero.
	/// </summary>
	public float soundReactTimer = 1f;

	/// <summary>
	/// True after Fire found something between the barrel and the player; Step then skips its
	/// line-of-sight probes and judges each side only by nearby obstacles.
	/// </summary>
	private bool sightBlocked = false;

	/// <summary>
	/// Sideways part of moveDirection, set by checkForGuards to slip around another guard; latTimer
	/// is the seconds left before it snaps back to zero.
	/// </summary>
	private float lateral = 0f;
	private float latTimer = 0f;

	public Transform HeadForward;

	/// <summary>
	/// Seconds until the next sidestep choice while standing in fightStyle 1; stepSpeed is the
	/// sidestep speed in units per second.
	/// </summary>
	private float stepTimer = 1.3f;
	private float stepSpeed = 4f;

	/// <summary>
	/// Degrees per second the guard spins while a search animation plays; the values come from
	/// StartRot and RotSpeed.
	/// </summary>
	private float searchRotSpeed = 0f;
	private int searchRotStage = 0;

	public bool isLooking = true;
	private bool isSearching = false;

	public bool startedSearch = false;

	/// <summary>
	/// Audio min and max distances given to footstep sounds; Update widens them to 3 and 10 while
	/// Run plays and sets 2 and 6 otherwise.
	/// </summary>
	private float stepSoundMin = 1.0f;
	private float stepSoundMax = 6.0f;

	private bool angleWide;

	private Enemy enscr;

	/// <summary>
	/// Limits the hurt sound in GetHit to one every 0.2 seconds however fast hits arrive.
	/// </summary>
	private float getHitSoundTimer = 0.2f;

	public GameObject WeaponDrop;

	public bool hasShield;

	private int timesHit = 0;

	/// <summary>
	/// Backward push speed while staggering; it falls by 12 per second and the StaggerHold marker
	/// is destroyed when it reaches zero.
	/// </summary>
	private float staggerSpeed = 0f;
	public Transform StaggerHold;

	public float helmetHealth = 20f;
	public bool isHelmeted;

	/// <summary>
	/// Set to 0.4 when hit while not attacking; the attack branch holds off turning toward the
	/// player until it has counted down.
	/// </summary>
	private float turnAroundDelay = 0f;

	public bool HasLeftRoute = false;

	public GameObject Sound2D;
	public GameObject Sound3D;

	public AudioClip[] clips;

	public LayerMask VentMask;

	/// <summary>
	/// Seconds until the next stuck test during a search; see the action 5 branch of Update.
	/// </summary>
	private float checkIfMovingTimer = 5f;

	public GameObject HitEffect;
	public GameObject HitRing;

	public GameObject EnemyLine;

	private float searchingSoundTimer = 0f;
	private float stepSoundDelay;

	public bool isPhantom;

	public bool isKnockoutTutorial;

	public NavMeshAgent agent;
	public GameObject NavPrefab;

	public GameObject StartHold;

	public int hasKey = -1;

	/// <summary>
	/// Position sampled by the stuck test; the zero vector means no sample has been taken yet.
	/// </summary>
	private Vector3 lastSpot;

	private int timesDistChecked = 0;

	/// <summary>
	/// Degrees per second turned during the end-of-route animation, stepped through by
	/// EndRouteTurnSpeed with endRouteTurnStage.
	/// </summary>
	private float endRouteTurn;
	private int endRouteTurnStage = 0;

	public GameObject shield;

	public Transform VertDir;

	/// <summary>
	/// Countdown before a standing shield guard close to the player bashes; reset to 2.5 to 5
	/// seconds after each bash.
	/// </summary>
	private float stillBashDelay = 0.25f;

	/// <summary>
	/// True while a shield guard is closing in for a leap bash; StopDamage and leaving attack clear
	/// it.
	/// </summary>
	private bool bashTime = false;

	/// <summary>
	/// Forward speed applied during LeapBash and JumpBack; StartLeap, StopLeap and StartJumpBack
	/// set it, and a negative value moves the guard backward.
	/// </summary>
	private float leapSpeed = 0f;

	public EnemyMelee melscr1;

	private float investigateCheckTimer = 0.2f;

	/// <summary>
	/// Seconds since a one-sided sighting during a search run, or -5 when no such timing is
	/// running; after 30 seconds it returns to -5 and SideSpotted to "none".
	/// </summary>
	private float SpottedPlayer = -5f;
	private string SideSpotted = "none";

	public GameObject Key;
	public GameObject SpawnKey;

	public Material DroppedMaterial;

	public bool alreadyDroppedAmmo;

	public GameObject Sadness;

	public GameObject Emote;

	public bool isSad;

	public bool isInteracting = false;
	public LayerMask InteractMask;

	/// <summary>
	/// The value 10 means at rest; GetHit and GetTapped set 0.5, Update counts it down to zero, and
	/// the attack branch then plays JumpBack and puts it back to 10.
	/// </summary>
	private float shieldJumpDelay = 10f;

	public bool isSleeping;

	public GameObject TeleportEffect;
	public GameObject SpawnedTeleportEffect1;
	public GameObject SpawnedTeleportEffect2;

	/// <summary>
	/// Set by LowObstacleCheck when something other than the player lies within 4 units on the low
	/// sight line; while true each style roll picks standing.
	/// </summary>
	private bool isLowBlocked = false;
	private float lowCheckTimer = 0f;

	public bool willPoint = false;
	/// <summary>
	/// Makes the discover animation play only the first time this guard sees the player.
	/// </summary>
	private bool hasPointedAtPlayer = false;

	public GameObject PlayerSpotPursue;

	public Material Yellow;
	public Material Red;
	public Material HelmetRed;
	public Material White;
	public Material HelmetWhite;
	public Renderer meshRend;
	public Renderer helmetRend;

	public bool isInvestigating = false;

	/// <summary>
	/// Keeps the kill bookkeeping in GetHit from running twice for one guard.
	/// </summary>
	private bool hasAwardedKill = false;

	// Use this for initialization
	void Start () {
		// Firing clips sit on layer 1 so they play over base-layer movement; Fire also mixes them
		// from Spine1 so they drive only the upper body.
		animation["FirePistol1"].layer = 1;
		animation["FirePistol2"].layer = 1;
		if (weapon == 3) {
			animation["FireShotgun"].layer = 1;
			animation["Flinch1Shotgun"].layer = 1;
		}
		// One random offset of -0.04 to 0.04 seconds is shared by all four footstep events, so
		// each guard's steps are shifted by the same amount and fall slightly apart from other
		// guards'.
		float delayer = Random.Range(-0.04f, 0.04f);
		AnimationEvent StepSoundLevent = new AnimationEvent ();
		StepSoundLevent.functionName = "StepSoundL";
		StepSoundLevent.time = 0.667f + delayer;
		animation.GetClip ("Walk").AddEvent (StepSoundLevent);
		AnimationEvent StepSoundLevent2 = new AnimationEvent ();
		StepSoundLevent2.functionName = "StepSoundR";
		StepSoundLevent2.time = 0.05f + delayer;
		animation.GetClip ("Walk").AddEvent (StepSoundLevent2);
		AnimationEvent StepRunSoundLevent = new AnimationEvent ();
		StepRunSoundLevent.functionName = "StepSoundL";
		StepRunSoundLevent.time = 0.417f + delayer;
		animation.GetClip ("Run").AddEvent (StepRunSoundLevent);
		AnimationEvent StepRunSoundLevent2 = new AnimationEvent ();
		StepRunSoundLevent2.functionName = "StepSoundR";
		StepRunSoundLevent2.time = 0.05f + delayer;
		animation.GetClip ("Run").AddEvent (StepRunSoundLevent2);
		// Flinch sits on layer 2, above the firing layer, so a flinch overrides a shot in
		// progress.
		animation ["Flinch1"].layer = 2;
		// The player is found by the object name "Player"; later code uses Player, lowPlayer and
		// pcscript without null checks, so that object and its PC1 and LookNode2 child must exist.
		Player = GameObject.Find ("Player").transform;
		lowPlayer = Player.FindChild ("LookNode2");
		pcscript = Player.GetComponent<PC1> ();
		controller = gameObject.GetComponent<CharacterController>();
		enscr = gameObject.GetComponent<Enemy>();

		// lowCoverCheck is a copy of CoverCheck moved 1.7 units down in its own local space and
		// parented to the guard; LowObstacleCheck casts from it to test a crouched line of sight.
		GameObject go = Instantiate (PointHolder, CoverCheck.position, CoverCheck.rotation) as GameObject;
		lowCoverCheck = go.transform;
		lowCoverCheck.Translate (new Vector3 (0f, -1.7f, 0f));
		lowCoverCheck.parent = gameObject.transform;

		// Shield guards get a StopDamage event 0.458 seconds into both bash clips, which turns off
		// melee damage and ends bashTime.
		if (hasShield) {
			AnimationEvent stopDamage = new AnimationEvent ();
			stopDamage.functionName = "StopDamage";
			stopDamage.time = 0.458f;
			animation.GetClip ("LeapBash").AddEvent (stopDamage);

			AnimationEvent stopDamage2 = new AnimationEvent ();
			stopDamage2.functionName = "StopDamage";
			stopDamage2.time = 0.458f;
			animation.GetClip ("Bash").AddEvent (stopDamage2);
		}

		if (isPhantom) {
			animation.Play("PhantomSpawn");
		}

		// The nav agent lives on its own object and stays inactive; MakePath turns it on only long
		// enough to calculate a path.
		GameObject prefab2 = Instantiate (NavPrefab, transform.position, transform.rotation) as GameObject;
		agent = prefab2.GetComponent<NavMeshAgent> ();
		agent.gameObject.SetActive (false);

		// An idle guard with no route gets a one-point route at its spawn spot, so route indexing
		// in Update, TeleportToRoute and the return from a search have a point to use.
		if (action == 6) {
			if(route.Length == 0){
				Transform[] newRoute = new Transform[1];
				GameObject prefab3 = Instantiate (StartHold, transform.position, transform.rotation) as GameObject;
				newRoute[0] = prefab3.transform; 
				route = newRoute;
			}
		}

		// The carried key model is shown only when hasKey holds an id other than -1.
		if (hasKey != -1) {
			Key.SetActive (true);
		}else if(hasKey == -1){
			Key.SetActive (false);
		}
	}

	// Update is called once per frame
	void Update () {
		// All three directions are rebuilt from the current rotation each frame, so they follow
		// the guard's turning.
		moveDirection = new Vector3 (lateral, 0f, 1f);
		moveDirection = transform.TransformDirection (moveDirection);
		moveDirection2 = new Vector3 (1f, 0f, 0f);
		moveDirection2 = transform.TransformDirection (moveDirection2);
		moveDirection3 = new Vector3 (0f, -10f, 0f);
		moveDirection3 = transform.TransformDirection (moveDirection3);

		// Distance ignores height: guard at (0,0,0) and player at (3,5,4) gives the flat point
		// (3,0,4) and a distance of 5.
		if (Player != null) {
			Vector3 flatPlayerPos = new Vector3 (Player.position.x, transform.position.y, Player.position.z);
			distance = Vector3.Distance (flatPlayerPos, transform.position);
		}

		// targetDistance measures to NPTarget for action 3, to the current search corner for
		// action 5, and to the current waypoint otherwise; in a search whose index has passed the
		// end the old value is kept.
		if (route.Length > 0) {
			if (action != 3) {
				Vector3 flatTargetPos = new Vector3 (0f, 0f, 0f);
				if (action != 5) {
					flatTargetPos = new Vector3 (route [currentPoint].position.x, transform.position.y, route [currentPoint].position.z);
				} else if (searchPoint < searchRoute.Length) {
					flatTargetPos = new Vector3 (searchRoute [searchPoint].x, transform.position.y, searchRoute [searchPoint].z);
				}
				if (searchPoint < searchRoute.Length || action != 5) {
					targetDistance = Vector3.Distance (flatTargetPos, transform.position);
				}
			} else {
				Vector3 flatNPPos = new Vector3 (NPTarget.position.x, transform.position.y, NPTarget.position.z);
				targetDistance = Vector3.Distance (flatNPPos, transform.position);
			}
		}

		// PCAngle is compared with the view limits of the sight check and the 10 degree firing
		// limit; pointAngle is how far the guard must still turn toward the point pointPointer is
		// aimed at, and it may only walk under 10 degrees.
		PCAngle = Quaternion.Angle (Pointer.transform.rotation, HeadForward.rotation);
		PCAngle2 = Quaternion.Angle (Pointer2.transform.rotation, HeadForward.rotation);
		pointAngle = Quaternion.Angle (pointPointer.transform.rotation, transform.rotation);
		pointAngle2 = Quaternion.Angle (pointPointer2.transform.rotation, transform.rotation);

		// Shares distance and angle with the Enemy component; a new sound flagged there is latched
		// into soundHeard here and cleared there, otherwise the current flag is copied back.
		enscr.PCAngle = PCAngle;
		enscr.distance = distance;
		if (enscr.newSound) {
			soundHeard = true;
			enscr.newSound = false;
		} else {
			enscr.soundHeard = soundHeard;
		}

		// With time scale zero the whole frame is skipped, timers included.
		if (Time.timeScale != 0f) {
			if (health > 0f && isSleeping == false) {
				controller.Move (moveDirection3 * Time.deltaTime);

				// Stamina recovers 3 per second on patrol and 0.5 per second in other states
				// except attack; from 40 on patrol it reaches 100 in 20 seconds.
				if (stamina < 100f) {
					if (action == 1) {
						stamina += 3f * Time.deltaTime;
					} else if (action != 2) {
						stamina += 0.5f * Time.deltaTime;
					}
				}

				if (animation.IsPlaying ("Run")) {
					stepSoundMin = 3f;
					stepSoundMax = 10f;
				} else {
					stepSoundMin = 2f;
					stepSoundMax = 6f;
				}

				//drop the carried key once the player already owns that key
				if (hasKey >= 1 && hasKey <= 9 && pcscript.keys [hasKey]) {
					RemoveKey ();
				}

				if (stepSoundDelay > 0f) {
					stepSoundDelay -= 1f * Time.deltaTime;
				}

				// Advances the one-sided sighting clock used by the search confirmation below.
				if (SpottedPlayer != -5f) {
					SpottedPlayer += 1f * Time.deltaTime;
				}
				if (SpottedPlayer > 30f) {
					SpottedPlayer = -5f;
					SideSpotted = "none";
				}

				shotCooldown -= 1f * Time.deltaTime;

				// Every animation state is slowed to half speed while a walk clip plays and
				// returns to normal speed otherwise.
				if (animation.IsPlaying ("Walk") || animation.IsPlaying ("WalkShotgun")) {
					foreach (AnimationState state in animation) {
						state.speed = 0.5f;
					}
				} else {
					foreach (AnimationState state in animation) {
						state.speed = 1f;
					}
				}

				if (animation.IsPlaying ("Flinch1") || animation.IsPlaying ("Flinch1Shotgun") || animation.IsPlaying ("Stagger") || animation.IsPlaying ("StaggerCrouch") || animation.IsPlaying ("StaggerShotgun") || animation.IsPlaying ("StaggerCrouchShotgun")) {
					flinching = true;
				} else {
					flinching = false;
				}

				if (animation.IsPlaying ("Stagger") || animation.IsPlaying ("StaggerCrouch") || animation.IsPlaying ("StaggerShotgun") || animation.IsPlaying ("StaggerCrouchShotgun")) {
					staggering = true;
				} else {
					staggering = false;
				}

				// When the sidestep time runs out lateral returns to zero and moveDirection goes
				// straight ahead again.
				if (lateral != 0f) {
					latTimer -= 1f * Time.deltaTime;
					if (latTimer <= 0f) {
						lateral = 0f;
						latTimer = 0f;
					}
				}

				// Counts down only after GetHit or GetTapped has primed it below 10; the resting
				// value 10 is skipped by the second test.
				if (shieldJumpDelay > 0f && shieldJumpDelay != 10f) {
					shieldJumpDelay -= 1f * Time.deltaTime;
					if (shieldJumpDelay <= 0f) {
						shieldJumpDelay = 0f;
						print ("ready to jump");
					}
				}

				if (getHitSoundTimer > 0f) {
					getHitSoundTimer -= 1f * Time.deltaTime;
				}

				if (searchingSoundTimer > 0f) {
					searchingSoundTimer -= 1f * Time.deltaTime;
				}

				if (animation.IsPlaying ("SearchingPistol") || animation.IsPlaying ("SearchingShotgun")) {
					isSearching = true;
				} else {
					isSearching = false;
				}

				// A heard sound is acted on only after soundReactTimer runs out, so the reaction
				// is delayed.
				if (soundHeard) {
					soundReactTimer -= 1f * Time.deltaTime;
					if (soundReactTimer <= 0f) {
						HearSound (soundPos, soundNav);
					}
				}

				if (action != 2) {
					bashTime = false;
				}

				// HasLeftRoute stays true once the guard has been in any state other than patrol
				// or idle; checkPath reads it.
				if (action != 1 && action != 6) {
					HasLeftRoute = true;
				}

				coverCheckTimer -= 1f * Time.deltaTime;
				// The sight check is skipped while staggering and waits for the timer.
				if (coverCheckTimer <= 0f && staggering == false) {
					// Keeps the inactive nav agent at the guard so a later MakePath starts from
					// the right spot.
					agent.transform.position = transform.position;
					CoverCheck.LookAt (lowPlayer);
					float rayLength = 100f;

					// Longer ranges to the player get longer casts: at distance 120 the cast
					// reaches 200 units, at 500 it reaches 900. LowObstacleCheck uses the same
					// table.
					if (distance < 40) {
						rayLength = 100;
					} else if (distance >= 40 && distance < 150) {
						rayLength = 200;
					} else if (distance >= 150 && distance < 400) {
						rayLength = 400;
					} else if (distance >= 400 && distance < 800) {
						rayLength = 900;
					} else if (distance >= 800) {
						rayLength = 1500;
					}

					RaycastHit coverHit;
					// A thin capsule, radius 0.1, is swept from CoverCheck toward lowPlayer; the
					// first collider on coverAndPlayerMask decides between possibly seen, sight
					// lost while attacking, and hidden behind cover.
					if (Physics.CapsuleCast (CoverCheck.position + Vector3.up * 0.1f, CoverCheck.position - Vector3.up * 0.1f, 0.1f, CoverCheck.forward, out coverHit, rayLength, coverAndPlayerMask)) {
						if (coverHit.transform.root.gameObject.name == "Player") {
							bool canSee = true;
							bool seenFromSide = false;

							//the player is at the edge of the field of view
							if (PCAngle < 100f && PCAngle >= 80f) {
								float closeness = 1f;
								if (distance < 20f) {
									closeness = 1f - distance / 20f;
								} else {
									closeness = 0f;
								}
								float edgeFactor = 1f - (PCAngle - 80f) / 20f;
								if (pcscript.speed == 5f && (pcscript.moving || pcscript.jumping)) {
									edgeFactor *= 1.5f;
								}
								if (closeness + edgeFactor >= 1f) {
									seenFromSide = true;
								} else {
									seenFromSide = false;
								}
								// A player more than 4 units above the guard is never caught at
								// the edge of view.
								if (pcscript.transform.position.y - transform.position.y > 4f) {
									seenFromSide = false;
								}
							}

							// Inside the view cone, height limits depend on distance unless the
							// player runs within 8 units: a player 5 units higher is hidden at
							// distance 6, where the limit is 4.5, but seen at distance 10, where
							// it is 5.5.
							if (PCAngle < 80f || seenFromSide) {
								canSee = true;
								if (distance >= 8f || pcscript.speed != 5f || (!pcscript.moving && !pcscript.jumping)) {
									float heightDiff = pcscript.transform.position.y - transform.position.y;
									if (distance <= 5f && heightDiff > 3.5f) {
										canSee = false;
									} else if (distance > 5f && distance <= 8f && heightDiff > 4.5f) {
										canSee = false;
									} else if (distance > 8f && heightDiff > 5.5f) {
										canSee = false;
									}
								}
							} else {
								//heard running close behind
								if (distance < 8f && pcscript.speed == 5f && (pcscript.moving || pcscript.jumping)) {
									canSee = true;
								} else {
									canSee = false;
								}
							}

							// While running a search path a sighting must be confirmed by the
							// offset rays of CheckView: both sides at once confirm; one side
							// records SideSpotted and starts the clock; within 0.75 seconds only
							// the other side confirms; after that any sighting confirms. Right at
							// one moment and left 0.3 seconds later confirms.
							if (action == 5 && searchStage == 1 && canSee) {
								bool confirmed = false;
								if (SpottedPlayer == -5f || SideSpotted == "none") {
									if (CheckView ("right") && CheckView ("left")) {
										confirmed = true;
									} else if (CheckView ("right")) {
										SideSpotted = "right";
									} else if (CheckView ("left")) {
										SideSpotted = "left";
									} else {
										SideSpotted = "none";
									}
									if (SpottedPlayer == -5f) {
										SpottedPlayer = 0f;
									}
								} else if (SpottedPlayer < 0.75f) {
									if (SideSpotted == "right" && CheckView ("left")) {
										confirmed = true;
									} else if (SideSpotted == "left" && CheckView ("right")) {
										confirmed = true;
									}
								} else {
									confirmed = true;
								}
								canSee = confirmed;
							}

							if (canSee) {
								// The discover animation plays once, and only when the guard is
								// not already attacking, investigating or searching and willPoint
								// is set.
								if (action != 2 && action != 3 && action != 5 && willPoint && !hasPointedAtPlayer) {
									if (weapon == 2) {
										animation.CrossFade ("DiscoverPistol", 0.1f);
									} else if (weapon == 3) {
										animation.CrossFade ("DiscoverShotgun", 0.1f);
									}
									hasPointedAtPlayer = true;
								}
								seenPlayerTime = 0f;
								isPlayerInCover = false;
								// On a fresh sighting a cooldown below 0.5 is set to a reaction
								// delay, 0.2 seconds in a search and 0.3 otherwise, so the first
								// shot is not instant.
								if (action != 2 && shotCooldown < 0.5f) {
									if (action == 5) {
										shotCooldown = 0.2f;
									} else {
										shotCooldown = 0.3f;
									}
								}
								// The alert voice plays on a first sighting from patrol or idle,
								// or while the discover animation is still playing.
								if (action == 1 || action == 6) {
									if (!hasPointedAtPlayer || animation.IsPlaying ("DiscoverPistol") || animation.IsPlaying ("DiscoverShotgun")) {
										MakeNoise (Head.position, true, false, 0.2f, clips [5], 0f, 0f);
										hasPointedAtPlayer = true;
									}
								}
								// The detection count rises only when the guard was unaware or
								// searching after an investigation, not when it was already
								// fighting.
								if (action == 1 || action == 6 || (action == 5 && isInvestigating)) {
									pcscript.Detections++;
								}
								action = 2;

								// Entering attack fades out both teleport effects so they do not
								// linger at the route start.
								if (SpawnedTeleportEffect1 != null) {
									FadeOutParticle[] particleScripts = SpawnedTeleportEffect1.GetComponentsInChildren<FadeOutParticle>();
									foreach (FadeOutParticle p in particleScripts){
										p.fadingIn = false;
										p.fadingOut = true;
									}
								}

								if (SpawnedTeleportEffect2 != null) {
									FadeOutParticle[] particleScripts2 = SpawnedTeleportEffect2.GetComponentsInChildren<FadeOutParticle>();
									foreach (FadeOutParticle p in particleScripts2){
										p.fadingIn = false;
										p.fadingOut = true;
									}
								}

								// searchTimer and the search flags are reset so a later loss of
								// sight starts a fresh search.
								startedSearch = false;
								searchTimer = 10f;
								isLooking = false;
							}
						} else if (action == 2) {
							bool lostSight = true;
							if (coverHit.collider.transform.root.gameObject.name == "Vent Cover") {
								GameObject vent = coverHit.collider.transform.root.gameObject;
								if (vent.transform.FindChild ("ventCoverBroken") != null) {
									lostSight = false;
									Fire (Barrel, Effect);
								} else {
									lostSight = true;
								}
							}

							// The guard builds a nav path to the player, alerts guards within 20
							// units, and runs the path as a search.
							if (lostSight) {
								MakePathToPlayer ();
								MakeSound (transform, 20f);
								// The PlayerSpotPursue marker is replaced each time and placed on
								// the last path corner.
								if (searchRoute.Length > 0) {
									Destroy (PlayerSpotPursue);
									PlayerSpotPursue = Instantiate (PointHolder, searchRoute [searchRoute.Length - 1], transform.rotation) as GameObject;
									searchPoint = 0;
									action = 5;
									searchStage = 1;
									startedSearch = false;
									speed = 5f;
									searchTimer = 10f;
									isLooking = false;
									targetDistance = 5f;
								} else {
									action = 5;
									searchStage = 2;
									isLooking = true;
									SearchAnim ();
									startedSearch = true;
									print ("No search route available");
								}
							}
						} else {
							// Player hidden behind cover while not attacking: the one-sided
							// sighting clock is reset.
							SpottedPlayer = -5f;
							isPlayerInCover = true;
						}

						// checkForGuards runs only on patrol and in attack, and only after a cast
						// that hit something.
						if (action == 1 || action == 2) {
							checkForGuards ();
						}
					}
					// checkPath runs on every sight tick, whether or not the cast hit anything.
					checkPath ();
					coverCheckTimer = Random.Range (0.05f, 0.1f);
				}

				// The shield collider is on only while attacking or searching; the health test
				// leaves it on once the guard is dead.
				if (hasShield) {
					if ((action == 2 || action == 5) && !shield.collider.enabled) {
						shield.collider.enabled = true;
					} else if (action != 2 && action != 5 && shield.collider.enabled && health > 0f) {
						shield.collider.enabled = false;
					}
				}

				// Stagger takes priority over every action branch and pushes the guard backward; a
				// force of 7 decays at 12 per second, lasting about 0.58 seconds and covering
				// about 2 units.
				if (staggering) {
					if (staggerSpeed > 0f) {
						controller.Move (moveDirection * -staggerSpeed * Time.deltaTime);
						staggerSpeed -= 12f * Time.deltaTime;
						if (staggerSpeed <= 0f) {
							Destroy (StaggerHold.gameObject);
						}
					}
				} else if (action == 1) {
					if (!animation.IsPlaying ("LostHim")) {
						isInvestigating = false;
						// Within 0.25 units of a waypoint the next is chosen. A three-point route
						// that is not circular goes 0, 1, 2, then turns with routeDir 2 to point 1
						// and plays EndOfRoute; back at 0 it turns again to 1. A one-point route
						// stays at 0 while routeDir is 1.
						if (targetDistance < 0.25f) {
							if (routeDir == 1) {
								if (currentPoint < route.Length - 1) {
									currentPoint++;
								} else if (circularRoute || route.Length == 1) {
									currentPoint = 0;
								} else {
									routeDir = 2;
									currentPoint--;
									if (weapon != 3) {
										animation.CrossFade ("EndOfRoute", 0.5f);
									} else {
										animation.CrossFade ("EndOfRouteShotgun", 0.5f);
									}
									endRouteTurnStage = 0;
									endRouteTurn = 0f;
								}
							} else if (routeDir == 2) {
								if (currentPoint > 0) {
									currentPoint--;
								} else if (circularRoute) {
									currentPoint = route.Length - 1;
								} else {
									routeDir = 1;
									currentPoint++;
									if (weapon != 3) {
										animation.CrossFade ("EndOfRoute", 0.5f);
									} else {
										animation.CrossFade ("EndOfRouteShotgun", 0.5f);
									}
									endRouteTurnStage = 0;
									endRouteTurn = 0f;
								}
							}
						}

						// During the end-of-route animation the guard turns in place at the rate
						// EndRouteTurnSpeed sets instead of walking.
						if (animation.IsPlaying ("EndOfRoute") || animation.IsPlaying ("EndOfRouteShotgun")) {
							transform.Rotate (transform.up * -endRouteTurn * Time.deltaTime);
						} else {
							// pointPointer is aimed at the waypoint with only its yaw kept, which
							// gives pointAngle; the quaternion's x and z parts are zeroed so only
							// the yaw part is kept, and the guard walks only once it faces within
							// 10 degrees.
							pointPointer.LookAt (route [currentPoint]);
							pointPointer.eulerAngles = new Vector3 (0f, pointPointer.eulerAngles.y, 0f);
							Quaternion routeRot = Quaternion.LookRotation (route [currentPoint].position - transform.position);
							routeRot.x = 0f;
							routeRot.z = 0f;
							transform.rotation = Quaternion.Slerp (transform.rotation, routeRot, 3f * Time.deltaTime);
							if (pointAngle < 10f) {
								controller.Move (moveDirection * speed * Time.deltaTime);
								if (weapon == 2) {
									animation.CrossFade ("Walk", 0.5f);
								} else if (weapon == 3) {
									animation.CrossFade ("WalkShotgun", 0.5f);
								}
							}
						}
					}
				} else if (action == 2) {
					// A primed shield guard jumps back once and the delay returns to its resting
					// value of 10.
					if (hasShield && shieldJumpDelay <= 0f) {
						animation.CrossFade ("JumpBack", 0.5f);
						shieldJumpDelay = 10f;
					}

					// During discover, wake-up and spawn animations no combat logic runs; the else
					// branch at the end only keeps the guard facing the player.
					if (!animation.IsPlaying ("DiscoverPistol") && !animation.IsPlaying ("DiscoverShotgun") && !animation.IsPlaying ("WakeUpShield") && !animation.IsPlaying ("WakeUpShotgun") && !animation.IsPlaying ("WakeUpPistol") && !animation.IsPlaying ("PhantomSpawn")) {
						// The low sight line is tested on its own timer of 0.05 to 0.1 seconds.
						lowCheckTimer -= 1f * Time.deltaTime;
						if (lowCheckTimer <= 0f) {
							LowObstacleCheck ();
						}

						if (animation.IsPlaying ("JumpBack")) {
							controller.Move (moveDirection * leapSpeed * Time.deltaTime);
						}

						// The run-up style ends as soon as the guard is within 5 units, because a
						// zero timer forces a new roll this frame.
						if (distance <= 5f && fightStyle == 3) {
							fightStyleTimer = 0f;
						}

						// Styles are rolled only when no flinch, bash, jump, leap or firing clip
						// plays, so an action is never cut short by a style change.
						fightStyleTimer -= 1f * Time.deltaTime;
						if (fightStyleTimer <= 0f && !flinching && !animation.IsPlaying ("Bash") && !animation.IsPlaying ("JumpBack") && !animation.IsPlaying ("LeapBash") && !animation.IsPlaying ("FireShotgun") && !animation.IsPlaying ("FirePistol1") && !animation.IsPlaying ("FirePistol2")) {
							if (!isLowBlocked) {
								// The roll is 1, 2 or 3 with equal chance. A 1 stands to shoot. A
								// 2 crouches without a shield; with a shield it stands when
								// blocked or within 5 units and runs up otherwise. A 3 within 5
								// units toggles between standing and crouching, shield guards
								// always stand, and beyond 5 units it runs up.
								int styleRoll = Random.Range (1, 4);
								int oldStyle = fightStyle;
								if (styleRoll == 3) {
									if (distance <= 5f) {
										if (!hasShield) {
											if (fightStyle == 2) {
												fightStyle = 1;
											} else if (fightStyle == 1 || fightStyle == 3) {
												if (dontMove) {
													fightStyle = 1;
												} else {
													fightStyle = 2;
												}
											}
										} else {
											fightStyle = 1;
										}
									} else {
										fightStyle = 3;
									}
								} else if (styleRoll == 2) {
									if (!hasShield) {
										fightStyle = 2;
									} else if (dontMove || distance < 5f) {
										fightStyle = 1;
									} else {
										fightStyle = 3;
									}
								} else if (styleRoll == 1) {
									fightStyle = 1;
								}

								// A style requested by Fire after a blocked shot replaces the roll
								// once.
								if (nextStyle != 0) {
									fightStyle = nextStyle;
									nextStyle = 0;
								}

								// Moving into or out of the crouched style plays the matching
								// transition clip for the weapon.
								if ((oldStyle == 1 || oldStyle == 3) && fightStyle == 2) {
									if (weapon == 2) {
										animation.CrossFade ("Crouch", 0.1f);
									} else if (weapon == 3) {
										animation.CrossFade ("CrouchShotgun", 0.1f);
									}
								}

								if (oldStyle == 2 && fightStyle != 2) {
									if (weapon == 2) {
										animation.CrossFade ("UnCrouch", 0.1f);
									} else if (weapon == 3) {
										animation.CrossFade ("UnCrouchShotgun", 0.1f);
									}
								}
							} else {
								fightStyle = 1;
							}
							// A whole number from 2 to 7 seconds until the next roll.
							fightStyleTimer = Random.Range (2, 8);
						}

						// Attack always moves at maxSpeed; searches and patrol set other values.
						speed = maxSpeed;

						// Turning toward the player is held back while turnAroundDelay from GetHit
						// runs, then done quickly at a slerp rate of 20 per second.
						if (turnAroundDelay <= 0f) {
							Quaternion faceRot = Quaternion.LookRotation (Player.position - transform.position);
							faceRot.x = 0f;
							faceRot.z = 0f;
							transform.rotation = Quaternion.Slerp (transform.rotation, faceRot, 20f * Time.deltaTime);
						} else {
							turnAroundDelay -= 1f * Time.deltaTime;
						}

						if (!bashTime) {
							if (fightStyle == 1 && !animation.IsPlaying ("Bash") && !animation.IsPlaying ("JumpBack") && !animation.IsPlaying ("LeapBash")) {
								if (!animation.IsPlaying ("UnCrouch") && !animation.IsPlaying ("UnCrouchShotgun") && !flinching) {
									// A shield guard within 3 units counts down stillBashDelay and
									// bashes once within 2 units; the next bash waits 2.5 to 5
									// seconds.
									if (distance <= 3f && hasShield) {
										stillBashDelay -= 1f * Time.deltaTime;
										if (stillBashDelay <= 0f && distance <= 2f) {
											animation.CrossFade ("Bash", 0.1f);
											stillBashDelay = Random.Range (2.5f, 5f);
										}
									}

									// When stepTimer runs out Step chooses a side; while a step
									// clip plays the guard slides along local right or left at
									// stepSpeed, otherwise it stands.
									if (!animation.IsPlaying ("Bash")) {
										stepTimer -= 1f * Time.deltaTime;
										if (stepTimer <= 0f) {
											Step ();
										}

										if (animation.IsPlaying ("StepR") || animation.IsPlaying ("StepRShotgun")) {
											controller.Move (moveDirection2 * stepSpeed * Time.deltaTime);
										} else if (animation.IsPlaying ("StepL") || animation.IsPlaying ("StepLShotgun")) {
											controller.Move (moveDirection2 * -stepSpeed * Time.deltaTime);
										} else if (weapon == 2) {
											animation.CrossFade ("Stand", 0.2f);
										} else if (weapon == 3) {
											animation.CrossFade ("StandShotgun", 0.2f);
										}
									}
								}
							} else if (fightStyle == 2) {
								// The crouched idle starts only after the crouch transition clip
								// has finished.
								if (!animation.IsPlaying ("Crouch") && !animation.IsPlaying ("CrouchShotgun")) {
									if (weapon == 2) {
										animation.CrossFade ("Crouched", 0.1f);
									} else if (weapon == 3) {
										animation.CrossFade ("CrouchedShotgun", 0.2f);
									}
								}
							} else if (fightStyle == 3) {
								// Run-up moves forward only while the player is within 135 degrees
								// of view and beyond 5 units; a shield guard within 6 units
								// switches to the leap bash.
								if (!dontMove) {
									if (PCAngle < 135f && distance > 5f && !animation.IsPlaying ("UnCrouch") && !animation.IsPlaying ("UnCrouchShotgun")) {
										if (!flinching && !animation.IsPlaying ("Flinch1") && !animation.IsPlaying ("Flinch1Shotgun")) {
											controller.Move (moveDirection * speed * Time.deltaTime);
										}
										if (!flinching) {
											if (weapon == 2) {
												animation.CrossFade ("Run", 0.3f);
											} else if (weapon == 3) {
												animation.CrossFade ("RunShotgun", 0.3f);
											}
											if (distance < 6f && hasShield && !animation.IsPlaying ("Bash") && !animation.IsPlaying ("JumpBack") && !animation.IsPlaying ("LeapBash")) {
												bashTime = true;
											}
										}
									}
								} else {
									// If movement is blocked the run-up is abandoned by forcing a
									// new roll next frame.
									fightStyleTimer = 0f;
								}
							}
						} else {
							// Leap bash sequence: run at speed plus 1, start LeapBash at 3 to 5
							// units with leapSpeed 5, and while leaping move by leapSpeed, which
							// StartLeap and StopLeap change; no movement happens within 2 units or
							// during a bash.
							if (!animation.IsPlaying ("LeapBash") && !animation.IsPlaying ("JumpBack") && !animation.IsPlaying ("Bash")) {
								animation.CrossFade ("Run", 0.3f);
							}
							if (distance <= 5f && distance > 3f && !animation.IsPlaying ("LeapBash") && !animation.IsPlaying ("Bash")) {
								animation.CrossFade ("LeapBash", 0.2f);
								leapSpeed = 5f;
							}
							if (!flinching && !animation.IsPlaying ("Bash") && distance > 2f) {
								if (!animation.IsPlaying ("LeapBash") && !animation.IsPlaying ("JumpBack") && !animation.IsPlaying ("Bash")) {
									controller.Move (moveDirection * (speed + 1f) * Time.deltaTime);
								} else {
									controller.Move (moveDirection * leapSpeed * Time.deltaTime);
								}
							}
						}

						// A shot needs the cooldown elapsed, the player within 10 degrees, a
						// non-run-up style with time left, and no flinch, bash, jump or crouch
						// transition in progress.
						if (shotCooldown <= 0f && PCAngle < 10f && fightStyle != 3 && fightStyleTimer > 0f && !flinching && !bashTime && !animation.IsPlaying ("Bash") && !animation.IsPlaying ("JumpBack") && !animation.IsPlaying ("LeapBash") && !animation.IsPlaying ("CrouchShotgun") && !animation.IsPlaying ("UnCrouchShotgun") && !animation.IsPlaying ("Crouch") && !animation.IsPlaying ("UnCrouch")) {
							Fire (Barrel, Effect);
						}
					} else if (!animation.IsPlaying ("JumpBack") && !animation.IsPlaying ("LeapBash")) {
						Quaternion faceRot2 = Quaternion.LookRotation (Player.position - transform.position);
						faceRot2.x = 0f;
						faceRot2.z = 0f;
						transform.rotation = Quaternion.Slerp (transform.rotation, faceRot2, 20f * Time.deltaTime);
					}
				} else if (action == 5) {
					// Stuck test during a search run: every 5 seconds the flat distance from
					// lastSpot is checked; under 1 unit it re-checks after 2 seconds against the
					// same lastSpot, and a second failure ends stage 3 as idle or otherwise sets
					// dontMove. Samples at 0 and 5 seconds 0.4 apart, then 0.6 apart at 7 seconds,
					// count as stuck.
					if (searchStage != 2) {
						checkIfMovingTimer -= 1f * Time.deltaTime;
						if (checkIfMovingTimer <= 0f) {
							if (lastSpot == new Vector3 (0f, 0f, 0f)) {
								lastSpot = transform.position;
								checkIfMovingTimer = 5f;
							} else {
								Vector3 flatPos = new Vector3 (transform.position.x, lastSpot.y, transform.position.z);
								float moved = Vector3.Distance (lastSpot, flatPos);
								if (timesDistChecked == 0) {
									if (moved < 1f) {
										checkIfMovingTimer = 2f;
										timesDistChecked = 1;
									} else {
										checkIfMovingTimer = 5f;
										timesDistChecked = 0;
										lastSpot = transform.position;
									}
								} else if (moved < 1f) {
									checkIfMovingTimer = 5f;
									timesDistChecked = 0;
									lastSpot = new Vector3 (0f, 0f, 0f);
									if (searchStage == 3) {
										enscr.CanCull = false;
										action = 6;
									} else {
										dontMove = true;
									}
								} else {
									checkIfMovingTimer = 5f;
									timesDistChecked = 0;
									lastSpot = transform.position;
								}
							}
						}
					}

					// A blocked guard in the run stage gives up on the path and searches where it
					// stands.
					if (dontMove && !startedSearch && searchStage == 1) {
						isLooking = true;
						startedSearch = true;
						SearchAnim ();
						searchStage = 2;
					}

					if (searchStage == 1) {
						investigateCheckTimer -= 1f * Time.deltaTime;
						// Within 1 unit of a corner the next corner is taken; after the last one
						// the in-place search starts.
						if (targetDistance < 1f) {
							if (searchPoint < searchRoute.Length - 1) {
								searchPoint++;
							} else {
								searchStage = 2;
								isLooking = true;
								SearchAnim ();
								startedSearch = true;
							}
						} else if (searchPoint >= searchRoute.Length - 1 && targetDistance < 5f && investigateCheckTimer <= 0f) {
							if (GuardCheckFront ()) {
								searchStage = 2;
								isLooking = true;
								SearchAnim ();
								startedSearch = true;
							} else {
								investigateCheckTimer = Random.Range (0.2f, 0.35f);
							}
						}

						if (searchStage == 1) {
							// Steering is like patrol but with a slerp rate of 15 per second; the
							// guard runs only when within 10 degrees of the corner, and angleWide
							// records whether it is still turning.
							pointPointer.LookAt (searchRoute [searchPoint]);
							pointPointer.eulerAngles = new Vector3 (0f, pointPointer.eulerAngles.y, 0f);
							Quaternion searchRot = Quaternion.LookRotation (searchRoute [searchPoint] - transform.position);
							searchRot.x = 0f;
							searchRot.z = 0f;
							transform.rotation = Quaternion.Slerp (transform.rotation, searchRot, 15f * Time.deltaTime);
							if (pointAngle < 10f) {
								controller.Move (moveDirection * speed * Time.deltaTime);
								if (weapon == 2) {
									animation.CrossFade ("Run", 0.3f);
								} else if (weapon == 3) {
									animation.CrossFade ("RunShotgun", 0.3f);
								}
								angleWide = false;
							} else {
								angleWide = true;
							}
						}
					}

					if (searchStage == 2) {
						// isSearching follows the search animation, so the spin lasts exactly as
						// long as the clip, after which the guard walks back to patrol from point
						// 1, or goes idle when the route has at most one point.
						if (isSearching) {
							transform.Rotate (transform.up * searchRotSpeed * Time.deltaTime);
						} else {
							animation.CrossFade ("LostHim", 0.5f);
							speed = walkSpeed;
							targetDistance = 10f;
							searchStage = 0;
							startedSearch = false;
							if (route.Length > 1) {
								action = 1;
								currentPoint = 1;
								routeDir = 1;
							} else {
								action = 6;
							}
						}
					}

					if (searchStage == 3) {
						// Stage 3 runs the searchRoute corners at maxSpeed with a slow slerp rate
						// of 3 and moves to stage 4 after the last corner.
						if (targetDistance < 1f) {
							if (searchPoint < searchRoute.Length - 1) {
								searchPoint++;
							} else {
								searchStage = 4;
							}
						}

						if (searchStage == 3) {
							if (searchRoute.Length > 0) {
								pointPointer.LookAt (searchRoute [searchPoint]);
								pointPointer.eulerAngles = new Vector3 (0f, pointPointer.eulerAngles.y, 0f);
								Quaternion returnRot = Quaternion.LookRotation (searchRoute [searchPoint] - transform.position);
								returnRot.x = 0f;
								returnRot.z = 0f;
								transform.rotation = Quaternion.Slerp (transform.rotation, returnRot, 3f * Time.deltaTime);
							}
							if (pointAngle < 10f) {
								speed = maxSpeed;
								controller.Move (moveDirection * speed * Time.deltaTime);
								if (weapon == 2) {
									animation.CrossFade ("Run", 0.3f);
								} else if (weapon == 3) {
									animation.CrossFade ("RunShotgun", 0.3f);
								}
							}
						}
					}

					// Stage 4 hands back to patrol or idle at walking speed without the LostHim
					// animation.
					if (searchStage == 4) {
						if (route.Length > 1) {
							action = 1;
						} else {
							action = 6;
						}
						speed = walkSpeed;
						targetDistance = 10f;
						searchStage = 0;
						startedSearch = false;
					}
				} else if (action == 6 && !animation.IsPlaying ("LostHim")) {
					isInvestigating = false;
					if (weapon == 2) {
						animation.CrossFade ("IdlePistol", 0.3f);
					} else if (weapon == 3) {
						animation.CrossFade ("IdleShotgun", 0.3f);
					}

					RaycastHit interactHit;
					// While isInteracting is set an idle guard triggers any Interact component
					// within 4.5 units straight ahead, once per frame.
					if (isInteracting && Physics.Raycast (CoverCheck.position, transform.forward, out interactHit, 4.5f, InteractMask) && interactHit.collider.gameObject.GetComponent<Interact> () != null) {
						interactHit.collider.gameObject.GetComponent<Interact> ().Interaction ();
					}
				}
			}

			// Sleeping is handled outside the health and sleep test, so the sleep animation keeps
			// being requested while everything else is skipped.
			if (isSleeping) {
				animation.CrossFade ("Sleeping", 0.2f);
			}
		}
	}

	/// <summary>
	/// Turns the guard into a ragdoll for death or knockout and hands its state to new components.
	/// The death sound plays only when health is zero or below, so a knockout is silent.
	/// </summary>
	public void Ragdoll(Collider col, Vector3 hitPoint, Vector3 direction, float force){
		if (hasShield) {
			shield.collider.enabled = true;
		}

		if (Emote != null) {
			Destroy (Emote);
		}

		if (health <= 0f) {
			MakeNoise (transform.position, false, false, 0.4f, clips [0], 0f, 0f);
		}

		// Every child rigidbody is released to physics and moved to layer 22.
		Rigidbody[] rigidbodies = transform.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in rigidbodies) {
			r.isKinematic = false;
			r.gameObject.layer = 22;
		}

		// A carried key becomes a pickup 0.6 units up, with its power set to the key id.
		if (hasKey != -1) {
			GameObject go = Instantiate (SpawnKey, transform.position, transform.rotation) as GameObject;
			go.transform.Translate (go.transform.up * 0.6f);
			go.gameObject.GetComponent<Pickup>().power = hasKey;
			Destroy(Key);
			hasKey = -1;
		}

		// Each collider object becomes the parent of its bone and the next collider hangs under
		// that bone, so the simulated collider chain carries the visible skeleton; PelvisCol is
		// detached to the scene root and the guard object moves under it.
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
		Spine3Col.parent = Spine2;
		Spine3.parent = Spine3Col;

		HeadCol.parent = Spine3;
		Head.parent = HeadCol;

		ShoulderLCol.parent = Spine3;
		ShoulderL.parent = ShoulderLCol;
		ArmL1Col.parent = ShoulderL;
		ArmL1.parent = ArmL1Col;
		ArmL2Col.parent = ArmL1;
		ArmL2.parent = ArmL2Col;
		HandLCol.parent = ArmL2;
		HandL.parent = HandLCol;

		ShoulderRCol.parent = Spine3;
		ShoulderR.parent = ShoulderRCol;
		ArmR1Col.parent = ShoulderR;
		ArmR1.parent = ArmR1Col;
		ArmR2Col.parent = ArmR1;
		ArmR2.parent = ArmR2Col;
		HandRCol.parent = ArmR2;
		HandR.parent = HandRCol;

		WeaponCol.parent = null;
		Weapon.parent = WeaponCol;

		if (hasShield) {
			Destroy(melscr1.gameObject);
			// The shield's mesh collider is made convex because non-kinematic rigidbodies in Unity
			// need convex mesh colliders; only on death does the shield drop loose with the
			// dropped material.
			shield.GetComponent<MeshCollider>().convex = true;
			if(health <= 0){
				shield.renderer.material = DroppedMaterial;
				Destroy(shield.GetComponent<FixedJoint>());
				shield.layer = 16;
				shield.transform.parent = null;
			}
		}

		// The weapon is removed if its ammo was already taken, otherwise its pickup is switched on
		// and it shows the dropped material.
		if (alreadyDroppedAmmo) {
			Destroy (WeaponCol.gameObject);
		} else {
			PickupCol.gameObject.SetActive (true);
			if(Weapon.renderer != null){
				Weapon.renderer.material = DroppedMaterial;
			}
		}


		// The hit force goes to the struck collider's rigidbody at the hit point times 50, or to
		// the pelvis times 100 when no collider was given.
		if (col != null) {
			if (col.rigidbody != null) {
				col.rigidbody.AddForceAtPosition (direction * force * 50, hitPoint);
			}
		} else {
			PelvisCol.rigidbody.AddForce(direction * force * 100);
		}

		// Removing the controller and animation lets physics alone move the body.
		Destroy (gameObject.GetComponent<CharacterController> ());
		Destroy (gameObject.GetComponent<Animation> ());

		// OutGuard and a fresh Enemy go on PelvisCol, which is now the scene root of the body, and
		// receive names, materials, culling flags, health, stamina, the route and sounds copied
		// from this guard.
		OutGuard newScript = PelvisCol.gameObject.AddComponent<OutGuard> ();
		Enemy deadScript = PelvisCol.gameObject.AddComponent<Enemy> ();
		newScript.EnemyName = EnemyName;

		newScript.Yellow = Yellow;
		newScript.Red = Red;
		newScript.White = White;
		newScript.HelmetWhite = HelmetWhite;
		newScript.meshRend = meshRend;

		if (isHelmeted) {
			helmetRend = HelmetCol.GetComponentInChildren<Renderer>();
			if(helmetRend != null){
				// Yellow marks a knocked-out guard and white a dead one, for both body and helmet.
				if(health > 0f){
					helmetRend.material = Yellow;
				}else{
					helmetRend.material = White;
				}
				newScript.helmetRend = helmetRend;
			}
		}

		newScript.HelmetRed = HelmetRed;

		if(health > 0f){
			meshRend.material = Yellow;
		}else{
			meshRend.material = White;
		}

		newScript.hitSound = clips [6];

		newScript.canCull = enscr.CanCull;
		newScript.cullWhenPossible = enscr.CullWhenPossible;
		newScript.CullTriggers = enscr.CullTriggers;
		newScript.UnCullTriggers = enscr.UnCullTriggers;

		newScript.WeaponDrop = WeaponDrop;
		newScript.health = health;
		newScript.stamina = stamina;
		newScript.timer = 90f;
		newScript.Enemy = selfPrefab;
		newScript.dead = dead;
		newScript.unconcscious = unconcscious;
		newScript.Icon = Icon;
		newScript.VentMask = VentMask;
		newScript.InTheWayMask = InTheWayMask;

		newScript.Sound = Sound2D;
		newScript.clips = new AudioClip[1];
		newScript.clips [0] = clips [0];

		newScript.DroppedMaterial = DroppedMaterial;

		newScript.route = route;
		newScript.currentPoint = currentPoint;
		// A route of one point or none marks the downed guard as idle.
		if (route.Length <= 1) {
			newScript.isIdle = true;
		}
		if (health <= 0f) {
			newScript.isDead = true;
		}

		// Destroy runs at the end of the frame, so the rest of this call completes before the
		// components disappear.
		Destroy (gameObject.GetComponent<Enemy> ());
		Destroy (gameObject.GetComponent<Navigate> ());
		Destroy (gameObject.GetComponent<Guard> ());


	}

	/// <summary>
	/// Chooses a sidestep. Each side is free when no StepMask obstacle is within 2 units and,
	/// unless sight is blocked, a probe offset to that side sees the player within 50 units with no
	/// other controller first in line. A side whose line-of-sight ray hits nothing stays free.
	/// </summary>
	void Step(){
		bool isFwd = true;
		bool isBwd = true;
		int isBest = 1;
		// The probes sit beside sideCheck, are aimed at the player, and remove themselves after 2
		// seconds.
		GameObject go = Instantiate (PointHolder, sideCheck.position, sideCheck.rotation) as GameObject;

		go.transform.Translate (go.transform.right * -1);
		go.AddComponent<Destroy>();
		go.GetComponent<Destroy>().timer = 2;
		go.transform.LookAt (Player.position);

		GameObject go2 = Instantiate (PointHolder, sideCheck.position, sideCheck.rotation) as GameObject;
		go2.transform.Translate (go2.transform.right);
		go2.AddComponent<Destroy>();
		go2.GetComponent<Destroy>().timer = 2;
		go2.transform.LookAt (Player.position);

		RaycastHit hit;
		if (Physics.Raycast (sideCheck.position, transform.right, out hit, 2.0f, StepMask)) {
			isFwd = false;
		} else if (sightBlocked == false && Physics.Raycast (go2.transform.position, go2.transform.forward, out hit, 50.0f, StepLosMask)) {
			if(hit.collider.gameObject == Player.gameObject){
				// The controllerMask ray passes only if its first hit is this guard itself or
				// nothing, so a guard never steps into another guard's line of fire.
				if(Physics.Raycast(go2.transform.position, go2.transform.forward, out hit, 50.0f, controllerMask)){
					if(hit.collider.gameObject == gameObject){
						isFwd = true;
					}else{
						isFwd = false;
					}
				}else{
					isFwd = true;
				}
			}else{
				isFwd = false;
			}
		}

		RaycastHit hit2;
		if (Physics.Raycast (sideCheck.position, -transform.right, out hit2, 2.0f, StepMask)) {
			isBwd = false;
		} else if (sightBlocked == false && Physics.Raycast (go.transform.position, go.transform.forward, out hit2, 50.0f, StepLosMask)) {
			if(hit2.collider.gameObject == Player.gameObject){
				if(Physics.Raycast(go.transform.position, go.transform.forward, out hit2, 50.0f, controllerMask)){
					if(hit2.collider.gameObject == gameObject){
						isBwd = true;
					}else{
						isBwd = false;
					}
				}else{
					isBwd = true;
				}
			}else{
				isBwd = false;
			}
		}

		// The roll is 1 or 2, giving an even chance of trying right or left first; the other side
		// is the fallback and neither leaves no step.
		int randomInt = Random.Range (1, 3);

		if (randomInt == 1) {
			if (isFwd) {
				isBest = 1;
			} else if (isBwd) {
				isBest = 2;
			}
		} else if (randomInt == 2) {
			if (isBwd) {
				isBest = 2;
			} else if (isFwd) {
				isBest = 1;
			}
		}

		if (isBwd == false && isFwd == false) {
			isBest = 0;
		}

		if (isBest == 1) {
			if (weapon == 2) {
				animation.CrossFade ("StepR", 0.3f);
			} else if (weapon == 3) {
				animation.CrossFade ("StepRShotgun", 0.3f);
			}
		} else if (isBest == 2) {
			if (weapon == 2) {
				animation.CrossFade ("StepL", 0.3f);
			} else if (weapon == 3) {
				animation.CrossFade ("StepLShotgun", 0.3f);
			}
		}

		// The roll runs 1 to 12, so a value of 3 or less, 25 percent, gives a long pause of 5 to 7
		// seconds; shield guards otherwise wait 2 to 4 seconds.
		int randomInt2 = Random.Range (1, 13);

		//guards with a shield step less often
		if (hasShield == true) {
			stepTimer = Random.Range(2, 5);
		} else {
			stepTimer = Random.Range(1, 2);
		}
		if (randomInt2 <= 3) {
			stepTimer = Random.Range(5, 8);
		}

		// Each new step starts at speed 1.8; setStepSpeed drops it to 0.4.
		stepSpeed = 1.8f;
	}

	public void setStepSpeed(){
		stepSpeed = 0.4f;
	}

	/// <summary>
	/// Confirms a sighting along a ray from 0.4 units beside CoverCheck toward a point 0.25 units
	/// behind or in front of lowPlayer. It is true only if the first hit within 1000 units has PC1
	/// on its root; any other side name gives false, and the temporary markers are destroyed on
	/// every path.
	/// </summary>
	bool CheckView(string side){
		CoverCheck.LookAt (lowPlayer);
		if (side == "right") {
			GameObject lookPosB = Instantiate (PointHolder, CoverCheck.position, CoverCheck.rotation) as GameObject;
			lookPosB.transform.Translate(CoverCheck.right * 0.4f);
			GameObject lookPosTarg = Instantiate (PointHolder, lowPlayer.position, lowPlayer.rotation) as GameObject;
			lookPosTarg.transform.Translate(lowPlayer.forward * -0.25f);

			lookPosB.transform.LookAt(lookPosTarg.transform);

			RaycastHit hit;

			if(Physics.Raycast(lookPosB.transform.position, lookPosB.transform.forward, out hit, 1000f, coverAndPlayerMask)){
				Destroy (lookPosB);
				Destroy (lookPosTarg);

				if(hit.collider.transform.root.gameObject.GetComponent<PC1>() != null){
					return true;
				}else{
					return false;
				}
			}else{
				Destroy (lookPosB);
				Destroy (lookPosTarg);
				return false;
			}
		}else if (side == "left") {
			GameObject lookPosB = Instantiate (PointHolder, CoverCheck.position, CoverCheck.rotation) as GameObject;
			lookPosB.transform.Translate(CoverCheck.right * -0.4f);
			GameObject lookPosTarg = Instantiate (PointHolder, lowPlayer.position, lowPlayer.rotation) as GameObject;
			lookPosTarg.transform.Translate(lowPlayer.forward * 0.25f);

			lookPosB.transform.LookAt(lookPosTarg.transform);

			RaycastHit hit;

			if(Physics.Raycast(lookPosB.transform.position, lookPosB.transform.forward, out hit, 1000f, coverAndPlayerMask)){
				Destroy (lookPosB);
				Destroy (lookPosTarg);
				
				if(hit.collider.transform.root.gameObject.GetComponent<PC1>() != null){
					return true;
				}else{
					return false;
				}
			}else{
				Destroy (lookPosB);
				Destroy (lookPosTarg);
				return false;
			}
		}else{
			return false;
		}
	}

	/// <summary>
	/// Places a teleport effect on the ground below the first waypoint, 0.2 units up, with a 5
	/// second lifetime and its sound on; it does nothing with an empty route or no effect prefab.
	/// </summary>
	public void SpawnTeleportEffect(){
		if (TeleportEffect != null) {
			if(route.Length > 0){
				GameObject go;
				Vector3 goTo = CastDown(route[0]);
				Vector3 goToTele = new Vector3(goTo.x, goTo.y + 0.2f, goTo.z);
				go = (GameObject)Instantiate (TeleportEffect, goToTele, transform.rotation);
				SpawnedTeleportEffect2 = go;
				if (SpawnedTeleportEffect2.GetComponent<FadeOutParticle> () != null) {
					FadeOutParticle particleScript = SpawnedTeleportEffect2.GetComponent<FadeOutParticle>();
					particleScript.lifeTime = 5;
					if(particleScript.soundSource != null){
						particleScript.soundSource.gameObject.SetActive(true);
					}
				}
			}
		}
	}


	/// <summary>
	/// Places the teleport effect at the guard's current spot; Update, GetHit and GetTapped fade it
	/// out.
	/// </summary>
	public void SpawnFinalTeleportEffect(){
		if (TeleportEffect != null) {
			GameObject go;
			go = (GameObject)Instantiate (TeleportEffect, transform.position, transform.rotation);
			SpawnedTeleportEffect1 = go;
		}
	}

	/// <summary>
	/// Fades both teleport effects, moves the guard to 0.2 units above the ground under the first
	/// waypoint, plays a 3D sound with 3 to 25 distance and faces the second waypoint's yaw, or the
	/// first waypoint's yaw for a one-point route. An empty route only sets idle.
	/// </summary>
	public void TeleportToRoute(){
		if (route.Length > 0) {
			if (TeleportEffect != null) {
				if (SpawnedTeleportEffect1 != null) {
					FadeOutParticle[] particleScripts = SpawnedTeleportEffect1.GetComponentsInChildren<FadeOutParticle>();
					foreach (FadeOutParticle p in particleScripts){
						p.fadingIn = false;
						p.fadingOut = true;
					}
				}

				if (SpawnedTeleportEffect2 != null) {
					FadeOutParticle[] particleScripts2 = SpawnedTeleportEffect2.GetComponentsInChildren<FadeOutParticle>();
					foreach (FadeOutParticle p in particleScripts2){
						p.fadingIn = false;
						p.fadingOut = true;
					}
				}
			}

			Vector3 goTo = CastDown(route[0]);
			transform.position = new Vector3(goTo.x, goTo.y + 0.2f, goTo.z);
			MakeNoise (transform.position, true, false, 0.2f, clips [9], 3f, 25f);

			if (route.Length > 1) {
				transform.LookAt (route [1].position, transform.up);
				transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
			} else {
				transform.eulerAngles = new Vector3(0, route[0].eulerAngles.y, 0);
			}
		}else{
			action = 6;
		}
	}

	/// <summary>
	/// Returns the first point hit within 10 units straight down from the transform, or its own
	/// position when nothing is hit.
	/// </summary>
	Vector3 CastDown(Transform pos){
		RaycastHit hit;

		if (Physics.Raycast (pos.position, transform.up * -1, out hit, 10, InTheWayMask)) {
			return hit.point;
		}

		return pos.position;
	}

	/// <summary>
	/// Footsteps sound only within 30 units of the player and 0.2 seconds after the previous
	/// footstep call; the delay restarts on every call, even a silent one.
	/// </summary>
	void StepSoundR(){
		if (distance < 30 && stepSoundDelay <= 0) {
			MakeNoise (FootR.position, true, true, 0.22f, clips [7], 0f, 0f);
		}
		stepSoundDelay = 0.2f;
	}

	void StepSoundL(){
		if (distance < 30 && stepSoundDelay <= 0) {
			MakeNoise (FootL.position, true, true, 0.22f, clips [8], 0f, 0f);
		}
		stepSoundDelay = 0.2f;
	}

	/// <summary>
	/// Paths to the ground under the player, up to 10 units down, so the nav path ends on a
	/// walkable surface.
	/// </summary>
	void MakePathToPlayer(){
		RaycastHit hit;
		if (Physics.Raycast (Player.position, Player.up * -1, out hit, 10, InTheWayMask)) {
			MakePath(hit.point);
		} else {
			MakePath(Player.position);
		}
	}

	/// <summary>
	/// Optionally places a ring 0.1 units toward the barrel and then offShoots sparks aimed at the
	/// barrel, each turned by up to 30 degrees in pitch and yaw.
	/// </summary>
	void SpawnHitEffect(Vector3 hitPoint, Vector3 hitRot, int offShoots, bool ring){
		if (ring) {
			GameObject go = Instantiate (HitRing, hitPoint, Quaternion.identity) as GameObject;
			go.transform.LookAt (Barrel);
			go.transform.Translate (go.transform.forward * 0.1f);
		}

		for (int i = 0; i < offShoots; i++) {
			GameObject go = Instantiate (HitEffect, hitPoint, Quaternion.identity) as GameObject;
			go.transform.LookAt (Barrel);
			float randomRotX = Random.Range (-30, 30);
			float randomRotY = Random.Range (-30, 30);
			go.transform.Rotate (new Vector3 (randomRotX, randomRotY, 0));
		}
	}

	/// <summary>
	/// Sweeps a capsule of radius 0.6 for 0.4 units ahead. A door that cannot be opened sets
	/// dontMove in attack, investigation and search; a door that opens or is already open clears
	/// it; an empty sweep clears it, and a hit on anything else leaves it unchanged.
	/// </summary>
	void checkPath(){
		RaycastHit hit;
		if (Physics.CapsuleCast (PathCheck.position, PathCheck.position + Vector3.up * 0.8f, 0.6f, transform.forward, out hit, 0.4f, InTheWayMask)) {

			if(hit.transform.gameObject.GetComponent<Door>() != null){
				int openDoors = OpenDoor(hit.transform.gameObject);
				//If the door is unopenable, this returns 1
				if(openDoors == 1){
					if((action == 1 || action == 4) && pointAngle < 5 && HasLeftRoute){

					}else if(action == 2 || action == 3 || action == 5){
						dontMove = true;
					}			
				}else if(openDoors == 2 || openDoors == 3){
					dontMove = false;
				}
			}
		}else{
			dontMove = false;
		}
	}

	/// <summary>
	/// True when another controller is within 2 units straight ahead of sideCheck.
	/// </summary>
	bool GuardCheckFront(){
		RaycastHit hit;
		if(Physics.Raycast (sideCheck.position, sideCheck.forward, out hit, 2f, controllerMask)){
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// When another controller is within 5 units ahead and faces more than 45 degrees away or is
	/// idle, the guard tries to slip right: 0.5 sideways for 3 seconds on patrol, 1.0 for 2 seconds
	/// in attack, or sets dontMove if the right side is blocked within 2 or 3 units.
	/// </summary>
	void checkForGuards(){
		RaycastHit hit;
		if (Physics.Raycast (sideCheck.position, sideCheck.forward, out hit, 5.0f, controllerMask)) {
			float angleAtty = Quaternion.Angle(transform.rotation, hit.collider.gameObject.transform.rotation);
			if(angleAtty > 45f || hit.collider.gameObject.GetComponent<Guard>().action == 6){
				bool isFwd = true;
				GameObject go = Instantiate (PointHolder, sideCheck.position, sideCheck.rotation) as GameObject;
				go.transform.Translate (go.transform.right);
				go.AddComponent<Destroy>();
				go.GetComponent<Destroy>().timer = 2;
				if (Physics.Raycast (sideCheck.position, transform.right, out hit, 2.0f, StepMask)) {
					isFwd = false;
				} else if (Physics.Raycast (go.transform.position, go.transform.forward, out hit, 3f, StepMask)) {
					isFwd = false;
				}

				if(isFwd){
					dontMove = false;
					if(action == 1){
						lateral = 0.5f;
						latTimer = 3f;
					}else if(action == 2){
						lateral = 1.0f;
						latTimer = 2f;
					}
				}else{
					dontMove = true;
				}
			}
		} else {
			dontMove = false;
		}
	}

	/// <summary>
	/// Tries to open a door and returns a code; Use is called when the door is closed and not
	/// opening, or while it is closing, since &amp;&amp; binds tighter than ||.
	/// </summary>
	int OpenDoor(GameObject theDoor){
		if (theDoor.GetComponent<Door>() != null) {
			Door doorScript = theDoor.GetComponent<Door>();
			if(doorScript.inaccessible == true || doorScript.isLocked == true || (doorScript.oneSide == true && doorScript.sideUnlocked == false)){
				//This door cannot be opened, returns as type 1
				return 1;
			}else{
				if(doorScript.isOpen == false && doorScript.isOpening == false || doorScript.isClosing == true){
					// Door was used by this call, returns as type 2.
					doorScript.Use();
					return 2;
				}else{
					//The door is already open or opening, returns as type 3
					return 3;
				}
			}
		}else{
			//theDoor isn't a door, returns as type 4
			return 4;
		}
	}

	/// <summary>
	/// Starts an investigation at a sound unless the guard is already searching, attacking or in
	/// state 4, though a guard that is looking around still reacts. soundHeard is always cleared.
	/// </summary>
	public void HearSound(Vector3 spot, GameObject nav){
		if ((action != 5 && action != 2 && action != 4) || isLooking == true) {
			// Only sounds far above count as high: a guard below the sound gets height 0 within 5
			// units and 6 beyond, so a sound 3 units up is followed and one 7 units up is ignored,
			// except on levels 4 and 8.
			float height = 0f;
			if(transform.position.y > spot.y){
				height = transform.position.y - spot.y;
			}else{
				if(transform.position.y < spot.y){
					if(transform.position.y < spot.y - 5){
						height = 6f;
					}
				}
			}

			//If sound source is not too high up
			if (height < 5 || pcscript.CurrentLevel == 4 || pcscript.CurrentLevel == 8) {
				MakePath(spot);
				if(searchRoute.Length > 0){
					isInvestigating = true;
					searchPoint = 0;
					action = 5;
					searchStage = 1;
					startedSearch = false;
					speed = 5f;
					searchTimer = 10f;
					isLooking = false;
					targetDistance = 5f;
				}else{
					print("No search route available");
					isInvestigating = true;
					action = 5;
					searchStage = 2;
					isLooking = true;
					SearchAnim();
					startedSearch = true;
				}
			}
		}
		soundHeard = false;
	}

	void RemoveKey(){
		Key.SetActive (false);
		hasKey = -1;
	}

	/// <summary>
	/// Alerts every Enemy with a collider in the sphere, passing one shared nav marker at this
	/// guard. The chance is 0.5 for enemies already hearing a sound, otherwise 0.1 to 0.5 under 20
	/// units, 0.5 to 1.5 under 40 and 2.5 to 5.5 beyond; an enemy with several colliders inside is
	/// called once per collider.
	/// </summary>
	void MakeSound(Transform place, float radius){
		Collider[] hitColliders = Physics.OverlapSphere (place.position, radius, EnemyMask);
		GameObject go = Instantiate (navTemp, transform.position, Quaternion.identity) as GameObject;
		for (int i = 0; i < hitColliders.Length; i++) {
			if (hitColliders[i].transform.root.gameObject.GetComponent<Enemy>() != null){
				Enemy enscr2 = hitColliders[i].transform.root.gameObject.GetComponent<Enemy>();
				float detectionChance = 0.5f;
				if (enscr2.soundHeard == false) {
					if (enscr2.distance < 20) {
						detectionChance = Random.Range (0.1f, 0.5f);
					} else if (enscr2.distance >= 20 && enscr2.distance < 40) {
						detectionChance = Random.Range (0.5f, 1.5f);
					} else if (enscr2.distance >= 40) {
						detectionChance = Random.Range (2.5f, 5.5f);
					}
				}
				enscr2.DetectSound (place.position, go, detectionChance);
			}
		}
	}

	/// <summary>
	/// Casts the low sight line using the same length table as the main check. Any obstacle other
	/// than the player within 4 units forces the standing style for 4 to 7 seconds; isLowBlocked is
	/// cleared only when the player is the first hit.
	/// </summary>
	void LowObstacleCheck(){
		lowCoverCheck.LookAt (lowPlayer);
		float rayLength2 = 100f;
		
		if (distance < 40) {
			rayLength2 = 100;
		} else if (distance >= 40 && distance < 150) {
			rayLength2 = 200;
		} else if (distance >= 150 && distance < 400) {
			rayLength2 = 400;
		} else if (distance >= 400 && distance < 800) {
			rayLength2 = 900;
		} else if (distance >= 800) {
			rayLength2 = 1500;
		}

		RaycastHit hit;


		if (Physics.CapsuleCast(lowCoverCheck.position + Vector3.up* 0.1f, lowCoverCheck.position - Vector3.up*0.1f, 0.1f,  lowCoverCheck.forward, out hit, rayLength2, coverAndPlayerMask)) {
			if (hit.transform.root.gameObject.name == "Player") {
				isLowBlocked = false;
			} else {
				if(hit.distance <= 4){
					isLowBlocked = true;
					if(fightStyle != 1){
						if(fightStyle == 2){
							if(weapon == 2){
								animation.CrossFade ("UnCrouch", 0.1f);
							}else if(weapon == 3){
								animation.CrossFade ("UnCrouchShotgun", 0.1f);
							}
						}
						fightStyle = 1;
						fightStyleTimer = Random.Range (4, 8);
					}
				}
			}
		}

		lowCheckTimer = Random.Range (0.05f, 0.1f);
	}

	/// <summary>
	/// Alerts guards within 20 units of this one.
	/// </summary>
	public void NoticeAlert(){
		MakeSound (transform, 20);
	}

	/// <summary>
	/// Spawns a one-shot sound object; its volume is vol scaled by the player's sound and master
	/// volumes, and SoundEffectVolume keeps the raw vol. Footsteps use the step distances, and a
	/// non-zero minDist overrides them with the given pair.
	/// </summary>
	public void MakeNoise(Vector3 spot, bool is3D, bool isStep, float vol, AudioClip theSound, float minDist, float maxDist){
		if (is3D == false) {
			GameObject soundCreator = Instantiate (Sound2D, spot, transform.rotation) as GameObject;
			soundCreator.GetComponent<AudioSource> ().clip = theSound;
			soundCreator.GetComponent<AudioSource> ().volume = vol * pcscript.soundvol * pcscript.mastervol;
			soundCreator.GetComponent<AudioSource> ().Play ();
			soundCreator.AddComponent<SoundEffectVolume> ();
			soundCreator.GetComponent<SoundEffectVolume> ().vol = vol;
			soundCreator.gameObject.tag = "SoundEffect";
		} else {
			GameObject soundCreator = Instantiate (Sound3D, spot, transform.rotation) as GameObject;
			AudioSource soundSrc = soundCreator.GetComponent<AudioSource> ();
			soundSrc.clip = theSound;
			if(isStep){
				soundSrc.minDistance = stepSoundMin;
				soundSrc.maxDistance = stepSoundMax;
			}
			if (minDist != 0f) {
				soundSrc.minDistance = minDist;
				soundSrc.maxDistance = maxDist;
			}
			soundSrc.volume = vol * pcscript.soundvol * pcscript.mastervol;
			soundSrc.Play ();
			soundCreator.AddComponent<SoundEffectVolume> ();
			soundCreator.GetComponent<SoundEffectVolume> ().vol = vol;
			soundCreator.gameObject.tag = "SoundEffect";
		}
	}

	/// <summary>
	/// A light touch costs 0.5 health and puts the guard straight into attack with the discover
	/// animation, counting a detection when it was unaware.
	/// </summary>
	public void GetTapped(){
		health -= 0.5f;
		startedSearch = false;
		if (action == 1 || action == 6) {
			pcscript.Detections++;
		}

		if (hasShield == true) {
			if (action == 1 || action == 6) {
				if (distance < 2.5f) {
					shieldJumpDelay = 0.5f;
				}
			}
		}
		action = 2;

		if (SpawnedTeleportEffect1 != null) {
			FadeOutParticle[] particleScripts = SpawnedTeleportEffect1.GetComponentsInChildren<FadeOutParticle>();
			foreach (FadeOutParticle p in particleScripts){
				p.fadingIn = false;
				p.fadingOut = true;
			}
		}

		if (SpawnedTeleportEffect2 != null) {
			FadeOutParticle[] particleScripts2 = SpawnedTeleportEffect2.GetComponentsInChildren<FadeOutParticle>();
			foreach (FadeOutParticle p in particleScripts2){
				p.fadingIn = false;
				p.fadingOut = true;
			}
		}

		if (weapon == 2) {
			animation.CrossFade ("DiscoverPistol", 0.1f);
		} else if (weapon == 3) {
			animation.CrossFade ("DiscoverShotgun", 0.1f);
		}
	}

	/// <summary>
	/// Starts a search spin at 200 degrees per second and sets the stage so the next RotSpeed call
	/// stops it.
	/// </summary>
	public void StartRot(){
		searchRotSpeed = 200f;
		searchRotStage = 1;
	}

	/// <summary>
	/// Each call moves through 200, 0, 35, 210, 125 and 0 degrees per second and advances the
	/// stage; after stage 5 later calls leave the speed unchanged.
	/// </summary>
	public void RotSpeed(){ 	
		if (searchRotStage == 0) {
			searchRotSpeed = 200f;
		} else if (searchRotStage == 1) {
			searchRotSpeed = 0f;
		} else if (searchRotStage == 2) {
			searchRotSpeed = 35f;
		} else if (searchRotStage == 3) {
			searchRotSpeed = 210f;
		} else if (searchRotStage == 4) {
			searchRotSpeed = 125f;
		} else if (searchRotStage == 5) {
			searchRotSpeed = 0f;
		}

		searchRotStage++;
	}

	/// <summary>
	/// Alternates the end-of-route turn between 240 degrees per second and stopped; Update resets
	/// the stage to 0 each time a route end is reached.
	/// </summary>
	public void EndRouteTurnSpeed(){ 	
		if (endRouteTurnStage == 0) {
			endRouteTurn = 240f;
		} else if (endRouteTurnStage == 1) {
			endRouteTurn = 0f;
		} else if (endRouteTurnStage == 2) {
			endRouteTurn = 240f;
		} else if (endRouteTurnStage == 3) {
			endRouteTurn = 0f;
		} 	
		endRouteTurnStage++;
	}

	/// <summary>
	/// Blends into walking over a full second.
	/// </summary>
	void PlayWalk(){
		if (weapon != 3) {
			animation.CrossFade ("Walk", 1.0f);
		} else {
			animation.CrossFade ("WalkShotgun", 1.0f);
		}
	}

	/// <summary>
	/// StartDamage and StopDamage switch the melee script's damage; StopDamage also ends the leap
	/// bash sequence.
	/// </summary>
	public void StartDamage(){
		melscr1.isPowered = true;
	}

	public void StopDamage(){
		melscr1.isPowered = false;
		bashTime = false;
	}

	public void StopLeap(){
		leapSpeed = 0f;
	}

	public void StartLeap(){
		leapSpeed = 8f;
	}

	/// <summary>
	/// A negative leap speed makes the JumpBack movement in Update carry the guard backward.
	/// </summary>
	public void StartJumpBack(){
		leapSpeed = -5f;
	}

	/// <summary>
	/// Starts the search clip at once; the voice plays at most every 30 seconds. isSearching is set
	/// here because Update only refreshes it from the playing clips on its next frame.
	/// </summary>
	public void SearchAnim(){
		if (weapon == 2) {
			animation.Play ("SearchingPistol");
		} else if (weapon == 3) {
			animation.Play ("SearchingShotgun");
		}

		if (searchingSoundTimer <= 0f) {
			MakeNoise (Head.position, true, false, 0.2f, clips [4], 0f, 0f);
			searchingSoundTimer = 30f;
		}

		SpawnTeleportEffect ();
		isSearching = true;
	}

	/// <summary>
	/// Applies a hit, switches the guard to attack, plays a flinch or stagger, and ragdolls it when
	/// health or stamina reaches zero.
	/// </summary>
	public void GetHit(float Damage, float staminaLoss, bool restartFlinch, Collider col, Vector3 hitPoint, Vector3 direction, float force, int flinchType){
		if (getHitSoundTimer <= 0f) {
			MakeNoise(Head.position, true, false, 0.6f, clips[6], 0f, 0f);
			getHitSoundTimer = 0.2f;
		}

		// Helmet hits wear down helmetHealth and knock the helmet off at zero, but body health
		// still takes the full damage.
		if(col.gameObject.name == "HelmetCol"){
			helmetHealth -= Damage;
			if(helmetHealth <= 0f){
				RemoveHelmet(hitPoint, direction, force);
			}
		}

		health -= Damage;
		// Shield guards lose stamina only to hits with a stamina loss above 80: a loss of 50 does
		// nothing and a loss of 100 applies in full.
		if (hasShield == false || staminaLoss > 80) {
			stamina -= staminaLoss;
		}
		
		// A hit while not attacking sets a 0.5 second firing delay and a 0.4 second delay before
		// turning.
		if(action != 2){
			if(shotCooldown < 0.5f){
				shotCooldown = 0.5f;
			}
		}
		
		startedSearch = false;
		
		if(action != 2){
			turnAroundDelay = 0.4f;
		}
		
		// Hits above 3 damage on an unaware or investigating guard count as a detection.
		if (action == 1 || action == 6 || (action == 5 && isInvestigating == true)){ 
			if(Damage > 3){
				pcscript.Detections++;
				print("Detection at " + Time.time);
			}
		}
		
		bool wasBashed = false;
		
		// A shield guard hit within 2.5 units while unaware primes the jump-back and skips the
		// flinch.
		if (hasShield == true) {
			if (action == 1 || action == 6) {
				if (distance < 2.5f) {
					shieldJumpDelay = 0.5f;
					wasBashed = true;
				}
			}
		}
		action = 2;

		if (SpawnedTeleportEffect1 != null) {
			FadeOutParticle[] particleScripts = SpawnedTeleportEffect1.GetComponentsInChildren<FadeOutParticle>();
			foreach (FadeOutParticle p in particleScripts){
				p.fadingIn = false;
				p.fadingOut = true;
			}
		}
		
		if (SpawnedTeleportEffect2 != null) {
			FadeOutParticle[] particleScripts2 = SpawnedTeleportEffect2.GetComponentsInChildren<FadeOutParticle>();
			foreach (FadeOutParticle p in particleScripts2){
				p.fadingIn = false;
				p.fadingOut = true;
			}
		}
		
		seenPlayerTime = 0.0f;
		if (flinchType == 1 && wasBashed == false) {
			if (action == 1 || (action == 2 && (!animation.IsPlaying("Crouch") && !animation.IsPlaying("UnCrouch") && !animation.IsPlaying("CrouchShotgun") && !animation.IsPlaying("UnCrouchShotgun")))) {
				if (weapon == 2) {
					if(hasShield == false || (hasShield == true && (!animation.IsPlaying("LeapBash") && !animation.IsPlaying("JumpBack") && !animation.IsPlaying("Bash") && !animation.IsPlaying("Run")))){
						// Mixing from Spine1 keeps a crouched guard's legs still while the upper
						// body flinches; restartFlinch stops all clips so a flinch already running
						// starts over.
						if (animation.IsPlaying ("Crouched")) {
							animation ["Flinch1"].AddMixingTransform (Spine1, true);
						}
						if (animation.IsPlaying ("Flinch1")) {
							if (restartFlinch == true) {
								animation.Stop ();
							}
						}
						animation.CrossFade ("Flinch1", 0.03f);
					}
				} else if (weapon == 3) {
					if (animation.IsPlaying ("CrouchedShotgun")) {
						animation ["Flinch1Shotgun"].AddMixingTransform (Spine1, true);
					}
					if (animation.IsPlaying ("Flinch1Shotgun")) {
						if (restartFlinch == true) {
							animation.Stop ();
						}
					}
					animation.CrossFade ("Flinch1Shotgun", 0.03f);
				}
			}
		} else if (flinchType == 2 && hasShield == false) {
			if (weapon == 2 && !animation.IsPlaying("Crouched")) {
				animation.CrossFade("Stagger", 0.02f);
			} else if (weapon == 2) {
				animation.CrossFade("StaggerCrouch", 0.02f);
			} else if (weapon == 3 && !animation.IsPlaying("CrouchedShotgun")) {
				animation.CrossFade("StaggerShotgun", 0.02f);
			} else if (weapon == 3) {
				animation.CrossFade("StaggerCrouchShotgun", 0.02f);
			}
			Staggered (7f);
		}
		
		if (health <= 0f) {
			health = 0f;
			// The player's current-enemy reference is updated when it points at this guard.
			if (enscr == pcscript.CurrentEnemy) {
				pcscript.UpdateCurrentEnemy ();
				pcscript.CurrentEnemy = null;
			}
			
			// Teleport effects still alive are cut to at most 1 second.
			if (SpawnedTeleportEffect1 != null) {
				if (SpawnedTeleportEffect1.GetComponent<FadeOutParticle> () != null) {
					FadeOutParticle particleScript = SpawnedTeleportEffect1.GetComponent<FadeOutParticle> ();
					if (particleScript.lifeTime > 1) {
						particleScript.lifeTime = 1f;
					}
				}
			}
			
			if (SpawnedTeleportEffect2 != null) {
				if (SpawnedTeleportEffect2.GetComponent<FadeOutParticle> () != null) {
					FadeOutParticle particleScript = SpawnedTeleportEffect2.GetComponent<FadeOutParticle> ();
					if (particleScript.lifeTime > 1) {
						particleScript.lifeTime = 1f;
					}
				}
			}
			
			
			if(hasShield == true && Damage >= 20f){
				pcscript.GainAchievement ("RiotAchieve");
			}
			
			// A kill starts a 2-unit kill timer with one recent kill; a kill while the timer is
			// non-zero raises both, and the second, third and fifth recent kills unlock
			// achievements.
			if (hasAwardedKill == false) {
				if (pcscript.DoubleKillTimer == 0) {
					pcscript.DoubleKillTimer = 2;
					pcscript.RecentKills = 1;
				} else {
					pcscript.DoubleKillTimer++;
					pcscript.RecentKills++;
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
			
			Ragdoll(col, hitPoint, direction, force);
		} else if (stamina <= 0f) {
			// Stamina at zero with health left is a knockout; both cases end in Ragdoll.
			if(isKnockoutTutorial == true){
				pcscript.tutorialEndTimer = 5;
			}
			Ragdoll(col, hitPoint, direction, force);
		}
		
	}

	/// <summary>
	/// helmetRend must already be set. The helmet detaches as a physics body on layer 31 and is
	/// pushed along the player's aim direction by the hit force.
	/// </summary>
	void RemoveHelmet(Vector3 hitPoint, Vector3 direction, float force){
		helmetRend.material = White;
		Destroy (HelmetCol.GetComponent<FixedJoint> ());
		HelmetCol.parent = null;
		HelmetCol.rigidbody.isKinematic = false;
		HelmetCol.gameObject.layer = 31;
		HelmetCol.rigidbody.AddForce (pcscript.aimNode.forward * (force * 1.0f));
		HelmetCol.gameObject.AddComponent<BecomeTransPhys>();
		isHelmeted = false;
	}

	/// <summary>
	/// Fills searchRoute with the corners of a nav mesh path from the guard to routeTarget and
	/// resets searchPoint; when no path is found there are no corners, and callers then search in
	/// place.
	/// </summary>
	void MakePath(Vector3 routeTarget){
		agent.gameObject.SetActive (true);
		agent.transform.position = transform.position;
		NavMeshPath yourPath = agent.path;
		
		//This must happen after path has been created (after the GameObject has been created and enabled)
		agent.CalculatePath(routeTarget, yourPath);
		
		int amount;
		amount = yourPath.corners.Length;
		Vector3[] searchPoints = new Vector3[amount];
		for (int i = 0; i < amount; i++) {
			searchPoints [i] = yourPath.corners [i];
		}		
		searchRoute = searchPoints;
		searchPoint = 0;		
		agent.gameObject.SetActive (false);
	}

	/// <summary>
	/// Drops a named marker at a point.
	/// </summary>
	void SpawnPlaceHolder(Vector3 spawnPlace, string placeName){
		GameObject go = Instantiate (PointHolder, spawnPlace, Quaternion.identity) as GameObject;
		go.name = placeName;
	}

	/// <summary>
	/// Faces the player by yaw only and sets the backward push speed; StaggerHold is destroyed in
	/// Update when the push ends.
	/// </summary>
	public void Staggered(float force){
		transform.LookAt (Player.position, transform.up);
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		staggerSpeed = force;
		GameObject go = Instantiate (PointHolder, Player.position, Player.rotation) as GameObject;
		StaggerHold = go.transform;
	}

	/// <summary>
	/// Breaks a vent cover: the broken model replaces the intact one, which is hidden, and the
	/// frame's Door is removed. Each piece falls with a 10 second lifetime, is pushed along dir
	/// with an up tilt of up to 0.4 at 80 to 120 force, and spins with up to 160 torque per axis.
	/// </summary>
	public void DestroyVent(GameObject vent, Vector3 dir){
		if (vent.transform.FindChild ("ventCoverBroken") != null) {
			GameObject go = vent.transform.FindChild("ventCoverBroken").gameObject;
			if(vent.transform.FindChild("vent") != null){
				go.transform.position = vent.transform.FindChild("vent").transform.position;
			}
			go.transform.parent = null;
			pcscript.MakeNoise (vent.transform.position, true, 0.18f, pcscript.sounds[36], false);

			if(vent.transform.FindChild("vent") != null){
				vent.transform.FindChild("vent").gameObject.SetActive(false);
			}
			if(vent.transform.FindChild("frame").gameObject.GetComponent<Door>() != null){
				Destroy(vent.transform.FindChild("frame").gameObject.GetComponent<Door>());
			}

			Rigidbody[] rigidbodies = go.GetComponentsInChildren<Rigidbody>();
			
			for(int i = 0; i < rigidbodies.Length; i++){
				rigidbodies[i].gameObject.AddComponent<Destroy>();
				rigidbodies[i].gameObject.GetComponent<Destroy>().timer = 10f;
				
				rigidbodies[i].gameObject.GetComponent<Rigidbody>().isKinematic = false;
				rigidbodies[i].renderer.enabled = true;
				
				float randomSpeed = Random.Range(0.8f, 1.2f);
				
				float ranSpeedUp = Random.Range(-0.4f, 0.4f);
				
				float ranX = Random.Range (-0.8f, 0.8f);
				float ranY = Random.Range (-0.8f, 0.8f);
				float ranZ = Random.Range (-0.8f, 0.8f);
				
				Vector3 randomRot = new Vector3(ranX, ranY, ranZ);
				Vector3 ranFireDir = dir + Vector3.up * ranSpeedUp;
				
				float speed = 100 * randomSpeed;
				
				rigidbodies[i].AddForce(ranFireDir * speed);
				rigidbodies[i].AddTorque(randomRot * 200);
			}
		}
	}

	/// <summary>
	/// Fires at the player when he is alive and no firing clip is playing.
	/// </summary>
	void Fire(Transform barrel, Transform effectPos){
		if (pcscript.health > 0) { 
			if (!animation.IsPlaying ("FirePistol1") && !animation.IsPlaying ("FirePistol2") && !animation.IsPlaying ("FirePistol3")&& !animation.IsPlaying ("FireShotgun")) {

				//Cancel damage if between that cover and the player
				bool wasHit = true;
				
				// The check ray on StepMask allows the shot when its first hit within 50 units is
				// the player, a vent cover, or nothing at all.
				GameObject point = Instantiate (PointHolder, barrel.position, barrel.rotation) as GameObject;
				point.AddComponent<Destroy>();
				point.GetComponent<Destroy>().timer = 2;
				point.transform.LookAt (Player.position);
				RaycastHit rayHit;
				if(Physics.Raycast (point.transform.position, point.transform.forward, out rayHit, 50.0f, StepMask)){
					if(rayHit.collider.gameObject == Player.gameObject){
						wasHit = true;
					}else if(rayHit.collider.transform.root.gameObject.name == "Vent Cover"){
						wasHit = true;
					}else{
						wasHit = false;
					}
				}
				
				if(wasHit){
					// A shot alerts guards within 40 units; standing and crouched styles each pick
					// their firing clip, mixed from Spine1.
					sightBlocked = false;
					MakeSound (transform, 40);
					float damage = 15f;

					if (fightStyle == 1) {
						if(weapon != 3){
							animation ["FirePistol1"].AddMixingTransform (Spine1, true);
							animation.CrossFade ("FirePistol1", 0.02f);
						}else if(weapon == 3){
							animation ["FireShotgun"].AddMixingTransform (Spine1, true);
							animation.CrossFade ("FireShotgun", 0.02f);
						}
					} else if (fightStyle == 2) {
						if (weapon != 3){
							animation ["FirePistol2"].AddMixingTransform (Spine1, true);
							animation.CrossFade ("FirePistol2", 0.02f);
						}else if(weapon == 3){
							animation ["FireShotgun"].AddMixingTransform (Spine1, true);
							animation.CrossFade ("FireShotgun", 0.02f);
						}
					}

					if(weapon != 3){
						RaycastHit hit;
						float distance2 = 10.0f;
						// Pistol: one ray of up to 100 units, turning Barrel toward the player,
						// deals 15 damage, breaks vent covers and pushes rigidbodies with a force
						// of 1000.
						barrel.LookAt (Player.position);
						if (Physics.Raycast (barrel.position, barrel.forward, out hit, 100, coverAndPlayerMask)) {	
							MakeNoise (barrel.position, true, false, 0.2f, clips [2], 20f, 50f);
							GameObject go = Instantiate (EnemyLine, effectPos.position, effectPos.rotation) as GameObject;
							go.GetComponent<LineRenderer> ().SetPosition (0, effectPos.position);
							go.GetComponent<LineRenderer> ().SetPosition (1, hit.point);
							SpawnHitEffect (hit.point, hit.normal, 5, true);

							distance2 = hit.distance;
							if (hit.collider.gameObject.GetComponent<PC1> () != null) {
								hit.collider.gameObject.GetComponent<PC1> ().GetHit (damage, 1);							
							}else if(hit.collider.transform.root.gameObject.name == "Vent Cover"){
								DestroyVent(hit.collider.transform.root.gameObject, barrel.forward);
							}else if(hit.collider.gameObject.GetComponent<Rigidbody>() != null){
								hit.collider.rigidbody.AddForceAtPosition(barrel.forward * 1000, hit.point);
							}
						}
					}else if(weapon == 3){
						MakeNoise (barrel.position, true, false, 0.4f, clips [3], 20f, 50f);
						for(int i = 0; i < 5; i++){
							RaycastHit hit;
							float distance2 = 10.0f; 
							// Shotgun: five pellets, each offset up to 0.06 sideways and
							// vertically per unit forward, about 3.4 degrees, deal 6 each, so up
							// to 30 if all hit.
							float targetX = 0.06f;
							damage = 6f;
							float xRot = Random.Range(-targetX, targetX);
							
							float yRot = Random.Range(-targetX, targetX);
							
							barrel.LookAt (Player.position);
							
							Vector3 rot = barrel.TransformDirection(xRot, yRot, 1f);
							if (Physics.Raycast (barrel.position, rot, out hit, 100, coverAndPlayerMask)) {	

								SpawnHitEffect (hit.point, hit.normal, 1, false);

								GameObject go = Instantiate (EnemyLine, effectPos.position, effectPos.rotation) as GameObject;
								go.GetComponent<LineRenderer> ().SetPosition (0, effectPos.position);
								go.GetComponent<LineRenderer> ().SetPosition (1, hit.point);
								distance2 = hit.distance;
								if (hit.collider.gameObject.GetComponent<PC1> () != null) {
									hit.collider.gameObject.GetComponent<PC1> ().GetHit (damage, 2);							
								}else if(hit.collider.transform.root.gameObject.name == "Vent Cover"){
									DestroyVent(hit.collider.transform.root.gameObject, rot);
								}
							}
						}
					}

					// The cooldown becomes 0.5 seconds for the pistol or 1.2 for the shotgun, and
					// shotCooldown takes whatever coolDown holds.
					if (weapon != 3 && shotCooldown < 0.5f) {
						coolDown = 0.5f;
					} else if (weapon == 3 && shotCooldown < 0.5f) {
						coolDown = 1.2f;
					}

					shotCooldown = coolDown;
				} else {
					// A blocked shot requests the standing style; a guard in another style rerolls
					// and steps at once, and the shot is retried after 0.25 seconds.
					sightBlocked = true;
					nextStyle = 1;
					if(fightStyle != 1){
						fightStyleTimer = 0f;
						stepTimer = 0f;
					}
					shotCooldown = 0.25f;
				}
			}
		}
	}
}
