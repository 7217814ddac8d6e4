using UnityEngine;

// What the Player prefab holds besides its fields: the clip events of its arms, legs and camera, the blackjack and
// the kick colliders; and the props and pickups a level places for it.
public static partial class Scenes {
	// Events kept in a clip file: (function, time) pairs on a state's clip, called by name as the state passes them.
	static void Events(GameObject animated, string state, params object[] functionsAndTimes) {
		AnimationClip clip = animated.animation.GetClip(state);
		for (int i = 0; i < functionsAndTimes.Length; i += 2)
			clip.AddEvent(new AnimationEvent { functionName = (string)functionsAndTimes[i], time = (float)functionsAndTimes[i + 1] });
	}

	// A melee hit box: a trigger on a kinematic body, switched on by the startKicking event.
	static Melee MeleeBox(string name, Transform parent, Vector3 local, Vector3 size, int type) {
		GameObject box = Node(name, parent, local);
		Box(box, size, true).enabled = false;
		box.AddComponent<Rigidbody>().isKinematic = true;
		var melee = box.AddComponent<Melee>();
		melee.meleeType = type;
		return melee;
	}

	static void Limbs(PC1 pc) {
		GameObject arms = pc.pcanim, legs = pc.leganim;
		pc.weaponMesh[2].enabled = pc.weaponMesh[3].enabled = false;
		pc.shellRend.enabled = false;
		pc.ToiletNoises = Sound("ToiletNoises");
		foreach (string fire in new[] { "FirePistol1", "FirePistol2", "FirePistol3" }) Events(arms, fire, "Eject", 0.1f);
		Events(arms, "FireShotgun2", "Eject", 0.4f, "Cocking", 0.3f);
		Events(arms, "ReloadPistol", "Reloaded", 0.8f, "Cocking", 0.85f);
		Events(arms, "StartLoadShotgun", "RenderShell", 0.6f);
		Events(arms, "LoadShotgun", "ShotgunLoad", 0.5f, "RenderShell", 0.8f);
		Events(arms, "StopLoadShotgun", "Cocking", 0.5f);
		foreach (string weapon in new[] { "Blackjack", "Pistol", "Shotgun" }) {
			Events(arms, "Tap" + weapon, "tap", 0.3f);
			Events(arms, "UnEquip" + weapon, "switchWeapons", 0.9f);
		}
		Events(arms, "SwingBlackjack", "startKicking", 0.2f, "stopKicking", 0.5f);
		arms.animation.GetClip("IntroHands").length = 8;
		Events(arms, "IntroHands", "EnableBlackjack", 1f, "FogHorn", 2f, "EnableChapterTitle", 5f, "EndOpeningSequence", 7.5f);
		arms.GetComponent<ArmAnimEvents>().foot = MeleeBox("BlackjackCol", pc.aimNode, new Vector3(0, 0, 1.1f), new Vector3(0.8f, 0.8f, 0.8f), 2);

		var kicks = legs.AddComponent<ArmAnimEvents>();
		kicks.foot = MeleeBox("Kick", pc.KickCol1.transform, new Vector3(1.1f, -0.4f, 0), new Vector3(0.8f, 0.8f, 0.8f), 1);
		kicks.foot2 = MeleeBox("Stomp", pc.KickCol2.transform, new Vector3(0.9f, -0.9f, 0), new Vector3(0.7f, 0.6f, 0.7f), 1);
		foreach (string kick in new[] { "Kick", "Stomp" }) Events(legs, kick, "startKicking", 0.15f, "stopKicking", 0.45f);
		foreach (string roll in new[] { "RollForward", "RollBack", "RollLeft", "RollRight" }) Events(pc.CameraAnim, roll, "RollSlow", 0.4f, "JumpTime", 0.6f);
	}

	// A floating pickup the Player walks into: 1 health, 3 ammo of ammoType, 4 key number power, 5 clearance.
	public static Pickup Pickup(Vector3 position, int type, int power, int ammoType = 0) {
		GameObject go = Node(type == 4 ? "Key" + power : "Pickup", null, position);
		Box(go, new Vector3(0.5f, 0.5f, 0.5f), true);
		var pickup = go.AddComponent<Pickup>();
		pickup.PickupType = type;
		pickup.power = power;
		pickup.AmmoType = ammoType;
		pickup.sound = Sound("PickupSound");
		Fill(pickup);
		return pickup;
	}
}
