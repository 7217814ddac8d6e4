/*
 * Makes a collectible that bobs and optionally spins until touched, then applies one effect to the
 * player's PC1 chosen by PickupType: health, ammo (granting the pistol or shotgun on first
 * pickup), a numbered key, or clearance. Start caches PC1 from the object named "Player". Each
 * frame a key pickup also removes itself once the player already holds the key whose index equals
 * power. Apart from a health pickup met at full health, touching the pickup destroys it or its
 * root object.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {
	
	
	// PickupType == 1 is health, 3 is ammo, 4 is Key, 5 is Clearance
	public int PickupType = 1;
	public int AmmoType;
	public int power = 5;
	public GameObject sound;
	public bool isFloating = true;
	public bool isSpinning;
	private Vector3 BottomPos;
	private Vector3 TopPos;
	private GameObject player;
	public bool destroyRoot;
	public GameObject Marker;
	public bool shellOnPickup;
	public int[] shellWords;
	public int[] shellWordGroup;
	private PC1 pcscr;
	public bool SetMusic;
	public int numSet;
	public AudioClip Track;
	/// <summary>
	/// Guards the clearance branch so it runs at most once for this pickup.
	/// </summary>
	private bool isTriggered = false;
	
	private float moveDir = 1;
	private float targetDir = 1;
	private bool once = true;
	// Use this for initialization
	void Start () {
		player = GameObject.Find("Player");
		pcscr = player.GetComponent<PC1>();
	}
	
	// Update is called once per frame
	void Update () {
		if (isFloating == true && Time.timeScale != 0) {
			// The rest position is captured on the first unpaused frame rather than in Start, and
			// the top of the bob is 0.15 units above it.
			if (once == true) {
				BottomPos = transform.position;
				TopPos =  new Vector3(transform.position.x, transform.position.y + 0.15f, transform.position.z);
				once = false;
			}
			if (targetDir == 1) {
				if (transform.position.y >= TopPos.y) {
					targetDir = -1;
				}
			}
			if (targetDir == -1) {
				if (transform.position.y <= BottomPos.y) {
					targetDir = 1;
				}
			}
			// moveDir eases toward targetDir at 1.5 per second and is clamped there, so swinging
			// from +1 to -1 takes about 1.33 seconds and gives a smooth turn at each end.
			if (targetDir == 1) {
				if (moveDir < targetDir) {
					moveDir += 1.5f * Time.deltaTime;
				}
				if (moveDir > targetDir) {
					moveDir = targetDir;
				}
			}
			if (targetDir == -1) {
				if (moveDir > targetDir) {
					moveDir -= 1.5f * Time.deltaTime;
				}
				if (moveDir < targetDir) {
					moveDir = targetDir;
				}
			}
			transform.Translate(transform.up * moveDir * Time.deltaTime);
			if (isSpinning == true) {
				transform.Rotate(transform.up * 45 * Time.deltaTime);
			}
		}
		if (PickupType == 4) {
			// Keys 1 to 9 are checked; power picks which key this pickup represents.
			if (pcscr.keys[1] && power == 1) {
				Destroy(gameObject);
			}
			else if (pcscr.keys[2] && power == 2) {
				Destroy(gameObject);
			}
			else if (pcscr.keys[3] && power == 3) {
				Destroy(gameObject);
			}
			else if (pcscr.keys[4] && power == 4) {
				Destroy(gameObject);
			}
			else if (pcscr.keys[5] && power == 5) {
				Destroy(gameObject);
			}
			else if (pcscr.keys[6] && power == 6) {
				Destroy(gameObject);
			}
			else if (pcscr.keys[7] && power == 7) {
				Destroy(gameObject);
			}
			else if (pcscr.keys[8] && power == 8) {
				Destroy(gameObject);
			}
			else if (pcscr.keys[9] && power == 9) {
				Destroy(gameObject);
			}
		}
	}
	
	void OnTriggerEnter(Collider hit) {
		// PC1 is fetched again here into a local that hides the cached field.
		PC1 pcscr = player.GetComponent<PC1>();
		if (PickupType == 1) {
			// At full health the method returns early, leaving the pickup in place. Otherwise
			// health rises by power, capped at maxHealth: health 8, max 10, power 5 gives 10.
			if (pcscr.health < pcscr.maxHealth) {
				if (pcscr.health + power < pcscr.maxHealth) {
					pcscr.health += power;
				}
				else {
					pcscr.health = pcscr.maxHealth;
				}
				if (sound != null) {
					GameObject p = Instantiate(sound, transform.position, transform.rotation) as GameObject;
					
				}
			}
			else {
				return;
			}
		}
		else if (PickupType == 3) {
			pcscr.MakeNoise(transform.position, false, 0.5f, pcscr.sounds[20], false);
			pcscr.ammo[AmmoType] += power;
			if (sound != null) {
				GameObject p3 = Instantiate(sound, transform.position, transform.rotation) as GameObject;	
			}
			
			pcscr.makeWords(4, 8);
			// AmmoType 2 is the pistol: the first one sets hasPistol, queues weaponSwitch 2 and
			// starts the unequip animation of the blackjack or shotgun if one is held; later ones
			// only set the label.
			if (AmmoType == 2 && pcscr.CurrentLevel >= 0) {
				if (pcscr.hasPistol == false) {
					pcscr.hasPistol = true;
					pcscr.makeWords(8, 7);
					pcscr.thePickup = "Pistol";
					// PistolLevel is lowered to CurrentLevel + 1 when the stored value is above
					// that and below 11; a stored 5 with CurrentLevel 2 becomes 3.
					if (PlayerPrefs.GetInt("PistolLevel") > pcscr.CurrentLevel && PlayerPrefs.GetInt("PistolLevel") < 11) {
						PlayerPrefs.SetInt("PistolLevel", pcscr.CurrentLevel + 1);
					}
					pcscr.weaponSwitch = 2;
					if (pcscr.weapon == 1) {
						pcscr.pcanim.animation.CrossFade("UnEquipBlackjack", 0.05f);
					}
					else if (pcscr.weapon == 3) {
						pcscr.pcanim.animation.CrossFade("UnEquipShotgun", 0.05f);
					}
				}
				else {
					if (power > 1) {
						pcscr.thePickup = "Bullets";
					}
					else {
						pcscr.thePickup = "Bullet";
					}
				}
			}
			else if (AmmoType == 3 && pcscr.CurrentLevel >= 0) {
				if (pcscr.hasShotgun == false) {
					pcscr.hasShotgun = true;
					pcscr.makeWords(8, 7);
					pcscr.thePickup = "Shotgun";
					if (PlayerPrefs.GetInt("ShotgunLevel") > pcscr.CurrentLevel && PlayerPrefs.GetInt("ShotgunLevel") < 11) {
						PlayerPrefs.SetInt("ShotgunLevel", pcscr.CurrentLevel + 1);
					}
					pcscr.weaponSwitch = 3;
					if (pcscr.weapon == 1) {
						pcscr.pcanim.animation.CrossFade("UnEquipBlackjack", 0.05f);	
					}
					else if (pcscr.weapon == 2) {
						pcscr.pcanim.animation.CrossFade("UnEquipPistol", 0.05f);	
					}
				}
				else {
					if (power > 1) {
						pcscr.thePickup = "Shells";
					}
					else {
						pcscr.thePickup = "Shell";
					}
				}
			}
			pcscr.pickupAmount = power;
			
		}
		else if (PickupType == 4) {
			pcscr.MakeNoise(pcscr.transform.position, false, 1f, pcscr.sounds[12], false);
			if (SetMusic == true) {
				pcscr.StartMusic(Track);	
			}
			// Key pickups use power as the index into keys, so power must lie within that array.
			pcscr.keys[power] = true;
			
			pcscr.makeWords(7, 7);
			pcscr.thePickup = "Key";
			
		}
		else if (PickupType == 5 && isTriggered == false)
		{
			isTriggered = true;
			pcscr.MakeNoise(pcscr.transform.position, false, 1f, pcscr.sounds[12], false);
			if (SetMusic == true) {
				// Music starts only if Clearance equals numSet before it is incremented below.
				if (pcscr.Clearance == numSet) {
					pcscr.StartMusic(Track);	
				}
			}
			pcscr.makeWords(7, 7);
			pcscr.thePickup = "Clearance";
			pcscr.Clearance++;
			if (shellOnPickup == true) {
				// Words and group come from the arrays at the player's running pickup counters,
				// which advance after each use, so those arrays need an entry for every such
				// pickup.
				pcscr.BeginShellTalk(shellWords[pcscr.pickupWords], shellWordGroup[pcscr.pickupGroup]);
				pcscr.pickupWords += 1;	
				pcscr.pickupGroup += 1;
				shellOnPickup = false;
			}
			if (destroyRoot == true) {
				Destroy(transform.root.gameObject);	
			}
			else {
				Destroy(gameObject);
			}
			
		}
		if (destroyRoot == true) {
			Destroy(transform.root.gameObject);
		}
		else {
			Destroy(gameObject);		
		}
	}
}
