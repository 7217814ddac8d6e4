using System.Collections.Generic;
using UnityEngine;

// The enemies as the level scenes hold them: a root on the controller layer with Enemy, the enemy's script, its
// CharacterController and Animation; the skeleton with hit boxes on layer 10 (the head one tagged "Head", the back of
// the head "Knockout") that become the ragdoll; the nodes its code aims and casts from; the prefabs it spawns; its clips, masks and the
// animation events its clip files carry. The root stands where it is placed: its origin is at its feet.
public static partial class Scenes {
	// What the enemies' masks hold: geometry and doors (0), the Player and walls see and block; controllers are enemies.
	const int CoverAndPlayer = 1 | (1 << PlayerLayer) | (1 << WallLayer), Geometry = 1 | (1 << WallLayer);

	// A guard: with a route of two or more points it patrols it (action 1), else it holds its spot (action 6).
	// weapon 2 is a pistol, 3 a shotgun; hasKey 1 to 9 is the key it carries (a "GuardKey" on its back).
	public static Guard Guard(Vector3 position, Vector3[] route = null, int weapon = 2, int hasKey = -1) {
		GameObject prefab = GuardObject(weapon);
		Engine.ToAsset(prefab);
		Guard guard = GuardObject(weapon).GetComponent<Guard>();
		guard.transform.position = position;
		guard.selfPrefab = prefab;
		guard.hasKey = hasKey;
		guard.route = Route(route);
		if (guard.route.Length < 2) guard.action = 6;
		else guard.transform.rotation = Quaternion.LookRotation(Flat(route[1] - route[0]));
		return guard;
	}

	static GameObject GuardObject(int weapon) {
		GameObject root = EnemyRoot("Guard");
		var guard = root.AddComponent<Guard>();
		guard.controller = root.GetComponent<CharacterController>();
		guard.weapon = weapon;
		guard.speed = guard.walkSpeed = 1f;
		Skeleton(guard);
		guard.Weapon = Node("Weapon", guard.HandR, new Vector3(0, -0.1f, 0.2f)).transform;
		guard.WeaponCol = HitBox("WeaponCol", guard.Weapon, new Vector3(0.08f, 0.15f, 0.3f)).transform;
		guard.PickupCol = Node("PickupCol", guard.Weapon).transform;
		Box(guard.PickupCol.gameObject, new Vector3(0.5f, 0.5f, 0.5f), true);
		var ammo = guard.PickupCol.gameObject.AddComponent<Pickup>();
		ammo.PickupType = 3;
		ammo.AmmoType = weapon;
		ammo.isFloating = false;
		Fill(ammo);
		guard.PickupCol.gameObject.SetActive(false);
		guard.Barrel = Node("Barrel", guard.Weapon, new Vector3(0, 0, 0.3f)).transform;
		guard.Effect = Node("Effect", guard.Barrel).transform;
		guard.Key = HitBox("GuardKey", root.transform, new Vector3(0.2f, 0.2f, 0.2f), new Vector3(0, 1f, -0.55f), false);
		Senses(guard);
		guard.PathCheck = Node("PathCheck", root.transform, new Vector3(0, 0.3f, 0.3f)).transform;
		guard.sideCheck = Node("sideCheck", root.transform, new Vector3(0, 1f, 0.5f)).transform;
		guard.coverAndPlayerMask = CoverAndPlayer;
		guard.StepMask = guard.StepLosMask = CoverAndPlayer;
		guard.controllerMask = guard.EnemyMask = 1 << ControllerLayer;
		guard.InTheWayMask = guard.VentMask = guard.InteractMask = Geometry;
		guard.meshRend = Node("Body", root.transform).AddComponent<Renderer>();
		EnemyPrefabs(guard);
		guard.EnemyLine = Prefab("EnemyLine", typeof(LineRenderer), typeof(Destroy));
		guard.SpawnKey = Prefab("SpawnKey", typeof(Pickup));
		guard.SpawnKey.GetComponent<Pickup>().PickupType = 4;
		Box(guard.SpawnKey, new Vector3(0.5f, 0.5f, 0.5f), true);
		Fill(guard.SpawnKey.GetComponent<Pickup>());
		Fill(guard, new Dictionary<string, int> { { "clips", 10 } }, "Player", "lowPlayer", "lowCoverCheck", "agent", "StaggerHold",
			"selfPrefab", "soundNav", "Emote", "TeleportEffect", "SpawnedTeleportEffect1", "SpawnedTeleportEffect2", "PlayerSpotPursue",
			"projectile", "MuzzleFlash", "WeaponDrop", "Sadness", "shield");

		Animation anim = root.GetComponent<Animation>();
		foreach (string gun in new[] { "", "Shotgun" }) {
			foreach (string step in new[] { "StepL", "StepR" }) Event(anim, step + gun, "setStepSpeed", 0.4f);
			Events(anim, "EndOfRoute" + gun, 1.5f, "EndRouteTurnSpeed", 0.25f, "EndRouteTurnSpeed", 1f, "PlayWalk", 1.4f);
		}
		Searching(anim, "SearchingPistol");
		Searching(anim, "SearchingShotgun");
		Event(anim, "DiscoverPistol", "NoticeAlert", 0.3f);
		Event(anim, "DiscoverShotgun", "NoticeAlert", 0.3f);
		Events(anim, "LostHim", 2f, "SpawnFinalTeleportEffect", 0.2f, "TeleportToRoute", 1.2f, "PlayWalk", 1.9f);
		anim.GetClip("FirePistol1").length = anim.GetClip("FirePistol2").length = anim.GetClip("FireShotgun").length = 0.4f;
		return root;
	}

	// The root of an enemy: Enemy, a CharacterController 2 high standing on the root's origin, an Animation.
	static GameObject EnemyRoot(string name) {
		GameObject root = Node(name);
		root.layer = ControllerLayer;
		var enemy = root.AddComponent<Enemy>();
		var cc = root.AddComponent<CharacterController>();
		cc.center = new Vector3(0, 1, 0);
		cc.radius = 0.4f;
		root.AddComponent<Animation>();
		enemy.coverAndPlayerMask = CoverAndPlayer;
		enemy.controllerMask = 1 << ControllerLayer;
		enemy.StepMask = enemy.StepLosMask = CoverAndPlayer;
		enemy.InTheWayMask = enemy.VentMask = Geometry;
		enemy.SimpleBot = Prefab("SimpleBot", typeof(Enemy), typeof(SimpleAI), typeof(CharacterController));
		enemy.SimpleBot.layer = ControllerLayer;
		Fill(enemy.SimpleBot.GetComponent<Enemy>(), null, enemyPrefabs);
		Fill(enemy, null, enemyPrefabs);
		return root;
	}

	static readonly string[] enemyPrefabs = { "SimpleBot", "Sound2D", "Sound3D", "navTemp", "PointHolder", "StartHold", "Icon" };

	// Bones of a body and their hit boxes ("<bone>Col", children of the bone, kinematic bodies for the ragdoll);
	// each is set on the script's field of that name if it has one.
	static readonly string[,] bones = {
		{ "Pelvis", "", "0,1,0", ".4,.3,.25" }, { "Spine1", "Pelvis", "0,.2,0", ".4,.2,.25" }, { "Spine2", "Spine1", "0,.2,0", ".4,.2,.25" },
		{ "Spine3", "Spine2", "0,.2,0", ".45,.2,.25" }, { "Head", "Spine3", "0,.3,0", ".25,.3,.25" },
		{ "ShoulderL", "Spine3", "-.25,.05,0", ".15,.15,.15" }, { "ArmL1", "ShoulderL", "-.05,-.2,0", ".12,.3,.12" },
		{ "ArmL2", "ArmL1", "0,-.3,0", ".1,.3,.1" }, { "HandL", "ArmL2", "0,-.2,0", ".1,.1,.1" },
		{ "ShoulderR", "Spine3", ".25,.05,0", ".15,.15,.15" }, { "ArmR1", "ShoulderR", ".05,-.2,0", ".12,.3,.12" },
		{ "ArmR2", "ArmR1", "0,-.3,0", ".1,.3,.1" }, { "HandR", "ArmR2", "0,-.2,0", ".1,.1,.1" },
		{ "LegL1", "Pelvis", "-.12,-.3,0", ".15,.4,.15" }, { "LegL2", "LegL1", "0,-.35,0", ".12,.35,.12" },
		{ "FootL", "LegL2", "0,-.25,.05", ".12,.1,.25" }, { "LegR1", "Pelvis", ".12,-.3,0", ".15,.4,.15" },
		{ "LegR2", "LegR1", "0,-.35,0", ".12,.35,.12" }, { "FootR", "LegR2", "0,-.25,.05", ".12,.1,.25" },
	};

	static void Skeleton(Component script) {
		var made = new Dictionary<string, Transform>();
		for (int i = 0; i < bones.GetLength(0); i++) {
			string name = bones[i, 0];
			Transform parent = bones[i, 1] == "" ? script.transform : made[bones[i, 1]];
			Transform bone = Node(name, parent, Vec(bones[i, 2])).transform;
			made[name] = bone;
			GameObject col = HitBox(name + "Col", bone, Vec(bones[i, 3]));
			if (name == "Head") {
				col.tag = "Head";
				HitBox("KnockoutCol", bone, new Vector3(0.25f, 0.2f, 0.1f), new Vector3(0, 0, -0.15f), false).tag = "Knockout";
			}
			Set(script, name, bone);
			Set(script, name + "Col", col.transform);
		}
	}

	static Vector3 Vec(string s) {
		string[] p = s.Split(',');
		return new Vector3(float.Parse(p[0], System.Globalization.CultureInfo.InvariantCulture),
			float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(p[2], System.Globalization.CultureInfo.InvariantCulture));
	}

	static void Set(Component script, string field, object value) {
		var f = script.GetType().GetField(field);
		if (f != null && f.GetValue(script) == null) f.SetValue(script, value);
	}

	// A hit box: a box collider on layer 10 with a kinematic body.
	static GameObject HitBox(string name, Transform parent, Vector3 size, Vector3 local = default(Vector3), bool body = true) {
		GameObject col = Node(name, parent, local);
		col.layer = HitBoxLayer;
		Box(col, size);
		if (body) col.AddComponent<Rigidbody>().isKinematic = true;
		return col;
	}

	// The eyes and the pointers: CoverCheck at eye height; Pointer and Pointer2 turn to the player (LookAtPC),
	// HeadForward looks where the head does, pointPointer is turned by the script's own code.
	static void Senses(Component script) {
		Transform root = script.transform;
		Transform head = (Transform)script.GetType().GetField("Head").GetValue(script);
		Set(script, "CoverCheck", Node("CoverCheck", root, new Vector3(0, 1.85f, 0.1f)).transform);
		Set(script, "HeadForward", Node("HeadForward", head).transform);
		Set(script, "Pointer", Node("Pointer", head).AddComponent<LookAtPC>().transform);
		var pointer2 = Node("Pointer2", head).AddComponent<LookAtPC>();
		pointer2.straighten = false;
		Set(script, "Pointer2", pointer2.transform);
		Set(script, "pointPointer", Node("pointPointer", root, new Vector3(0, 1, 0)).transform);
		Set(script, "pointPointer2", Node("pointPointer2", root, new Vector3(0, 1, 0)).AddComponent<LookAtPC>().transform);
	}

	// The prefabs every enemy script names by the same fields, where it has them.
	static void EnemyPrefabs(Component script) {
		Set(script, "Sound2D", Sound("Sound2D"));
		Set(script, "Sound3D", Sound("Sound3D"));
		Set(script, "PointHolder", Prefab("PointHolder"));
		Set(script, "StartHold", Prefab("StartHold"));
		Set(script, "navTemp", Prefab("navTemp", typeof(Destroy)));
		Set(script, "NavPrefab", Prefab("NavPrefab", typeof(NavMeshAgent)));
		Set(script, "HitRing", Prefab("HitRing", typeof(Destroy)));
		Set(script, "HitEffect", Prefab("HitEffect", typeof(Destroy)));
		GameObject icon = Prefab("Icon");
		Node("IconQuad", icon.transform).AddComponent<Renderer>();
		Set(script, "Icon", icon);
	}

	static Transform[] Route(Vector3[] points) {
		if (points == null) return new Transform[0];
		var route = new Transform[points.Length];
		for (int i = 0; i < points.Length; i++) route[i] = Node("RoutePoint" + i, null, points[i]).transform;
		return route;
	}

	static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

	// Animation events as a clip file holds them: the method called by name when the state passes the time.
	static void Event(Animation anim, string state, string method, float time) {
		anim.GetClip(state).AddEvent(new AnimationEvent { functionName = method, time = time });
	}

	static void Events(Animation anim, string state, float length, params object[] events) {
		anim.GetClip(state).length = length;
		for (int i = 0; i < events.Length; i += 2) Event(anim, state, (string)events[i], (float)events[i + 1]);
	}

	// A search: turn one way (StartRot), stop, look slowly, turn back fast, slow down, stop.
	static void Searching(Animation anim, string state) {
		Events(anim, state, 5f, "StartRot", 0.2f, "RotSpeed", 0.9f, "RotSpeed", 1.8f, "RotSpeed", 2.6f, "RotSpeed", 3.4f, "RotSpeed", 4.2f);
	}
}
