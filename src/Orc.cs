/*
 * Runs one enemy's frame-by-frame behaviour as a state machine keyed on action: route patrol,
 * fight, search, idle, plus knocked-out and dead handling. Update measures flat distance and
 * facing angles to the player, shares them with the Enemy component, and every 0.05–0.1 s casts a
 * thin capsule at the player to switch into fight or, on losing sight, into a NavMesh search route
 * built by MakePath. Animation events registered in Start or raised by clips call the small public
 * setters, which change damage, lateral drift, turn speed and fire flags that Update then reads.
 * GetHit drives the knock-out, wake and death paths, and death ends in Ragdoll, which removes this
 * component.
 */
using UnityEngine;

public class Orc : MonoBehaviour {
	/// <summary>
	/// Collider-carrying transforms for each body part. Ragdoll makes each one the parent of its
	/// matching bone below, so the physics colliders lead and the skinned bones follow.
	/// </summary>
	public Transform PelvisCol;
	public Transform HeadCol;
	public Transform HelmetCol;
	public Transform Spine1Col;
	public Transform Spine2Col;
	public Transform Spine3Col;
	public Transform Spine4Col;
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
	
	/// <summary>
	/// Animated skeleton bones. Ragdoll re-parents them under the collider transforms above,
	/// alternating collider, bone, collider down each limb.
	/// </summary>
	public Transform Origin;
	public Transform Pelvis;
	public Transform Head;
	public Transform Spine1;
	public Transform Spine2;
	public Transform Spine3;
	public Transform Spine4;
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
    /// <summary>
    /// Origin of the sight capsule cast. Start clones it into lowCoverCheck, two units lower and
    /// parented to this orc, for the shin-height obstacle cast.
    /// </summary>
    public Transform CoverCheck;
    public Transform lowCoverCheck;
    /// <summary>
    /// Layers the sight and low-obstacle capsules can stop on. A hit whose root object is named
    /// "Player" counts as seeing the player, and any other hit counts as blocked.
    /// </summary>
    public LayerMask coverAndPlayerMask;
	public LayerMask controllerMask;
	public LayerMask StepMask;
    public LayerMask StepLosMask;
	public LayerMask InTheWayMask;
    public Transform sideCheck;
    /// <summary>
    /// Set when the sight cast hits something other than the player while not fighting. Cleared as
    /// soon as the player is seen.
    /// </summary>
    private bool isPlayerInCover;
    public Transform PathCheck;
	
	public Transform Player;
    private PC1 pcscript;
    public Transform highPlayer;
    public Transform lowPlayer;
	
	/// <summary>
	/// Horizontal distance to the player. The player's y is replaced with this orc's y before
	/// measuring, so height differences do not count.
	/// </summary>
	public float distance;
    private float aimAngle;
	/// <summary>
	/// Angles in degrees between the pointer transforms and HeadForward. They are used as how far
	/// the player is off the orc's view direction.
	/// </summary>
	public float PCAngle;
    public float PCAngle2;
    public float PCAngleVert;
    /// <summary>
    /// Angles between the pointer transforms and the body rotation. Route and search steering aim
    /// pointPointer at the target with pitch removed, so pointAngle is the remaining yaw error, and
    /// movement waits until it drops below 10.
    /// </summary>
    public float pointAngle;
    public float pointAngle2;
	
	public Transform Pointer;
    public Transform PointerVertical;
	public Transform Pointer2;
	public Transform pointPointer;
	public Transform pointPointer2;
	
	/// <summary>
	/// Fight style. 0 means not yet chosen, and SetCombatType picks one on the next fight frame. 1
	/// walks and shoots, 2 and 3 run, shoot and sidestep, and 4 shoots from behind a low obstacle.
	/// </summary>
	public int combatType;
	public bool isMelee;
	public bool isMeleeShooting;
	
	/// <summary>
	/// Patrol points walked in order by currentPoint. searchRoute instead holds NavMesh path
	/// corners written by MakePath and walked by searchPoint.
	/// </summary>
	public Transform[] route;
	public Vector3[] searchRoute;
    public int currentPoint;
    public int searchPoint;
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
	
	//Used when the orc dies.
	private float dieTimer;
	
	//Flinching and staggering happen when the Orc is hit
	private bool flinching;
	private bool staggering;
	
	public CharacterController controller;
	
	public GameObject selfPrefab;
    public bool soundHeard;
    public Vector3 soundPos;
    public GameObject soundNav;

    //KO skins.
    public Texture2D dead;
	public Texture2D unconcscious;
	
	public GameObject Icon;
	GameObject theIcon;
	
	private bool dontMove;
	private int failedReroutes;
	public GameObject navTemp;
    public LayerMask EnemyMask;
	public Transform Caster;
	
	public GameObject PointHolder;
	
	private int nextStyle;
	
	private bool sightBlocked;
	
	/// <summary>
	/// Sideways part of the local movement vector (lateral, 0, 1). Sidestep animation events set it
	/// to ±0.4 and checkForGuards sets it to 0.5 or 1, so forward moves drift sideways.
	/// </summary>
	private float lateral = 0;
	private float latTimer = 0;
	
	public Transform HeadForward;
	private float searchRotSpeed = 0;
	private int searchRotStage;
	public bool isSearching;
    public bool startedSearch;
    /// <summary>
    /// Stages 3 and 4 form a calm walk-through of searchRoute that ends back on route or idle
    /// without the look-around.
    /// </summary>
    public int searchStage; //stage=0 when not searching; stage 1=searching; stage 2=start lookaround;
							// stage 3 = lost something around here; stage 4 = not noticed
    private bool angleWide;
	
	//Used for AI behaviours
	public int action = 1;  //1=route; 2=fight; 
							//3=non-player target; 4=FoundPlayer; 5=search; 6=idle
	//Movement Type
	public float speed = 6;
	public float walkSpeed = 1;
	public float maxSpeed = 6;
	public int weapon = 1;
	
	public float health = 250;
	public float maxHealth = 250;
	
	public float stamina = 100;
	public string EnemyName = "ORC LEGIONARY";
	public int difficulty = 1;
	
	public float targetDistance = 5;
	/// <summary>
	/// Kept at 0.5 or more whenever the orc sees the player or is hit outside a fight.
	/// </summary>
	private float shotCooldown = 0.5f;
	public float coolDown = 1;
	public int routeDir = 1;
	public bool setRoute = true;
	private float searchTimer = 5;
	private int fightStyle = 1;
	
	private float stepTimer = 1.3f;
	private float stepSpeed = 4;
	
	public bool isLooking = true;

    //Sound variables:
    public float soundReactTimer = 1;
	
	private float stepSoundMin = 1;
	private float stepSoundMax = 6;
	
	private float getHitSoundTimer = 0.2f;
	
	private Vector3 moveDirection3 = Vector3.zero;
    
	private Enemy enscr;
	
	private int timesHit;
	
	private float staggerSpeed;
	public Transform StaggerHold;
	
	private float turnAroundDelay;
	
	public float helmetHealth = 20;
	private float checkIfMovingTimer = 5;
	
	public bool HasLeftRoute;
	
	public GameObject Sound2D;
	public GameObject Sound3D;
	
	public AudioClip[] clips;
	/*clip[0] = shot
	 * clip[1] = voice 1
	 * clip[2] = voice 2
	 * clip[3] = voice 3
	 * clip[5] = search laugh
	 * clip[6] = searchTalk
	 *      [7] = dying
	 *      [8] - [10] = taunts
	 *      */
	 
	public LayerMask VentMask;
	private float searchingSoundTimer;
	/// <summary>
	/// Seconds until the next shot. Fight modes count it down each frame, and FireProjectile
	/// reloads it to 0.25, or to 0.05 during Quickshot.
	/// </summary>
	private float fireDelay = 1;
	private float stepSoundDelay = 0;
	
	public Transform VertDir;
	
	public bool hasShield;
	public bool isHelmeted;
	public GameObject shield;
	
	public bool isPhantom;
	public bool isKnockoutTutorial;
	
	public NavMeshAgent agent;
	public GameObject NavPrefab;
	
	public GameObject StartHold;
	
	private Vector3 lastSpot;
    private int timesDistChecked;
	
	private float fightTurnSpeed = 15;
	private float endRouteTurn;
    private int endRouteTurnStage;
    
	private bool bashTime;
	
	private float leapSpeed;
	
	public EnemyMelee melscr1;
	
	private int nextAttack;
	private bool notTurning=false;

    /// <summary>
    /// -1 means the orc carries no key. Any other value is copied into the power of the Pickup
    /// spawned on death.
    /// </summary>
    public int hasKey = -1;
    public GameObject Key;
    public GameObject SpawnKey;
    public GameObject ProjectileAttack;
    public Transform ProjectileSpawn;
    public GameObject Sword;
    public GameObject SwordBelt;
    public GameObject Lantern;
	private bool stopMove;
    public Material DroppedMaterial;
	public bool isSpecial;
	private float introDelay;
	private bool wasPursuing=false;
	private AudioSource laughing;

    public GameObject Emote; //the 'i give up' emote.

    // When knocked out, the orc has a brief time to get up. If this time ends, they don't get up for a long time.
    public bool isConscious = true;
	public float unconsciousTimer;
	
	private float walkshootTimer = 15;
	
	private float dodgeDelay = 2;
	private float shootingBreak;
	private float shootingBreakTimer;
	private bool holdFire;
	
	/// <summary>
	/// Seconds of slow turning at the start of a close swing, before TurnToPlayer speeds up to 60.
	/// </summary>
	private float slowTurn = 0.16f;
	
	private float dodgeSpeed=0;
	//1 is right, -1 is left
	private bool meleeIsAnimating;
	/// <summary>
	/// Set by the SetSpeed* events and by Dodge. Used as forward speed during attacks and dodges,
	/// and as degrees per second during Melee180.
	/// </summary>
	private float OrcMeleeSpeed;
	/// <summary>
	/// Must be true before the MeleeShoot mix-in can be chosen. Close attacks set it, and switching
	/// into melee from a shooting style clears it.
	/// </summary>
	private bool closedTheDistance;
	private bool justShot;

    private Renderer iconRend;
    /// <summary>
    /// Drive the red/yellow flashing in the last 10 s of unconsciousness. blinkSpeed shrinks each
    /// cycle down to 0.2.
    /// </summary>
    private float blinkTimer = 1;
    private float blinkSpeed = 1;
    private bool isYellow = true;
    private float investigateCheckTimer = 0.2f;
	private bool isIdle;
	public GameObject TeleportEffect;
	public GameObject SpawnedTeleportEffect1;
    public GameObject SpawnedTeleportEffect2;
	public bool willPoint;
    /// <summary>
    /// Keys compared in SetMeshMaterial to pick a material set.
    /// </summary>
    private string Red = "Red";
    private string Yellow = "Yellow";
    private string White = "White";
    /// <summary>
    /// Number of Quickshot shots left. A Quickshot choice resets it to 4 and each Quickshot call to
    /// FireProjectile decrements it.
    /// </summary>
    private int quickfireLimit = 4;
    private bool hasPointedAtPlayer;
    /// <summary>
    /// Seconds spent in melee fight. After 5 s a taunt is chosen once, and SearchAnim resets it.
    /// </summary>
    private float fightDuration = 0;
    private bool hasTaunted = false;

    public Material YellowBody;
    public Material YellowArmor;
    public Material YellowBoots;
    public Material YellowWeapon;
    public Material YellowKnife;

    public Material RedBody;
    public Material RedArmor;
    public Material RedBoots;
    public Material RedWeapon;
    public Material RedKnife;

    public Material WhiteBody;
    public Material WhiteArmor;
    public Material WhiteBoots;
    public Material WhiteWeapon;
    public Material WhiteKnife;

    public Renderer meshRend1;
    public Renderer meshRend2;
    public Renderer meshRend3;
    public Renderer meshRend4;
    public Renderer meshRend5;

    private Vector3 moveDirection = Vector3.zero;
    private Vector3 moveDirection2 = Vector3.zero;
    private float soundDelay;
	private bool islowblocked;
	private float lowCheckTimer;
	private float coverCheckTimer = 1;
	private bool begunIdleShoot;
    public bool isStealthChallenge;
    public StealthChallenge StealthMaster;

    public Door doorToLock;
    private bool hasAwardedKill;
    /// <summary>
    /// Taunt picked after 5 s of melee. 0 is not yet picked, 1 and 2 play clips 8 and 9 before a
    /// MeleeShoot, and 3 plays clip 10 on a leap.
    /// </summary>
    private int nextTaunt;

	/// <summary>
	/// Turns the sword and lantern into loose physics props on layer 16. Removing EnemyMelee and
	/// making its collider solid stops the blade from dealing damage, and the sword is parented
	/// under that freed hit object.
	/// </summary>
	public void DropStuff() {
		Sword.renderer.material = DroppedMaterial;
		Lantern.renderer.material = DroppedMaterial;
		melscr1.gameObject.collider.isTrigger=false;
		melscr1.gameObject.transform.parent=null;
		Sword.GetComponent<MeshCollider>().enabled=true;
		Sword.rigidbody.isKinematic = false;
		melscr1.gameObject.rigidbody.isKinematic=false;
		melscr1.gameObject.layer=16;
		Sword.transform.parent=melscr1.gameObject.transform;
		Destroy(melscr1.gameObject.GetComponent<EnemyMelee>());
		Lantern.GetComponent<MeshCollider>().convex=true;
		Lantern.transform.parent=null;
		Lantern.rigidbody.isKinematic=false;
		Lantern.gameObject.layer=16;
	}
	/// <summary>
	/// Removes the whole orc object. Nothing in this class calls it, so it is left for external
	/// callers such as animation events.
	/// </summary>
	public void FinishDeath() {
			Destroy(this.gameObject);
	} 
	// Use this for initialization
    void Start()
    {
		// Registers events on clips by name. The AnimationEvent time is in seconds, so StopDamage
		// turns the blade off part way through each attack clip. Each sidestep clip starts lateral
		// drift at 0.01 s and stops it at 0.5 s.
		AddAnimEvent(0.625f, "StopDamage", "DrawLeap");
		AddAnimEvent(0.458f, "StopDamage", "VertSwing");

		AddAnimEvent(0.625f, "StopDamage", "Leap");
		AddAnimEvent(0.625f, "StopDamage", "LeapHor");
		AddAnimEvent(0.458f, "StopDamage", "Stab");
		
		AddAnimEvent(0.01f, "SetLatSpeed10", "SidestepR");
		AddAnimEvent(0.5f, "SetLatSpeed0", "SidestepR");
		
		AddAnimEvent(0.01f, "SetLatSpeed10", "SidestepL");
		AddAnimEvent(0.5f, "SetLatSpeed0", "SidestepL");

		// A scene object named "Player" with LookNode1/LookNode2 children and a PC1 component is
		// required. Without it the lookups below fail.
		Player = GameObject.Find("Player").transform;
		lowPlayer = Player.FindChild("LookNode2");
		highPlayer = Player.Find("LookNode1");

        pcscript = Player.GetComponent<PC1>();
        controller = this.gameObject.GetComponent<CharacterController>();
		enscr = this.gameObject.GetComponent<Enemy>();
		// The low check point is a PointHolder clone at CoverCheck, moved 2 units down along its
		// own up axis and parented so it moves with the orc.
		GameObject hold3 = (GameObject)Instantiate(PointHolder, CoverCheck.position, CoverCheck.rotation);
			lowCoverCheck = hold3.transform;
			lowCoverCheck.Translate(new Vector3(0, -2, 0));
			lowCoverCheck.parent = this.gameObject.transform;
			(lowCoverCheck.gameObject).name = "lowCoverCheck";
			// One NavMeshAgent per orc, created inactive. MakePath switches it on only long enough
			// to calculate a path, so it never steers the orc itself.
			GameObject hold4 = (GameObject) Instantiate(NavPrefab, transform.position, transform.rotation);
			agent = hold4.GetComponent<NavMeshAgent>();
			agent.gameObject.SetActive(false);
			
			// An idle orc with no route gets a one-point route at its start pose. Later code
			// indexes route[0], for example in SpawnTeleportEffect, TeleportToRoute and the
			// idle/route return logic.
			if (action==6&&route.Length==0) {
				Transform[] hold4a = new Transform[1];
				GameObject hold5 = (GameObject)Instantiate(StartHold, transform.position, transform.rotation);
				hold4a[0] = hold5.transform;
				route = hold4a;
			} //If the Orc is idle with no route, the hold is set in place of this.
			
			// Remembered so that waking from a knock-out returns the orc to idle instead of
			// patrolling.
			if (action==6) {
				isIdle=true;
			}
			//sets flag if the Orc is idling into route mode, or needs to stay still.
	} 
	// Update is called once per frame
	 void Update() {
		
		// Local forward plus lateral drift, turned into world space. The -10 down vector is
		// applied every live frame as a simple gravity push through the CharacterController.
		moveDirection = new Vector3(lateral, 0, 1); 
		moveDirection = transform.TransformDirection(moveDirection);
		moveDirection2 = new Vector3(1, 0, 0);
		moveDirection2 = transform.TransformDirection(moveDirection2);
		 moveDirection3 = new Vector3(0, -10, 0);
		 moveDirection3 = transform.TransformDirection(moveDirection3);

		Vector3 playerHold;
		Vector3 routeHold;
		Vector3 routeHold2;
		
		if (Player != null) {
			// Flattening the player's height to the orc's means a player 3 units up and 4 units
			// away gives a distance of 4.
			playerHold = new Vector3(Player.position.x, transform.position.y, Player.position.z);
			distance = Vector3.Distance(playerHold, transform.position);
		}
		
		// targetDistance is the flat distance to the current goal. That goal is the route point,
		// or in search (action 5) the current searchRoute corner, or NPTarget in action 3. When
		// the search index has run past the end, targetDistance keeps its last value.
		if (route.Length>0) {
			if (action!=3) {
				routeHold = new Vector3(0,0,0);
				if (action != 5) {
					routeHold = new Vector3(route[currentPoint].position.x, transform.position.y, route[currentPoint].position.z);
				} else if (searchPoint<searchRoute.Length) {
					routeHold = new Vector3(searchRoute[searchPoint].x, transform.position.y, searchRoute[searchPoint].z);
				}
				if (searchPoint<searchRoute.Length||action != 5) {
					targetDistance = Vector3.Distance(routeHold, transform.position);
				}
			} else {
				routeHold2 = new Vector3(NPTarget.position.x, transform.position.y, NPTarget.position.z);
				targetDistance = Vector3.Distance(routeHold2, transform.position);
			}
		}
		
		//PCAngle returns the angle between the player and the Orc's facing direction.
		PCAngle = Quaternion.Angle(Pointer.transform.rotation, HeadForward.rotation);
		PCAngle2 = Quaternion.Angle(Pointer2.transform.rotation, HeadForward.rotation);
		
		// pointAngle is the yaw error to whatever pointPointer was last aimed at. Route and search
		// steering aim it the frame before, so the value lags by one frame.
		pointAngle = Quaternion.Angle(pointPointer.transform.rotation, transform.rotation);
		pointAngle2 = Quaternion.Angle(pointPointer2.transform.rotation, transform.rotation);
		
		// Mirrors angle and distance into the shared Enemy component for other scripts to read.
		enscr.PCAngle=PCAngle;
        enscr.distance=distance;

       // Hand-off with Enemy: a newSound flag from there sets soundHeard once and is consumed.
       // Otherwise this orc's soundHeard is copied back to Enemy.
       if ( enscr.newSound) {
           soundHeard = true;
            enscr.newSound = false;
       } else {
            enscr.soundHeard = soundHeard;
       }
        
        // With the game paused (timeScale 0) no AI, timers or movement run at all.
        if (Time.timeScale != 0) {
            if (health > 0 && isConscious) {
                controller.Move(moveDirection3 * Time.deltaTime);
                //Stamina regeneration:
                if (stamina < 100) {
                    if (action == 1) {
                        stamina = stamina + (3 * Time.deltaTime);
                    } else if (action != 2) {
                        stamina = stamina + (0.5f * Time.deltaTime);
                    }
                }
                // Checked each melee fight frame until a taunt is picked. Integer Random.Range
                // excludes its upper bound, so tauntChance3 is 1 with chance 1/3, giving taunt 3
                // first. Otherwise tauntChance1 is 1 half the time, giving taunt 1.
                if (action == 2 && isMelee && !hasTaunted && nextTaunt == 0) {
                    fightDuration += 1 * Time.deltaTime;
                    if (fightDuration > 5) {
                        int tauntChance1 = Random.Range(1, 3);
                        int tauntChance2 = Random.Range(1, 2);
                        int tauntChance3 = Random.Range(1, 4);
                        if (tauntChance3 == 1) {
                            nextTaunt = 3;
                        } else if (tauntChance1 == 1) {
                            nextTaunt = 1;
                        } else if (tauntChance2 == 1) {
                            nextTaunt = 2;
                        } else {
                            hasTaunted = true;
                        }
                    }
                } //Taunt chance based on time in melee

                if (soundDelay > 0) {
                soundDelay = soundDelay - (1 * Time.deltaTime);
            }
                if (getHitSoundTimer>0) {
			getHitSoundTimer = getHitSoundTimer - (1 * Time.deltaTime);}
				if (searchingSoundTimer>0) {searchingSoundTimer = searchingSoundTimer - (1 * Time.deltaTime);}
				// isSearching mirrors the Searching clip, so search stage 2 ends when that clip
				// finishes.
				if (animation.IsPlaying("Searching")) { isSearching = true;} else {isSearching = false;}
				// After hearing a sound the orc waits soundReactTimer seconds before reacting.
				// HearSound then clears soundHeard, so it reacts once per sound.
				if (soundHeard) {
					soundReactTimer -= 1 * Time.deltaTime;
					if (soundReactTimer <= 0)
					{
						HearSound(soundPos, soundNav);
					}

				}

				if (action != 2) { bashTime = false; } //No turn attack when not in fight
				
				// Latched whenever the orc is anything but patrolling or idle. Nothing in this
				// class clears it. checkPath uses it to decide whether a locked door should stop a
				// route walker.
				if (action != 1 && action != 6) { HasLeftRoute = true; }
				
				// The sight check runs on a random 0.05–0.1 s interval rather than every frame,
				// and is skipped while staggering.
				coverCheckTimer-=1*Time.deltaTime;
				if (coverCheckTimer<=0&&!staggering) {
				//Poorly optimised, but the Orc needs a check for cover.
				CoverCheck.LookAt(lowPlayer);
                // Cast length grows with player distance. For example, distance 30 casts 100, 200
                // casts 400, and 1000 casts 1500.
                float coverCheckDist = 100;
                if (distance <40) {
                    coverCheckDist = 100; } else if (distance >= 40 && distance <150) {
                    coverCheckDist = 200; } else if (distance >=150 && distance < 400) {
                    coverCheckDist = 400; } else if (distance >=400 && distance <800) {
                    coverCheckDist = 900; } else if (distance >=800 ) {
                    coverCheckDist = 1500; }
                    //range depends on distance from player.
                    RaycastHit hit;
            // A short capsule, 0.2 tall with radius 0.1, swept from CoverCheck toward the player's
            // low look node. The first collider hit on coverAndPlayerMask decides sight or cover.
            if (Physics.CapsuleCast(CoverCheck.position+Vector3.up*0.1f, CoverCheck.position-Vector3.up*0.1f, 0.1f, CoverCheck.forward, out hit, coverCheckDist, coverAndPlayerMask)) {

				if (hit.transform.root.gameObject.name == "Player") {	//See Player
						bool SeesPlayer = true;
                        bool canSeeDown = false;
                    
                        // Peripheral band from 80 to 100 degrees. haveTop = 1 - distance/20 within
                        // 20 units, and haveLegs = 1 - (PCAngle-80)/20, times 1.5 if the player
                        // moves or jumps at speed 5. A sum of 1 or more is seen. At distance 10
                        // and 90 degrees, 0.5 + 0.5 is seen; at 95 degrees, 0.5 + 0.25 is not.
                        if (PCAngle < 100 && PCAngle >= 80) {
                            float haveTop =1;
                            if (distance <20) {
                                haveTop = 1-(distance/20);
                            } else {
                                haveTop = 0;
                            }
                            float haveLegs = 1;
                            if (PCAngle<100) {
                                haveLegs = 1-((PCAngle-80)/20);
                            } else {
                                haveTop =0;
                            }
                            if (pcscript.speed == 5) {
                                if (pcscript.moving || pcscript.jumping) {
                                    haveLegs *= 1.5f;
                                }
                            }
                            if ((haveTop+haveLegs) >= 1) {
                                canSeeDown = true;
                            } else {
                                canSeeDown = false;
                            }
                            // A player more than 4 units above the orc is never noticed
                            // peripherally.
                            if (pcscript.transform.position.y-transform.position.y >4) {
                             canSeeDown = false;
                         }
                        }
							// Inside view, close fast movement within 8 is always seen. Otherwise
							// height hides the player: above 3.5 within 5 units, above 4.5 from 5
							// to 8, and above 5.5 beyond 8.
							if (PCAngle < 80 || canSeeDown) {
								SeesPlayer = true;
                             if (distance < 8 && pcscript.speed == 5 && (pcscript.moving || pcscript.jumping)) {
                                SeesPlayer = true;
                             } else { 
                             
                            float playerDiff = pcscript.transform.position.y-transform.position.y;
    						if (distance <=5 && playerDiff >3.5f) {
    							SeesPlayer = false;
    						} else if (distance >5 && distance <=8 && playerDiff >4.5f) {
    							SeesPlayer = false;
    						} else if (distance > 8 && playerDiff >5.5f) {
    							SeesPlayer = false;
    						}
                         }

							} else { //Outside the field of view, only nearby fast movement is noticed.
                                if (distance < 8 && pcscript.speed == 5) {
                                    if (pcscript.moving || pcscript.jumping) {
                                        SeesPlayer = true; 
                                    } else {
                                        SeesPlayer = false;
                                    } 
                                } else {
									SeesPlayer = false; 
								} }
						
							// On a fresh sighting outside fight, the optional Discover point plays
							// only once per orc. The first shot is delayed by a random 0.15–1 s.
							if(SeesPlayer) {
                            if (action != 2 && action != 3) {
                                if (willPoint && !hasPointedAtPlayer) {
                                    animation.CrossFade("Discover", 0.1f);
                                    hasPointedAtPlayer = true;
                                }
                                fireDelay = Random.Range(0.15f, 1);
                            } //The first time they see the player, the Orcs will have a cooldown of a max of 1 second.

							seenPlayerTime = 0; //Player has not lost sight
							isPlayerInCover = false;
							if (action != 2 && shotCooldown < 0.5f) { shotCooldown = 0.5f;}

                        // Voice bark rate-limited by soundDelay (3 s). Random.Range(1,21) yields
                        // 1–20, so the low-health special call has a 1 in 20 chance. Otherwise one
                        // time in three, or always when melee or within 8, clip 1 plays, and clip
                        // 3 otherwise.
                        if (action != 2 && soundDelay <= 0) {
                            int soundCall = Random.Range(1, 21);
                            if (action == 5 && health >150 && pcscript.health <=30 && soundCall == 1) { //Searching enemies can call for undetected if low on health.
                                MakeNoise(transform.position, true, false, 0.9f, clips[2], 2, 15, true);
                            } else { 
    							int soundCall2 = Random.Range(1,4);
                        if (soundCall2 == 1 || isMelee || distance <8) { MakeNoise(transform.position, true, false, 0.9f, clips[1], 2, 15, true); }
                        else {MakeNoise(transform.position, true, false, 1, clips[3], 2, 15, true);}
							}
                            soundDelay= 3;
                        }

							// The player's Detections counter rises only when the orc was
							// patrolling or idle, not when re-spotting during a search.
							if (action == 1 || action == 6) { pcscript.Detections++; }
							    //Used in stealth challenge
								if (doorToLock != null) {
									doorToLock.Lock();
								}

								// Entering fight also clears search state, so a later loss of
								// sight starts a fresh search.
								action = 2;
                        if (isStealthChallenge && !StealthMaster.isTriggered) {
                            StealthMaster.StartFight();
                            
                        }
                        startedSearch = false;
                        searchTimer = 10;
                        isLooking = false;
							}
				} else if (action == 2) { //can't see the player
									bool notVent = true;
									if (hit.transform.root.gameObject.name == "Vent Cover") {
										GameObject vent = hit.transform.root.gameObject;
										if (vent.transform.FindChild("ventCoverBroken") != null)
										{ notVent = false; } else {notVent = true;}
									}
									if (notVent) {
									
									// MakePathToPlayer fills searchRoute. A non-empty path makes
									// the orc run it at speed 5 (search stage 1). An empty path
									// makes it look around on the spot (stage 2).
									MakePathToPlayer();
									
									combatType=0;
									if (searchRoute.Length>0) {
									if (soundDelay <= 0) {
                                        MakeNoise(transform.position, true, false, 0.8f, clips[5], 2, 15, true);
											soundDelay = 5;
									}
                                        // Alerts Guards and Wardens within 20 units of this orc.
                                        MakeSound(transform, 20);
									searchPoint=0;
									action =5;
									lateral=0;
									searchStage=1;
									startedSearch=false;
									speed=5;
									searchTimer=10;
									isLooking = false;
									targetDistance=5;
                                    } else {
                                        if (soundDelay <= 0) {
                                            MakeNoise(transform.position, true, false, 0.7f, clips[6], 2, 15, true);
                                            soundDelay = 5;
                                        }
                                        action = 5;
                                        searchStage = 2;
                                        isLooking = true;
                                        SearchAnim();
                                    startedSearch=true;
                                    }
                                    //They don't seek out vents they can't see into.
									}
				} else {
									// Not fighting and the cast hit something else: only the cover
									// flag changes.
									isPlayerInCover = true;
				}
							}
                        // Door look-ahead rides on the same timer as the sight check, and the
                        // timer is re-armed here with a random 0.05–0.1 s.
                        checkPath();
						coverCheckTimer = Random.Range(0.05f, 0.1f);
				}
				//Processing movement speeds:
				if (staggering) {
					// Stagger pushes the orc backward along its facing. staggerSpeed drains at
					// 12/s, so a start of 6 gives half a second of push, and the look-at holder is
					// destroyed when it runs out.
					if (staggerSpeed > 0) {
						controller.Move(moveDirection * -staggerSpeed * Time.deltaTime);
						staggerSpeed = staggerSpeed - (12 * Time.deltaTime);//Backing away from the total
						if (staggerSpeed <= 0) { Destroy(StaggerHold.gameObject); } //Removes the staggering lookat holder.
					}
				} else if (action==1&&!animation.IsPlaying("LostHim")&&!animation.IsPlaying("WakeUp")&&!animation.IsPlaying("Sheathe")) { //Route mode
				
                // Arrival radius is 0.25. Forward on a 3-point route goes 0→1→2. At 2 a
                // non-circular route flips routeDir to 2, steps back to 1 and plays EndOfRoute.
                // Circular or single-point routes wrap to 0 instead.
                if (targetDistance < 0.25f) {
                    if (routeDir == 1) {
                        if (currentPoint < route.Length - 1) {
                            currentPoint += 1;
                        } else if (circularRoute || route.Length == 1) {
                            currentPoint = 0;
                        } else {
                            routeDir = 2;
                            currentPoint -= 1;
                            animation.CrossFade("EndOfRoute", 0.5f);
                            endRouteTurnStage = 0;
                            endRouteTurn = 0;
                        }
                    } else if (routeDir == 2) {
                        // Backward walking mirrors the forward case. At point 0 a non-circular
                        // route flips forward to point 1, and a circular one wraps to the last
                        // point.
                        if (currentPoint > 0) {
                            currentPoint -= 1;
                        } else if (circularRoute) {
                            currentPoint = route.Length - 1;
                        } else {
                            routeDir = 1;
                            currentPoint += 1;
                            animation.CrossFade("EndOfRoute", 0.5f);
                            endRouteTurnStage = 0;
                            endRouteTurn = 0;
                        }
                    }
                }

				if (action == 1) {
                    // During EndOfRoute the turn is driven by endRouteTurn, which
                    // EndRouteTurnSpeed events step between 240 and 0 degrees per second.
                    if (animation.IsPlaying("EndOfRoute")) {
						transform.Rotate(transform.up * -endRouteTurn  * Time.deltaTime);
					} else {	
                    // Yaw-only steering toward the route point at Slerp rate 3. The orc walks at
                    // walkSpeed only once within 10 degrees, so it turns in place first.
                    pointPointer.LookAt(route[currentPoint]);
					pointPointer.eulerAngles = new Vector3 (0, pointPointer.eulerAngles.y, 0);
					Quaternion  routeRot = Quaternion.LookRotation(route[currentPoint].position - transform.position);
					routeRot.x =0; routeRot.z=0;
					transform.rotation = Quaternion.Slerp(transform.rotation, routeRot, 3 * Time.deltaTime);
					
					if (pointAngle < 10) { speed = walkSpeed; controller.Move(moveDirection*speed*Time.deltaTime); animation.CrossFade("Walk", 0.5f);}
					}
				}
				} else if (action==2&&!animation.IsPlaying("WakeUp")) {
					// A special orc blocks the player's attract-enemies ability for the whole
					// fight. It is restored on death or when the orc returns to idle.
					if (isSpecial) {
						pcscript.canAttractEnemies=false;
					}
				// Fight logic waits for Discover and Introduce to finish.
				if (!animation.IsPlaying("Discover")&&!animation.IsPlaying("Introduce")&&introDelay<=0) {
					//Processing melee behaviours
					//Shooting based 2 close, medium, far available 'states' of enemy
					lowCheckTimer=lowCheckTimer-(1*Time.deltaTime);
					if (lowCheckTimer<=0) {LowObstacleCheck();}
				if (combatType==0) {SetCombatType();}
				
				if (isMelee&&combatType!=4) {
						// Any running draw, attack or shoot clip blocks choosing a new attack this
						// frame.
						if (animation.IsPlaying("Draw")|| (animation.IsPlaying("LeapHor"))|| (animation.IsPlaying("Quickshot")) || (animation.IsPlaying("Melee180")) || (animation.IsPlaying("MeleeShootEnd")) || (animation.IsPlaying("MeleeShootIdle")) || (animation.IsPlaying("MeleeShoot")) || animation.IsPlaying("DrawLeap") || animation.IsPlaying("Leap")|| animation.IsPlaying("Stab") || (animation.IsPlaying("VertSwing"))||animation.IsPlaying("HorSwing") || animation.IsPlaying("MeleeShoot")|| isMeleeShooting) { meleeIsAnimating=true;} else { meleeIsAnimating = false; } //This is used to cancel the melee attack selection
						// Integer range 1–2, a coin flip for the MeleeShoot mix-in.
						int offSwingShootChance = Random.Range(1,3);//Used for the mix in of melee-shoot attack inplace of the horiz swing.
						if (!meleeIsAnimating) {
							// MeleeShoot mix-in needs the player 4 to 10 away, the last pick not a
							// shot, the gap already closed once, and the coin flip. Taunts 1 and 2
							// fire here once. shootingBreakTimer of 1.2–3 s bounds the volley.
							if (distance >4 && distance<10 && !justShot && closedTheDistance && offSwingShootChance ==1) {
                            if (!hasTaunted && nextTaunt != 0 && nextTaunt != 3) {
                                    if (nextTaunt == 1) {
                                        MakeNoise(transform.position, true, false, 1, clips[8], 2, 15, true);
                                    } else if (nextTaunt == 2) {
                                        MakeNoise(transform.position, true, false, 1, clips[9], 2, 15, true);
                                    }
                                hasTaunted = true;
                            } //Plays a taunt if not done already

							animation.CrossFade("MeleeShoot", 0.3f);
							isMeleeShooting=true;
							shootingBreakTimer=Random.Range(1.2f, 3);
							justShot = true;
						} else if (distance <=4.5 &&distance>2.5f && PCAngle<20) { //Player between 2.5 and 4.5 and in front
							int meleeAttack = Random.Range(1,4);
							if (meleeAttack == 1) {
                                animation.CrossFade("Leap", 0.25f); 
                                if(!hasTaunted && nextTaunt == 3) {
                                    MakeNoise(transform.position, true, false, 1, clips[10], 2, 15, true);
                                    hasTaunted = true;
                                }
                            } else if (meleeAttack == 2) { 
                                animation.CrossFade("LeapHor", 0.25f);
                                if(!hasTaunted && nextTaunt == 3) {
                                    MakeNoise(transform.position, true, false, 1, clips[10], 2, 15, true);
                                    hasTaunted = true;
                                }
                            } else if (meleeAttack == 3) { 
                                fireDelay = 0;
                                quickfireLimit=4;
                                print("set limit at " + Time.time);
                                animation.CrossFade("Quickshot", 0.25f);}

							justShot = false;
							closedTheDistance = true;
						}
						else if (distance <= 2.5f) { //player 2.5 or closer
							slowTurn = 0.16f;
							int meleeAttack = Random.Range(1,4);
							if (meleeAttack == 2) {animation.CrossFade("VertSwing", 0.2f);}
							else if (meleeAttack ==3) {animation.CrossFade("Stab", 0.2f);}
							
							justShot = false;
							closedTheDistance = true;
							OrcMeleeSpeed = 4;
							
						} else if (distance >4.5f ) {
							animation.CrossFade("MeleeRun", 0.3f);
						} else { TurnToPlayer(15);}
					} //create new attack
					// The run moves 7 units/s, pausing within 1.5 so it does not push into the
					// player.
					if (animation.IsPlaying("MeleeRun")) { //Chasing the player
						if (distance > 1.5f){ controller.Move(moveDirection*7* Time.deltaTime);}
						TurnToPlayer(15);
					} else if (animation.IsPlaying("DrawLeap")||(animation.IsPlaying("Leap"))||animation.IsPlaying("LeapHor")|| animation.IsPlaying("Stab")||(animation.IsPlaying("VertSwing"))||animation.IsPlaying("HorSwing")) { //Slashing, moving foward ones with low turn speed
					if (notTurning) {} else {
						slowTurn -= 1 * Time.deltaTime;
						if (slowTurn <= 0) { TurnToPlayer(60); } else { TurnToPlayer(10); }
						}
						if (PCAngle > 30 || distance > 1.75f) {
						if (distance <6) {
						controller.Move(moveDirection*OrcMeleeSpeed* Time.deltaTime); }
						} //overshoot causes seeming 'failture' and cooldown to happen.
					} else if (isMeleeShooting) {
						if (animation.IsPlaying("MeleeShoot")) {
							TurnToPlayer(10);} else {TurnToPlayer(40);}
						//All other shooting anmations do not finish shoot ongoing process
						if (!animation.IsPlaying("MeleeShoot")) {
							animation.CrossFade("MeleeShootIdle", 0.3f);
							fireDelay -= 1 * Time.deltaTime;
							if (fireDelay <=0) { FireProjectile(5, 5);} //counterbalance the blitz shooting
							shootingBreakTimer -=1 * Time.deltaTime;
							if (shootingBreakTimer <= 0 || distance<2.5f) {
								animation.CrossFade("MeleeShootEnd", 0.2f);
								isMeleeShooting=false;
								fireDelay=0.5f;
								shootingBreakTimer =3;
								} //Halting the attack
						} 
					} else if (animation.IsPlaying("Quickshot")) {
						TurnToPlayer(30); //Better tracking on pistol
						if (!holdFire) {
						fireDelay=fireDelay-(1*Time.deltaTime);
						if (fireDelay <=0) {
						FireProjectile(2,2);
						}} //check for hold fire during dodges:
						
					} else if (animation.IsPlaying("MeleeShootEnd")) {
						TurnToPlayer(15);
					} else if (animation.IsPlaying("Melee180")) {
						if (PCAngle > 5) {
						transform.Rotate(transform.up *OrcMeleeSpeed* Time.deltaTime); }
					}
					
				} else if (combatType==1) { //shooting run mode far at start, melee afterwards
					
					animation.CrossFade("ShootWalk", 0.5f);
					TurnToPlayer(10);
					if (PCAngle < 90) { controller.Move(moveDirection*2.5f*Time.deltaTime);} //start walking to player
					walkshootTimer=walkshootTimer-(1*Time.deltaTime);
					fireDelay=fireDelay-(1*Time.deltaTime);
					if (walkshootTimer<=0 || distance <6) { animation.CrossFade("Draw", 0.5f); isMelee = true; closedTheDistance=false; } else if (fireDelay <=0) { 
						FireProjectile(2.5f, 2.5f);
					}} else if (combatType==2) {  //shooting run mode mid ranged fighter
						
						// While no dodge or sidestep clip plays, the orc runs at 6 and shoots.
						// Within 4.5 and in front it leaps in from over 3 units, or draws if
						// closer. During sidesteps it moves at OrcMeleeSpeed with lateral drift
						// from the sidestep events.
						if (!animation.IsPlaying("DodgeR") && !animation.IsPlaying("DodgeL")&& !animation.IsPlaying("SidestepR") && !animation.IsPlaying("SidestepL")) {
						animation.CrossFade("ShootRun", 0.5f);
					TurnToPlayer(14);
					if (PCAngle < 90) { controller.Move(moveDirection*6*Time.deltaTime);} //start walking to player
					dodgeDelay -=1*Time.deltaTime;
         
					if (distance <=4.5f) { 
						if(distance >3 && PCAngle <=30) {animation.CrossFade("DrawLeap", 0.3f); OrcMeleeSpeed=6; isMelee = true; closedTheDistance=false;}
						else if (PCAngle <=30) { animation.CrossFade("Draw", 0.5f); isMelee = true; closedTheDistance=false;}
					} //get close
					else if (dodgeDelay <=0) { Dodge(); } //check for dodge
						} else {controller.Move(moveDirection*OrcMeleeSpeed*Time.deltaTime);}
					
					
					// Shooting stops for good once isMelee is set by a draw.
					if (!holdFire && !isMelee) {
						fireDelay=fireDelay-(1*Time.deltaTime);
					if (fireDelay <=0) {
						FireProjectile(3,3);
					}}  //check for sidestep and dodging for melee check
					
					//Finding breaks in shooting sections during no dodging
					if ( !animation.IsPlaying("DodgeR") && !animation.IsPlaying("DodgeL")&& !animation.IsPlaying("SidestepR") && !animation.IsPlaying("SidestepL")) {
                        shootingBreakTimer -= 1 * Time.deltaTime;
						if (shootingBreakTimer <=0) {holdFire=true; shootingBreak=Random.Range(1, 2); shootingBreakTimer=5; }
						if (shootingBreak >0) {
							shootingBreak-=1*Time.deltaTime;
							if (shootingBreak <=0) { shootingBreakTimer=Random.Range(3,5); holdFire=false; }} }
					//Doing shortstop holdFire breaks, to prevent 'spam fire'
					}
					
					else if (combatType==3) {  //shooting run mode
						
						if (!animation.IsPlaying("SidestepR") && !animation.IsPlaying("SidestepL")&& !animation.IsPlaying("SidejumpR") && !animation.IsPlaying("SidejumpL")) {
				 animation.CrossFade("ShootRun", 0.5f);
					TurnToPlayer(14);
					if (PCAngle < 90) { controller.Move(moveDirection*6*Time.deltaTime);} //start walking to player
					dodgeDelay -=1*Time.deltaTime;
         
					if (distance <=4.5f) { 
						if(distance >3 && PCAngle <=30) {animation.CrossFade("DrawLeap", 0.3f); OrcMeleeSpeed=6; isMelee = true; closedTheDistance=false;}
						else if (PCAngle <=30) { animation.CrossFade("Draw", 0.5f); isMelee = true; closedTheDistance=false;}
					} //get close
					else if (dodgeDelay <=0) { Dodge(); } //check for dodge
						} else {controller.Move(moveDirection*OrcMeleeSpeed*Time.deltaTime);}
						
						if (animation.IsPlaying("SidestepR") || animation.IsPlaying("SidestepL")) {
							TurnToPlayer(40);
						}
					
					if (!holdFire && !isMelee) {
						fireDelay=fireDelay-(1*Time.deltaTime);
					if (fireDelay <=0) {
						FireProjectile(3,3);
					}}  //check for sidestep and dodging for melee check
					
					//Finding breaks in shooting sections during no dodging
					if ( !animation.IsPlaying("SidestepR") && !animation.IsPlaying("SidestepL")&& !animation.IsPlaying("SidejumpR") && !animation.IsPlaying("SidejumpL")) {
                        shootingBreakTimer -= 1 * Time.deltaTime;
						if (shootingBreakTimer <=0) {holdFire=true; shootingBreak=Random.Range(1, 2); shootingBreakTimer=5; }
						if (shootingBreak >0) {
							shootingBreak-=1*Time.deltaTime;
                            
							if (shootingBreak <= 0) {
                            
                            shootingBreakTimer = Random.Range(3, 5); holdFire = false; } }}
					//Doing shortstop holdFire breaks, to prevent 'spam fire'
					
					} //sidestep option
					else if (combatType == 4) { //Low obstacle fightstyle
                        if (!animation.IsPlaying("Draw")) {
						if (!begunIdleShoot) {
							animation.CrossFade("MeleeShoot", 0.5f);
							begunIdleShoot = true;
						}
						TurnToPlayer(15);
                        if (!animation.IsPlaying("MeleeShoot") && begunIdleShoot) {
                            animation.CrossFade("MeleeShootIdle", 0.3f);
							fireDelay -= 1 * Time.deltaTime;
							if (fireDelay <=0) { FireProjectile(4, 3);} //counterbalance the blitz shooting
						}}
						
						if (!islowblocked) {
							if (distance>8) {
								animation.CrossFade("Sheathe", 0.4f);
								isMelee=false;
								combatType=0;
							} else {animation.CrossFade("MeleeShootEnd", 0.2f);
								isMeleeShooting=false;
								fireDelay=0.5f;
								shootingBreakTimer =3;
								isMelee=true;
								combatType=0;
								}
						}
					}
					} else if (animation.IsPlaying("Discover")) {
						TurnToPlayer(20);
					}
				//Fighting behaviours END
				} else if (action==5&&!animation.IsPlaying("WakeUp")) {
					//Searching behaviours: using order: FindCloseNode; Move to node; on arrival - look around; end or move again.

                    wasPursuing=true;
					// Stuck test outside the look-around. The position is recorded, and 5 s later
					// the flat movement is compared. Under 1 unit triggers a recheck after 2 s,
					// and still under 1 unit counts as stuck. A zero lastSpot means nothing is
					// recorded yet.
					if (searchStage != 2) {
					checkIfMovingTimer-=1*Time.deltaTime;
						if (checkIfMovingTimer<=0)
						{
							if (lastSpot==new Vector3(0,0,0)) {
								lastSpot=transform.position; checkIfMovingTimer=5;
							}
							else if (timesDistChecked <=0) {
								Vector3 spot= new Vector3 (transform.position.x, lastSpot.y, transform.position.z);
							var movedDist= Vector3.Distance(lastSpot, spot);
							if (movedDist <1 ) {
								checkIfMovingTimer=2; timesDistChecked = 1;
							} else {
								checkIfMovingTimer=5; timesDistChecked = 0; lastSpot= transform.position;
							}
						} 
							else { 
							Vector3 spot= new Vector3 (transform.position.x, lastSpot.y, transform.position.z);
							var movedDist= Vector3.Distance(lastSpot, spot);
							if (movedDist <1 ) {
								checkIfMovingTimer=5; timesDistChecked = 0; lastSpot=new Vector3(0,0,0);
								// A stuck calm walk-through (stage 3) gives up to idle. Otherwise
								// dontMove makes the next block start the look-around.
								if (searchStage==3) {
									action=6;
								} else {
									dontMove=true;
								}
						
						} else { checkIfMovingTimer=5; timesDistChecked = 0; lastSpot= transform.position; } 
						}
						//Second check after a short delay: if the Orc still hasn't moved, it is flagged as stuck.
					}
                    } //Setting checkMoving timer and the conditions it has been met.
					// A stopped orc mid-route, for example blocked by a closed door or stuck,
					// looks around where it is instead.
					if (dontMove && !startedSearch && searchStage ==1) {
						isLooking=true;
						startedSearch = true;
						SearchAnim();
						searchStage = 2;
					} //Reactivated after a disruption to the investigate route
					// Corners count as reached within 1 unit. At the last corner the orc may
					// mutter (50% when soundDelay allows) and starts the look-around.
					if (searchStage==1) {
                        investigateCheckTimer -= 1 * Time.deltaTime;
						if (targetDistance < 1) {
							if(searchPoint < searchRoute.Length-1) { searchPoint++;
							} else { 
                                if (soundDelay<=0) {
                                    int soundcall  = Random.Range(1,3);
                                    if (soundcall ==1) {
                                        MakeNoise(transform.position, true, false, 0.7f, clips[6], 2, 15, true);
                                        }
								soundDelay=3;
								}
								searchStage = 2;
							isLooking = true;
							SearchAnim();
							startedSearch=true;
							}
						} else {
                            //Further check to break the investigating enemy if they have got really close to the node. Adds delay between checks
                            if (searchPoint >= searchRoute.Length - 1 && targetDistance < 4 && investigateCheckTimer <= 0) {
                                bool IsGuardInFront = GuardCheckFront();
                                if (IsGuardInFront) {
                                    searchStage = 2;
                                    isLooking = true;
                                    SearchAnim();
                                    startedSearch = true;
                                } else {
                                    investigateCheckTimer = Random.Range(0.2f, 0.35f);
                                }
                            }
						}

							// Steering is faster than on patrol (Slerp rate 10), and the orc runs
							// at speed 5 once within 10 degrees.
							if (searchStage ==1) {
                            pointPointer.LookAt(searchRoute[searchPoint]);
					pointPointer.eulerAngles = new Vector3 (0, pointPointer.eulerAngles.y, 0);
					Quaternion  routeRot = Quaternion.LookRotation(searchRoute[searchPoint] - transform.position);
					routeRot.x =0; routeRot.z=0;
					transform.rotation = Quaternion.Slerp(transform.rotation, routeRot, 10 * Time.deltaTime);
					
								if (pointAngle < 10) { controller.Move(moveDirection*speed*Time.deltaTime); animation.CrossFade("ShootRun", 0.3f); angleWide = false;}  else {
							if (!angleWide) {
								angleWide = true;}
						}
					}
					}
					// The look-around spins at searchRotSpeed, stepped by RotSpeed events, while
					// Searching plays. Once it ends, a melee orc sheathes first, and the next
					// frames play LostHim and return to route at point 1, or to idle for a
					// one-point route.
					if (searchStage==2) {
						//turning
						if (isSearching) {
							transform.Rotate(transform.up * searchRotSpeed * Time.deltaTime);
						} else if (!isSearching) {
							if (isMelee) { animation.CrossFade("Sheathe", 0.4f); isMelee=false;} else if(!animation.IsPlaying("Sheathe"))
							{
								animation.CrossFade("LostHim", 0.5f);
									speed = walkSpeed;
									targetDistance=10;
									searchStage=0;
								    isSearching = false;
                                    startedSearch=false;
								if (route.Length > 1)
								{action =1; currentPoint=1; routeDir=1;} else {action=6;}
							}
						} }
                    // The calm walk-through moves at walkSpeed along searchRoute without running
                    // or looking around, then goes to stage 4 at the last corner.
                    if (searchStage == 3)
                    {
                        //turning state: first time the orc notices something interesting around here
                        if (targetDistance < 1)
                        {
                            if (searchPoint < searchRoute.Length - 1)
                            { searchPoint++; }
                            else
                            {
                                searchStage = 4;
                            }
                        }

                        if (searchStage == 3)
                        {
                            if (searchRoute.Length > 0)
                            {
                                pointPointer.LookAt(searchRoute[searchPoint]);
                                pointPointer.eulerAngles = new Vector3(0, pointPointer.eulerAngles.y, 0);
                                Quaternion routeRot = Quaternion.LookRotation(searchRoute[searchPoint] - transform.position);
                                routeRot.x = 0; routeRot.z = 0;
                                transform.rotation = Quaternion.Slerp(transform.rotation, routeRot, 5 * Time.deltaTime);
                            }
                            if (pointAngle < 10)
                            {
                                speed = walkSpeed; controller.Move(moveDirection * speed * Time.deltaTime); animation.CrossFade("Walk", 0.5f);
                            }
                        }

                        
                    }

                    // Calm exit: same return to route or idle as after a search, but without
                    // LostHim. The currentPoint and routeDir are kept.
                    if (searchStage == 4) {
                        if (isMelee) { animation.CrossFade("Sheathe", 0.4f); isMelee = false; }
								if (route.Length > 1)
								{action =1;} else {action=6;}
                            speed = walkSpeed;
                            targetDistance = 10;
                            searchStage = 0;
                            startedSearch = false;
                        
                    }

						//Leaving search mode calmly:
					
				} else if (action==6&&!animation.IsPlaying("LostHim")&&!animation.IsPlaying("WakeUp")&&!animation.IsPlaying("Sheathe")) { //Stand idle mode
					// A special orc re-enables the player's enemy attraction when it settles into
					// idle.
					if (!isSpecial) {
                        animation.CrossFade("Idle", 0.3f);
                    } else {
						wasPursuing=false;
						pcscript.canAttractEnemies=true;
						animation.CrossFade("Idle", 0.3f);
					}
                }
            } else if (!isConscious) {
                // Unconscious countdown. At zero the orc wakes with stamina equal to its health,
                // returns to its idle or route state, shows red materials and removes its icon.
                unconsciousTimer -= 1 * Time.deltaTime;
                if (unconsciousTimer <= 0) {
									animation.CrossFade("WakeUp", 0.5f);
                    blinkTimer = 1;
                    blinkSpeed = 1;
					isConscious = true; if (isIdle) { action=6;} else {
									action = 1; speed = walkSpeed; }
					stamina = health;
                    SetMeshMaterial(Red);
					unconsciousTimer=0;
                    if (theIcon != null) { Destroy(theIcon); }
                } else {
                    // In the last 10 s it flashes. Red shows after blinkTimer reaches 0, and
                    // yellow after it reaches -blinkSpeed, each time cutting blinkSpeed by 0.15
                    // down to 0.2. From a start of 1 the flashes come at 1, 0.85, 0.7… second
                    // intervals.
                    if (unconsciousTimer <= 10) {
                        blinkTimer -= 1 * Time.deltaTime;
                        if (blinkTimer <= 0 && isYellow) {
                            SetMeshMaterial(Red);
                            isYellow = false;
                        } else if (blinkTimer <= -blinkSpeed && !isYellow) {
                            SetMeshMaterial(Yellow);
                            isYellow = true;
                            if (blinkSpeed > 0.2f) {
                                blinkSpeed -= 0.15f;
                            }
                            if (blinkSpeed < 0.2f) {
                                blinkSpeed = 0.2f;
                            }
                            blinkTimer = blinkSpeed;
                        }
                    }
                // The Unconscious loop takes over only after the KnockedOut fall clip has
                // finished.
                if (!animation.IsPlaying("KnockedOut")) { animation.CrossFade("Unconscious", 0.3f); }
                }
            }
        }
	}
	
	
	/// <summary>
	/// Probes each side for sidestep room. A 2-unit StepMask ray blocks that side outright.
	/// Otherwise, from a point offset 1 unit that way and aimed at the player, the StepLosMask ray
	/// must hit the player first, and the controllerMask ray must hit this orc or nothing. The
	/// probe objects delete themselves after 2 s through their Destroy timer.
	/// </summary>
	private void Step() {
		
        //Orc test side collision:
		RaycastHit hit;
			bool canMoveLeft = true;
		bool canMoveRight = true;
        int rightOrLeft = 1;
        GameObject tObj = (GameObject)Instantiate(PointHolder, sideCheck.position, sideCheck.rotation);
        tObj.transform.Translate(tObj.transform.right * -1);
        tObj.AddComponent<Destroy>();
        tObj.GetComponent<Destroy>().timer = 2;
        tObj.transform.LookAt(Player.position);
        GameObject tObj2 = (GameObject)Instantiate(PointHolder, sideCheck.position, sideCheck.rotation);
        tObj2.transform.Translate(tObj2.transform.right);
        tObj2.AddComponent<Destroy>();
        tObj2.GetComponent<Destroy>().timer = 2;
        tObj2.transform.LookAt(Player.position);
			
		if (Physics.Raycast (sideCheck.position, transform.right, out hit, 2, StepMask)) {
					 
					canMoveLeft=false;
				
		} else {

            if (!sightBlocked) {
                if (Physics.Raycast(tObj2.transform.position, tObj2.transform.forward, out hit, 50, StepLosMask)) {

                            if (hit.collider.gameObject == Player.gameObject) {
                                if (Physics.Raycast(tObj2.transform.position, tObj2.transform.forward, out hit, 50, controllerMask)) {

                                    if (hit.collider.gameObject == this.gameObject) {
                                        canMoveLeft = true;
                                    } else {
                                        canMoveLeft = false;
                                    }
                                } else {
                                    canMoveLeft = true;
                                }
                            } else {
                                canMoveLeft = false;
                            }

                            }
                        }
		}// check for LOS
		if  (Physics.Raycast (sideCheck.position, -transform.right, out hit, 2, StepMask)) {
			
					canMoveRight=false;
				
		} else {
        if (!sightBlocked) {
            if (Physics.Raycast(tObj.transform.position, tObj.transform.forward, out hit, 50, StepLosMask)) {

                if (hit.collider.gameObject == Player.gameObject) {
                    if (Physics.Raycast(tObj.transform.position, tObj.transform.forward, out hit, 50, controllerMask)) {

                        if (hit.collider.gameObject == this.gameObject) {
                            canMoveRight = true;
                        } else {
                            canMoveRight = false;
                        }
                    } else {
							canMoveRight = true;}
                    } else {
                        canMoveRight = false;
                    }

            }}
		}
		
		
        // stepTimer comes from integer ranges: 2–4 s with a shield, otherwise 1 s. A 3 in 12 roll
        // from stepcause overrides it with 5–7 s.
        int rando = Random.Range(1, 3);
		if (rando == 1) {
        if (canMoveLeft) {  rightOrLeft = 1;   } else if (canMoveRight) {
			 rightOrLeft = 2; }
        } else if (rando ==2) {
			if (canMoveRight) { rightOrLeft = 2; } else if (canMoveLeft) {
			 rightOrLeft = 1; }
		}
		if (!canMoveRight && !canMoveLeft) {rightOrLeft = 0; }
		int stepcause = Random.Range(1, 13);
		if (hasShield) {
		  stepTimer = Random.Range(2, 5);
		} else {   stepTimer = Random.Range(1, 2);
          }
			if (stepcause <= 3) {
			stepTimer=Random.Range(5,8);
		}
          stepSpeed=1.8f;
    }

	/// <summary>
	/// Same side probes as Step. The ray along transform.right feeds canMoveLeft and the opposite
	/// ray feeds canMoveRight.
	/// </summary>
	void Dodge() {
		RaycastHit hit;
			bool canMoveLeft = true;
		bool canMoveRight = true;
        int rightOrLeft = 1;
        GameObject tObj = (GameObject)Instantiate(PointHolder, sideCheck.position, sideCheck.rotation);
        tObj.transform.Translate(tObj.transform.right * -1);
        tObj.AddComponent<Destroy>();
        tObj.GetComponent<Destroy>().timer = 2;
        tObj.transform.LookAt(Player.position);
        GameObject tObj2 = (GameObject)Instantiate(PointHolder, sideCheck.position, sideCheck.rotation);
        tObj2.transform.Translate(tObj2.transform.right);
        tObj2.AddComponent<Destroy>();
        tObj2.GetComponent<Destroy>().timer = 2;
        tObj2.transform.LookAt(Player.position);
			
		if (Physics.Raycast (sideCheck.position, transform.right, out hit, 2, StepMask)) {
					 
					canMoveLeft=false;
				
		} else {
		
		if (!sightBlocked) {
			 if (Physics.Raycast(tObj2.transform.position, tObj2.transform.forward, out hit, 50, StepLosMask)) {

                if(hit.collider.gameObject == Player.gameObject) {
                    if (Physics.Raycast(tObj2.transform.position, tObj2.transform.forward, out hit, 50, controllerMask)) {

                        if(hit.collider.gameObject == this.gameObject) {
                            canMoveLeft = true;
                        } else {
                            canMoveLeft = false;
                        }
                    } else {
                        canMoveLeft = true;
                    }
                } else {
                    canMoveLeft = false;
                }

            }
		}
		}
		if  (Physics.Raycast (sideCheck.position, -transform.right, out hit, 2, StepMask)) {
			
					canMoveRight=false;
				
		} else {
			if (!sightBlocked) {
        if (Physics.Raycast(tObj.transform.position, tObj.transform.forward, out hit, 50, StepLosMask)) {

                if(hit.collider.gameObject == Player.gameObject) {
                    if (Physics.Raycast(tObj.transform.position, tObj.transform.forward, out hit, 50, controllerMask)) {

                        if(hit.collider.gameObject == this.gameObject) {
                            canMoveRight = true;
                        } else {
                            canMoveRight = false;
                        }
                    } else {
                        canMoveRight = true;
                    }
                } else {
                    canMoveRight = false;
                }

            }
		}
		}
		
		// Only ranged styles 2 and 3 dodge. A blocked side picks the sidestep clip named after it,
		// and two open sides pick by coin flip. dodgeSpeed takes its sign from the clip that
		// started, -1 for SidestepL and 1 for SidestepR.
		if (combatType == 3 || combatType ==2) {
		if (!canMoveLeft) {
			animation.CrossFade("SidestepL", 0.2f);
		}  else if (!canMoveRight) { animation.CrossFade("SidestepR", 0.2f);
		}
		
		if (canMoveLeft) {
		if (canMoveRight) {int rando = Random.Range(1, 3);
			if (rando == 1) { animation.CrossFade("SidestepL", 0.2f);
			} else if (rando >1) { animation.CrossFade("SidestepR", 0.2f);
			}}
        }
		if (animation.IsPlaying("SidestepL")) { dodgeSpeed = -1; }
		if (animation.IsPlaying("SidestepR")) { dodgeSpeed = 1; }
		// Fully boxed in, the orc retries in 1 s. Otherwise the next dodge waits 3–5 s, and
		// OrcMeleeSpeed 6 sets how fast the sidestep carries it.
		if (!canMoveLeft && !canMoveRight) {dodgeDelay=1;} else { dodgeDelay = Random.Range(3,6); OrcMeleeSpeed=6;}
		}
	}
    /// <summary>
    /// Swap which model is visible, the drawn sword or the belt-sheathed one.
    /// </summary>
    public void DrawDagger() {
		Sword.SetActive(true);
		SwordBelt.SetActive(false);
	}
    public void SheatheDagger() {
        SwordBelt.SetActive(true);
		Sword.SetActive(false); }

	/// <summary>
	/// Setters for OrcMeleeSpeed used by animation events. The same value serves as forward speed
	/// during attacks and as degrees per second during Melee180.
	/// </summary>
	public void SetSpeed180() { OrcMeleeSpeed=180; }
	public void SetSpeed15() { OrcMeleeSpeed=15; }
	public void SetSpeed4() { OrcMeleeSpeed=4; }
	public void SetSpeed0() { OrcMeleeSpeed=0; }
	/// <summary>
	/// Starts lateral drift in the dodge direction. With dodgeSpeed -1 the local move becomes
	/// (-0.4, 0, 1). Start registers this at 0.01 s on sidestep clips and SetLatSpeed0 at 0.5 s.
	/// </summary>
	private void SetLatSpeed10() {
	lateral=0.4f*dodgeSpeed;}
	private void SetLatSpeed0() {
		lateral=0;
	}
	

	
	/// <summary>
	/// Yaw-only turn toward the player. turnRate times deltaTime is the Slerp fraction, so at 60
	/// fps a rate of 15 covers about a quarter of the remaining angle each frame.
	/// </summary>
	void TurnToPlayer(float turnRate) {
		
		//Point to player position
		Quaternion enemyRot = Quaternion.LookRotation(Player.position - transform.position);
		enemyRot.x =0; enemyRot.z=0;
		transform.rotation = Quaternion.Slerp(transform.rotation, enemyRot, turnRate * Time.deltaTime);
	}
	/// <summary>
	/// Attaches a runtime event to the named clip that calls functionName on this object at
	/// functionTime seconds.
	/// </summary>
	void AddAnimEvent(float functionTime, string functionName, string animationName) {
	AnimationEvent evt1 = new AnimationEvent();
	evt1.functionName = functionName;
	evt1.time = functionTime;
	animation.GetClip(animationName).AddEvent(evt1);
	}
	
	/// <summary>
	/// Capsule sweep 0.4 units ahead from PathCheck on InTheWayMask. A door is pushed open via
	/// OpenDoor, and a door that cannot open stops orcs that are fighting, targeting or searching.
	/// A non-door blocker leaves dontMove as it was, and a clear path clears it.
	/// </summary>
	void checkPath() {

        //Looks ahead for a door in the way.
        RaycastHit hit;
        if (Physics.CapsuleCast(PathCheck.position, PathCheck.position+Vector3.up*0.8f, 0.6f, transform.forward, out hit, 0.4f, InTheWayMask)) {

            if (hit.transform.gameObject.GetComponent<Door>() != null) {
                int doorAction = OpenDoor(hit.transform.gameObject);

                //Behaviour for each state:
                if (doorAction == 1) {
                    //Can't open the door:
                    //Route checking prevents wrongly moving backwards
                    if ((action == 1 || action == 4) && pointAngle < 5 && HasLeftRoute) {
                    } else if (action == 2 || action == 3 || action == 5) {
                        dontMove = true;
                    }

                } else if (doorAction == 2 || doorAction == 3) {
                    //Opening the door or door is open: continue with code as usual
                    dontMove = false;
                }

            }
        } else {
            dontMove = false;
        }

	}
	
	/// <summary>
	/// When another controller within 5 units ahead is turned more than 45 degrees from this orc,
	/// or is idle (action 6), the orc drifts right if a 2-unit side ray and a 3-unit ray from a
	/// point 1 unit right are clear. Route drift is 0.5 for 3 s and fight drift is 1 for 2 s.
	/// Otherwise it stops.
	/// </summary>
	void checkForGuards() {
		RaycastHit hit;
					if (Physics.Raycast (sideCheck.position, sideCheck.forward, out hit, 5, controllerMask)) {
		float guardAngle = Quaternion.Angle(transform.rotation, hit.collider.gameObject.transform.rotation);
		
		bool isFacingAway = false;
		if (hit.collider.gameObject.GetComponent<Guard>() != null) {
			if (hit.collider.gameObject.GetComponent<Guard>().action == 6) { isFacingAway = true; }
		} if (hit.collider.gameObject.GetComponent<Warden>() != null) {
			if (hit.collider.gameObject.GetComponent<Warden>().action == 6) { isFacingAway = true; }
		}
	
		if (guardAngle > 45 || isFacingAway) {
		
		bool canMoveRight= true;
        GameObject tObj2 = (GameObject)Instantiate(PointHolder, sideCheck.position, sideCheck.rotation);
        tObj2.transform.Translate(tObj2.transform.right);
        tObj2.AddComponent<Destroy>();
        tObj2.GetComponent<Destroy>().timer = 2;
		if (Physics.Raycast (sideCheck.position, transform.right, out hit, 2, StepMask)) {
			canMoveRight = false;
			
		} else if (Physics.Raycast (tObj2.transform.position, tObj2.transform.forward, out hit, 3, StepMask)) {
        	    canMoveRight = false; }
		
		if (canMoveRight) {
			dontMove=false;
			//Only do the side-checking during route - the pacing behaviours
			if (action==1) {
				lateral=0.5f;
				latTimer=3;
			} else if (action==2) {
				lateral=1;
				latTimer=2;
			}
		} else {
			dontMove=true;
		}
		}//Checking only worth doing when a guard is in the immediate front of the Orc
					} else {dontMove=false;}
	}
	
	/// <summary>
	/// Targets the ground under the player, up to 10 units down, so a jumping player still yields a
	/// NavMesh-reachable point.
	/// </summary>
	void MakePathToPlayer() {
		RaycastHit hit;
					if (Physics.Raycast (Player.position, Player.up*-1, out hit, 10, InTheWayMask)) {
		MakePath(hit.point);
		} else {
		MakePath(Player.position);
					}
	}
	
	/// <summary>
	/// Shin-height version of the sight cast from lowCoverCheck with the same range table. Seeing
	/// the player clears islowblocked. An obstacle within 4 units switches to style 4 and draws if
	/// not already melee. A farther obstacle leaves the flag as it was.
	/// </summary>
	void LowObstacleCheck() {
         //Looking for low obstacles by raycasting at shin level
         lowCoverCheck.LookAt(lowPlayer);
         float coverCheckDist = 100;
            if (distance <40) {
                coverCheckDist = 100; } else if (distance >= 40 && distance <150) {
                coverCheckDist = 200; } else if (distance >=150 && distance < 400) {
                coverCheckDist = 400; } else if (distance >=400 && distance <800) {
                coverCheckDist = 900; } else if (distance >=800 ) {
                coverCheckDist = 1500; }
                
                RaycastHit hit;
            if (Physics.CapsuleCast(lowCoverCheck.position+Vector3.up*0.1f, lowCoverCheck.position-Vector3.up*0.1f, 0.1f, lowCoverCheck.forward, out hit, coverCheckDist, coverAndPlayerMask)) {

				if (hit.transform.root.gameObject.name == "Player") {	//See Player
						islowblocked = false;
					} else if (hit.distance <=4) { //He sees a low obstacle
				islowblocked = true;
				if (combatType!=4) {
					combatType=4;
					if (!isMelee) {animation.CrossFade("Draw", 0.4f); }
					
				}} }
				lowCheckTimer=Random.Range(0.05f, 0.1f);
	}
    void SpawnPlaceHolder(Vector3 spawnPlace, string placeName) {
        GameObject spawnedHolder = Instantiate(PointHolder, spawnPlace, Quaternion.identity) as GameObject;
        spawnedHolder.name = placeName;
    } //Used for debugging

    /// <summary>
    /// The open test below parses as (!isOpen &amp;&amp; !isOpening) || isClosing, so a door that
    /// is closing is used again to reopen it.
    /// </summary>
    int OpenDoor(GameObject theDoor) {
		/* returns 1 if unable to open door; 2 if opening, 3 if already open, 4 if not a door
		 * This means that Orcs push doors open during all route types
		 */
		
        if (theDoor.GetComponent<Door>() != null) {
            Door curDoor = theDoor.GetComponent<Door>();
            //Door can't open, return 1
            if (curDoor.inaccessible || curDoor.isLocked || (curDoor.oneSide && !curDoor.sideUnlocked)) {
                return 1;
			} else if (!curDoor.isOpen && !curDoor.isOpening || curDoor.isClosing) {//CheckOpeningStatus & close
				curDoor.Use();
                    return 2;
			} else { //open already
				return 3;
			}
        }else {
            return 4; //This is not a door
        }
    }
   
    /// <summary>
    /// Ignored by special or stealth-challenge orcs, and by orcs searching, fighting or in state 4
    /// unless they are in a look-around. A spot 5 or more below the orc, or more than 5 above it,
    /// is skipped. An orc at y 10 ignores a spot at y 4, while one at y 2 investigates a spot at y
    /// 6.
    /// </summary>
    public void HearSound(Vector3 spot, GameObject nav) {
        if (!isSpecial && !isStealthChallenge) {
            if (action != 5 && action != 2 && action != 4 || isLooking) {
                float vertDist = 0;
                if (transform.position.y > spot.y)
                { vertDist = transform.position.y - spot.y; } else
                {
                    if (transform.position.y < spot.y)
                    {
                        if (transform.position.y < spot.y - 5) { vertDist = 6; }
                    }
                }

                if (vertDist < 5)
                {
                    MakePath(spot);
                    if (searchRoute.Length > 0)
                    {

                        searchPoint = 0;
                        action = 5;
                        lateral = 0;
                        searchStage = 1;
                        startedSearch = false;
                        speed = 5;
                        searchTimer = 10;
                        isLooking = false;
                        targetDistance = 5;
                    }
                    else
                    {
                        action = 5;
                        searchStage = 2;
                        isLooking = true;
                        SearchAnim();
                        startedSearch = true;
                    }
                }//if not in the height relevant to the set target then skip investigation

            }
        }
        // Cleared whether or not the orc reacted, so one sound triggers at most one reaction.
        soundHeard = false;
        
    }

	//make sound
	void MakeSound(Transform place, float radius) {
        // One navTemp marker is spawned at this orc and shared by every listener. Each Guard or
        // Warden root found that is not fighting or targeting, and is not searching or is looking
        // around, gets the sound. Its reaction delay is set only if it has not already heard one,
        // for example 1.5–2.5 s at a distance of 15.
        Collider[] enemies = Physics.OverlapSphere(place.position, radius, EnemyMask);
        GameObject makeTarg = (GameObject)Instantiate(navTemp, transform.position, Quaternion.identity);
         for (int i = 0; i < enemies.Length; i++) {
				if (enemies[i].transform.root.gameObject.GetComponent<Guard>() != null) {
					Guard theGuard = enemies[i].transform.root.gameObject.GetComponent<Guard>();
				
					if (theGuard.action != 5 || theGuard.isLooking && theGuard.action == 5) {
						if (theGuard.action != 2 && theGuard.action != 3) {
                    if (!theGuard.soundHeard) {
						 if (theGuard.distance <10) {
                        theGuard.soundReactTimer = Random.Range(0.1f, 0.5f);
                        } else if (theGuard.distance >=10 && theGuard.distance <20) {
							theGuard.soundReactTimer = Random.Range(1.5f, 2.5f);
						} else if (theGuard.distance >=20 && theGuard.distance <30) {
							theGuard.soundReactTimer = Random.Range(2.5f, 3.5f);
						} else if (theGuard.distance >=30) {
							theGuard.soundReactTimer = Random.Range(3.5f, 6);
						}
			}
				theGuard.soundPos = place.position;
				theGuard.soundNav = makeTarg;
				theGuard.soundHeard = true;
                    }}}  else if (enemies[i].transform.root.gameObject.GetComponent<Warden>() != null) {
					Warden theGuard = enemies[i].transform.root.gameObject.GetComponent<Warden>();
				
					if (theGuard.action != 5 || theGuard.isLooking && theGuard.action == 5) {
						if (theGuard.action != 2 && theGuard.action != 3) {
                    if (!theGuard.soundHeard) {
						 if (theGuard.distance <10) {
                        theGuard.soundReactTimer = Random.Range(0.1f, 0.5f);
                        } else if (theGuard.distance >=10 && theGuard.distance <20) {
							theGuard.soundReactTimer = Random.Range(1.5f, 2.5f);
						} else if (theGuard.distance >=20 && theGuard.distance <30) {
							theGuard.soundReactTimer = Random.Range(2.5f, 3.5f);
						} else if (theGuard.distance >=30) {
							theGuard.soundReactTimer = Random.Range(3.5f, 6);
						}
			}
				theGuard.soundPos = place.position;
				theGuard.soundNav = makeTarg;
				theGuard.soundHeard = true;
			}}}}
		
	}

	public void NoticeAlert(){ //Used for elevator behaviour
	MakeSound(transform, 15);
	}

    
    /// <summary>
    /// Volume is scaled by the player's sound and master volume settings. For 3D sounds a step
    /// preset sets the range first, and a non-zero minDist then overrides it. A following sound is
    /// parented to the orc, and its prefab's Destroy timer is set to 22 s.
    /// </summary>
    void MakeNoise(Vector3 spot, bool is3D, bool isStep, float vol, AudioClip theSound, float minDist, float maxDist, bool soundFollow) { //normally, min is 2 max is 15
		vol *= (pcscript.soundvol*pcscript.mastervol);
        if (!is3D) {
            GameObject soundtemp = (GameObject)Instantiate(Sound2D, spot, transform.rotation);
            soundtemp.GetComponent<AudioSource>().clip = theSound;
            soundtemp.GetComponent<AudioSource>().volume = vol;
            soundtemp.GetComponent<AudioSource>().Play();
        } else {
            GameObject soundtemp = (GameObject)Instantiate(Sound3D, spot, transform.rotation);
			AudioSource sourceHold = soundtemp.GetComponent<AudioSource>();
            sourceHold.clip = theSound;
			if (isStep) {
				sourceHold.minDistance = stepSoundMin;
				sourceHold.maxDistance = stepSoundMax;
			}
			if (minDist != 0) {
				sourceHold.minDistance=minDist;
				sourceHold.maxDistance=maxDist;
			}//If a distance is given, it overrides the audio distance settings
            sourceHold.volume = vol;
            sourceHold.Play();
            
        

            if (soundFollow) {
                soundtemp.transform.parent = this.gameObject.transform;
                
                soundtemp.GetComponent<Destroy>().timer = 22;
            } 
            
            // Keeps a handle on the search-laugh source.
            if (theSound == clips[5]) {
                laughing = sourceHold;
            }
        }
    }
    
   
	/// <summary>
	/// A light tap costs 0.5 health and forces an immediate fight. Discover is restricted to the
	/// pelvis hierarchy so it blends over the current pose.
	/// </summary>
	public void GetTapped() {
		health -= 0.5f;
		startedSearch=false;
		if (action == 1 || action == 6) { pcscript.Detections++; }
							if (doorToLock != null) {
									doorToLock.Lock();
				}
		action=2;
                    if (isStealthChallenge && !StealthMaster.isTriggered) {
                            StealthMaster.StartFight();
                    }
                    animation["Discover"].AddMixingTransform(Pelvis, true);
                    animation.CrossFade("Discover", 0.1f);
						MakeNoise(transform.position, true, false, 0.7f, clips[1], 2, 15, true);
						
    }

	/// <summary>
	/// RotSpeed steps through -180, 0, 405, 0, 240, 0 degrees per second per event, and stages past
	/// 5 leave the speed unchanged. StartRot jumps straight to stage 1 with -180, so its next
	/// RotSpeed call pauses.
	/// </summary>
	public void StartRot() {
		searchRotSpeed=-180f;
		searchRotStage=1;
	}//used for charging up a stationary turn. first time: speed = 180 second rotation
	public void RotSpeed() {
		if (searchRotStage==0) { searchRotSpeed=-180f; } else if (searchRotStage == 1) { searchRotSpeed=0; }
		else if (searchRotStage == 2) { searchRotSpeed = 405f; } else if (searchRotStage == 3) { searchRotSpeed=0; }
		else if (searchRotStage == 4) { searchRotSpeed=240; } else if (searchRotStage == 5) { searchRotSpeed=0; }
        searchRotStage++;
	}//same, but with a pause between
		/// <summary>
		/// Alternates 240 and 0 over four calls. Update applies it as a negative yaw rate while
		/// EndOfRoute plays and resets the stage at each route end.
		/// </summary>
		public void EndRouteTurnSpeed() {
		if (endRouteTurnStage==0) { endRouteTurn=240; } else if (endRouteTurnStage == 1) { endRouteTurn=0; }
		else if (endRouteTurnStage == 2) { endRouteTurn = 240; } else if (endRouteTurnStage == 3) { endRouteTurn=0; }
        endRouteTurnStage++;
	}
	/// <summary>
	/// Zeroing dodgeSpeed makes any later SetLatSpeed10 produce no drift.
	/// </summary>
	public void EndDodgeMove() {
		dodgeSpeed=0;
	}
	
	public void StartDodgeShooting() {
		holdFire=false;
	}//start and end shooting during dodging moves
	public void EndDodgeShooting() {
		holdFire=true;
	}
	
	/// <summary>
	/// Difficulty tables, with integer ranges excluding the top value. At difficulty 1 a roll of
	/// 1–8 gives 1–4 walk-shoot, 5–7 style 2 and 8 style 3. Higher difficulties shift the odds
	/// toward style 3.
	/// </summary>
	void SetCombatType() {
	
		//Difficulty sets chance to get weapon types:
		combatType = 3;
	if (difficulty==1) {
		int ca = Random.Range(1, 9);
		if (ca <=4 ) {combatType=1;} else if (ca >4 && ca <= 7) {combatType=2;} else if (ca > 7)
		 {combatType=3;}
	}
	
	if (difficulty==2) {
		int ca = Random.Range(1, 10);
		if (ca <=3 ) {combatType=1;} else if (ca >3 && ca <= 6) {combatType=2;} else if (ca > 6)
		 {combatType=3;}
	}
	if (difficulty==3) {
		int ca = Random.Range(1, 11);
		if (ca <=2 ) {combatType=1;} else if (ca >2 && ca <= 4) {combatType=2;} else if (ca >4)
		 {combatType=3;}
	}
	if (difficulty==4) {
		int ca = Random.Range(1, 11);
		if (ca <=1 ) {combatType=1;} else if (ca >1 && ca <= 3) {combatType=2;} else if (ca >3)
		 {combatType=3;}
		 }
		 combatType=3;
		 // Seeds the first dodge delay for the running styles, or the walk-shoot duration for
		 // style 1, then allows a first shot after 0.5 s.
		 if (combatType==2||combatType==3) {
				dodgeDelay=Random.Range(1,2);
			}
			if (combatType==1) {
				walkshootTimer=Random.Range(5, 15);
			}
        //Setting fire delay first volley:
		fireDelay= 0.5f;
		}
    void PlayWalk() {
        animation.CrossFade("Walk", 1);
         
        }
	/// <summary>
	/// Toggles whether the melee hitbox deals damage. Start registers StopDamage at fixed times on
	/// the attack clips.
	/// </summary>
	public void StartDamage() {
		melscr1.isPowered=true;
	}
	public void StopDamage() {
		melscr1.isPowered=false;
	}
	/// <summary>
	/// While set, attack clips skip TurnToPlayer so the swing keeps its heading.
	/// </summary>
	public void StartNoTurn() {
		notTurning=true;
	}
	public void StopNoTurn() {
		notTurning=false;
	}
	/// <summary>
	/// Play restarts Searching from the beginning, and its end is what lets search stage 2 finish.
	/// The search-sound timer is only re-armed once it has expired.
	/// </summary>
	public void SearchAnim() {
		//this is just the set at area look+turn match up
        fightDuration = 0;
		animation.Play("Searching");
		if (searchingSoundTimer <=0) {
			searchingSoundTimer=30;
		}
        isSearching=true;
        SpawnTeleportEffect();
	}

	/// <summary>
	/// While conscious, every hit puts the orc into fight. A 2.5 damage hit or a stamina loss of
	/// 100 or more is silent. Calm orcs count a detection only for damage over 3, and the stealth
	/// challenge starts only for such a hit.
	/// </summary>
	public void GetHit(float  Damage, float staminaLoss, bool restartFlinch, Collider col, Vector3 hitPoint, Vector3 direction, float force, int flinchType) {

        if (isConscious) {
            if (getHitSoundTimer <=0) {
			getHitSoundTimer = 0.2f; }
			health -= Damage;
            if (!animation.IsPlaying("WakeUp")) {
                stamina -= staminaLoss;
            }
			if (action != 2 && shotCooldown < 0.5f) { shotCooldown = 0.5f;}

        if (action != 2) {
        	turnAroundDelay = 0.4f;
        }
        
			startedSearch=false;
            if (action != 2 && Damage !=2.5f && staminaLoss < 100) { MakeNoise(transform.position, true, false, 0.8f, clips[1], 2, 15, true); }
			if (action == 1 || action == 6) {
				if (Damage >3) {
					pcscript.Detections++;
				}

			}

			if (doorToLock != null) {
				doorToLock.Lock();
			}


		action = 2;

        if (isStealthChallenge && !StealthMaster.isTriggered && Damage > 3 && staminaLoss <100) {
							StealthMaster.StartFight();
						}
        seenPlayerTime = 0;
            // Death cuts both teleport effects to at most 1 s, releases the player's current-enemy
            // slot, and awards a kill once per orc.
            if (health <= 0) {
                health = 0;
                if (SpawnedTeleportEffect1 != null && SpawnedTeleportEffect1.GetComponent<FadeOutParticle>() != null) {
                    FadeOutParticle partScript = SpawnedTeleportEffect1.GetComponent<FadeOutParticle>();
                    if (partScript.lifeTime > 1) {
                        partScript.lifeTime = 1;
                    }
                }
                if (SpawnedTeleportEffect2 != null && SpawnedTeleportEffect2.GetComponent<FadeOutParticle>() != null) {
                    FadeOutParticle partScript = SpawnedTeleportEffect2.GetComponent<FadeOutParticle>();
                    if (partScript.lifeTime > 1) {
                        partScript.lifeTime = 1;
                    }
                }

                    if (enscr == pcscript.CurrentEnemy) {
                      pcscript.UpdateCurrentEnemy();
                        pcscript.CurrentEnemy = null;
                    }            
                
				if (isSpecial) {
					pcscript.canAttractEnemies=true;
				}
                SetMeshMaterial(White);
                if (!hasAwardedKill) {
                    // Kill-streak window: the first kill opens 2 s, and each kill inside the
                    // window adds 1 s and counts up. Counts of 2, 3 and 5 grant the matching
                    // achievements.
                    if (pcscript.DoubleKillTimer == 0) {
                        pcscript.DoubleKillTimer = 2;
                        pcscript.RecentKills = 1;
                    } else {
                        pcscript.DoubleKillTimer = pcscript.DoubleKillTimer + 1;
                        pcscript.RecentKills = pcscript.RecentKills + 1;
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
				
            } else if (stamina <= 0) {
                isYellow = true;
                SetMeshMaterial(Yellow);
                animation.CrossFade("KnockedOut", 0.3f);
                isConscious = false;
                unconsciousTimer = Random.Range(15, 20);
					if (isMelee) {
							SheatheDagger();
							isMelee = false;
						}
            }

        } else if (!animation.IsPlaying("KnockedOut")) {
            stamina = health;
            animation.CrossFade("WakeUp", 0.2f);
            blinkTimer = 1;
            blinkSpeed = 1;
            SetMeshMaterial(Red);
            if (theIcon != null) {
                Destroy(theIcon);
            }
			if (doorToLock != null) {
									doorToLock.Lock();
				}
		action = 2;
        
        if (isStealthChallenge && !StealthMaster.isTriggered) {
							StealthMaster.StartFight();
						}
        
            seenPlayerTime = 0;
            isConscious = true;
			if (isIdle) { action=6;} else {
            action = 1;
            speed = walkSpeed;}
            unconsciousTimer = 0;
        }
    }
    /// <summary>
    /// Plays a 2D death rattle only when health is zero. It makes every child rigidbody dynamic on
    /// layer 22, and spawns the key pickup 0.6 up with this orc's key value.
    /// </summary>
    public void Ragdoll(Collider col, Vector3 hitPoint, Vector3 direction, float force) {
        if (Emote != null) { Destroy(Emote);}
        if (health <=0) {
            MakeNoise(transform.position, false, false, 0.4f, clips[7], 0, 0, false);
        } //Death rattle
        SetMeshMaterial(White);
        Rigidbody[] bodies = transform.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody bodypart in bodies)
        {
            bodypart.isKinematic = false;
            bodypart.gameObject.layer = 22;
        }
        if (hasKey != -1) {
            GameObject thekey = Instantiate(SpawnKey, transform.position, transform.rotation) as GameObject;
            thekey.transform.Translate(thekey.transform.up * 0.6f);
            thekey.gameObject.GetComponent<Pickup>().power = hasKey;
            Destroy(Key);
            hasKey = -1;
        }
        // Each collider transform becomes the parent of its bone, which becomes the parent of the
        // next collider. The physics chain from the pelvis outward then drags the visible
        // skeleton.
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
        Spine4Col.parent = Spine3;
        Spine4.parent = Spine4Col;

        HeadCol.parent = Spine4;
        Head.parent = HeadCol;

        ArmL1Col.parent = Spine4;
        ArmL1.parent = ArmL1Col;
        ArmL2Col.parent = ArmL1;
        ArmL2.parent = ArmL2Col;
        HandLCol.parent = ArmL2;
        HandL.parent = HandLCol;

        ArmR1Col.parent = Spine4;
        ArmR1.parent = ArmR1Col;
        ArmR2Col.parent = ArmR1;
        ArmR2.parent = ArmR2Col;
        HandRCol.parent = ArmR2;
        HandR.parent = HandRCol;

        WeaponCol.parent = null;
        WeaponCol.GetComponent<MeshCollider>().enabled = true;
        WeaponCol.gameObject.layer = 16;
        // The impulse goes to the hit collider at the hit point (force × 50). With no collider the
        // pelvis gets force × 100, and a collider without a rigidbody gets none.
        if (col != null) {
        if (col.rigidbody != null) {
            col.rigidbody.AddForceAtPosition(direction * force * 50, hitPoint);
            }} else { PelvisCol.rigidbody.AddForce(direction * force * 100); }

        // Removing the controller, Animation and this component stops all further AI, so no code
        // here runs after a ragdoll.
        Destroy(this.gameObject.GetComponent<CharacterController>());
        Destroy(this.gameObject.GetComponent<Animation>());
        Destroy(this.gameObject.GetComponent<Orc>());
    } //Drop the weapon and turn the body into a ragdoll
	/// <summary>
	/// Places the effect 0.2 above the ground under route[0], lasting 6 s, or 15 s when melee, and
	/// switches on its sound child.
	/// </summary>
	public void SpawnTeleportEffect() {
        if (TeleportEffect != null && route.Length>0) {
			GameObject teleGo;
			Vector3 goTo = CastDown(route[0]);
			Vector3 realPos = new Vector3(goTo.x, goTo.y + 0.2f, goTo.z);
			teleGo = (GameObject)Instantiate(TeleportEffect, realPos, transform.rotation);
			SpawnedTeleportEffect2 = teleGo;
			if (SpawnedTeleportEffect2.GetComponent<FadeOutParticle>() != null) {
				FadeOutParticle partScript = SpawnedTeleportEffect2.GetComponent<FadeOutParticle>();
                if (!isMelee) {
                    partScript.lifeTime = 6;
                } else { partScript.lifeTime = 15; }
				if (partScript.soundSource != null) { partScript.soundSource.gameObject.SetActive(true);}
			}
		}
	}
	/// <summary>
	/// Effect at the orc's current position. GetHit and TeleportToRoute later shorten or fade it.
	/// </summary>
	public void SpawnFinalTeleportEffect() {
        if (TeleportEffect != null) {
            GameObject teleGo;
            teleGo = (GameObject)Instantiate(TeleportEffect, transform.position, transform.rotation);
            SpawnedTeleportEffect1 = teleGo;


        }
	}
	/// <summary>
	/// Fades out both effects, snaps the orc to 0.2 above the ground at route[0], and faces
	/// route[1] with yaw only, or takes route[0]'s own yaw on a one-point route. With no route the
	/// orc just goes idle.
	/// </summary>
	public void TeleportToRoute() {
        if (route.Length > 0) {
            if (TeleportEffect != null) {
                if (SpawnedTeleportEffect1 != null) {
                    FadeOutParticle[] partScripts = SpawnedTeleportEffect1.GetComponentsInChildren<FadeOutParticle>();
                    foreach (FadeOutParticle partScript in partScripts) {
                        partScript.fadingIn = false; partScript.fadingOut = true;
                    }
                }
                if (SpawnedTeleportEffect2 != null) {
                    FadeOutParticle[] partScripts = SpawnedTeleportEffect2.GetComponentsInChildren<FadeOutParticle>();

                    foreach (FadeOutParticle partScript in partScripts) {
                        partScript.fadingIn = false; partScript.fadingOut = true;
                    }
                }

            }
            //Moves the orc to the first location on route
            
			Vector3 goTo = CastDown(route[0]);
			transform.position = new Vector3(goTo.x, goTo.y+0.2f, goTo.z);
            if (route.Length > 1) {
                transform.LookAt(route[1].position, transform.up);
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            } else {
                transform.eulerAngles = new Vector3(0, route[0].eulerAngles.y, 0);
            }
        } else {
			action=6;
		}
       

    }
    /// <summary>
    /// An unknown key leaves the materials unchanged. Slot 1 takes armor, 2 body, 3 boots, 4 weapon
    /// and 5 knife.
    /// </summary>
    private void SetMeshMaterial(string newMat) {
        if (newMat == Red) {
            meshRend1.material = RedArmor;
            meshRend2.material = RedBody;
            meshRend3.material = RedBoots;
            meshRend4.material = RedWeapon;
            meshRend5.material = RedKnife;
        } else if (newMat == Yellow) {
            meshRend1.material = YellowArmor;
            meshRend2.material = YellowBody;
            meshRend3.material = YellowBoots;
            meshRend4.material = YellowWeapon;
            meshRend5.material = YellowKnife;
        } else if (newMat == White) {
            meshRend1.material = WhiteArmor;
            meshRend2.material = WhiteBody;
            meshRend3.material = WhiteBoots;
            meshRend4.material = WhiteWeapon;
            meshRend5.material = WhiteKnife;

        }
    }
	/// <summary>
	/// Drops a point up to 10 units along this orc's down axis onto InTheWayMask, falling back to
	/// the point itself.
	/// </summary>
	Vector3 CastDown(Transform pos) {
	RaycastHit hit;
	if (Physics.Raycast (pos.position, transform.up*-1, out hit, 10, InTheWayMask)) {
	return hit.point;
	} else { return pos.position; }
	}
	/// <summary>
	/// True when any controllerMask collider is within 2 units straight ahead of sideCheck.
	/// </summary>
	bool GuardCheckFront() {
		RaycastHit hit;
		if (Physics.Raycast (sideCheck.position, sideCheck.forward, out hit, 2, controllerMask)) {
			return true;
		} else { return false; }
	}
	public void BeginFiring() {
		holdFire=false;
	}
	
	public void StopFiring() {
		holdFire=true;
	}


    /// <summary>
    /// During Quickshot shots need quickfireLimit left. Within 3.75 and 20 degrees no projectile
    /// spawns, and the player takes 5 damage on a 2 in 3 roll. Otherwise the projectile is aimed at
    /// the player, at the high look node when a low obstacle blocks, or left on the spawn heading,
    /// then jittered by up to ±accx and ±accy degrees.
    /// </summary>
    public void FireProjectile(float accx, float accy) {
        if (!animation.IsPlaying("Quickshot") || quickfireLimit>0) {
        //A check to make sure the player has not got too close.
        if (PCAngle <=20 && distance <=3.75f) {
            int killChance = Random.Range(1, 4);
            if (killChance <= 2) {
                pcscript.GetHit(5, 0);
            }
        } else {

            GameObject Proj = (GameObject)Instantiate(ProjectileAttack, ProjectileSpawn.position, ProjectileSpawn.rotation);
            if (PCAngle < 20 && !islowblocked || pcscript.GetComponent<CharacterController>().height != pcscript.normalHeight) { //miss player if vaulting
                Proj.transform.LookAt(Player.position);
            } else if (PCAngle < 20) {
                Proj.transform.LookAt(highPlayer.position);
            }
            float accx1 = Random.Range(accx * -1, accx);
            float accy1 = Random.Range(accy * -1, accy);
            Proj.transform.Rotate(new Vector3(accx1, accy1, 0));
        }
            MakeNoise(ProjectileSpawn.position, true, false, 0.4f, clips[0], 8, 40, false);
            
        }
		
		// Reloads the shot delay: 0.25 s normally, 0.05 s within Quickshot, which also spends one
		// burst shot. A fresh Quickshot therefore fires 4 shots about 0.05 s apart.
		if (!animation.IsPlaying("Quickshot")) {
		fireDelay = 0.25f; } else {
			fireDelay=0.05f;
			quickfireLimit--;
		}
	}
	

	/// <summary>
	/// Enables the parked agent at the orc's position, calculates a path, copies its corners into
	/// searchRoute from index 0, and parks the agent again. An unreachable target can leave no
	/// corners, which callers treat as "look around here".
	/// </summary>
	void MakePath(Vector3 routeTarget) {
		//do the path magic here
		agent.gameObject.SetActive(true);
		agent.transform.position=transform.position;
		NavMeshPath navHold = agent.path;
		agent.CalculatePath(routeTarget, navHold);
		int theLength = navHold.corners.Length;
		Vector3[] searchHolder = new Vector3[theLength];
		for (int i=0; i<theLength; i++) {
			searchHolder[i] = navHold.corners[i];
		}
		searchRoute = searchHolder;
		searchPoint=0;
		agent.gameObject.SetActive(false);
	}
} 
