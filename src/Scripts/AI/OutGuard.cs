/*
 * Runs a downed guard body that waits, blinks and then replaces itself with a live Guard. Update
 * counts the timer down and blinks the body red and yellow ever faster. It also keeps a hidden
 * icon floating above the body, and calls Respawn when the timer runs out or a deferred hit delay
 * expires. Respawn either bounces the body upward when a vent lies overhead, or creates the Enemy
 * prefab with this body's health, route and waypoint and then destroys itself. GetHit lowers
 * health and either kills the body or wakes it through Respawn.
 */
using UnityEngine;

public class OutGuard : MonoBehaviour 
{
	public GameObject Enemy;
	public GameObject Icon;
	/// <summary>
	/// Created from the Icon prefab in the first Update with its renderer hidden, it then follows
	/// 0.75 units above the body; Respawn casts upward from its position.
	/// </summary>
	private GameObject theIcon;
	private Renderer iconRend;
	private bool iconSet;
	private PC1 pcscr;
	private Enemy enscr;
	public Texture2D dead;
	public Texture2D unconcscious;
	public bool isDead;
	private bool setDead;
	public GameObject WeaponDrop;
	public GameObject Sound;
	public AudioClip[] clips;
	public LayerMask VentMask;
	public LayerMask InTheWayMask;
	public bool isIdle;
	public Material DroppedMaterial;
	
	//route guard takes
	public Transform[] route;
	public int currentPoint;
	
	/// <summary>
	/// Seconds until Update calls Respawn(false); blinking runs while it is at or below 10, which
	/// includes the start value, and Respawn's vent branch resets it to 90.
	/// </summary>
	public float timer = 10;
	public float health = 100;
	public float maxHealth = 100;
	public string EnemyName = "SECURITY PROGRAM 0";
	public float stamina = 100;
	/// <summary>
	/// Lets the timer-driven respawn fire once per countdown; Respawn's vent branch clears it along
	/// with the timer reset.
	/// </summary>
	private bool hasSpawned;
	
	//triggers that uncull this
	public CullAI[] CullTriggers;
	public CullAI[] UnCullTriggers;
	public bool canCull;
	public bool cullWhenPossible;
	
	private float blinkTimer = 1;
	private float blinkSpeed = 1;
	public Material Yellow;
	public Material Red;
	public Material HelmetRed;
	public Material White;
	public Material HelmetWhite;
	public Renderer meshRend;
	public Renderer helmetRend;
	private bool isYellow = true;
	
	//dead time
	public float deadTimer = 5;
	
	public int hasKey = -1;

	private bool isSpawning;
	public AudioClip hitSound;
	
	void Start () 
	{
		pcscr = GameObject.Find("Player").GetComponent<PC1>();
		if(gameObject.GetComponent<Enemy>() != null) {
			enscr = gameObject.GetComponent<Enemy>();
		}
	}
	
	/// <summary>
	/// A value of 10 means no pending respawn; any other value is counted down in Update and fires
	/// Respawn(true) at zero. GetHit sets it to 0.1.
	/// </summary>
	private float ShotgunDelay = 10;
	
	void Update () 
	{
		// Picks up an Enemy component if Start found none and one is attached later.
		if(gameObject.GetComponent<Enemy>() != null && enscr == null) {
			enscr = gameObject.GetComponent<Enemy>();
		}
		
		// Everything below is skipped while a respawn is in progress.
		if(isSpawning == false) {
			if(ShotgunDelay != 10 && health > 0)
			{
				ShotgunDelay -= 1 * Time.deltaTime;
				if(ShotgunDelay <= 0) {
				ShotgunDelay = 10;
				Respawn(true);
				}
			}
			
			timer -= 1 * Time.deltaTime;
			// health > 0 keeps a dead body from respawning once its timer expires.
			if(timer <= 0 && health > 0 && hasSpawned == false) {
				hasSpawned = true;
				if(isSpawning == false) {
					Respawn(false);
				}
			}
					
			if(health <= 0) {
			deadTimer -= 1 * Time.deltaTime;
				if(deadTimer <= 0) {
				
					Destroy(theIcon);
					if(gameObject.GetComponent<Enemy>() != null) {
						Destroy(gameObject.GetComponent<Enemy>());
					}
					
					Destroy(gameObject.GetComponent<OutGuard>());
				
				}
			}
			
			//blink red starts turns off shortly after timer hits 10
			if(timer <= 10 && isDead == false && health > 0) {
				blinkTimer -= 1 * Time.deltaTime;
				if(blinkTimer <= 0 && isYellow == true) {
					meshRend.material = Red;
					if(helmetRend != null) {
						helmetRend.material = HelmetRed;
					}
					isYellow = false;
				}
				else if(blinkTimer <= 0 - blinkSpeed && isYellow == false) {
					meshRend.material = Yellow;
					if(helmetRend != null) {
						helmetRend.material = Yellow;
					}
					isYellow = true;
					if(blinkSpeed > 0.2f) {
						blinkSpeed -= 0.15f;
					}
					if(blinkSpeed < 0.2f) {
						blinkSpeed = 0.2f;
					}
					blinkTimer = blinkSpeed;
				}
					
			}
			
			if(iconSet == false) {
					theIcon = Instantiate(Icon, transform.position, Quaternion.identity) as GameObject;
					iconRend = theIcon.GetComponentInChildren<Renderer>();
					iconRend.enabled = false;
				iconSet = true;
			}
			
	
			// isDead is not set in this class; once another component sets it, the icon is hidden
			// a single time.
			if(isDead == true) {
				if(setDead == false) {
					if(iconSet == true) {
						iconRend.enabled = false;
						setDead = true;
					}
				}
			}
			
			if(iconSet == true) {
				theIcon.transform.position = transform.position + Vector3.up * 0.75f;
			}
		}
	}
	
	/// <summary>
	/// isSpawning blocks re-entry. Respawn reads theIcon's position, so it relies on Update having
	/// created the icon first.
	/// </summary>
	void Respawn(bool isUnderAttack)
	{
		if(isSpawning == false) {
			
			isSpawning = true;
			// With a vent within 2 units above the icon, the body is reset and launched upward
			// instead of replaced. isSpawning is cleared again, so the body keeps counting.
			if(Physics.Raycast(theIcon.transform.position, Vector3.up, 2, VentMask)) {
				timer = 90;
				hasSpawned = false;
				blinkSpeed = 1;
				blinkTimer = 1;
				meshRend.material = Yellow;
				if(helmetRend != null) {
					helmetRend.material = Yellow;
				}
				isYellow = true;
				rigidbody.AddForce((Vector3.up) * (100000));
				isSpawning = false;
				if(hitSound != null) {
					pcscr.MakeNoise(transform.position, true, 0.6f, hitSound, false);
				}
			}
			else {
				// Default spot is one unit up. A check result of 1 or 2 uses the body's own
				// position, and the new guard is later shifted along the player's right by 1
				// (result 2) or 0.5 (result 1). With result 0 it appears one unit higher with no
				// sideways shift.
				Vector3 spot = transform.position + Vector3.up;
				if(CheckSpawnClear() == 2) {
					spot = transform.position;
				}
				else if(CheckSpawnClear() == 1 ) {
					spot = transform.position;
				}
				GameObject temp = Instantiate(Enemy, spot, Quaternion.identity) as GameObject;
				temp.gameObject.name = "Guard";
				
				if(CheckSpawnClear() == 2) {
					temp.transform.Translate(pcscr.transform.right * 1, Space.World);
				}
				else if(CheckSpawnClear() == 1) {
					temp.transform.Translate(pcscr.transform.right * 0.5f, Space.World);
				}	
				
				Guard temps = temp.GetComponent<Guard>();
				temps.pcscript = GameObject.Find("Player").GetComponent<PC1>();
				temps.hasKey = -1;
				// The new guard keeps the health this body was left with.
				temps.health = health;
				if(isUnderAttack == false) {
					temps.stamina = 30;
				}
				else {
					// Example: health 40 gives stamina 45 when woken by a hit, against a flat 30
					// when the timer woke it.
					temps.stamina = health + 5;
				}
				temps.selfPrefab = Enemy;
				temps.alreadyDroppedAmmo = true;
				
				temps.route = route;
				temps.currentPoint = currentPoint;
				
				// A timer wake starts the guard walking in search mode; a hit wake (below) sets
				// action 2 at full speed with a wake-up animation chosen by weapon and shield.
				if(isUnderAttack == false) {
					temps.action = 5;	
					temps.searchStage = 2;
					temps.isLooking = true;
					temps.SearchAnim();
					temps.startedSearch = true;
					temps.speed = temps.walkSpeed;
				}
				else {
					temps.action = 2;
					temps.speed = temps.maxSpeed;
					if(temps.weapon == 2 && temps.hasShield == false) {
						temps.animation.CrossFade("WakeUpPistol", 0.1f);
					}
					else if(temps.weapon == 3 && temps.hasShield == false) {
						temps.animation.CrossFade("WakeUpShotgun", 0.1f);
					}
					else if(temps.weapon == 2 && temps.hasShield == true) {
						temps.animation.CrossFade("WakeUpShield", 0.1f);
					}
					temps.MakeNoise(temps.Head.position, true, false, 0.6f, temps.clips[6], 0, 0);
				}
				Destroy(theIcon);
				Destroy(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Sweeps a 0.4-radius capsule spanning 0.25 to 1.25 units above the body along the player's
	/// right. Returns 2 if nothing on InTheWayMask lies within 2 units, 1 if the nearest hit is
	/// beyond 1 unit, and 0 if something is within 1 unit.
	/// </summary>
	public int CheckSpawnClear() 
	{
		Vector3 dir = pcscr.transform.right;
		RaycastHit hit;
		if(Physics.CapsuleCast(transform.position + Vector3.up * 0.25f , transform.position+Vector3.up * 1.25f, 0.4f, dir, out hit, 2, InTheWayMask))
		{
			if(CheckCloseSpawn() == false)
			{
				return 0;
			}
			
				return 1;
		}
		return 2;
	}
	
	/// <summary>
	/// Same capsule sweep limited to 1 unit; true means that span is clear.
	/// </summary>
	public bool CheckCloseSpawn() 
	{
	
		Vector3 dir = pcscr.transform.right;
		RaycastHit hit;
		if(Physics.CapsuleCast(transform.position + Vector3.up * 0.25f, transform.position+ Vector3.up * 1.25f, 0.4f, dir, out hit, 1, InTheWayMask))
		{
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Damage applies only while health is positive. A lethal hit after the icon exists clamps
	/// health to 0, refreshes the player's current enemy if it was this one, and turns the
	/// materials white. It also removes Enemy, plays clips[0] and hides the icon.
	/// </summary>
	public void GetHit(float damage)
	{		
		
		if(health > 0) {
			health -= damage;
			if(health <= 0 && iconSet == true) {
					health = 0;
					if(enscr == pcscr.CurrentEnemy) {
						pcscr.UpdateCurrentEnemy();
					}
					meshRend.material = White;
					if(helmetRend != null) {
						helmetRend.material = HelmetWhite;
					}
					if(gameObject.GetComponent<Enemy>() != null) {
						Destroy(gameObject.GetComponent<Enemy>());
					}
				
					pcscr.MakeNoise(transform.position, false, 0.4f, clips[0], false);
					iconRend.enabled = false;
					setDead = true;
			}
			else {
				// No respawn starts while one is running or while the player's CurrentLevel is -4.
				if(isSpawning == false && pcscr.CurrentLevel != -4) {
					if (damage == 4 || damage == 8)
					{
						//spawn immediately
						ShotgunDelay = 0.1f;
					}
					else {
						Respawn(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns the Sound prefab at spot with this body's rotation and assigns the clip; this method
	/// does not call Play.
	/// </summary>
	void MakeNoise(Vector3 spot, AudioClip theSound) 
	{
		GameObject temps = Instantiate(Sound, spot, transform.rotation) as GameObject;
		temps.GetComponent<AudioSource>().clip = theSound;
	}
}
