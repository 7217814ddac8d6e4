/*
 * Drives an enemy that patrols a route from a Navigate component until it spots the player, then
 * screams and turns toward them. Each frame Update measures flat distances and view angles, runs a
 * throttled raycast sight check, and either walks the route or faces the player. Once set,
 * playerSeen is not cleared by any code here, so detection is permanent. Animation-callable
 * methods handle screaming, walk speed and look pauses, while GetHit zeroes health to freeze
 * Update. Sounds alert nearby Enemy components through MakeSound, and MakeNoise plays audio scaled
 * by the player's volume settings.
 */
using UnityEngine;

public class Symlink : MonoBehaviour 
{	
	public Transform Player;
	private PC1 pcscript;
	public Transform lowPlayer;
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 moveDirection2 = Vector3.zero;
	private Vector3 moveDirection3 = Vector3.zero;

	public float speed = 0.5f;
	
	public float health = 0.1f;
	public float maxHealth = 0.1f;
	public string EnemyName = "SYMLINK";
	
	public Transform CoverCheck;
	public LayerMask coverAndPlayerMask;
	private float distance = 10f;
	private float targetDistance = 10f;
	private float coverCheckTimer = 1f;
	private float lookAroundTimer = 10f;
	
	public bool playerSeen;
	public bool setRoute = true;
	public float PCAngle;
	public float pointAngle;
	public Transform Pointer;
	public Transform pointPointer;
	private Enemy enscr;
	
	private CharacterController controller;
	public Transform[] route;
	public int currentPoint;
	public Transform HeadForward;
	
	private float stepSoundMin = 1f;
	private float stepSoundMax = 6f;
	
	private Navigate navscr;
	
	public LayerMask EnemyMask;
	
	public GameObject navTemp;
	
	public GameObject Sound2D;
	public GameObject Sound3D;
	public AudioClip[] clips;
	
	public LayerMask navMask;
	
	public GameObject SummonedGuard;
	
	void Start () 
	{
		Player = GameObject.Find("Player").transform;
		lowPlayer = Player.FindChild("LookNode2");
		pcscript = Player.GetComponent<PC1>();
		controller = gameObject.GetComponent<CharacterController>();
		enscr = gameObject.GetComponent<Enemy>();
		navscr = gameObject.GetComponent<Navigate>();
	}
	
	void Update ()
	{	
		// World-space forward, right and a 10-unit downward vector, recomputed from the current
		// rotation each frame.
		moveDirection = new Vector3 (0,0,1);
		moveDirection = transform.TransformDirection(moveDirection);
		moveDirection2 = new Vector3 (1,0,0);
		moveDirection2 = transform.TransformDirection(moveDirection2);
		moveDirection3 = new Vector3 (0,-10,0);
		moveDirection3 = transform.TransformDirection(moveDirection3);
		
		if(Player != null)
		{
			Vector3 PointMe = new Vector3(0, 0, 0);
			// Height is flattened to this object's y, so distance is horizontal only.
			PointMe = new Vector3(Player.position.x, transform.position.y, Player.position.z);
			distance = Vector3.Distance(PointMe, transform.position);
		}
		if(route.Length > 0)
		{
			Vector3 PointMe = new Vector3(0, 0, 0);
			PointMe = new Vector3(route[currentPoint].position.x, transform.position.y, route[currentPoint].position.z);
			targetDistance = Vector3.Distance(PointMe, transform.position);
		}
		
		// Angle between the Pointer and HeadForward rotations, also handed to the Enemy component;
		// the sight check below reads it in degrees.
		PCAngle = Quaternion.Angle(Pointer.transform.rotation, HeadForward.rotation);
		enscr.PCAngle = PCAngle;
		// This is measured before pointPointer is re-aimed later in the frame, so the walk gate
		// uses last frame's value.
		pointAngle = Quaternion.Angle(pointPointer.transform.rotation, transform.rotation);
		
		// Nothing moves while paused or once health reaches 0.
		if(Time.timeScale != 0f && health > 0f)
		{
			// Constant downward push of 10 units per second, since CharacterController applies no
			// gravity itself.
			controller.Move(moveDirection3 * Time.deltaTime);
			coverCheckTimer -= 1f * Time.deltaTime;
			if(coverCheckTimer <= 0f && !playerSeen)
			{
				CoverCheck.LookAt(lowPlayer);
				var rayDist = 100f;
				// Ray length grows with distance so a far player can still be hit; a player 200
				// units away gets a 400-unit ray.
				if(distance < 40f)
				{
					rayDist = 100f;
				}else if(distance >= 40f && distance < 150f)
				{
					rayDist = 200f;
				}else if(distance >= 150f && distance < 400f)
				{
					rayDist = 400f;
				}else if(distance >= 400f && distance < 800f)
				{
					rayDist = 900f;
				}else if(distance >= 800f)
				{
					rayDist = 1500f;
				}
				RaycastHit hit;
				if (Physics.Raycast(CoverCheck.position, CoverCheck.forward, out hit, rayDist, coverAndPlayerMask))
				{
					if(hit.transform.root.gameObject.name == "Player")
					{
						var lookChance = true;
						var seenFromSide = false;
						// Side-view band: within 80 to 100 degrees a nearby or fast-moving player
						// can still be noticed. At 90 degrees and 10 units, distFactor 0.5 plus
						// angleFactor 0.5 reaches 1, so they are seen; at 30 units distFactor is
						// 0, and even a moving player at speed 5 only gets 0.75.
						if(PCAngle < 100f && PCAngle >= 80f)
						{
							var distFactor = 1f;
							if(distance < 20f)
							{
								distFactor = (1f - (distance / 20f));
							}else
							{
								distFactor = (0f);
							}
							var angleFactor = 1f;
							if(PCAngle < 100f)
							{
								angleFactor = (1f - ((PCAngle - 80f) / 20f));
							}else
							{
								distFactor = (0);
							}
									
							if(pcscript.speed == 5f)
							{
								if(pcscript.moving || pcscript.jumping)
								{
									angleFactor *= 1.5f;
								}
							}
							if((distFactor + angleFactor) >= 1f)
							{
								seenFromSide = true;
							}else
							{
								seenFromSide = false;
							}
						}
						// Below 80 degrees the player is always visible; beyond that band only a
						// moving or jumping player at speed 5 closer than 8 units is noticed.
						if(!(PCAngle >= 80f) || seenFromSide)
						{
							lookChance = true;
						}
						else
						{
							if(distance < 8f)
							{
								if(pcscript.speed == 5f)
								{
									if(pcscript.moving || pcscript.jumping)
									{
										lookChance = true;
									}else
									{
										lookChance = false;
									}
								}else
								{
									lookChance = false;
								}
							}else
							{
								lookChance = false;
							}
						}
						// This overrides everything above: a player who is neither moving nor
						// jumping is never detected.
						if(!pcscript.moving && !pcscript.jumping)
							{
								lookChance = false;
							}
						if(lookChance)
						{
							playerSeen = true;
						}
					}
				}
				// Next check in 0.05 to 0.1 seconds, which spreads the raycasts out instead of
				// casting every frame.
				coverCheckTimer = Random.Range(.05f, .1f);
			}
			if(!playerSeen)
			{
				if(setRoute)
				{
					navscr.SetRoute();
					// An empty plan keeps the previous route, but currentPoint still restarts at
					// 0.
					if(navscr.planLength > 0)
					{
						route = navscr.routePlan;
					}
					currentPoint = 0;
					setRoute = false;
				}
				lookAroundTimer-= 1f * Time.deltaTime;
				
				// The timer is only reset by SetLook, so the look animation keeps being requested
				// until that is called.
				if(lookAroundTimer <= 0f)
				{
					animation.CrossFade("Look1Alt", 0.4f);
				}else if(!animation.IsPlaying("Look1Alt"))
				{
					animation.CrossFade("WalkAlt", 1.5f);
					var pointAt = true;
					// Within 1 unit of the current point it advances; after the last point it asks
					// for a new plan and skips steering this frame.
					if(targetDistance < 1f)
					{
						if(currentPoint < route.Length - 1)
						{
							currentPoint++;
						}else
						{
							navscr.SetRoute();
							if(navscr.planLength > 0)
							{
								route = navscr.routePlan;
							}
							currentPoint = 0;
							pointAt = false;
						}
					}
					if(pointAt)
					{
						pointPointer.LookAt(route[currentPoint].position);
						pointPointer.eulerAngles = new Vector3(0, pointPointer.eulerAngles.y, 0);
						var rotation = Quaternion.LookRotation(route[currentPoint].position - transform.position);
						// Zeroing x and z keeps only the yaw part so the body stays upright.
						rotation.x = 0;
						rotation.z = 0;
						transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 3*Time.deltaTime);
						// Forward movement only starts once facing the point within 5 degrees, so
						// it turns in place first.
						if(pointAngle < 5f)
						{
							controller.Move(moveDirection * speed * Time.deltaTime);
						}
					}
				}	
			}else
			{
				animation.CrossFade("Scream", 0.1f);
				var rotation = Quaternion.LookRotation(Player.position - transform.position);
				rotation.x = 0;
				rotation.z = 0;
				// Turns toward the player at 15 times delta time, much faster than the patrol turn
				// rate of 3.
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 15*Time.deltaTime);
			}	
		}
	}	

	public void GetHit (float Damage)
	{
		health -= Damage;
		// Any hit leaves health at 0 regardless of Damage, which stops all Update behaviour.
		health = 0f;
		// If the player was targeting this enemy, PC1 is asked to pick a new current enemy.
		if (enscr == pcscript.CurrentEnemy)
		{
			pcscript.UpdateCurrentEnemy();
		} 
		animation.CrossFade("Die", 0.1f);
	}	
	
	public void Destroy ()
	{
		Destroy(gameObject);
	}

	public void Scream ()
	{
		MakeSound(transform, 60f);
		// Other enemies within 60 units are alerted, then clips[0] plays as a 2D sound at volume
		// 0.8.
		MakeNoise(transform.position, false, false, 0.8f, clips[0]);
	}
	
	public void WalkFaster()
	{
		speed = 0.6f;
	}
	
	public void WalkSlower()
	{
		speed = 0.05f;
	}
	
	public void SetLook ()
	{
		// The integer overload returns a whole number from 4 to 14 seconds.
		lookAroundTimer = Random.Range(4, 15);
	}
	
	private void MakeSound(Transform place, float radius)
	{
		Collider[] colliders = Physics.OverlapSphere(place.position, radius, EnemyMask);
		
		// A single navTemp object at this position is shared by every enemy that hears the sound.
		GameObject s = Instantiate(navTemp, transform.position, Quaternion.identity) as GameObject;
		
		int i = 0;
		while(i < colliders.Length)
		{
			if(colliders[i].transform.root.gameObject.GetComponent<Enemy>() != null)
			{
				Enemy script = colliders[i].transform.root.gameObject.GetComponent<Enemy>();
				var time = 0.5f;
				// An enemy that has not yet heard a sound reacts after a delay based on its own
				// distance, so one 30 units away waits 0.5 to 1.5 seconds; one that already heard
				// a sound gets 0.5. An enemy with several colliders in range gets one call per
				// collider.
				if(!script.soundHeard)
				{
					if(script.distance < 20f)
					{
						time = Random.Range(0.1f, 0.5f);
					}else if(script.distance >= 20f && script.distance < 40f)
					{
						time = Random.Range(0.5f, 1.5f);
					}else if(script.distance >= 40f)
					{
						time = Random.Range(2.5f, 5.5f);
					}
				}
				
				script.DetectSound(place.position, s, time);
			}
			i++;
		}
	}
	
	void SummonGuard()
	{
		Collider[] colliders = Physics.OverlapSphere(transform.position, 15f, navMask);
		
		var i = 0;
		var fDistance = 16f;
		var index = -1;
		// The first point within 16 flat units is the fallback; any point more than 2 units away
		// and less than 10 units higher or lower replaces it and shrinks fDistance. The nearest
		// such point wins.
		while(i < colliders.Length)
		{
			var height = 0f;
			if(transform.position.y > colliders[i].transform.position.y)
			{
				height = transform.position.y - colliders[i].transform.position.y;
			}else
			{
				height = colliders[i].transform.position.y - transform.position.y;
			}
			var pointMe = new Vector3(colliders[i].transform.position.x, transform.position.y, colliders[i].transform.position.z);
			var distance = Vector3.Distance(transform.position, pointMe);
			if(distance < fDistance)
			{
				if(index == -1 || (distance > 2f && height < 10))
				{
					index = i;
					if(distance > 2f && height < 10)
					{
						fDistance = distance;
					}
				}
			}
			i++;
		}
		if(index != -1)
		{
			var s = Instantiate(SummonedGuard, colliders[index].transform.position, colliders[index].transform.rotation) as GameObject;
			s.transform.LookAt(Player.transform.position);
			// The guard is turned toward the player on the horizontal plane only.
			s.transform.eulerAngles = new Vector3(0, s.transform.eulerAngles.y, 0);
		}
	}
	
	void MakeNoise(Vector3 spot, bool is3D, bool isStep, float vol, AudioClip theSound)
	{
		if(!is3D)
		{
			GameObject s = Instantiate(Sound2D, spot, transform.rotation) as GameObject;
			s.GetComponent<AudioSource>().clip = theSound;
			// Final volume is vol times the player's sound and master volumes.
			s.GetComponent<AudioSource>().volume = vol * pcscript.soundvol * pcscript.mastervol;
			s.GetComponent<AudioSource>().Play();
		}else
		{
			GameObject s = Instantiate(Sound3D, spot, transform.rotation) as GameObject;
			AudioSource s2 = s.GetComponent<AudioSource>();
			s2.clip = theSound;
			// Footsteps get a short 1 to 6 unit falloff range; other 3D sounds keep the prefab's
			// range.
			if(isStep)
			{
				s2.minDistance = stepSoundMin;
				s2.maxDistance = stepSoundMax;
			}
			s2.volume = vol * pcscript.soundvol * pcscript.mastervol;
			s2.Play();
		}
	}
}
