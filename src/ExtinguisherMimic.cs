/*
 * Runs a disguised enemy that stays hidden until the player comes near and is caught moving or
 * jumping, then reveals itself, drops down, chases the player and explodes on contact or when
 * blocked. Start caches the player, its LookNode2 child, the PC1 script and this object's own
 * components, and Update, GetHit and Explode all use them. StartFall and StopFall set the falling
 * flag and speed, which Update reads while the JumpDown animation plays. A hit that drains stamina
 * turns the body into a loose physics object, and a killing hit calls Explode.
 */
using UnityEngine;

public class ExtinguisherMimic : MonoBehaviour {

	Vector3 moveDirection = Vector3.zero;
	Vector3 moveDirection2 = Vector3.zero;
	Vector3 moveDirection3 = Vector3.zero;
	/// <summary>
	/// Horizontal distance to the player: Update uses the player's height in place of its own, so a
	/// vertical gap does not count. Starting at 20 keeps it outside the 8-unit reveal range until
	/// the first Update.
	/// </summary>
	private float distance = 20;

	private Transform Player;
	private Transform lowPlayer;

	private PC1 pcscript;

	private CharacterController controller;

	private float speed = 5;

	public LayerMask coverAndPlayerMask;
	public Transform CoverCheck;
	private float coverCheckTimer = 0.1f;
	
	public float health = 50;
	public float maxHealth = 50;
	public string EnemyName = "MIMIC";
	public float stamina = 50;

	private Enemy enscr;

	public bool isRevealed = false;
	public Renderer limbsRender;
	private bool falling;
	public GameObject mimicExplosion;
	public MeshCollider bodyCol;

	private float runningTimer = 0.25f;
	public LayerMask ObstructionMask;

	public AudioClip RunSound;
	public AudioClip SpawnLaugh;
	public AudioClip OtherLaugh;
	/// <summary>
	/// Counts down only while the mimic runs; once it reaches zero within 3 units of the player,
	/// OtherLaugh plays a single time, guarded by hasLaughedAgain.
	/// </summary>
	private float TimeChasing = 3.5f;
	private bool hasLaughedAgain;


	// Use this for initialization
	void Start () {
	
		Player = GameObject.Find("Player").transform;
		lowPlayer = Player.FindChild ("LookNode2");

		pcscript = Player.GetComponent <PC1>();
		
		controller = gameObject.GetComponent <CharacterController>();
		
		enscr = (Enemy)gameObject.GetComponent (typeof(Enemy));
	}
	
	// Update is called once per frame
	void Update () {
	
		// Local forward, right and a 10-unit downward push are turned into world space each frame,
		// so movement follows the current facing.
		moveDirection = new Vector3(0, 0, 1);
		moveDirection = transform.TransformDirection(moveDirection);

		moveDirection2 = new Vector3(1, 0, 0);
		moveDirection2 = transform.TransformDirection(moveDirection2);

		moveDirection3 = new Vector3(0, -10, 0);
		moveDirection3 = transform.TransformDirection(moveDirection3);
		
		if (Player != null) {
			distance = Vector3.Distance(new Vector3(transform.position.x, Player.position.y, transform.position.z), Player.position);
		}

		// While hidden, the sight check is throttled by coverCheckTimer rather than run every
		// frame.
		if (distance <= 8 && !isRevealed)
		{
			coverCheckTimer -= 1 * Time.deltaTime;
			
			if (coverCheckTimer <= 0)
			{
				CoverCheck.LookAt(lowPlayer);
				float checkRange = 15;
				
				RaycastHit hit;
				// The capsule is aimed at lowPlayer, so the first thing in coverAndPlayerMask
				// along that line decides; cover in front of the player blocks the reveal. The
				// timer is only reset when the cast hits something, so with no hit the check
				// repeats on the next frame.
				if (Physics.CapsuleCast(CoverCheck.position+Vector3.up*0.1f, CoverCheck.position-Vector3.up*0.1f, 0.1f, CoverCheck.forward, out hit, checkRange, coverAndPlayerMask)) {
					if (hit.transform.root.gameObject.name == "Player" && pcscript.speed == 5)
					{
		                if (pcscript.moving || pcscript.jumping)
						{
							pcscript.Detections++;
				
							isRevealed = true;
							limbsRender.enabled = true;
							animation.CrossFade("JumpDown", 0.1f);
							speed = 0;
						}
					}

					coverCheckTimer = Random.Range(0.05f, 0.1f);
				}
			}
		}

		if (isRevealed)
		{
			// StartFall sets speed to 1, but while JumpDown plays and falling is set, this raises
			// it to 3 each frame.
			if (animation.IsPlaying("JumpDown") && falling == true)
			{
				speed = 3;
			}

			// Chasing starts only after both JumpDown and Leap have finished.
			if (!animation.IsPlaying("JumpDown") && !animation.IsPlaying("Leap"))
			{
				if (TimeChasing > 0)
				{
					TimeChasing -= 1 * Time.deltaTime;
					
					if (TimeChasing < 0)
					{
						TimeChasing = 0;
					}
				}
				
				if (distance < 3 && TimeChasing <= 0 && !hasLaughedAgain)
				{
					MakeNoise(transform.position, 0.6f, OtherLaugh, true);
					hasLaughedAgain = true;
				}

				runningTimer -= 1 * Time.deltaTime;
				if (runningTimer <= 0)
				{
					MakeNoise(transform.position, 0.4f, RunSound, false);
					runningTimer = 0.4f;
				}

				animation.CrossFade("Run", 0.1f);

				// Zeroing the quaternion's x and z parts keeps the turn about the vertical axis,
				// so the mimic does not tilt toward a player above or below it.
				Quaternion rot2 = Quaternion.LookRotation(Player.position - transform.position);
				rot2.x = 0;
				rot2.z = 0;
				transform.rotation = Quaternion.Slerp (transform.rotation, rot2, 10 * Time.deltaTime);

				speed = 8;
			}
			
			if (animation.IsPlaying("Leap"))
			{
				speed = 8;
			}
			
			// Explodes within 2 units of the player, or if a 2-unit capsule cast ahead hits
			// anything in ObstructionMask while running.
			if (distance <= 2.0f && animation.IsPlaying("Run")) {
				Explode ();
			} else if (animation.IsPlaying("Run"))
			{
				RaycastHit Hit;
				if (Physics.CapsuleCast(CoverCheck.position+Vector3.up*0.1f, CoverCheck.position-Vector3.up*0.1f, 0.1f, transform.forward, out Hit, 2, ObstructionMask)) {
					Explode();
				}
			}
			
			// During JumpDown the downward push is held back until StartFall sets falling.
			if (falling == true || !animation.IsPlaying("JumpDown"))
			{
				controller.Move(moveDirection3 * Time.deltaTime);
			}
			
			controller.Move(moveDirection * speed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Works only while health is above zero. Unity defers Destroy, so after a killing hit calls
	/// Explode, the reveal and stamina steps below still run in the same call.
	/// </summary>
	public void GetHit (float damage, float staminaLoss, Vector3 point, Vector3 direction, float force)
	{
		if (health > 0)
		{
			health -= damage;
			stamina -= staminaLoss;

			if (health <= 0)
			{
				health = 0;

				//Update Info Menu if on one
				if (enscr == pcscript.CurrentEnemy)
				{
					pcscript.UpdateCurrentEnemy();
				}
				Explode();
			}

			if (!isRevealed) {
				isRevealed = true;
				limbsRender.enabled = true;
				animation.CrossFade("JumpDown", 0.1f);
				speed = 0;
			}

			if (stamina <= 0)
			{
				enabled = false;
				limbsRender.enabled = false;

				bodyCol.convex = true;
				bodyCol.rigidbody.isKinematic = false;
				bodyCol.gameObject.layer = 16;

				// bodyCol is detached first, and the mimic is then placed under it so it follows
				// the physics body.
				bodyCol.transform.parent = null;
				gameObject.transform.parent = bodyCol.transform;

				Destroy (gameObject.GetComponent("Enemy"));
				Destroy (gameObject.GetComponent<CharacterController>());
				
				bodyCol.rigidbody.AddForceAtPosition(direction*force, point);

				animation.Play("Waiting");
				
				Destroy (gameObject.GetComponent("ExtinguisherMimic"));
			}
		}
	}

	/// <summary>
	/// The child named UnparentSound is detached before the object is destroyed so that its laugh
	/// keeps playing.
	/// </summary>
	public void Explode()
	{
		if (transform.FindChild("UnparentSound") != null) {
			transform.FindChild ("UnparentSound").parent = null;
		}

		health = 0;
		
		//Update Info Menu if on one
		if (enscr == pcscript.CurrentEnemy)
		{
			pcscript.UpdateCurrentEnemy();
		}
		
		GameObject clone;
		clone = Instantiate (mimicExplosion, transform.position + new Vector3(0, 0, 0), transform.rotation) as GameObject;
	
		Rigidbody[] gibs = clone.GetComponentsInChildren <Rigidbody>();
		
		foreach (Rigidbody gib in gibs)
		{
			gib.AddExplosionForce(500, CoverCheck.position, 4.0f);
		}
		
		float checkRadius = 4;
		// The player takes 40 damage only if within 4 units and the capsule cast reaches the
		// player without cover in between.
		float distToPlayer = Vector3.Distance(transform.position, lowPlayer.position);
		
		if (distToPlayer < checkRadius)
		{
			CoverCheck.LookAt(lowPlayer);
			float checkRange = 15;
			RaycastHit Hit;
			if (Physics.CapsuleCast(CoverCheck.position+Vector3.up*0.1f, CoverCheck.position-Vector3.up*0.1f, 0.1f, CoverCheck.forward, out Hit, checkRange, coverAndPlayerMask))
			{
				if (Hit.transform.root.gameObject.name == "Player")
				{
					pcscript.GetHit(40, 2);
				}
			}
		}
		
		Destroy (this.gameObject);
	}

	public void Laugh()
	{
		MakeNoise(transform.position, 0.6f, SpawnLaugh, false);
	}

	/// <summary>
	/// Volume is scaled by the player's settings, for example 0.6 × 0.5 sound × 0.8 master = 0.24.
	/// The clone is parented to the mimic so it follows it, and the UnparentSound name lets Explode
	/// free it.
	/// </summary>
	private void MakeNoise (Vector3 spot, float vol, AudioClip theSound, bool unparent)
	{
		GameObject clone;
		clone = Instantiate (pcscript.Sound3D, spot, transform.rotation) as GameObject;
		
		AudioSource source = clone.GetComponent<AudioSource>();
		source.clip = theSound;
		source.volume = vol * pcscript.soundvol * pcscript.mastervol;
		source.Play();
		
		if (unparent == true)
		{
			clone.gameObject.name = "UnparentSound";
		}

		clone.transform.parent = gameObject.transform;
		
		clone.GetComponent<Destroy>().timer = 5;
	}

	/// <summary>
	/// Together with StopFall, this sets the falling flag and speed that Update reads during
	/// JumpDown.
	/// </summary>
	public void StartFall()
	{
		falling = true;
		speed = 1;
	}

	public void StopFall()
	{
		falling = false;
		speed = 0;
	}
}
