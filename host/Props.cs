using UnityEngine;

// What the Player prefab holds besides its fields: the clip events of its arms, legs and camera, the blackjack and
// the kick colliders; and the props and pickups a level places for it.
public static partial class Scenes {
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
		foreach (string fire in new[] { "FirePistol1", "FirePistol2", "FirePistol3" }) Events(arms.animation, fire, 1f, "Eject", 0.1f);
		Events(arms.animation, "FireShotgun2", 1f, "Eject", 0.4f, "Cocking", 0.3f);
		Events(arms.animation, "ReloadPistol", 1f, "Reloaded", 0.8f, "Cocking", 0.85f);
		Events(arms.animation, "StartLoadShotgun", 1f, "RenderShell", 0.6f);
		Events(arms.animation, "LoadShotgun", 1f, "ShotgunLoad", 0.5f, "RenderShell", 0.8f);
		Events(arms.animation, "StopLoadShotgun", 1f, "Cocking", 0.5f);
		foreach (string weapon in new[] { "Blackjack", "Pistol", "Shotgun" }) {
			Events(arms.animation, "Tap" + weapon, 1f, "tap", 0.3f);
			Events(arms.animation, "UnEquip" + weapon, 1f, "switchWeapons", 0.9f);
		}
		Events(arms.animation, "SwingBlackjack", 1f, "startKicking", 0.2f, "stopKicking", 0.5f);
		arms.GetComponent<ArmAnimEvents>().foot = MeleeBox("BlackjackCol", pc.aimNode, new Vector3(0, 0, 1.1f), new Vector3(0.8f, 0.8f, 0.8f), 2);

		var kicks = legs.AddComponent<ArmAnimEvents>();
		kicks.foot = MeleeBox("Kick", pc.KickCol1.transform, new Vector3(1.1f, -0.4f, 0), new Vector3(0.8f, 0.8f, 0.8f), 1);
		kicks.foot2 = MeleeBox("Stomp", pc.KickCol2.transform, new Vector3(0.9f, -0.9f, 0), new Vector3(0.7f, 0.6f, 0.7f), 1);
		kicks.foot.transform.localRotation = kicks.foot2.transform.localRotation = Quaternion.Euler(0, 90, 0); // facing where the player faces
		foreach (string kick in new[] { "Kick", "Stomp" }) Events(legs.animation, kick, 1f, "startKicking", 0.15f, "stopKicking", 0.45f);
		foreach (string roll in new[] { "RollForward", "RollBack", "RollLeft", "RollRight" }) Events(pc.CameraAnim.animation, roll, 1f, "RollSlow", 0.4f, "JumpTime", 0.6f);
	}

	// The project's physics settings: pickups are on a layer of their own that meets only the Player's.
	static Scenes() {
		for (int layer = 0; layer < 32; layer++) if (layer != PlayerLayer) Physics.Apart(PickupLayer, layer);
	}

	// A floating pickup the Player walks into: 1 health, 3 ammo of ammoType, 4 key number power, 5 clearance.
	public static Pickup Pickup(Vector3 position, int type, int power, int ammoType = 0) {
		GameObject go = Node(type == 4 ? "Key" + power : "Pickup", null, position);
		go.layer = PickupLayer;
		Box(go, new Vector3(0.5f, 0.5f, 0.5f), true);
		var pickup = go.AddComponent<Pickup>();
		pickup.PickupType = type;
		pickup.power = power;
		pickup.AmmoType = ammoType;
		pickup.sound = Sound("PickupSound");
		Fill(pickup);
		return pickup;
	}

	// A loose prop the Player can carry and throw: a box with a body, on the light (16) or heavy (20) prop layer.
	public static Rigidbody Prop(string name, Vector3 position, float mass, int layer = 16) {
		GameObject go = Node(name, null, position);
		go.layer = layer;
		Box(go, new Vector3(0.5f, 0.5f, 0.5f));
		var body = go.AddComponent<Rigidbody>();
		body.mass = mass;
		return body;
	}

	// A breakable crate: Enemy routes hits to Breakable, which lets its pieces fly.
	public static Breakable Crate(Vector3 position, float health) {
		GameObject go = Node("Crate", null, position);
		go.AddComponent<Enemy>();
		Fill(go.GetComponent<Enemy>(), null, enemyPrefabs);
		var crate = go.AddComponent<Breakable>();
		crate.health = health;
		for (int i = 0; i < 4; i++) {
			GameObject piece = Node("Piece" + i, go.transform, new Vector3(0, 0.25f * i - 0.4f, 0));
			piece.AddComponent<Renderer>().enabled = false;
			piece.AddComponent<Rigidbody>().isKinematic = true;
		}
		Box(go, new Vector3(1, 1, 1));
		return crate;
	}
}
