/*
 * Runs a hammer-wielding boss through sleeping, patrolling, searching, attacking and dying, using
 * a CharacterController for movement and the legacy Animation component as its state. Each Update
 * recomputes facing vectors, flat distances and angles. At short random intervals it casts toward
 * the player to set playerSeen. It then takes one of three branches: patrol a Navigate route with
 * LookAround pauses, charge to a temporary marker left where the player vanished, or chase and
 * swing. Start registers clip events that call StopDamage, StopMove and StopSwingmove;
 * StartDamage, Smash, FireWave, StepR, StepL, Woken and ReleaseHammer are public entry points with
 * no caller in this class. Health is mirrored into PC1's boss meter and music, and after death a
 * timer opens the exit elevator while the music fades.
 */
using UnityEngine;
using UnityEngine.UI;

public class HammerBoss : MonoBehaviour
{
	public Transform Player;
	/// <summary>
	/// World-space forward, right and gravity vectors, rebuilt from the boss's current rotation at
	/// the top of every Update.
	/// </summary>
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 moveDirection2 = Vector3.zero;
	private Vector3 moveDirection3 = Vector3.zero;
	private PC1 pcscript;
	public Transform lowPlayer;
	public Transform CoverCheck;
	public LayerMask coverAndPlayerMask;
	public bool playerSeen;
	/// <summary>
	/// Angle in degrees between Pointer's rotation and the boss's own; sight, attack and column
	/// checks all treat small values as the player being in front.
	/// </summary>
	public float PCAngle;
	/// <summary>
	/// Angle between pointPointer and the boss. pointPointer is aimed at the waypoint or last-seen
	/// marker, so forward movement waits until this drops under 10 degrees.
	/// </summary>
	public float pointAngle;
	public Transform Pointer;
	public Transform pointPointer;
	private Enemy enscr;
	public float speed = 0.5f;
	private CharacterController controller;
	public Transform[] route;
	/// <summary>
	/// Index into route. routeDir 1 walks up the array and 2 walks back down, unless circularRoute
	/// or a one-point route wraps the index instead.
	/// </summary>
	public int currentPoint;
	public float distance = 10f;
	/// <summary>
	/// Flat distance to route[currentPoint]; under 1 unit counts as arriving there.
	/// </summary>
	private float targetDistance = 10f;
	/// <summary>
	/// Countdown to the next sight cast. StopDamage and Smash zero it to force a recheck on the
	/// next frame.
	/// </summary>
	private float coverCheckTimer = 0.2f;
	public Transform HeadForward;
	private Navigate navscr;
	public LayerMask EnemyMask;
	public GameObject navTemp;
	private Vector3 lastPos;
	/// <summary>
	/// Temporary navTemp instance at the player's last known position. It is destroyed when the
	/// player is seen again or the boss gets within 4 units of it.
	/// </summary>
	private Transform LastSeen;
	public bool setRoute = true;
	/// <summary>
	/// While false (and the player is unseen), the boss charges toward LastSeen instead of
	/// patrolling.
	/// </summary>
	public bool checkedSpot = true;
	public int routeDir = 1;
	public bool isAwakened = false;
	public bool circularRoute = false;
	
	public float health = 800f;
	private float maxHealth = 800f;
	
	/// <summary>
	/// Zero means not yet chosen; it is picked once on the first frame the player is seen.
	/// </summary>
	private int attackType = 0;
	private bool attackAnimPlaying = false;
	
	public LayerMask ColumnMask;
	public LayerMask PlayerMask;
	public Transform pointing;
	
	private bool isRunning = false;
	
	public Transform slamNode;
	
	private int swingType = 0;
	
	public EnemyMelee melscr1;
	public EnemyMelee melscr2;
	
	public Transform Hammer;
	
	public GameObject VictoryElevator;
	private bool elevatorOpened = false;
	/// <summary>
	/// Seconds after death before OpenElevator runs.
	/// </summary>
	private float victoryTimer = 4f;
	
	public GameObject RingEffect;
	
	public Transform StepNodeR;
	public Transform StepNodeL;
	public GameObject StepRingEffect;
	private GameObject stepRingR;
	private GameObject stepRingL;
	private float footRingTimer = 1f;
	
	public LayerMask GroundMask;
	
	public AudioClip[] sounds;
	public GameObject Sound3D;
	
	public GameObject VictoryTrigger;
	
	private bool setPlayerMusic = true;
	
	public GameObject waveAttack;
	public Transform waveSpawn;
	
	/// <summary>
	/// Counts down while awake. RangeSwing needs it at or below zero, and then it is reset to a
	/// whole number of seconds from 6 to 11.
	/// </summary>
	private float rangeTimer = 15f;
	
	/// <summary>
	/// Gate for RunningSwing. After one fires, the gate reopens once otherRangeTimer expires and
	/// the player is beyond 8 units, or at once beyond 20 units.
	/// </summary>
	private bool fastSwingReady = true;
	private float otherRangeTimer = 0f;
	
	/// <summary>
	/// Multiplier on the player's loop music after death, falling from 1 to 0 at 0.1 per second, so
	/// silence comes after about 10 seconds.
	/// </summary>
	private float pcvol = 1f;
	
	public float delayedVictoryTimer = 0f;
	
	public Elevator elscr;
	
	public GameObject Elv1;
	public GameObject Elv2;
	
	/// <summary>
	/// True while a swing may still steer and lunge. StartDamage, StopSwingmove and StopMove clear
	/// it, and starting a swing sets it again.
	/// </summary>
	private bool swingMoving = true;
	
	private float elDist = 15f;

	/// <summary>
	/// Set false by any attack, so the next idle patrol frame plays LookAround before walking.
	/// </summary>
	private bool hasLookedAround = true;
	
	private bool startedDeathSound = false;

	private float WaveDelay = 0f;
	
	//UI
    public RectTransform HealthBar;
    public Text HealthPer;
    public Text BossName;
    public Text DamageText;
	
	void Start ()
	{
		// Needs a GameObject named Player with a child named Look; GameObject.Find returns null
		// otherwise and the .transform access throws.
		Player = GameObject.Find("Player").transform;
		lowPlayer = Player.FindChild("Look");
		pcscript = Player.GetComponent<PC1>();
		controller = gameObject.GetComponent<CharacterController>();
		enscr = gameObject.GetComponent<Enemy>();
		navscr = gameObject.GetComponent<Navigate>();
		
		// Event times are seconds into each clip. StopDamage switches the hammer off near the end
		// of Swing1, Swing2 and RunningSwing. StopSwingmove ends Swing1's steering at 0.667 s.
		// StopMove ends RunningSwing's lunge at 0.46 s and also powers the hammer.
		AnimationEvent aEvent1 = new AnimationEvent();
		aEvent1.functionName = "StopDamage";
		aEvent1.time = 0.92f;
		animation.GetClip("Swing2").AddEvent(aEvent1);
		
		AnimationEvent aEvent2 = new AnimationEvent();
		aEvent2.functionName = "StopDamage";
		aEvent2.time = 0.83f;
		animation.GetClip("Swing1").AddEvent(aEvent2);
		
		AnimationEvent aEvent6 = new AnimationEvent();
		aEvent6.functionName = "StopSwingmove";
		aEvent6.time = 0.667f;
		animation.GetClip("Swing1").AddEvent(aEvent6);
		
		AnimationEvent aEvent3 = new AnimationEvent();
		aEvent3.functionName = "StopDamage";
		aEvent3.time = 0.63f;
		animation.GetClip("RunningSwing").AddEvent(aEvent3);
		
		AnimationEvent aEvent5 = new AnimationEvent();
		aEvent5.functionName = "StopMove";
		aEvent5.time = 0.46f;
		animation.GetClip("RunningSwing").AddEvent(aEvent5);
		
		// Taking maxHealth from the inspector health makes the bar ratio start at exactly 1.
		maxHealth = health;
	}
	
	void Update ()
	{
		
		{
			// TransformDirection rotates local axes into world space; moveDirection3 becomes a
			// constant 10 units per second downward push used as gravity below.
			moveDirection = new Vector3(0, 0, 1);
			moveDirection = transform.TransformDirection(moveDirection);
			
			moveDirection2 = new Vector3(1, 0, 0);
			moveDirection2 = transform.TransformDirection(moveDirection2);
			
			moveDirection3 = new Vector3(0, -10f, 0);
			moveDirection3 = transform.TransformDirection(moveDirection3);
			
			// The player's height is replaced with the boss's, so distance is measured on the
			// horizontal plane only.
			Vector3 newPos = new Vector3(Player.position.x, transform.position.y, Player.position.z);
			distance = Vector3.Distance(newPos, transform.position);
			
			// route[currentPoint] must be a valid index here. Navigate's plan can replace route,
			// and currentPoint is reset to 0 each time that happens.
			if(route.Length > 0)
			{
				Vector3 routePoint = new Vector3(0, 0, 0);
				routePoint = new Vector3(route[currentPoint].position.x, transform.position.y, route[currentPoint].position.z);
				targetDistance = Vector3.Distance(routePoint, transform.position);
			}
			
			PCAngle = Quaternion.Angle(Pointer.transform.rotation, transform.rotation);
			enscr.PCAngle = PCAngle;
			
			pointAngle = Quaternion.Angle(pointPointer.transform.rotation, transform.rotation);
			
			//Gravity
			controller.Move(moveDirection3 * Time.deltaTime);
			
			//Death
			if(health <= 0f)
			{
				// Cleared every frame once dead; the awake branch below only sets it while health
				// is above zero.
				pcscript.BossTime = false;
			}
			
			// A RunningSwing in progress finishes before the death clip starts. Once Die is
			// playing, this condition stops matching.
			if(health <= 0f && !animation.IsPlaying("RunningSwing") && !animation.IsPlaying("Die"))
			{
				animation.CrossFade("Die", 0.1f);
				pcscript.MakeNoise(transform.position, false, 0.8f, sounds[2], false);
			}
			
			//Enabled
			if(Time.timeScale != 0f)
			{
				
				//Awakened
				if(health > 0f && isAwakened)
				{
					// bossMaxHealth is written only on the first awake frame, before BossTime
					// becomes true.
					if(!pcscript.BossTime)
					{
						pcscript.bossMaxHealth = maxHealth;
					}
					
					pcscript.BossTime = true;
					pcscript.bossHealth = health;
					
					rangeTimer -= 1f * Time.deltaTime;
					
					// One-shot switch of PC1's looping track to Music[1] the first time the boss
					// is active.
					if(setPlayerMusic)
					{
						pcscript.LoopMusic.clip = pcscript.Music[1];
						pcscript.LoopMusic.Play();
						pcscript.isBossTriggered = true;
						
						setPlayerMusic = false;
					}
					
					//Active
					
					if(!fastSwingReady)
					{
						// Example: after the first rearm otherRangeTimer is 5, so a second
						// RunningSwing needs 5 seconds plus the player being beyond 8 units.
						// Beyond 20 units the block below rearms it immediately.
						otherRangeTimer -= 1f * Time.deltaTime;
						
						if(otherRangeTimer <= 0f && distance > 8f)
						{
							fastSwingReady = true;
							otherRangeTimer = 5f;
						}
					}
					
					if(distance > 20f)
					{
						fastSwingReady = true;
						otherRangeTimer = 5f;						
					}
					
					// Until StopMove fires at 0.46 s, the lunge turns hard toward the player
					// (Slerp factor 20 times deltaTime) and moves forward at the current speed,
					// which the attack branch sets to 12.
					if(animation.IsPlaying("RunningSwing"))
					{
						attackAnimPlaying = true;
						
						if(swingMoving)
						{
							Quaternion rotation = Quaternion.LookRotation(Player.position - transform.position);
							// Zeroing the quaternion's x and z parts leaves only yaw, keeping the
							// boss upright; the same step follows every LookRotation in this
							// class.
							rotation.x = 0f;
							rotation.z = 0f;
							transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 20f * Time.deltaTime);
							
							controller.Move(moveDirection * speed * Time.deltaTime);
						}	
					}
					
					// RangeSwing tracks the player for its whole length at factor 15. Swing1
					// tracks at factor 10 only until StopSwingmove or StartDamage clears
					// swingMoving.
					if(animation.IsPlaying("RangeSwing") || (animation.IsPlaying("Swing1") && swingMoving))
					{
						Quaternion rotation = Quaternion.LookRotation(Player.position - transform.position);
						rotation.x = 0f;
						rotation.z = 0f;
						
						if(animation.IsPlaying("RangeSwing"))
						{
							transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 15f * Time.deltaTime);
						}
						
						else
						{
							transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 10f * Time.deltaTime);
						}
					}
					
					//Sighting
					
					coverCheckTimer -= 1f * Time.deltaTime;
					
					if(coverCheckTimer <= 0f)
					{
						// CoverCheck is aimed at the player's Look child, so the cast travels
						// toward the player's view height.
						CoverCheck.LookAt(lowPlayer);
						
						// The cast length always exceeds the current distance band until 800
						// units. For example, a player 120 units away falls in the 40 to 150 band
						// and gets a 200-unit cast.
						float distCheck = 500f;
						
						//distancing
						if(distance < 40f)
						{
							distCheck = 100f;
						}
						
						else if(distance >= 40f && distance < 150f)
						{
							distCheck = 200f;
						}
						
						else if(distance >= 150f && distance < 400f)
						{
							distCheck = 400f;
						}
						
						else if(distance >= 400f && distance < 800f)
						{
							distCheck = 1000f;
						}
						
						else if(distance >= 800f)
						{
							distCheck = 1500f;
						}
						
						RaycastHit hit;
					
						// A thin vertical capsule (radius 0.1, 0.2 tall) along CoverCheck.forward
						// against cover and player layers. Whatever it hits first decides: the
						// player's root means visibility rules apply, anything else means cover.
						// If it hits nothing, playerSeen keeps its old value.
						if (Physics.CapsuleCast(CoverCheck.position + Vector3.up * 0.1f, CoverCheck.position -  Vector3.up * 0.1f, 0.1f, CoverCheck.forward, out hit, distCheck, coverAndPlayerMask)) 
						{		
							if(hit.transform.root.gameObject.name == "Player")
							{
								bool canSee = false;
								bool combined = false;
								//combined peripheral vision snooping checker
								if(PCAngle < 100f && PCAngle >= 80f)//pc is within normal peripheral visibility
								{
									//Get the distance modifier for both by this point
									float distanceMod = 1f;
									
									if(distance < 20f)
									{
										distanceMod = 1 - (distance / 20f);
									}
									
									else
									{
										distanceMod = 0f;
									}
									
									//Get the angle modifier for both by this point
									float angleMod = 1f;
									
									if(PCAngle < 100f)
									{
										angleMod = 1 - ((PCAngle - 80f) / 20f);
									}
									
									else
									{
										distanceMod = 0f;
									}
									
									//crouch check here
									if(pcscript.speed == 5f) //PC is crouching
									{
										if(pcscript.moving || pcscript.jumping)
										{
											angleMod *= 1.5f;
										}
									}
									
									if((distanceMod + angleMod) >= 1f)
									{
										combined = true;
									}
									
									else
									{
										combined = false;
									}
								}
								
								// Within 80 degrees the player is always seen. LookAround widens
								// the cone to 100. Otherwise only a crouched player moving or
								// jumping within 8 units is noticed, and every other case leaves
								// canSee false.
								if(PCAngle < 80f || combined)
								{
									canSee = true;
								}
								
								else if(animation.IsPlaying("LookAround") && PCAngle < 100f)
								{
									canSee = true;
								}
								
								else
								{
									if(distance < 8f && pcscript.speed == 5f)
									{
										if(pcscript.moving || pcscript.jumping)
										{
											canSee = true;
										}
									}
									
									else
									{
										canSee = false;
									}
								}
								
								if(canSee)
								{
										// Being seen again cancels any pending search: the marker
										// is dropped and checkedSpot reset.
										if(LastSeen != null)
										{
											Destroy(LastSeen.gameObject); //Get rid of the temp
										}
										
										playerSeen = true;
										checkedSpot = true;
								}
								
								else
								{
									playerSeen = false;
								}
							}
						
							else
							{
								//Moved out
								if(playerSeen)
								{
									// This runs on the first cast that hits something other than
									// the player after a sighting. It leaves a marker at the
									// player's position and switches to the search branch with a
									// fresh route requested for afterward.
									lastPos = Player.position;
									LastSeen = (Instantiate(navTemp, lastPos, Quaternion.identity) as GameObject).transform;
									checkedSpot = false;
									setRoute = true;	
								}
								playerSeen = false;
							}
						}
						
						// The next sight check comes 0.02 to 0.05 seconds later.
						coverCheckTimer = Random.Range(0.02f, 0.05f);
					}
					
					// While engaged or searching and roughly facing the player, a Breakable column
					// directly ahead is smashed with Swing2 instead of walked into.
					if(playerSeen || !checkedSpot)
					{
						if(PCAngle < 45f && !animation.IsPlaying("RunningSwing"))
						{
							CheckForColumns();
						}
					}
					
					//Attacks and movement
					if(animation.IsPlaying("Swing1") || animation.IsPlaying("Swing2") || animation.IsPlaying("StartSwing") || animation.IsPlaying("RangeSwing") || animation.IsPlaying("RunningSwing"))
					{
						// Swings clear playerSeen, so the sight cast must confirm the player again
						// once the swing ends. Clearing hasLookedAround makes the boss look around
						// if the player is gone by then.
						playerSeen = false;
						hasLookedAround = false;
						attackAnimPlaying = true;
						isRunning = false;
					}
					
					else
					{
						attackAnimPlaying = false;
					}
					
					if(attackAnimPlaying)
					{
						// During attacks, rings spawn under both feet once per second, independent
						// of the step events.
						footRingTimer -= 1f * Time.deltaTime;
						
						if(footRingTimer <= 0f)
						{
							SpawnRing(true);
							SpawnRing(false);
							
							footRingTimer = 1f;
						}
					}
					
					
					//Looking around
					if(!playerSeen && checkedSpot)
					{
						// Patrol branch: it runs only when no swing is playing and the last-seen
						// spot has been checked.
						if(!attackAnimPlaying)
						{
							if(hasLookedAround)
							{
								if(!animation.IsPlaying("LookAround"))
								{				
									speed = 3;
									
									if(setRoute)
									{
										// Plans a new route. If Navigate returns an empty plan,
										// the previous route stays; either way currentPoint
										// restarts at 0.
										navscr = gameObject.GetComponent<Navigate>();
										navscr.SetRoute();
										
										if(navscr.planLength > 0)
										{
											route = navscr.routePlan;
										}
										
										currentPoint = 0;
										setRoute = false;
									}
									
									else
									{
										// Example of the non-circular ping-pong on a 3-point
										// route: going up at index 2 switches routeDir to 2 and
										// moves to index 1, and going down at index 0 switches
										// back to 1 and moves to index 1. A one-point route stays
										// on index 0.
										if(targetDistance < 1f)
										{
											//Going up the route
											if(routeDir == 1)
											{
												if(currentPoint < route.Length-1)
												{
													currentPoint += 1;
												}
												
												else
												{
													if(circularRoute || route.Length == 1)
													{
														currentPoint = 0;
													}
													
													else
													{
														routeDir = 2;
														currentPoint -= 1;
													}
												}
											}
											
											//Going down the route
											else if(routeDir == 2)
											{
												if(currentPoint > 0)
												{
													currentPoint -= 1;
												}
												
												else
												{
													if(circularRoute || route.Length == 1)
													{
														currentPoint = route.Length - 1;
													}
													
													else
													{
														routeDir = 1;
														currentPoint += 1;
													}
												}
											}
											
											// Every arrival triggers a LookAround pause, and the
											// walking code below is skipped until that clip ends.
											animation.CrossFade("LookAround", 1f);
										}
									}
									
									if(!animation.IsPlaying("LookAround"))
									{
										isRunning = false;
										animation.CrossFade("Patrol", 0.4f);
										
										// Flattening pointPointer to yaw only makes pointAngle
										// compare headings, not slopes.
										pointPointer.LookAt(route[currentPoint].position);
										pointPointer.eulerAngles = new Vector3(0f, pointPointer.eulerAngles.y, 0f);
										
							    		Quaternion rotation = Quaternion.LookRotation(route[currentPoint].position - transform.position); 
							    		rotation.x = 0f;
							    		rotation.z = 0f;
							    		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 3f * Time.deltaTime);					
										
										// The boss only walks once it faces within 10 degrees of
										// the waypoint, so it turns in place first.
										if(pointAngle < 10)
										{
											controller.Move(moveDirection * speed * Time.deltaTime);
										}
									}
								}
							}
							
							else
							{
								// The first idle frame after an attack plays LookAround and marks
								// it done, so patrol resumes when it ends.
								animation.CrossFade("LookAround", 0.2f);
								hasLookedAround = true;
							}
						}
					}
					
					//Moving towards the last seen spot
					else if(!playerSeen && !checkedSpot)
					{
						if(!attackAnimPlaying)
						{
							// Search branch: StartCharge plays once on entry, then Charge is
							// crossfaded whenever StartCharge is not playing.
							speed = 12f;
							
							if(!isRunning)
							{
								animation.CrossFade("StartCharge", 0.1f);
								isRunning = true;
							}
							
							if(!animation.IsPlaying("StartCharge"))
							{
								animation.CrossFade("Charge", 0.1f);
							}
							
							// LastSeen exists here because checkedSpot only becomes false in the
							// same step that creates it.
							pointPointer.LookAt(LastSeen.position);
							pointPointer.eulerAngles = new Vector3(0f, pointPointer.eulerAngles.y, 0f);
							
							Quaternion rotation = Quaternion.LookRotation(LastSeen.position - transform.position); 
				    		rotation.x = 0f;
				    		rotation.z = 0f;
				    		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 10f * Time.deltaTime);
							
							//Distance checker to make sure it's not too close
							float lastSeenDistance = Vector3.Distance(transform.position, LastSeen.position);
							
							if(pointAngle < 10 && lastSeenDistance >= 2f)
							{
								controller.Move(moveDirection * speed * Time.deltaTime);
							}
							
							// The search ends within 4 units, before the 2-unit movement stop is
							// reached. The marker is destroyed and a new patrol route is
							// requested.
							if(lastSeenDistance <= 4f)
							{
								checkedSpot = true;
								Destroy(LastSeen.gameObject);
								setRoute = true;
							}
						}
					}
					
					//Attack the enemy
					else if(playerSeen)
					{
						// Attack branch: it runs whenever the player is seen, even during swings;
						// only the chase part below waits for swings to end.
						speed = 12f;
						
						if(attackType == 0)
						{
							int num = 2;
							if(health <= 400f)
							{
								num = 3;
							}
							// Random.Range with ints excludes the upper bound, so this is 1 above
							// 400 health and 1 or 2 at 400 or below.
							attackType = Random.Range(1, num);
						}
						
						// The lunge fires when the player is 7 to 10 units away, within 30
						// degrees, and the gate is open; using it closes the gate.
						if(distance > 7f && distance < 10f && fastSwingReady && PCAngle < 30f && !animation.IsPlaying("RunningSwing"))
						{
							fastSwingReady = false;
							animation.CrossFade("RunningSwing", 0.1f);
							attackAnimPlaying = true;
							swingMoving = true;
						}
						
						// Close swing: within 7 units and nearly straight ahead. Otherwise the
						// boss chases, but only when no attack clip is playing.
						if(distance <= 7f && PCAngle <= 10f && !animation.IsPlaying("RunningSwing"))
						{
							animation.CrossFade("Swing1", 0.1f);
							swingMoving = true;
						}
						
						else if(!attackAnimPlaying)
						{
							if(!isRunning)
							{
								animation.CrossFade("StartCharge", 0.1f);
								isRunning = true;
							}
							
							if(!animation.IsPlaying("StartCharge"))
							{
								animation.CrossFade("Charge", 0.1f);
							}
							
							Quaternion rotation = Quaternion.LookRotation(Player.position - transform.position);
							rotation.x = 0f;
							rotation.z = 0f;
							transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 10f * Time.deltaTime);
							
							// Movement waits until the boss faces within 10 degrees, so it turns
							// before charging.
							if(PCAngle < 10f)
							{
								controller.Move(moveDirection * speed * Time.deltaTime);
							}
							
							// Ranged swing: the timer must have expired and the player must be
							// beyond 22 units and within 5 degrees.
							if(rangeTimer <= 0f && distance > 22f && PCAngle <= 5f)
							{
								animation.CrossFade("RangeSwing");
								rangeTimer = Random.Range(6, 12);
							}
						}
					}
				}
				
				//Not woken up yet
				else if(health > 0f && !animation.IsPlaying("WakeUp"))
				{
					// Until awake, the boss holds Waiting, except while WakeUp plays.
					animation.Play("Waiting");
				}
				
				//Death
				if(health <= 0f && !elevatorOpened)
				{
					// Four seconds after death the elevator opens once; elevatorOpened stops
					// further calls.
					victoryTimer -= 1f * Time.deltaTime;
					
					if(victoryTimer <= 0f)
					{
						OpenElevator();
					}				
				}
				
				if(health <= 0f)
				{
					// The fade is scaled by PC1's music and master volumes each frame, then the
					// track is stopped at zero.
					if(pcvol > 0f)
					{
						pcvol -= 0.1f * Time.deltaTime;
					}
					
					if(pcvol <= 0f)
					{
						pcvol = 0f;
						pcscript.LoopMusic.volume = 0f;
						pcscript.LoopMusic.Stop();
					}
					
					else
					{
						pcscript.LoopMusic.volume = pcscript.musicvol * pcscript.mastervol * pcvol;
					}					
				}
			}
		}
	}
	
	/// <summary>
	/// Damage only counts once Woken has set isAwakened. A hit on a sleeping boss starts WakeUp
	/// instead and does no damage. Health is clamped at 0, which hides the boss meter, and the bar
	/// only refreshes while the meter is visible. Any hit makes the boss aware of the player.
	/// </summary>
	public void GetHit(float Damage)
	{
		if(isAwakened)
		{
			health -= Damage;
			
			if(health <= 0f)
			{
				health = 0f;
				pcscript.BossMeter.SetActive(false);
			}
			
			if(pcscript.BossMeter.activeSelf)
			{
				SetHealth();
			}
		}
		
		else
		{
			WakeUp();
		}
		
		playerSeen = true; //If shot at, it'll react instantly
		
		// startedDeathSound makes this path play the death sound at most once.
		if(health <= 0f && !animation.IsPlaying("RunningSwing"))
		{
			animation.CrossFade("Die", 0.1f);
			
			if(!startedDeathSound)
			{
				pcscript.MakeNoise(transform.position, false, 0.8f, sounds[2], false);
				startedDeathSound = true;
			}
		}
	}
	
	private void SetHealth()
	{
		// Example: health 600 of 800 gives a bar scale of 0.75 and shows 75; the label below uses
		// absolute thresholds, so 600 reads "Badly Injured".
		HealthBar.localScale = new Vector3(health/maxHealth, HealthBar.localScale.y, HealthBar.localScale.z);
		float calc_health = health/maxHealth;
		
		float percent = Mathf.RoundToInt(100*calc_health);
		HealthPer.text = string.Empty + percent;
		
		// At zero health no branch matches, so the previous label stays.
		if(health == maxHealth)
		{
			DamageText.text = "Unharmed";
		}
		
		else if(health < maxHealth && health > 1200f)
		{
			DamageText.text = "Barely Injured";
		}
		
		else if(health <= 1200f && health > 700f)
		{
			DamageText.text = "Injured";
		}
		
		else if(health <= 700f && health > 300f)
		{
			DamageText.text = "Badly Injured";
		}
		
		else if(health <= 300f && health > 0f)
		{
			DamageText.text = "Near Death";
		}
	}
	
	/// <summary>
	/// Checks a 1-radius capsule from Pointer, 3 units along the boss's forward on ColumnMask. A
	/// collider tagged Breakable starts Swing2, whose StopDamage event sits at 0.92 s.
	/// </summary>
	public void CheckForColumns()
	{
		RaycastHit hit;
			
		if (Physics.CapsuleCast(Pointer.position, Pointer.position + Vector3.up, 1f, transform.forward, out hit, 3f, ColumnMask)) 
		{		
			if(hit.collider.gameObject.tag == "Breakable")
			{
				animation.CrossFade("Swing2", 0.1f);
				attackAnimPlaying = true;
			}
		}
	}
	
	/// <summary>
	/// Switches off the hammer hitboxes; melscr2 is optional and skipped when missing or disabled.
	/// Zeroing coverCheckTimer makes the boss look for the player right after the swing.
	/// </summary>
	public void StopDamage()
	{
		melscr1.isPowered = false;
		
		if(melscr2 != null && melscr2.enabled == true)
		{
			melscr2.isPowered = false;
		}
		
		coverCheckTimer = 0f;
	}
	
	/// <summary>
	/// Powers the hammer and ends swing steering, so the boss stops turning once the blow can land.
	/// </summary>
	public void StartDamage()
	{
		swingMoving = false;
		
		melscr1.isPowered = true;
		if(melscr2 != null && melscr2.enabled == true)
		{
			melscr2.isPowered = true;
		}
	}
	
	/// <summary>
	/// Destroys both melee hitbox objects, enables the hammer's own capsule colliders and unparents
	/// it so it no longer follows the boss.
	/// </summary>
	public void ReleaseHammer()
	{
		if(melscr1.gameObject != null)
		{
			Destroy(melscr1.gameObject);
		}
		
		if(melscr2.gameObject != null)
		{
			Destroy(melscr2.gameObject);
		}
		
		CapsuleCollider[] childs = Hammer.GetComponentsInChildren<CapsuleCollider>();
    	foreach(CapsuleCollider col in childs)
    	{
    		col.enabled = true;
    	}
		Hammer.parent = null;
	}
	
	public void WakeUp()
	{
		animation.CrossFade("WakeUp");
	}
	
	/// <summary>
	/// After this, GetHit deals damage. The boss meter is only shown if PC1's health window is
	/// active.
	/// </summary>
	public void Woken()
	{
		playerSeen = true;
		isAwakened = true;
		
		if(pcscript.healthWindow.activeSelf)
		{
			pcscript.BossMeter.SetActive(true);
		}
		
		BossName.text = "Forgotten Sentinel";
		SetHealth();
	}
	
	/// <summary>
	/// Swaps the Elv1 object for Elv2 and plays Elv2's Open clip.
	/// </summary>
	private void OpenElevator()
	{
		Elv2.SetActive(true);
		Elv1.SetActive(false);
		Elv2.animation.Play("Open");
		
		elevatorOpened = true;
	}
	
	/// <summary>
	/// A ring spawns only when a downward ray from the foot node hits a GroundMask collider on
	/// layer 9 within 1 unit; the step sound plays either way.
	/// </summary>
	public void StepR()
	{
		if(CheckForEmpty(StepNodeR))
		{
			SpawnRing(true);
		}
		
		StepSoundR();
	}
	
	public void StepL()
	{
		if(CheckForEmpty(StepNodeL))
		{
			SpawnRing(false);
		}
		
		StepSoundL();
	}

	/// <summary>
	/// Returns true only for a ground hit within 1 unit whose layer is 9; a miss or any other layer
	/// returns false.
	/// </summary>
	private bool CheckForEmpty(Transform node)
	{
		RaycastHit hit;
		
		if(Physics.Raycast(node.position, transform.up * -1f, out hit, 1f, GroundMask))
		{
			if(hit.collider.gameObject.layer == 9)
			{
				return true;
			}
			
			else
			{
				return false;
			}
		}
		
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Scales volume by PC1's sound and master volumes and spawns a Sound3D object at the node
	/// playing the clip. Example: 0.8 with both volumes at 0.5 gives 0.2.
	/// </summary>
	private void MakeNoise(AudioClip Sound, Transform node, float volume)
	{
		volume *= (pcscript.soundvol * pcscript.mastervol);
	
		GameObject Nsource = Instantiate(Sound3D, node.position, transform.rotation) as GameObject;
		Nsource.GetComponent<AudioSource>().clip = Sound;
		Nsource.GetComponent<AudioSource>().volume = volume;
		Nsource.GetComponent<AudioSource>().Play();
	}
	
	/// <summary>
	/// Footsteps are quieter while patrolling (0.5) than in any other animation (0.8).
	/// </summary>
	private void StepSoundR()
	{
		if(animation.IsPlaying("Patrol"))
		{
			MakeNoise(sounds[0], StepNodeR, 0.5f);
		}
		
		else
		{
			MakeNoise(sounds[0], StepNodeR, 0.8f);
		}
	}
	
	private void StepSoundL()
	{
		
		if(animation.IsPlaying("Patrol"))
		{
			MakeNoise(sounds[0], StepNodeL, 0.5f);
		}
		
		else
		{
			MakeNoise(sounds[0], StepNodeL, 0.8f);
		}
	}
	
	/// <summary>
	/// Both feet use the same fixed ring orientation; the stored references are overwritten on each
	/// spawn.
	/// </summary>
	private void SpawnRing(bool isRight)
	{
		if(isRight)
		{
			stepRingR = Instantiate(StepRingEffect, StepNodeR.position, Quaternion.identity) as GameObject;
			stepRingR.transform.eulerAngles = new Vector3(-90f, -180f, 0f);
		}
		
		else if(!isRight)
		{
			stepRingL = Instantiate(StepRingEffect, StepNodeL.position, Quaternion.identity) as GameObject;
			stepRingL.transform.eulerAngles = new Vector3(-90f, -180f, 0f);
		}
	}
	
	/// <summary>
	/// The wave aims at the player only when the boss faces within 20 degrees; otherwise it keeps
	/// waveSpawn's heading. Either way it is flattened to yaw only.
	/// </summary>
	public void FireWave()
	{
		GameObject newWave = Instantiate(waveAttack, waveSpawn.position, waveSpawn.rotation) as GameObject;
		
		if(PCAngle < 20f)
		{
			newWave.transform.LookAt(Player.position);
		}
		
		newWave.transform.eulerAngles = new Vector3(0f, newWave.transform.eulerAngles.y, 0f);
		
	}
	
	private void StopSwingmove()
	{
		swingMoving = false;
	}
	
	/// <summary>
	/// Called 0.46 s into RunningSwing: it ends the lunge and powers the hammer in the same step.
	/// </summary>
	private void StopMove()
	{
		swingMoving = false;		
		StartDamage();
	}
	
	/// <summary>
	/// Normal swings use a minimum damage of 15 and RunningSwing uses 25. Only the 15 case retries
	/// at the boss's own position when it hits nothing.
	/// </summary>
	public void Smash()
	{
		if(!animation.IsPlaying("RunningSwing"))
		{
			Slam(100f, 2.5f, 40f, 15f, slamNode.position);
		}
		
		else
		{
			Slam(100f, 2.5f, 40f, 25f, slamNode.position);
		}
		
		BreakGround();
		coverCheckTimer = 0f;
	}
	
	/// <summary>
	/// Only colliders with a Breakable of BreakType 2 within 4 units of slamNode count, and at most
	/// two of them are hit per slam.
	/// </summary>
	private void BreakGround()
	{
		float breakRange = 4f;
		
		Collider[] objHits = Physics.OverlapSphere(slamNode.position, breakRange, ColumnMask);
		
		int breakAmount = 0;
		
		for(int k = 0; k < objHits.Length; k++)
		{
			if(objHits[k].collider.gameObject.GetComponent<Breakable>() != null)
			{
				Breakable breaks = objHits[k].collider.gameObject.GetComponent<Breakable>();
				if(breaks.BreakType == 2 && breakAmount < 2)
				{
					breaks.GetHit(50f, 50f, transform.forward);
					breakAmount++;
				}
			}
		}
	}
	
	/// <summary>
	/// Finds player-layer colliders around slamPos, but measures falloff from the boss's position.
	/// calc_distance = 1 - d/radius. Damage is then capped at 60, floored at minDamage, and
	/// otherwise rounded. Example with damage 100 and radius 2.5: d=1.0 gives 60, d=2.0 gives 20,
	/// and d=0.5 gives 80, capped to 60. Beyond 2.5 it gives 0 and then the minimum.
	/// </summary>
	private void Slam(float damage, float radius, float staggerForce, float minDamage, Vector3 slamPos)
	{
		MakeNoise(sounds[1], slamNode, 0.5f);
		
		Collider[] objHits = Physics.OverlapSphere(slamPos, radius, PlayerMask);
		
		GameObject explosionEffect = Instantiate(RingEffect, slamNode.position, Quaternion.identity) as GameObject;
		explosionEffect.transform.eulerAngles = new Vector3(-90f, -180f, 0f);
		
		bool didHit = false;
		
		for(int k = 0; k < objHits.Length; k++)
		{
			if(objHits[k].collider.rigidbody != null)
			{
				Vector3 closestPoint = objHits[k].collider.ClosestPointOnBounds(transform.position);
				
				float distance = (transform.position - closestPoint).magnitude;
			
				if(distance > radius)
					distance = radius;
			
				float calc_distance = 1 - distance / radius;
			
				if(calc_distance > 1f)
					calc_distance = 1f;
			}
		
			// When several hit colliders share the player's root, only the one closest to the boss
			// deals damage, so one slam hurts the player at most once.
			if(objHits[k].collider.transform.root.gameObject.GetComponent<PC1>() != null)
			{
				//Find if there's more than one collider with a root object of the same as the one we're checking now
				
				bool disregard = false;
				
				for(int j = 0; j < objHits.Length; j++)
				{
					if(j != k)
					{
						Vector3 closestPointCheck2 = objHits[j].ClosestPointOnBounds(transform.position);
						Vector3 closestPointCheck = objHits[k].ClosestPointOnBounds(transform.position);
						
						if(objHits[j].transform.root.gameObject == objHits[k].collider.transform.root.gameObject)
						{
							float dist1 = (transform.position - closestPointCheck2).magnitude;
							float dist2 = (transform.position - closestPointCheck).magnitude;
							
							if(dist1 < dist2)
							{
								disregard = true;
							}
						}
					}
				}
			
				if(!disregard)
				{
					Vector3 closestPoint = objHits[k].ClosestPointOnBounds(transform.position);
				
					float distance = (transform.position - closestPoint).magnitude;
					
					if(distance > radius)
						distance = radius;
					
					float calc_distance = 1 - distance / radius;
					
					if(calc_distance > 1f)
						calc_distance = 1f;
					
					float damage_calc = damage * calc_distance;
					
					float stagger_calc = staggerForce * calc_distance;
					
					// A pointing instance is spawned at the boss and aimed at the struck point.
					Transform point = Instantiate(pointing, transform.position, Quaternion.identity) as Transform;
					point.LookAt(closestPoint);
					
					
					if(damage_calc > 60f)
					{
						damage_calc = 60f;
					}
					
					else if(damage_calc < minDamage)
					{
						damage_calc = minDamage;
					}
					
					else
					{
						damage_calc = Mathf.Round(damage_calc);
					}
					
					if(stagger_calc > 15f)
					{
						stagger_calc = 15f;
					}
					
					if(objHits[k].collider.transform.root.gameObject.GetComponent<PC1>() != null)
					{
						// PC1.GetHit receives the rounded damage with type 2.
						objHits[k].collider.gameObject.transform.root.gameObject.GetComponent<PC1>().GetHit(Mathf.Round(damage_calc), 2);
						
						didHit = true;
					}
				}
			}
		}
		
		// The retry passes minDamage 25, so it cannot trigger another retry. It plays the slam
		// sound and ring again at slamNode.
		if(!didHit && minDamage == 15f)
		{
			Slam(80f, 2.5f, 40f, 25f, transform.position);
		}
	}
}
