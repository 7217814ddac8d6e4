using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The enemies as the level scenes hold them: a root on the controller layer with Enemy, the enemy's script, its
// CharacterController and Animation; the skeleton with hit boxes on layer 10 (the head one tagged "Head", the back of
// the head "Knockout") that become the ragdoll; the nodes its code aims and casts from; the prefabs it spawns; its
// clips, masks and the animation events its clip files carry. The root stands where it is placed: its origin is at its
// feet. Each is placed from a prefab of itself (selfPrefab), which OutGuard and SimpleAI spawn it again from.
public static partial class Scenes {
	// The controllers of the enemies that are not guards (orcs, wardens, dogs): guards take whatever is on their
	// controllerMask for a guard, so theirs holds the guards' layer only.
	public const int OtherEnemyLayer = 14;
	// What the enemies' masks hold: geometry and doors (0), the Player and walls; controllers are the enemies.
	const int CoverAndPlayer = 1 | (1 << PlayerLayer) | (1 << WallLayer), Geometry = 1 | (1 << WallLayer);
	// What a thrown or fired thing hits: geometry, the Player, walls, props (16) and bodies (22).
	const int ProjectileMask = CoverAndPlayer | (1 << 16) | (1 << 22);

	// A guard: with a route of two or more points it patrols it (action 1), else it holds its spot (action 6).
	// weapon 2 is a pistol, 3 a shotgun; hasKey 1 to 9 is the key it carries (a "GuardKey" on its back).
	public static Guard Guard(Vector3 position, Vector3[] route = null, int weapon = 2, int hasKey = -1) {
		Guard guard = Place<Guard>(() => GuardObject(weapon), position, route);
		guard.hasKey = hasKey;
		return guard;
	}

	// An orc legionary: runs and shoots projectiles, draws its dagger close up; hasKey as a guard's.
	public static Orc Orc(Vector3 position, Vector3[] route = null, int hasKey = -1) {
		Orc orc = Place<Orc>(() => OrcObject(hasKey != -1), position, route);
		orc.hasKey = hasKey;
		return orc;
	}

	// A grave warden: floats, chases with sword combos, throws its lantern from afar.
	public static Warden Warden(Vector3 position, Vector3[] route = null) {
		return Place<Warden>(WardenObject, position, route);
	}

	// A dog: runs at the player and bites.
	public static Dog Dog(Vector3 position, Vector3[] route = null) {
		return Place<Dog>(DogObject, position, route);
	}

	// A trigger volume that lets the enemies listed on it be culled (Cull) or brings them back (UnCull) when the player
	// enters; enemies with setTriggers register themselves in its empty slots.
	public static CullAI CullZone(Vector3 position, Vector3 size, int slots = 4) {
		GameObject zone = Node("CullZone", null, position);
		Box(zone, size, true);
		var cull = zone.AddComponent<CullAI>();
		cull.Cull = new Enemy[slots];
		cull.UnCull = new Enemy[slots];
		return cull;
	}

	// Places an enemy built as its prefab is, with the prefab as its selfPrefab and its route (turned to its second
	// point); without a route of two points it holds its spot.
	static T Place<T>(System.Func<GameObject> build, Vector3 position, Vector3[] route) where T : Component {
		GameObject prefab = build();
		Engine.ToAsset(prefab);
		T script = build().GetComponent<T>();
		script.transform.position = position;
		Set(script, "selfPrefab", prefab, true);
		Set(script, "route", Route(route), true);
		if (route == null || route.Length < 2) Set(script, "action", 6, true);
		else script.transform.rotation = Quaternion.LookRotation(Flat(route[1] - route[0]));
		return script;
	}

	static GameObject GuardObject(int weapon) {
		GameObject root = EnemyRoot("Guard", 2f);
		var guard = root.AddComponent<Guard>();
		guard.controller = root.GetComponent<CharacterController>();
		guard.weapon = weapon;
		guard.speed = guard.walkSpeed = 1f;
		Skeleton(guard, humanBones);
		guard.Weapon = Node("Weapon", guard.HandR, new Vector3(0, -0.1f, 0.2f)).transform;
		guard.WeaponCol = HitBox("WeaponCol", guard.Weapon, new Vector3(0.08f, 0.15f, 0.3f)).transform;
		guard.PickupCol = Node("PickupCol", guard.Weapon).transform;
		guard.PickupCol.gameObject.layer = PickupLayer;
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
		Senses(guard, 1.85f);
		Masks(guard);
		guard.meshRend = Node("Body", root.transform).AddComponent<Renderer>();
		EnemyPrefabs(guard);
		guard.EnemyLine = Prefab("EnemyLine", typeof(LineRenderer), typeof(Destroy));
		guard.SpawnKey = KeyPickup();
		Fill(guard, clipLengths, unfilled);

		Animation anim = root.GetComponent<Animation>();
		foreach (string gun in new[] { "", "Shotgun" }) {
			foreach (string step in new[] { "StepL", "StepR" }) Event(anim, step + gun, "setStepSpeed", 0.4f);
			EndOfRoute(anim, "EndOfRoute" + gun);
		}
		Searching(anim, "SearchingPistol");
		Searching(anim, "SearchingShotgun");
		Event(anim, "DiscoverPistol", "NoticeAlert", 0.3f);
		Event(anim, "DiscoverShotgun", "NoticeAlert", 0.3f);
		LostHim(anim);
		anim.GetClip("FirePistol1").length = anim.GetClip("FirePistol2").length = anim.GetClip("FireShotgun").length = 0.4f;
		return root;
	}

	static GameObject OrcObject(bool key) {
		GameObject root = EnemyRoot("Orc", 2.2f, OtherEnemyLayer);
		var orc = root.AddComponent<Orc>();
		orc.controller = root.GetComponent<CharacterController>();
		orc.walkSpeed = 1f;
		Skeleton(orc, orcBones);
		orc.Weapon = Node("Weapon", orc.HandR, new Vector3(0, -0.1f, 0.2f)).transform;
		orc.WeaponCol = HitBox("WeaponCol", orc.Weapon, new Vector3(0.1f, 0.15f, 0.4f), default(Vector3), true, true).transform;
		orc.ProjectileSpawn = Node("ProjectileSpawn", orc.Weapon, new Vector3(0, 0, 0.5f)).transform;
		orc.ProjectileAttack = Projectile("OrcProjectile", 25f);
		orc.SwordBelt = Node("SwordBelt", orc.Pelvis, new Vector3(0.2f, 0, 0));
		orc.Sword = Weapon("Dagger", orc.HandL, new Vector3(0.05f, 0.05f, 0.4f));
		orc.melscr1 = Melee("DaggerCol", root.transform, new Vector3(1.2f, 1.5f, 1.2f), new Vector3(0, 1.2f, 0.9f), 20f);
		orc.Sword.SetActive(false);
		orc.Lantern = Weapon("Lantern", orc.Pelvis, new Vector3(0.2f, 0.3f, 0.2f));
		if (key) orc.Key = Node("Key", orc.Pelvis, new Vector3(-0.2f, 0, 0));
		Senses(orc, 2.05f);
		Masks(orc);
		for (int i = 1; i <= 5; i++) Set(orc, "meshRend" + i, Node("Mesh" + i, root.transform).AddComponent<Renderer>());
		EnemyPrefabs(orc);
		orc.SpawnKey = KeyPickup();
		Fill(orc, clipLengths, unfilled);

		Animation anim = root.GetComponent<Animation>();
		foreach (string swing in new[] { "DrawLeap", "Leap", "LeapHor", "Stab", "VertSwing", "HorSwing" }) {
			Events(anim, swing, swing == "VertSwing" || swing == "Stab" || swing == "HorSwing" ? 0.8f : 1f,
				"StartNoTurn", 0.05f, "SetSpeed15", 0.05f, "StartDamage", 0.15f, "SetSpeed0", 0.4f, "StopNoTurn", 0.7f);
		}
		Event(anim, "DrawLeap", "DrawDagger", 0.02f);
		Event(anim, "Draw", "DrawDagger", 0.3f);
		Event(anim, "Sheathe", "SheatheDagger", 0.5f);
		Events(anim, "Melee180", 1f, "SetSpeed180", 0.05f, "SetSpeed0", 0.9f);
		foreach (string side in new[] { "SidestepL", "SidestepR", "SidejumpL", "SidejumpR", "DodgeL", "DodgeR" })
			Events(anim, side, 0.6f, "StartDodgeShooting", 0.1f, "EndDodgeShooting", 0.45f, "EndDodgeMove", 0.55f);
		Events(anim, "Quickshot", 1f, "BeginFiring", 0.1f, "StopFiring", 0.8f);
		Events(anim, "Searching", 5f, "StartRot", 0.2f, "RotSpeed", 1f, "RotSpeed", 1.8f, "RotSpeed", 2.6f, "RotSpeed", 3.4f, "RotSpeed", 4.2f);
		EndOfRoute(anim, "EndOfRoute");
		Event(anim, "Discover", "NoticeAlert", 0.3f);
		LostHim(anim);
		return root;
	}

	static GameObject WardenObject() {
		GameObject root = EnemyRoot("Warden", 2.4f, OtherEnemyLayer);
		var warden = root.AddComponent<Warden>();
		warden.controller = root.GetComponent<CharacterController>();
		Dictionary<string, Transform> bones = Skeleton(warden, humanBones);
		warden.Bip01 = warden.Pelvis;
		warden.SwordBone = Node("SwordBone", bones["HandR"]).transform;
		warden.Sword = Weapon("Sword", warden.SwordBone, new Vector3(0.05f, 0.1f, 1.2f));
		warden.melscr1 = Melee("SwordCol", root.transform, new Vector3(2.2f, 2.2f, 2.2f), new Vector3(0, 1.2f, 1.5f), 30f);
		warden.Lantern = Weapon("Lantern", bones["HandL"], new Vector3(0.25f, 0.35f, 0.25f));
		warden.lanternSpawn = Node("lanternSpawn", bones["HandL"], new Vector3(0, 0, 0.5f)).transform;
		warden.lanternAttack = Projectile("LanternAttack", 30f);
		Senses(warden, 2.2f);
		Masks(warden);
		EnemyPrefabs(warden);
		Fill(warden, clipLengths, unfilled);

		Animation anim = root.GetComponent<Animation>();
		foreach (string swing in new[] { "Thrust", "Chop", "Sweep" })
			Events(anim, swing, 1.4f, "StartNoTurn", 0.1f, "PlaySwordSound", 0.3f, "StartDamage", 0.4f, "StopNoTurn", 1.3f);
		Event(anim, "Sweep", "PlaySwordSound", 0.8f);
		Events(anim, "Thrust", 1.4f, "StartLeap", 0.35f, "StopLeap", 0.8f);
		Events(anim, "Lantern", 1.2f, "FireLantern", 0.6f);
		Events(anim, "EndOfRoute", 5f, "StartRot", 0.2f, "RotSpeed", 1f, "RotSpeed", 1.8f, "RotSpeed", 2.6f, "RotSpeed", 3.4f, "RotSpeed", 4.2f,
			"StartEndRouteTurnSpeed", 0.1f, "StopEndRouteTurnSpeed", 0.9f, "PlayWalk", 4.9f);
		Event(anim, "Discover", "NoticeAlert", 0.3f);
		LostHim(anim);
		Events(anim, "Die", 3f, "DropStuff", 0.8f, "FinishDeath", 2.9f);
		return root;
	}

	static GameObject DogObject() {
		GameObject root = EnemyRoot("Dog", 1f, OtherEnemyLayer);
		root.GetComponent<CharacterController>().radius = 0.35f;
		var dog = root.AddComponent<Dog>();
		dog.controller = root.GetComponent<CharacterController>();
		Skeleton(dog, dogBones);
		dog.melscr1 = Melee("Mouth", root.transform, new Vector3(0.5f, 0.5f, 0.6f), new Vector3(0, 0.7f, 0.85f), 20f);
		Senses(dog, 0.8f);
		Masks(dog);
		EnemyPrefabs(dog);
		Fill(dog, clipLengths, unfilled);

		Animation anim = root.GetComponent<Animation>();
		foreach (string bite in new[] { "Bite1", "Bite2", "Bite3" })
			Events(anim, bite, 0.6f, "StartNoTurn", 0.02f, "StartDamage", 0.1f, "StopNoTurn", 0.5f);
		Events(anim, "Searching", 5f, "StartRot", 0.2f, "RotSpeed", 1f, "RotSpeed", 1.8f, "RotSpeed", 2.6f, "RotSpeed", 3.4f, "RotSpeed", 4.2f);
		EndOfRoute(anim, "EndOfRoute");
		Event(anim, "Discover", "NoticeAlert", 0.3f);
		return root;
	}

	static readonly Dictionary<string, int> clipLengths = new Dictionary<string, int> { { "clips", 11 } };
	// Fields the scene leaves empty: found or made at Start, or unused.
	static readonly string[] unfilled = { "Player", "lowPlayer", "highPlayer", "lowCoverCheck", "agent", "controller", "StaggerHold",
		"selfPrefab", "soundNav", "Emote", "TeleportEffect", "SpawnedTeleportEffect1", "SpawnedTeleportEffect2", "PlayerSpotPursue",
		"projectile", "MuzzleFlash", "WeaponDrop", "Sadness", "shield", "Key", "SpawnKey", "ProjectileAttack", "doorToLock" };

	// The root of an enemy on its controllers' layer: Enemy, a CharacterController standing on the root's origin, an Animation.
	static GameObject EnemyRoot(string name, float height, int layer = ControllerLayer) {
		GameObject root = Node(name);
		root.layer = layer;
		var enemy = root.AddComponent<Enemy>();
		var cc = root.AddComponent<CharacterController>();
		cc.height = height;
		cc.center = new Vector3(0, height / 2, 0);
		cc.radius = 0.4f;
		root.AddComponent<Animation>();
		Masks(enemy);
		enemy.Sound2D = Sound("Sound2D");
		enemy.Sound3D = Sound("Sound3D");
		enemy.PointHolder = Prefab("PointHolder");
		enemy.StartHold = Prefab("StartHold");
		enemy.navTemp = Prefab("navTemp", typeof(Destroy));
		enemy.Icon = Node("Icon");
		Node("IconQuad", enemy.Icon.transform).AddComponent<Renderer>().material = new Material { name = "Icon" };
		Engine.ToAsset(enemy.Icon);
		enemy.SimpleBot = Prefab("SimpleBot", typeof(Enemy), typeof(SimpleAI), typeof(CharacterController));
		enemy.SimpleBot.layer = ControllerLayer;
		Fill(enemy.SimpleBot.GetComponent<Enemy>(), null, enemyPrefabs);
		Fill(enemy, null, enemyPrefabs);
		return root;
	}

	static readonly string[] enemyPrefabs = { "SimpleBot", "Sound2D", "Sound3D", "navTemp", "PointHolder", "StartHold", "Icon" };

	static void Masks(Component script) {
		Set(script, "coverAndPlayerMask", (LayerMask)CoverAndPlayer, true);
		Set(script, "StepMask", (LayerMask)CoverAndPlayer, true);
		Set(script, "StepLosMask", (LayerMask)CoverAndPlayer, true);
		Set(script, "controllerMask", (LayerMask)((1 << ControllerLayer) | (1 << script.gameObject.layer)), true);
		Set(script, "EnemyMask", (LayerMask)((1 << ControllerLayer) | (1 << OtherEnemyLayer)), true);
		foreach (string mask in new[] { "InTheWayMask", "VentMask", "InteractMask" }) Set(script, mask, (LayerMask)Geometry, true);
	}

	// The prefabs the enemy scripts name by the same fields as Enemy: the same assets as the Enemy on the root holds.
	static void EnemyPrefabs(Component script) {
		Enemy enemy = script.GetComponent<Enemy>();
		foreach (string name in enemyPrefabs) Set(script, name, typeof(Enemy).GetField(name).GetValue(enemy));
		Set(script, "NavPrefab", Prefab("NavPrefab", typeof(NavMeshAgent)));
		Set(script, "HitRing", Prefab("HitRing", typeof(Destroy)));
		Set(script, "HitEffect", Prefab("HitEffect", typeof(Destroy)));
	}

	// Bones of a body (name, parent, local position, hit box size) and their hit boxes ("<bone>Col", children of the
	// bone, kinematic bodies for the ragdoll); each is set on the script's field of that name if it has one.
	static readonly string[] humanBones = {
		"Pelvis,,0 1 0,.4 .3 .25", "Spine1,Pelvis,0 .2 0,.4 .2 .25", "Spine2,Spine1,0 .2 0,.4 .2 .25", "Spine3,Spine2,0 .2 0,.45 .2 .25",
		"Head,Spine3,0 .3 0,.25 .3 .25", "ShoulderL,Spine3,-.25 .05 0,.15 .15 .15", "ArmL1,ShoulderL,-.05 -.2 0,.12 .3 .12",
		"ArmL2,ArmL1,0 -.3 0,.1 .3 .1", "HandL,ArmL2,0 -.2 0,.1 .1 .1", "ShoulderR,Spine3,.25 .05 0,.15 .15 .15",
		"ArmR1,ShoulderR,.05 -.2 0,.12 .3 .12", "ArmR2,ArmR1,0 -.3 0,.1 .3 .1", "HandR,ArmR2,0 -.2 0,.1 .1 .1",
		"LegL1,Pelvis,-.12 -.3 0,.15 .4 .15", "LegL2,LegL1,0 -.35 0,.12 .35 .12", "FootL,LegL2,0 -.25 .05,.12 .1 .25",
		"LegR1,Pelvis,.12 -.3 0,.15 .4 .15", "LegR2,LegR1,0 -.35 0,.12 .35 .12", "FootR,LegR2,0 -.25 .05,.12 .1 .25",
	};
	static readonly string[] orcBones = {
		"Pelvis,,0 1.05 0,.45 .3 .3", "Spine1,Pelvis,0 .2 0,.45 .2 .3", "Spine2,Spine1,0 .2 0,.5 .2 .3", "Spine3,Spine2,0 .2 0,.55 .2 .3",
		"Spine4,Spine3,0 .15 0,.6 .15 .3", "Head,Spine4,0 .3 0,.3 .3 .3", "ArmL1,Spine4,-.35 -.15 0,.15 .35 .15",
		"ArmL2,ArmL1,0 -.35 0,.12 .3 .12", "HandL,ArmL2,0 -.2 0,.12 .12 .12", "ArmR1,Spine4,.35 -.15 0,.15 .35 .15",
		"ArmR2,ArmR1,0 -.35 0,.12 .3 .12", "HandR,ArmR2,0 -.2 0,.12 .12 .12", "LegL1,Pelvis,-.14 -.3 0,.18 .4 .18",
		"LegL2,LegL1,0 -.38 0,.15 .38 .15", "FootL,LegL2,0 -.27 .05,.14 .1 .28", "LegR1,Pelvis,.14 -.3 0,.18 .4 .18",
		"LegR2,LegR1,0 -.38 0,.15 .38 .15", "FootR,LegR2,0 -.27 .05,.14 .1 .28",
	};
	// A dog: the spine runs forward (+Z) from the pelvis at its back, front legs are its "arms".
	static readonly string[] dogBones = {
		"Pelvis,,0 .6 -.4,.3 .3 .3", "Spine1,Pelvis,0 0 .3,.3 .3 .3", "Spine2,Spine1,0 .05 .3,.3 .3 .3", "Neck,Spine2,0 .15 .2,.15 .15 .15",
		"Head,Neck,0 .1 .15,.2 .2 .3", "ShoulderL,Spine2,-.12 -.1 0,.1 .1 .1", "ArmL1,ShoulderL,0 -.15 0,.08 .2 .08",
		"ArmL2,ArmL1,0 -.2 0,.07 .2 .07", "HandL,ArmL2,0 -.12 .03,.08 .05 .1", "ShoulderR,Spine2,.12 -.1 0,.1 .1 .1",
		"ArmR1,ShoulderR,0 -.15 0,.08 .2 .08", "ArmR2,ArmR1,0 -.2 0,.07 .2 .07", "HandR,ArmR2,0 -.12 .03,.08 .05 .1",
		"LegL1,Pelvis,-.12 -.15 0,.1 .2 .1", "LegL2,LegL1,0 -.2 0,.08 .2 .08", "FootL,LegL2,0 -.12 .03,.08 .05 .1",
		"LegR1,Pelvis,.12 -.15 0,.1 .2 .1", "LegR2,LegR1,0 -.2 0,.08 .2 .08", "FootR,LegR2,0 -.12 .03,.08 .05 .1",
	};

	static Dictionary<string, Transform> Skeleton(Component script, string[] table) {
		var made = new Dictionary<string, Transform>();
		foreach (string row in table) {
			string[] p = row.Split(',');
			Transform bone = Node(p[0], p[1] == "" ? script.transform : made[p[1]], Vec(p[2])).transform;
			made[p[0]] = bone;
			GameObject col = HitBox(p[0] + "Col", bone, Vec(p[3]));
			if (p[0] == "Head") {
				col.tag = "Head";
				HitBox("KnockoutCol", bone, new Vector3(0.25f, 0.2f, 0.1f), new Vector3(0, 0, -0.15f), false).tag = "Knockout";
			}
			Set(script, p[0], bone);
			Set(script, p[0] + "Col", col.transform);
		}
		return made;
	}

	static Vector3 Vec(string s) {
		string[] p = s.Split(' ');
		return new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture),
			float.Parse(p[2], CultureInfo.InvariantCulture));
	}

	// Sets a script's field of that name, if it has one (and, unless told to overwrite, it is still empty).
	static void Set(Component script, string field, object value, bool overwrite = false) {
		var f = script.GetType().GetField(field);
		if (f != null && (overwrite || f.GetValue(script) == null)) f.SetValue(script, value);
	}

	// A hit box: a box collider on layer 10, with a kinematic body (or a disabled mesh collider with one).
	static GameObject HitBox(string name, Transform parent, Vector3 size, Vector3 local = default(Vector3), bool body = true, bool mesh = false) {
		GameObject col = Node(name, parent, local);
		col.layer = HitBoxLayer;
		col.transform.localScale = size;
		if (mesh) col.AddComponent<MeshCollider>().enabled = false;
		else col.AddComponent<Collider>();
		if (body) col.AddComponent<Rigidbody>().isKinematic = true;
		return col;
	}

	// A carried weapon model that can be dropped: renderer, a disabled mesh collider and a kinematic body.
	static GameObject Weapon(string name, Transform parent, Vector3 size) {
		GameObject weapon = HitBox(name, parent, size, default(Vector3), true, true);
		weapon.AddComponent<Renderer>().material = new Material { name = name };
		return weapon;
	}

	// A melee hit box: a trigger with EnemyMelee and a kinematic body, powered by the clips' StartDamage; it stands for
	// the reach of the swing in front of the body (a cube, as boxes here do not turn).
	static EnemyMelee Melee(string name, Transform parent, Vector3 size, Vector3 local, float damage) {
		GameObject col = Node(name, parent, local);
		Box(col, size, true);
		col.AddComponent<Rigidbody>().isKinematic = true;
		var melee = col.AddComponent<EnemyMelee>();
		melee.damage = damage;
		return melee;
	}

	// A fired or thrown projectile: it flies forward, sphere-casts ahead and is gone after a while.
	static GameObject Projectile(string name, float damage) {
		GameObject shot = Prefab(name, typeof(Projectile), typeof(Destroy));
		var projectile = shot.GetComponent<Projectile>();
		projectile.sphereNode = shot.transform;
		projectile.projectileMask = ProjectileMask;
		projectile.radius = 0.25f;
		projectile.damage = damage;
		shot.GetComponent<Destroy>().timer = 5;
		return shot;
	}

	// The key an enemy drops: a floating key pickup.
	static GameObject KeyPickup() {
		GameObject key = Prefab("SpawnKey", typeof(Pickup));
		key.layer = PickupLayer;
		key.GetComponent<Pickup>().PickupType = 4;
		Box(key, new Vector3(0.5f, 0.5f, 0.5f), true);
		Fill(key.GetComponent<Pickup>());
		return key;
	}

	// The eyes and the pointers: CoverCheck at eye height; Pointer and Pointer2 turn to the player (LookAtPC),
	// HeadForward looks where the head does, pointPointer is turned by the script's own code.
	static void Senses(Component script, float eyes) {
		Transform root = script.transform;
		Transform head = (Transform)script.GetType().GetField("Head").GetValue(script);
		Set(script, "CoverCheck", Node("CoverCheck", root, new Vector3(0, eyes, 0.1f)).transform);
		Set(script, "HeadForward", Node("HeadForward", head).transform);
		Set(script, "Pointer", Node("Pointer", head).AddComponent<LookAtPC>().transform);
		var pointer2 = Node("Pointer2", head).AddComponent<LookAtPC>();
		pointer2.straighten = false;
		Set(script, "Pointer2", pointer2.transform);
		Set(script, "pointPointer", Node("pointPointer", root, new Vector3(0, 1, 0)).transform);
		Set(script, "pointPointer2", Node("pointPointer2", root, new Vector3(0, 1, 0)).AddComponent<LookAtPC>().transform);
		Set(script, "PathCheck", Node("PathCheck", root, new Vector3(0, 0.3f, 0.3f)).transform);
		Set(script, "sideCheck", Node("sideCheck", root, new Vector3(0, eyes / 2, 0.5f)).transform);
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

	// The end of a route: turn round (240 degrees a second for 0.75 s), then walk on.
	static void EndOfRoute(Animation anim, string state) {
		Events(anim, state, 1.5f, "EndRouteTurnSpeed", 0.25f, "EndRouteTurnSpeed", 1f, "PlayWalk", 1.4f);
	}

	// Lost the player after a search: vanish and come back at the start of the route, walking.
	static void LostHim(Animation anim) {
		Events(anim, "LostHim", 2f, "SpawnFinalTeleportEffect", 0.2f, "TeleportToRoute", 1.2f, "PlayWalk", 1.9f);
	}
}
