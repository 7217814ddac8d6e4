/*
 * Runs a boss enemy that, while awake and alive, plays a scripted entrance and then switches each
 * frame between a shielded approach and an attack phase picked by its flat distance to the player.
 * It turns toward the player at a speed set by the current phase and grows or shrinks a shield
 * object to match. StartDamage, StopDamage and StartLunge power the two EnemyMelee hitboxes and
 * drive the lunge, and StopDamage is attached to the LungeSwing clip in Start. Health, boss-meter
 * state and music are pushed into the player's PC1 component, GetHit starts the death animation,
 * and DestroyWraith grants rewards and removes the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wraith : MonoBehaviour
{
	public GameObject shield;
	public float lungeSpeed;
	public float PCAngle;
	public Transform Player;
	public Transform Pointer;
	public EnemyMelee melscr1;
	public EnemyMelee melscr2;
	
	/// <summary>
	/// 0 means no attack is active (shield phase), 1 is a horizontal swing, 2 a vertical swing and
	/// 4 a lunge; a rolled 3 is always remapped to 2.
	/// </summary>
	public int attackType;
	/// <summary>
	/// Queued attack, copied into attackType once no swing animation is playing; only EndAttack
	/// clears it back to 0.
	/// </summary>
	public int nextAttack;
	
	private Vector3 shieldScale;
	private Vector3 shieldMax;
	private Vector3 shieldMin;
	private bool swinging;
	
	PC1 pcscr;
	
	public bool awake;
	
	public bool entrance = true;
	public Vector3 EnterVector = new Vector3(0, 1, 0);
	public float enterTime = 2;
	public float health = 200;
	private float maxHealth = 200;
	public int speed = 3;
	
	public float distance = 10f;
	public bool shieldTime = true;
	private float lungeDist = 6f;
	private float attackDist = 3f;
	public float rotSpeed = 25f;
	
	public GameObject[] DeathDoors;
	public int checkPointNum = 2;
	public AudioClip[] sounds;
	
	private bool scream = true;
	public GameObject Sound3D;
	public GameObject Sound2D;
	
	private bool startPlayerMusic = true;
	
	public bool isFinalFight;
	public GameObject[] smoke;
	public AudioClip Fallacy;
	public AudioClip DataStream;
	public AudioClip Suspense;
	
	public RectTransform HealthBar;
	public Text HealthPer;
	public Text BossName;
	public Text DamageText;
	
	/// <summary>
	/// -20 marks a fight that has not started; the entrance sets it to 0, Update then counts
	/// seconds and GetHit compares it with 25.
	/// </summary>
	private float FightTimer = -20;
	
	public bool HasDamagedPlayer;
	
	void Start()
	{
		Player = GameObject.Find("Player").transform;
		pcscr = Player.gameObject.GetComponent<PC1>();
		
		// The shield starts at 5% of its authored scale, which is kept in shieldMax as the full
		// size.
		shieldMax = shield.transform.localScale;
		shieldMin = shield.transform.localScale * 0.05f;
		shieldScale = shieldMin;
		
		// Switches the hitboxes off at 0.6666667 s into LungeSwing, partway through the clip.
		AnimationEvent evt = new AnimationEvent();
        evt.functionName = "StopDamage";
        evt.time = 0.6666667f;
		animation.GetClip("LungeSwing").AddEvent(evt);
		
		// Takes the inspector health as the maximum, so the bar fraction starts at 1.
		maxHealth = health;
	}
	
	void Update()
	{
		if(health > 0 && awake)
		{
			// ActivateHealthMeter shows the meter only when the player's health window is active,
			// so this check repeats each frame until the meter appears.
			if(!pcscr.BossMeter.activeSelf && animation.IsPlaying("ShieldUp"))
			{
				ActivateHealthMeter();
			}
			PCAngle = Quaternion.Angle(Pointer.transform.rotation, transform.rotation);
			distance = Vector3.Distance(transform.position, new Vector3(Player.position.x, transform.position.y, Player.position.z));
			
			if(FightTimer != -20)
			{
				FightTimer += 1 * Time.deltaTime;
			}
			
			if(entrance)
			{
				if(scream)
				{
					pcscr.Detections += 1;
					MakeNoise(sounds[1], transform, 0.5f, false);
					scream = false;
				}
				// Example with enterTime 2: the boss moves along EnterVector for 2 s, waits until
				// the timer reaches -0.75 (taunting in the final fight), then ends the entrance
				// once no taunt is playing.
				if(enterTime > 0)
				{
					transform.Translate(EnterVector * Time.deltaTime);
				}
				if(enterTime <= 0 && enterTime > -0.75f && !animation.IsPlaying("Taunt") && isFinalFight)
				{
					animation.CrossFade("Taunt", 0.3f);
				}
				enterTime -= 1 * Time.deltaTime;
				if(enterTime <= -0.75f && !animation.IsPlaying("Taunt"))
				{
					pcscr.EndSpecialCam();
					pcscr.makeWords(8, (int)dialogue.BossUp);
					entrance = false;
					if(startPlayerMusic)
					{
						startPlayerMusic = false;
						pcscr.StartMusic(Fallacy);
					}
					animation.CrossFade("StartShield", 0.1f);
					FightTimer = 0;
				}
			}
			
			// bossMaxHealth is written only on the first frame that BossTime is set.
			if(!pcscr.BossTime)
			{
				pcscr.bossMaxHealth = maxHealth;
			}
			pcscr.BossTime = true;
			pcscr.bossHealth = health;
			
			// The shield drops while entering, during any attack clip, within attackDist (3), or
			// within 6.75 when a lunge is active; otherwise it rises and attackType resets to 0.
			if(entrance || animation.IsPlaying("EndShield") || animation.IsPlaying("LungeSwing") || animation.IsPlaying("SwingV") || animation.IsPlaying("SwingH") || distance <= attackDist || (distance <= lungeDist+0.75f && attackType == 4))
			{
				if(shieldTime && !entrance)
				{
					animation.CrossFade("EndShield", 0.2f);
				}
				shieldTime = false;
			}
			else
			{
				if(!shieldTime)
				{
					animation.CrossFade("StartShield", 0.2f);
				}
				shieldTime = true;
				
				attackType = 0;
			}
			
			// Rotation speed per phase: 0 while entering, 25 shielded, 1 while hitboxes are
			// powered (0 during a powered lunge), 35 in a swing's wind-up or 15 for SwingV beyond
			// 2.75, and 85 when idle.
			if(entrance)
			{
				rotSpeed = 0;
			}
			else if(shieldTime)
			{
				rotSpeed = 25;
			}
			else if(animation.IsPlaying("LungeSwing") || animation.IsPlaying("SwingV") || animation.IsPlaying("SwingH"))
			{
				if(swinging)
				{
					rotSpeed = 1;
					if(animation.IsPlaying("LungeSwing"))
					{
						rotSpeed = 0;
					}
				}
				else if(!swinging)
				{
					rotSpeed = 35;
					
					if(animation.IsPlaying("SwingV") && distance > 2.75f)
					{
						rotSpeed = 15;
					}
				}
			}
			else
			{
				rotSpeed = 85f;
			}
			
			// Zeroing the x and z components keeps the turn roughly around the vertical axis.
			// Slerp clamps its factor at 1, so 85 × 0.0167 s at 60 fps snaps straight to the
			// player.
			Quaternion newRotation = Quaternion.LookRotation(Player.position - transform.position);
			newRotation.x = 0;
			newRotation.z = 0;
			transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, rotSpeed * Time.deltaTime);
			
			// A new attack is rolled only when nothing is queued and the player is within 6.5.
			if(attackType == 0 && nextAttack == 0 && distance <= lungeDist + 0.5f)
			{
				PickAttack();
			}
			
			if(attackType == 0 && nextAttack != 0 && !animation.IsPlaying("SwingH") && !animation.IsPlaying("SwingV") && !animation.IsPlaying("LungeSwing"))
			{
				attackType = nextAttack;
				swinging = false;
			}
			
			// Each frame scales the shield by (1 − 8·dt), an exponential shrink; it snaps to the
			// minimum and is then hidden.
			if(shieldTime == false)
			{
				if(shieldScale.x > shieldMin.x)
				{
					shieldScale -= shieldScale * 8 * Time.deltaTime;
				}
				if(shieldScale.x < shieldMin.x)
				{
					shieldScale = shieldMin;
				}
				SetShield(shieldScale);
				
				if(shieldScale.x <= shieldMin.x)
				{
					shield.SetActive(false);
				}
			}
				
			if(shieldTime == true)
			{
				if(shield.activeSelf == false)
				{
					shield.SetActive(true);
				}
				// Growth by (1 + 8·dt) takes about ln(20)/8 ≈ 0.37 s to go from 5% back to full
				// size.
				if(shieldScale.x < shieldMax.x)
				{
					shieldScale += shieldScale * 8 * Time.deltaTime;
				}
				if(shieldScale.x > shieldMax.x)
				{
					shieldScale = shieldMax;
				}
				SetShield(shieldScale);
				
				if(!animation.IsPlaying("StartShield"))
				{
					animation.CrossFade("ShieldUp", 0.1f);
				}
					
				// The boss advances only while PCAngle is under 10 degrees.
				if(PCAngle < 10)
				{
					transform.Translate(transform.forward * speed * Time.deltaTime, Space.World);
				}
			}
			else if(attackType == 1)
			{
				// Swings start only within 3 units and under 3 degrees of angle.
				if(distance <= attackDist && PCAngle < 3f)
				{
					animation.CrossFade("SwingH", 0.05f);
				}
			}
			else if(attackType == 2)
			{
				if(distance <= attackDist && PCAngle < 3f)
				{
					animation.CrossFade("SwingV", 0.05f);
				}
			}
			else if(attackType == 4)
			{
				// The lunge fires only between 5 and 6.75 units and under 2 degrees. Closer than 5
				// it falls back to a swing: Range(1,4) gives 1–3 and 3 becomes 2, so a vertical
				// swing is twice as likely.
				if(distance >= lungeDist-1 && distance <= lungeDist+0.75f && PCAngle < 2f)
				{
					animation.CrossFade("LungeSwing", 0.05f);
				}
				else if(distance < lungeDist-1 && !animation.IsPlaying("LungeSwing"))
				{
					attackType = Random.Range(1, 4);
					if(attackType == 3)
					{
						attackType = 2;
					}
					nextAttack = attackType;
				}
				
				// From StartLunge's 32, decay at 110/s stops the lunge after about 0.29 s; the
				// clamp keeps it from reversing.
				if(lungeSpeed != 0)
				{
					lungeSpeed -= 110 * Time.deltaTime;
				}
				if(lungeSpeed < 0)
				{
					lungeSpeed = 0;
				}
				transform.Translate(transform.forward * lungeSpeed * Time.deltaTime, Space.World);
			}
			
			if(!shieldTime && !animation.IsPlaying("Taunt") && !animation.IsPlaying("EndShield") && !animation.IsPlaying("SwingH") && !animation.IsPlaying("SwingV") && !animation.IsPlaying("LungeSwing"))
			{
				animation.CrossFade("IdleScythe", 0.2f);
			}
		}
	}
	
	/// <summary>
	/// Clearing swinging also lets Update's rotation speed rise again.
	/// </summary>
	public void StopDamage()
	{
		swinging = false;
		melscr1.isPowered = false;
		melscr2.isPowered = false;
	}
	
	public void GetHit(float damage) {
		health -= damage;
		if(health <= 0)
		{
			// The achievement needs a kill within 25 s of the timer starting and HasDamagedPlayer
			// still false.
			if(FightTimer <= 25f && !HasDamagedPlayer)
			{
				pcscr.GainAchievement("WraithAchieve3");
			}
			else if(FightTimer <= 25f)
			{
				print("Fast enough for deamons and shotguns, but took damage, Time - " + FightTimer);
			}
			// Hiding the meter here skips SetHealth on the killing blow.
			health = 0;
			pcscr.BossMeter.SetActive(false);
		}
		if(pcscr.BossMeter.activeSelf)
		{
			SetHealth();
		}
		if(health <= 0)
		{
			pcscr.BossTime = false;
			// The death sound plays only if no death clip is already running, so extra hits do not
			// replay it.
			if(!animation.IsPlaying("Die") && !animation.IsPlaying("FinalDie"))
			{
				MakeNoise(sounds[0], transform, 0.5f, false);
			}
			if(isFinalFight == false)
			{
				animation.CrossFade("Die", 0.1f);
			}
			else
			{
				animation.CrossFade("FinalDie", 0.1f);
				for(int i = 0; i < smoke.Length; i++)
				{
					Destroy(smoke[i]);
				}
			}
			pcscr.inWraithFight = false;
			if(pcscr.CurrentLevel == 7)
			{
				pcscr.StartMusicWithDelay(DataStream);
			}
		}
	}
	
	/// <summary>
	/// Example: 150 of 200 gives a bar scale of 0.75 and the text "75". The labels use fixed
	/// thresholds (700, 300, 100), not fractions of maxHealth, and at 0 the label is left
	/// unchanged.
	/// </summary>
	void SetHealth()
	{			
		HealthBar.localScale = new Vector3(health/maxHealth, HealthBar.localScale.y, HealthBar.localScale.z);
		float healthFraction = health/maxHealth;
		float percent = Mathf.RoundToInt(100 * healthFraction);
		HealthPer.text = string.Empty + percent;
		
		if(health == maxHealth)
		{
			DamageText.text = "Unharmed";
		}
		else if(health < maxHealth && health > 700)
		{
			DamageText.text = "Barely Injured";
		}
		else if(health <= 700 && health > 300)
		{
			DamageText.text = "Injured";
		}
		else if(health <= 300 && health > 100)
		{
			DamageText.text = "Badly Injured";
		}
		else if(health <= 100 && health > 0 && !isFinalFight)
		{
			DamageText.text = "Near Defeat";
		}
		else if(health <= 100 && health > 0 && isFinalFight)
		{
			DamageText.text = "Near Death";
		}
	}
	
	void ActivateHealthMeter()
	{
		if(pcscr.healthWindow.activeSelf) {
			pcscr.BossMeter.SetActive(true);
		}
		BossName.text = "Maxwell's Daemon";
	}
	
	public void StartDamage()
	{
		// The swing sound is 3D at full volume; setting swinging slows rotation to 1 in Update.
		MakeNoise(sounds[2], transform, 1f, true);
		swinging = true;
		melscr1.isPowered = true;
		melscr2.isPowered = true;
	}
	
	public void OffShield()
	{
		shield.SetActive(false);
	}
	
	public void OnShield()
	{
		shield.SetActive(true);
	}
	
	/// <summary>
	/// Within lungeDist, Range(1,4) yields 1–3. Beyond it, Range(1,7) yields 1–6, where 3 becomes 2
	/// and 5 or 6 become 4. Example at distance 6.2: a roll of 5 queues a lunge, so lunges come up
	/// three times in six.
	/// </summary>
	void PickAttack()
	{
		int a = 4;
		if(distance > lungeDist)
		{
			a = 7;
		}
		int b = Random.Range(1, a);
		if(b == 3)
		{
			b = 2;
		}
		if(b > 4)
		{
			b = 4;
		}
		nextAttack = b;
	}
	
	void SetShield(Vector3 vect)
	{
		shield.transform.localScale = vect;
	}
	
	public void StartLunge()
	{
		lungeSpeed = 32;
		swinging = true;
	}
	
	/// <summary>
	/// Clearing both fields lets Update roll a fresh attack with PickAttack.
	/// </summary>
	void EndAttack()
	{
		attackType = 0;
		nextAttack = 0;
	}
	
	/// <summary>
	/// Spawns the 3D or 2D prefab at node and scales the volume by the player's sound and master
	/// volume.
	/// </summary>
	void MakeNoise(AudioClip Sound, Transform node, float volume, bool is3D)
	{
		GameObject sound;
		if(is3D == true)
		{
			sound = Instantiate(Sound3D, node.position, transform.rotation) as GameObject;
			sound.GetComponent<AudioSource>().clip = Sound;
			sound.GetComponent<AudioSource>().volume = volume * pcscr.soundvol * pcscr.mastervol;
			sound.GetComponent<AudioSource>().Play();
		}
		else if(is3D == false)
		{
			sound = Instantiate(Sound2D, node.position, transform.rotation) as GameObject;
			sound.GetComponent<AudioSource>().clip = Sound;
			sound.GetComponent<AudioSource>().volume = volume * pcscr.soundvol * pcscr.mastervol;
			sound.GetComponent<AudioSource>().Play();
		}
	}
	
	/// <summary>
	/// The achievement depends on which fight this is; every door in DeathDoors must carry a Door
	/// component before the boss destroys itself.
	/// </summary>
	public void DestroyWraith()
	{
		if(isFinalFight == false)
		{
			pcscr.GainAchievement("WraithAchieve");
		}
		else if(isFinalFight == true)
		{
			pcscr.GainAchievement("WraithAchieve2");
		}
		pcscr.SaveCheckPoint(checkPointNum);
		if(DeathDoors.Length > 0)
		{
			for(int i = 0; i < DeathDoors.Length; i++)
			{
				DeathDoors[i].GetComponent<Door>().Unlock();
			}
		}
		Destroy(gameObject);
	}
}
