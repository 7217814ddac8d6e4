using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The bosses and creatures as the level scenes hold them: each root carries Enemy and its own script, a
// CharacterController where it walks, an Animation whose clips carry the events the clip files hold, pointers that
// look at the player, hit boxes (layer 10) and the prefabs it spawns; and the triggers that wake or alert them.
public static partial class Scenes {
	public const int NavLayer = 15;

	static PC1 ScenePlayer() { return GameObject.Find("Player").GetComponent<PC1>(); }

	// A clip of the given length with the events its clip file holds: ("Method", time) pairs.
	static void Clip(Animation anim, string state, float length, params (string method, float time)[] events) {
		AnimationClip clip = anim.GetClip(state);
		clip.length = length;
		foreach (var e in events) clip.AddEvent(new AnimationEvent { functionName = e.method, time = e.time });
	}

	static Transform Pointer(string name, Transform parent, Vector3 local) {
		GameObject pointer = Node(name, parent, local);
		pointer.AddComponent<LookAtPC>();
		return pointer.transform;
	}

	static EnemyMelee Weapon(string name, Transform parent, Vector3 local, Vector3 size) {
		GameObject weapon = Node(name, parent, local);
		weapon.layer = 2;
		Box(weapon, size, true);
		return weapon.AddComponent<EnemyMelee>();
	}

	// The boss meter's bar and texts, in the HUD's BossMeter.
	static T MeterPart<T>(string name) where T : Component {
		Transform meter = ScenePlayer().BossMeter.transform;
		Transform part = meter.FindChild(name);
		if (part != null) return part.GetComponent<T>();
		GameObject go = Node(name);
		T c = go.AddComponent<T>();
		go.transform.parent = meter;
		return c;
	}

	// The level's kill plane (a checkpoint moves its destination), once.
	static void KillPlane() {
		if (GameObject.Find("KillPlane") != null) return;
		GameObject plane = Node("KillPlane", null, new Vector3(0, -60, 0));
		Box(plane, new Vector3(400, 1, 400), true);
		var kill = plane.AddComponent<KillPlane>();
		kill.Destination = Node("Respawn", null, new Vector3(0, 1.3f, 0)).transform;
		kill.Destination2 = Node("Respawn2", null, new Vector3(0, 1.3f, 0)).transform;
	}

	// A one-part door that can be locked and unlocked (its renderer shows the lock).
	public static Door LockDoor(string name, Vector3 position) {
		Door door = Door(Node(name, null, position));
		if (door.renderer == null) door.gameObject.AddComponent<Renderer>().material = door.UnlockedMat;
		door.parts = 1;
		return door;
	}

	// A trigger box that wakes its enemy (Enemy.WakeUp), may save a checkpoint, lock the camera on the enemy and swap doors.
	public static TriggerEnemy WakeTrigger(Vector3 position, Vector3 size, GameObject enemy) {
		GameObject go = Node("TriggerEnemy", null, position);
		Box(go, size, true);
		var trigger = go.AddComponent<TriggerEnemy>();
		trigger.targetEnemy = enemy;
		trigger.lookTarget = enemy.transform;
		Fill(trigger);
		KillPlane();
		return trigger;
	}

	// The Wraith (Maxwell's Daemon), floating with no controller: shield, scythes, entrance, attack clips and its death that frees the doors.
	public static Wraith Wraith(Vector3 position, params GameObject[] deathDoors) {
		GameObject root = Node("Wraith", null, position);
		root.layer = ControllerLayer;
		Fill(root.AddComponent<Enemy>(), null, enemyPrefabs);
		root.AddComponent<Animation>();
		var wraith = root.AddComponent<Wraith>();
		HitBox("Body", root.transform, new Vector3(1, 2.5f, 1), Vector3.zero, false);
		wraith.shield = HitBox("Shield", root.transform, new Vector3(3, 3.2f, 3), Vector3.zero, false);
		wraith.shield.tag = "Shield";
		wraith.Pointer = Pointer("Pointer", root.transform, Vector3.zero);
		wraith.melscr1 = Weapon("ScytheBlade", root.transform, new Vector3(0, 0, 1.5f), new Vector3(2.5f, 2, 2));
		wraith.melscr2 = Weapon("ScytheHandle", root.transform, new Vector3(0, 0, 0.8f), new Vector3(1, 2, 1));
		wraith.DeathDoors = deathDoors;
		wraith.Sound2D = Sound("Sound2D");
		wraith.Sound3D = Sound("Sound3D");
		wraith.HealthBar = MeterPart<RectTransform>("HealthBar");
		wraith.HealthPer = MeterPart<Text>("HealthPer");
		wraith.BossName = MeterPart<Text>("BossName");
		wraith.DamageText = MeterPart<Text>("DamageText");
		Fill(wraith, new Dictionary<string, int> { { "sounds", 3 } });
		Animation anim = root.animation;
		Clip(anim, "StartShield", 0.5f, ("OnShield", 0.05f));
		Clip(anim, "EndShield", 0.4f, ("OffShield", 0.3f));
		Clip(anim, "SwingH", 0.8f, ("StartDamage", 0.3f), ("StopDamage", 0.5f), ("EndAttack", 0.75f));
		Clip(anim, "SwingV", 0.8f, ("StartDamage", 0.35f), ("StopDamage", 0.55f), ("EndAttack", 0.75f));
		Clip(anim, "LungeSwing", 1f, ("StartLunge", 0.1f), ("StartDamage", 0.3f), ("EndAttack", 0.95f));
		Clip(anim, "Taunt", 1.5f);
		Clip(anim, "Die", 2f, ("DestroyWraith", 1.95f));
		Clip(anim, "FinalDie", 3f, ("DestroyWraith", 2.95f));
		KillPlane();
		return wraith;
	}
}
