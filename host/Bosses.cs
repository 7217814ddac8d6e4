using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The bosses and creatures as the level scenes hold them: each root carries Enemy and its own script, a
// CharacterController where it walks, an Animation whose clips carry the events the clip files hold, pointers that
// look at the player, hit boxes (layer 10) and the prefabs it spawns; and the triggers that wake or alert them.
public static partial class Scenes {
	// Creatures (spiders, Symlinks, mimics, the hammer boss) have their controllers on a layer of their own: enemy sounds
	// and the combat check reach them, but guards, which take whatever is on their controllerMask for a guard, don't.
	public const int CreatureLayer = 13, NavLayer = 15;
	const int Enemies = (1 << ControllerLayer) | (1 << OtherEnemyLayer) | (1 << CreatureLayer);

	static PC1 ScenePlayer() { return GameObject.Find("Player").GetComponent<PC1>(); }

	static Transform Pointer(string name, Transform parent, Vector3 local) {
		GameObject pointer = Node(name, parent, local);
		pointer.AddComponent<LookAtPC>();
		return pointer.transform;
	}

	// A melee weapon: a trigger on the Ignore Raycast layer that hurts the player while its clip's events power it.
	static EnemyMelee Weapon(string name, Transform parent, Vector3 local, Vector3 size) {
		GameObject weapon = Node(name, parent, local);
		weapon.layer = 2;
		Box(weapon, size, true);
		weapon.AddComponent<Rigidbody>().isKinematic = true;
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

	// The Wraith (Maxwell's Daemon), floating with no controller: shield, scythes, entrance, attack clips and its
	// death that frees the doors.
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
		Events(anim, "StartShield", 0.5f, "OnShield", 0.05f);
		Events(anim, "EndShield", 0.4f, "OffShield", 0.3f);
		Events(anim, "SwingH", 0.8f, "StartDamage", 0.3f, "StopDamage", 0.5f, "EndAttack", 0.75f);
		Events(anim, "SwingV", 0.8f, "StartDamage", 0.35f, "StopDamage", 0.55f, "EndAttack", 0.75f);
		Events(anim, "LungeSwing", 1f, "StartLunge", 0.1f, "StartDamage", 0.3f, "EndAttack", 0.95f);
		Events(anim, "Taunt", 1.5f);
		Events(anim, "Die", 2f, "DestroyWraith", 1.95f);
		Events(anim, "FinalDie", 3f, "DestroyWraith", 2.95f);
		KillPlane();
		return wraith;
	}

	// Navigation points as the levels hold them: small trigger boxes on the nav layer that Navigate plans routes by.
	public static Transform[] NavPoints(params Vector3[] points) {
		var nodes = new Transform[points.Length];
		for (int i = 0; i < points.Length; i++) {
			GameObject node = Node("NavPoint" + i, null, points[i]);
			node.layer = NavLayer;
			Box(node, new Vector3(0.5f, 0.5f, 0.5f), true);
			nodes[i] = node.transform;
		}
		return nodes;
	}

	// Navigate on an enemy: casts from Caster and PathCheck at nav height, nav points on the nav layer, walls block.
	static Navigate Navigator(GameObject root) {
		var nav = root.AddComponent<Navigate>();
		nav.NavMask = 1 << NavLayer;
		nav.NavnWallMask = nav.NavnWallnDoorMask = Geometry;
		nav.PlayernStuffMask = CoverAndPlayer;
		nav.points = new Transform[4];
		nav.Caster = Node("Caster", root.transform, new Vector3(0, 1.5f, 0)).transform;
		nav.PathCheck = Node("PathCheck", root.transform, new Vector3(0, 1.5f, 0.5f)).transform;
		Fill(nav);
		return nav;
	}

	// A column (BreakType 1, broken by the hammer's wave and swings) or ground (BreakType 2, broken by its smash):
	// a "Breakable" box on the walls' layer whose pieces are hidden kinematic bodies until it breaks.
	public static Breakable Pillar(Vector3 position, Vector3 size, int breakType) {
		GameObject go = Node(breakType == 1 ? "Column" : "BreakableGround", null, position);
		go.layer = WallLayer;
		go.tag = "Breakable";
		Box(go, size);
		var breakable = go.AddComponent<Breakable>();
		breakable.BreakType = breakType;
		for (int i = 0; i < 3; i++) {
			GameObject piece = Node("Piece" + i, go.transform, new Vector3(0, (i - 1) * 0.3f, 0));
			piece.AddComponent<Renderer>().enabled = false;
			var body = piece.AddComponent<Rigidbody>();
			body.isKinematic = true;
		}
		return breakable;
	}

	// The hammer boss (the Forgotten Sentinel) asleep until woken, its hammer, the wave it sends, its step rings,
	// Navigate for its patrols, and the elevator (closed Elv1, open Elv2) its death opens.
	public static HammerBoss HammerBoss(Vector3 position, float yaw) {
		GameObject root = EnemyRoot("HammerBoss", 4);
		root.layer = CreatureLayer;
		root.transform.position = position;
		root.GetComponent<CharacterController>().radius = 1;
		var boss = root.AddComponent<HammerBoss>();
		Navigator(root);
		HitBox("Body", root.transform, new Vector3(2, 4, 1.5f), new Vector3(0, 2, 0));
		HitBox("Head", root.transform, new Vector3(0.8f, 0.8f, 0.8f), new Vector3(0, 4.2f, 0)).tag = "Head";
		boss.CoverCheck = Node("CoverCheck", root.transform, new Vector3(0, 4, 0.6f)).transform;
		boss.HeadForward = Node("HeadForward", root.transform, new Vector3(0, 4, 0)).transform;
		boss.Pointer = Pointer("Pointer", root.transform, new Vector3(0, 3, 0));
		boss.pointPointer = Node("pointPointer", root.transform, new Vector3(0, 1, 0)).transform;
		boss.coverAndPlayerMask = CoverAndPlayer;
		boss.EnemyMask = Enemies;
		boss.ColumnMask = 1 << WallLayer;
		boss.PlayerMask = 1 << PlayerLayer;
		boss.GroundMask = Geometry | (1 << 9);
		boss.navTemp = Prefab("navTemp", typeof(Destroy));
		boss.pointing = Prefab("pointing").transform;
		boss.slamNode = Node("slamNode", root.transform, new Vector3(0, 0.2f, 2.5f)).transform;
		boss.waveSpawn = Node("waveSpawn", root.transform, new Vector3(0, 0, 2.5f)).transform;
		boss.StepNodeR = Node("StepNodeR", root.transform, new Vector3(0.6f, 0.3f, 0)).transform;
		boss.StepNodeL = Node("StepNodeL", root.transform, new Vector3(-0.6f, 0.3f, 0)).transform;
		boss.Hammer = Node("Hammer", root.transform, new Vector3(0.9f, 2, 1)).transform;
		boss.Hammer.gameObject.AddComponent<CapsuleCollider>().enabled = false;
		boss.melscr1 = Weapon("HammerHead", boss.Hammer, new Vector3(0, 0, 1.5f), new Vector3(1.2f, 3, 2));
		boss.melscr2 = Weapon("HammerHandle", boss.Hammer, new Vector3(0, 0, 0.5f), new Vector3(0.5f, 1.5f, 1));
		boss.melscr1.columnBreaker = boss.melscr2.columnBreaker = true;
		boss.Sound3D = Sound("Sound3D");
		boss.RingEffect = Prefab("RingEffect", typeof(Destroy));
		boss.StepRingEffect = Prefab("StepRingEffect", typeof(Destroy));
		boss.waveAttack = Prefab("HammerWave", typeof(HammerWaveAttack), typeof(Destroy));
		boss.waveAttack.GetComponent<Destroy>().timer = 4;
		var wave = boss.waveAttack.GetComponent<HammerWaveAttack>();
		wave.playerMask = 1 << PlayerLayer;
		wave.columnMask = 1 << WallLayer;
		foreach (string node in new[] { "sphereNode", "point1", "point2" })
			typeof(HammerWaveAttack).GetField(node).SetValue(wave, Node(node, boss.waveAttack.transform, new Vector3(0, 0.5f, 0)).transform);
		boss.Elv1 = Node("ElevatorClosed", null, position + new Vector3(0, 0, 30));
		boss.Elv2 = Node("ElevatorOpen", null, position + new Vector3(0, 0, 30));
		boss.Elv2.AddComponent<Animation>();
		boss.Elv2.SetActive(false);
		boss.HealthBar = MeterPart<RectTransform>("HealthBar");
		boss.HealthPer = MeterPart<Text>("HealthPer");
		boss.BossName = MeterPart<Text>("BossName");
		boss.DamageText = MeterPart<Text>("DamageText");
		Fill(boss, new Dictionary<string, int> { { "sounds", 3 } }, "Player", "lowPlayer");
		Animation anim = root.animation;
		Events(anim, "WakeUp", 2f, "Woken", 1.95f);
		Events(anim, "Swing1", 1f, "StartDamage", 0.4f, "Smash", 0.5f);
		Events(anim, "Swing2", 1.1f, "StartDamage", 0.45f, "Smash", 0.55f);
		// Swing2, the swing at a column, brings the hammer down 2 m further in front at the blow, and back.
		anim.GetClip("Swing2").moves.Add((0.45f, "Hammer", new Vector3(0.9f, 2, 3)));
		anim.GetClip("Swing2").moves.Add((1f, "Hammer", boss.Hammer.localPosition));
		Events(anim, "RunningSwing", 0.8f, "Smash", 0.5f);
		Events(anim, "RangeSwing", 1.2f, "FireWave", 0.6f);
		Events(anim, "Patrol", 1.2f, "StepR", 0.3f, "StepL", 0.9f);
		Events(anim, "StartCharge", 0.5f, "StepR", 0.25f);
		Events(anim, "Charge", 0.6f, "StepR", 0.15f, "StepL", 0.45f);
		Events(anim, "LookAround", 3f);
		Events(anim, "Die", 3f, "ReleaseHammer", 1f);
		root.transform.rotation = Quaternion.Euler(0, yaw, 0); // turned last, so that its parts stand in its own frame
		return boss;
	}

	// A creature's eyes and pointers: CoverCheck and HeadForward at eye height, Pointer (and Pointer2) turned to the
	// player by LookAtPC, pointPointer turned by the script's own code.
	static void Eyes(Component script, float height) {
		Transform root = script.transform;
		Set(script, "CoverCheck", Node("CoverCheck", root, new Vector3(0, height, 0.3f)).transform);
		Set(script, "HeadForward", Node("HeadForward", root, new Vector3(0, height, 0)).transform);
		Set(script, "Pointer", Pointer("Pointer", root, new Vector3(0, height, 0)));
		Set(script, "Pointer2", Pointer("Pointer2", root, new Vector3(0, height, 0)));
		Set(script, "pointPointer", Node("pointPointer", root, new Vector3(0, height, 0)).transform);
		Set(script, "pointPointer2", Node("pointPointer2", root, new Vector3(0, height, 0)).transform);
	}

	// A creature's root: EnemyRoot on the creatures' layer with a controller of this height standing on the root's origin.
	static GameObject Creature(string name, Vector3 position, float height, float radius) {
		GameObject root = EnemyRoot(name, height);
		root.layer = CreatureLayer;
		root.transform.position = position;
		root.GetComponent<CharacterController>().radius = radius;
		return root;
	}

	// A security spider patrolling its route (two or more points), or on a ceiling; it fires at the player it sees.
	public static GridBug GridBug(Vector3 position, params Vector3[] route) {
		GameObject prefab = GridBugObject(Vector3.zero);
		Engine.ToAsset(prefab);
		GridBug bug = GridBugObject(position).GetComponent<GridBug>();
		bug.selfPrefab = prefab;
		bug.route = Route(route);
		if (route.Length > 1) bug.transform.rotation = Quaternion.LookRotation(Flat(route[1] - route[0]));
		return bug;
	}

	static GameObject GridBugObject(Vector3 position) {
		GameObject root = Creature("GridBug", position, 0.8f, 0.5f);
		var bug = root.AddComponent<GridBug>();
		HitBox("BodyCol", root.transform, new Vector3(1, 0.6f, 1.2f), new Vector3(0, 0.4f, 0));
		Eyes(bug, 0.6f);
		bug.fireNode = Node("fireNode", root.transform, new Vector3(0, 0.6f, 0.7f)).transform;
		bug.meshRend = Node("Mesh", root.transform).AddComponent<Renderer>();
		bug.deadCol = Node("deadCol", root.transform, new Vector3(0, 0.4f, 0));
		Box(bug.deadCol, new Vector3(1, 0.5f, 1));
		bug.deadCol.AddComponent<Rigidbody>();
		bug.deadCol.SetActive(false);
		bug.coverAndPlayerMask = bug.shotMask = CoverAndPlayer;
		bug.PlayerMask = 1 << PlayerLayer;
		EnemyPrefabs(bug);
		bug.projectile = Prefab("SpiderShot", typeof(Destroy));
		bug.route = new Transform[0];
		Fill(bug, new Dictionary<string, int> { { "sounds", 5 } }, "Player", "lowPlayer", "selfPrefab");
		root.animation.GetClip("Walk").length = 0.42f;
		return root;
	}

	// A Symlink wandering the routes Navigate plans; when it sees the player it screams, alerting the enemies
	// around, and summons a guard (SummonedGuard, a guard prefab) at a nav point near it.
	public static Symlink Symlink(Vector3 position) {
		GameObject root = Creature("Symlink", position, 2f, 0.4f);
		var link = root.AddComponent<Symlink>();
		Navigator(root);
		HitBox("BodyCol", root.transform, new Vector3(0.6f, 1.8f, 0.6f), new Vector3(0, 0.9f, 0));
		Eyes(link, 1.7f);
		link.coverAndPlayerMask = CoverAndPlayer;
		link.EnemyMask = Enemies;
		link.navMask = 1 << NavLayer;
		EnemyPrefabs(link);
		Guard summoned = Guard(Vector3.zero);
		Engine.ToAsset(summoned.gameObject);
		link.SummonedGuard = summoned.gameObject;
		Fill(link, new Dictionary<string, int> { { "clips", 1 } }, "Player", "lowPlayer");
		Animation anim = root.animation;
		Events(anim, "WalkAlt", 2f, "WalkFaster", 0.2f, "WalkSlower", 1.2f);
		Events(anim, "Look1Alt", 3f, "SetLook", 2.9f);
		Events(anim, "Scream", 1.5f, "Scream", 0.2f, "SummonGuard", 0.6f);
		Events(anim, "Die", 0.5f, "Destroy", 0.45f);
		return link;
	}

	// A fire extinguisher mimic hanging at its spot: the extinguisher body (a mesh collider on a kinematic body, hit
	// box) with hidden limbs; it jumps down at a running player near it, chases him and explodes.
	public static ExtinguisherMimic Mimic(Vector3 position) {
		GameObject root = Creature("ExtinguisherMimic", position, 0.9f, 0.3f);
		var mimic = root.AddComponent<ExtinguisherMimic>();
		GameObject body = Node("Extinguisher", root.transform, new Vector3(0, 0.45f, 0));
		body.layer = HitBoxLayer;
		body.transform.localScale = new Vector3(0.4f, 0.9f, 0.4f);
		mimic.bodyCol = body.AddComponent<MeshCollider>();
		var weight = body.AddComponent<Rigidbody>();
		weight.isKinematic = true;
		weight.mass = 8;
		mimic.limbsRender = Node("Limbs", root.transform).AddComponent<Renderer>();
		mimic.limbsRender.enabled = false;
		mimic.CoverCheck = Node("CoverCheck", root.transform, new Vector3(0, 0.7f, 0.2f)).transform;
		mimic.coverAndPlayerMask = CoverAndPlayer;
		mimic.ObstructionMask = Geometry;
		mimic.mimicExplosion = Prefab("MimicExplosion", typeof(Destroy));
		for (int i = 0; i < 3; i++) Node("Gib" + i, mimic.mimicExplosion.transform, new Vector3(0, 0.3f * i, 0)).AddComponent<Rigidbody>();
		Fill(mimic);
		Events(root.animation, "JumpDown", 1f, "Laugh", 0.05f, "StartFall", 0.3f, "StopFall", 0.7f);
		return mimic;
	}

	// A trigger that drops its target (an inactive mimic) into the scene when the player enters it.
	public static DropExtinguisher DropTrigger(Vector3 position, Vector3 size, GameObject target) {
		GameObject go = Node("DropExtinguisher", null, position);
		Box(go, size, true);
		var drop = go.AddComponent<DropExtinguisher>();
		drop.Target = target;
		target.SetActive(false);
		return drop;
	}

	// A stealth challenge: orcs that start its fight when one of them finds the player; the fight locks its door and
	// sinks the server; the door unlocks when the first two orcs (KillToOpen1 and 2) are down.
	public static StealthChallenge StealthChallenge(Door door, Vector3 server, params Orc[] orcs) {
		var challenge = Node("StealthChallenge").AddComponent<StealthChallenge>();
		challenge.orcs = orcs;
		challenge.unLockDoor = door;
		challenge.Server = Node("Server", null, server).transform;
		Box(challenge.Server.gameObject, new Vector3(2, 3, 1));
		if (orcs.Length > 0) challenge.KillToOpen1 = orcs[0];
		if (orcs.Length > 1) challenge.KillToOpen2 = orcs[1];
		foreach (Orc orc in orcs) {
			orc.isStealthChallenge = true;
			orc.StealthMaster = challenge;
		}
		return challenge;
	}

	// A trigger that a dropped "Plant" falls into: the enemies within radius of its zone hear it at its spot.
	public static DroppedObjectAlertTrigger DropAlert(Vector3 position, Vector3 size, float radius) {
		GameObject go = Node("DroppedObjectAlertTrigger", null, position);
		Box(go, size, true);
		var alert = go.AddComponent<DroppedObjectAlertTrigger>();
		alert.AlertSpot = Node("AlertSpot", go.transform).transform;
		alert.AlertZone = Node("AlertZone", go.transform).transform;
		alert.radius = radius;
		return alert;
	}

	// A potted plant, a light prop that falls when knocked off its place.
	public static Rigidbody Plant(Vector3 position) {
		GameObject plant = Node("Plant", null, position);
		plant.layer = 16;
		Box(plant, new Vector3(0.4f, 0.6f, 0.4f));
		plant.AddComponent<Renderer>().material = new Material { name = "Plant" };
		return plant.AddComponent<Rigidbody>();
	}
}
