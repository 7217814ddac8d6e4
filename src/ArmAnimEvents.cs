/*
 * Drives player-side effects from a set of public entry points, each of which reads or changes the
 * PC1 component on the object named "Player" that Start looks up and caches. The handlers cover
 * reloading and shotgun shell loading, spent-casing ejection, kick colliders, blackjack and
 * opening-sequence display, chapter title menus, a short-range tap and weapon switching, mostly
 * keyed on PC1's current weapon index. Because script is only set in Start, none of these handlers
 * may run before Start.
 */
using UnityEngine;

public class ArmAnimEvents : MonoBehaviour {
	public Transform[] thing;
	private GameObject Player;
	private PC1 script;
	public Melee foot;
	public Melee foot2;
	
	// Use this for initialization
	void Start () {
		Player = GameObject.Find("Player");
		script = Player.GetComponent<PC1>();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void Reloaded() {
		// Clip becomes the smaller of clip size and total ammo for the current weapon: clipSize 6
		// with ammo 4 gives 4, and with ammo 10 gives 6. Ammo itself is not reduced here.
		if (script.clipSize[script.weapon] <= script.ammo[script.weapon]) {
			script.clip[script.weapon] = script.clipSize[script.weapon];
		}
		else {
			script.clip[script.weapon] = script.ammo[script.weapon];
		}
		if (script.weapon == 2) {
			script.MakeNoise(transform.position, false, 0.2f, script.sounds[10], false);
		}
	}
	
	public void ShotgunLoad() {
		// Adds one shell per call and hides the held shell renderer that RenderShell showed.
		script.clip[script.weapon] += 1;
		if (script.weapon == 3) {
			script.MakeNoise(transform.position, false, 0.8f, script.sounds[11], false);
		}
		script.shellRend.enabled = false;
	}
	
	public void RenderShell() {
		// The shell is shown only while the clip has room, reserve ammo remains, and neither
		// shotgun stop flag is set.
		if (script.clip[script.weapon] < script.clipSize[script.weapon] && script.ammo[script.weapon] > 0 && script.stoppingLoadShotgun == false && script.stopLoadingShotgun == false) {
			script.shellRend.enabled = true;
		}
	}

	public void Eject() {
        GameObject mybullet = Instantiate(script.shell[script.weapon], script.EjectNode[script.weapon].position, script.EjectNode[script.weapon].rotation) as GameObject;
         // Scaling the force by the casing's own mass gives the same push whatever mass the shell
         // prefab has.
         mybullet.rigidbody.AddForce(script.aimNode.right * 100 * mybullet.rigidbody.mass);	
	}
	
	public void Cocking() {
		script.MakeNoise(transform.position, false, 0.2f, script.sounds[23], false);
	}
	
	public void startKicking() {
		// Either foot may be unassigned; each one present gets its kick flag and collider switched
		// on.
		if (foot != null) {
			foot.isKickPowered = true;
			foot.collider.enabled = true;	
		}
		if (foot2 != null) {
			foot2.isKickPowered = true;
			foot2.collider.enabled = true;	
		}
	}
	
	public void stopKicking() {
		if (foot != null) {
			foot.isKickPowered = false;
			foot.collider.enabled = false;	
			// Clearing the hit flags lets the next kick start with no record of this one.
			foot.firstHit = false;
			foot.hitHead = false;
		}
		if (foot2 != null) {
			foot2.isKickPowered = false;
			foot2.collider.enabled = false;	
			foot2.firstHit = false;
			foot2.hitHead = false;
		}
	}
	
	public void EnableBlackjack() {
		script.weaponMesh[script.weapon].enabled = true;	
	}
	
	public void EndOpeningSequence() {
		script.pcanim.animation.CrossFade("IdleBlackjack", 1f);
		script.OpeningPlane.enabled = true;
	}
	
	public void EnableChapterTitle() {
		script.ShowTitle = true;
		script.ConfigMaster.SetActive(true);
		script.GUIscr.Backing.SetActive(false);
		script.GUIscr.PauseMenu.SetActive(false);
		script.ChapterHeader.SetActive(true);
	}
	
	public void FogHorn() {
		script.MakeNoise(script.gameObject.transform.position, false, 0.6f, script.sounds[32], false);	
	}
	
	public void fadeIdle() {
	}
	
	public void tap() {
		RaycastHit suspect;
		// Casts two units straight ahead from the aim node against GunMask; only the first hit is
		// used.
		if (Physics.Raycast(script.aimNode.position, script.aimNode.forward, out suspect, 2.0f, script.GunMask))
		{
			if (suspect.transform.root.gameObject.GetComponent<Enemy>() != null) {
				if (suspect.transform.root.gameObject.GetComponent<Guard>() != null) {
					Guard g = suspect.transform.root.gameObject.GetComponent<Guard>();
					// The achievement needs the struck guard to have action 1 or 6; any Enemy root
					// is tapped either way.
					if (g.action == 1 || g.action == 6) {
						script.GainAchievement("TapAchieve");	
					}
				}
				suspect.transform.root.gameObject.GetComponent<Enemy>().GetTapped();
			}
			if (suspect.rigidbody != null) {
				// Any hit rigidbody is pushed along the aim direction at the hit point, whether or
				// not it belongs to an enemy.
				suspect.rigidbody.AddForceAtPosition(script.aimNode.forward * 10, suspect.point);	
			}
		}
	}
	
	public void switchWeapons() {
		// Passes PC1's pending weaponSwitch, which Pickup sets before starting an unequip
		// animation.
		script.SwitchWeapons(script.weaponSwitch);	
	}
}
