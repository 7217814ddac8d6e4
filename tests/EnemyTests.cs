/*
 * Scene tests for the Guard, Orc, Warden and Dog, and for the knocked-out and culled forms they
 * turn into. Each test builds a level with Level() and Scenes, then advances it with Frames,
 * sometimes while holding keys. The private helpers build shared fixtures: walls, a vent with its
 * parts, projectile shots, and damage sent straight to Enemy.GetHit on a chosen collider. State
 * changes only inside Frames, so the asserts depend on the frame counts between them. Asserting a
 * component false checks that it has been destroyed, which is how a test sees one form replaced by
 * another.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest {
	/// <summary>
	/// Puts the wall on Scenes.WallLayer, the layer these tests place between an enemy and the
	/// player.
	/// </summary>
	static GameObject Wall(Vector3 position, Vector3 size) {
		GameObject wall = Make("Wall", position);
		wall.layer = Scenes.WallLayer;
		Scenes.Box(wall, size);
		return wall;
	}

	/// <summary>
	/// Skips weapons and calls GetHit directly, using the struck collider's position as the hit
	/// point and the reverse of the enemy's facing as the direction. Stamina defaults to 0, so only
	/// the knockout blows pass a value (500).
	/// </summary>
	static void Hit(Component enemy, Collider col, float damage, float stamina = 0f) {
		enemy.GetComponent<Enemy>().GetHit(damage, stamina, false, col, col.transform.position, enemy.transform.forward * -1, 100, 1);
	}

	/// <summary>
	/// Every enemy type is expected to have a Pelvis child whose PelvisCol child holds the body
	/// collider.
	/// </summary>
	static Collider Body(Component enemy) {
		return enemy.transform.Find("Pelvis").Find("PelvisCol").collider;
	}

	// Faces away from the player at the origin.
	static T Away<T>(T enemy) where T : Component {
		// LookRotation of the position vector points along the line from the origin out through
		// the enemy, so the enemy turns its back to the origin.
		enemy.transform.rotation = Quaternion.LookRotation(enemy.transform.position);
		return enemy;
	}

	// A vent as the levels hold it: "Vent Cover" with the cover ("vent"), the "frame" and the hidden broken cover pieces.
	static GameObject Vent(Vector3 position) {
		GameObject vent = Make("Vent Cover", position);
		// Each part is made at the vent's position and parented to it, so Find can reach it by
		// name later. Only the cover gets a box, 1 x 1 x 0.1.
		foreach (string part in new[] { "vent", "frame", "ventCoverBroken" }) Make(part, position).transform.parent = vent.transform;
		Scenes.Box(vent.transform.Find("vent").gameObject, new Vector3(1, 1, 0.1f));
		GameObject piece = Make("piece", position);
		piece.transform.parent = vent.transform.Find("ventCoverBroken");
		piece.AddComponent<Renderer>().enabled = false;
		piece.AddComponent<Rigidbody>().isKinematic = true;
		return vent;
	}

	static void Fire(GameObject prefab, Vector3 from, Vector3 direction) {
		Object.Instantiate(prefab, from, Quaternion.LookRotation(direction));
	}

	// The enemy sees the player, who then steps left behind a wall; a guard near the enemy faces away and sees nothing.
	static Guard LoseSight(Component enemy) {
		// Yaw -90 makes the enemy face -X, toward the player at the origin, for the first 26
		// frames. The wall at x=10 spans z 1 to 21, and the player then moves toward +Z behind it.
		enemy.transform.rotation = Quaternion.Euler(0, -90, 0);
		Guard guard = Away(Scenes.Guard(new Vector3(30, 0, -12)));
		Wall(new Vector3(10, 2, 11), new Vector3(0.5f, 4, 20));
		Frames(26);
		Frames(19, KeyCode.A);
		Frames(5);
		return guard;
	}

	[Fact]
	public void G1_SoundsHitsAndTapsReachTheGuardOrcWardenOrDogOnTheObject() {
		PC1 pc = Level();
		Guard guard = Away(Scenes.Guard(new Vector3(20, 0, 20)));
		Orc orc = Away(Scenes.Orc(new Vector3(-20, 0, 20)));
		Warden warden = Away(Scenes.Warden(new Vector3(20, 0, -20)));
		Dog dog = Away(Scenes.Dog(new Vector3(-20, 0, -20)));
		Frames(10);
		Assert.Equal(new[] { 6, 6, 6, 6 }, new[] { guard.action, orc.action, warden.action, dog.action });
		pc.MakeSound(pc.transform, 60);
		Assert.Equal(new[] { true, true, true, true }, new[] { guard.soundHeard, orc.soundHeard, warden.soundHeard, dog.soundHeard });
		// The expected 90, 240, 390 and 90 are starting values of 100, 250, 400 and 100, each less
		// the 10 damage. All four types switch to action 2 on the hit.
		foreach (Component enemy in new Component[] { guard, orc, warden, dog }) Hit(enemy, Body(enemy), 10);
		Assert.Equal(new[] { 90f, 240f, 390f, 90f }, new[] { guard.health, orc.health, warden.health, dog.health });
		Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { guard.action, orc.action, warden.action, dog.action });

		// This warden is untouched by the sound and hits above, so it isolates the tap: 400 drops
		// to 399.5 and the action becomes 2.
		Warden other = Away(Scenes.Warden(new Vector3(40, 0, -40)));
		Frames(2);
		other.GetComponent<Enemy>().GetTapped();
		Assert.Equal(2, other.action);
		Assert.Equal(399.5f, other.health);
		Frames(10);
	}

	[Fact]
	public void G1_APatrollingGuardIsCulledIntoASimpleAIAndComesBackWhenThePlayerWalksOn() {
		PC1 pc = Level();
		// The cull zone spans x 2 to 4 and the uncull zone x 5 to 7. At P1's walking pace of 5
		// units in 20 frames, 10 frames of W reach about x=2.5, inside the cull zone. Twelve more
		// frames reach about 5.5, inside the uncull zone.
		CullAI cull = Scenes.CullZone(new Vector3(3, 1, 0), new Vector3(2, 3, 4)), uncull = Scenes.CullZone(new Vector3(6, 1, 0), new Vector3(2, 3, 4));
		Guard guard = Scenes.Guard(new Vector3(0, 0, 30), new[] { new Vector3(0, 0, 30), new Vector3(0, 0, 40) });
		Enemy enemy = guard.GetComponent<Enemy>();
		// Culling is opt-in: the flags and trigger lists must be set before the 4 frames in which
		// the zone lists the enemy in cull.Cull.
		enemy.CullWhenPossible = enemy.setTriggers = true;
		enemy.CullTriggers = new[] { cull };
		enemy.UnCullTriggers = new[] { uncull };
		Frames(4);
		Assert.Equal(enemy, cull.Cull[0]);
		Frames(10, KeyCode.W);
		Assert.False(guard);
		SimpleAI bot = Engine.Components<SimpleAI>().Single();
		Assert.Equal(1, bot.formerAction);
		Frames(10);
		Assert.True(bot.transform.position.z > 31f);
		Frames(12, KeyCode.W);
		Assert.False(bot);
		// The returned Guard spawns within 0.2 units of the SimpleAI and resumes the route with
		// currentPoint 1. Walking back with S culls it again, and the final W leaves exactly one
		// Guard.
		Guard back = Engine.Components<Guard>().Single();
		Assert.True(Vector3.Distance(bot.transform.position, back.transform.position) < 0.2f);
		Assert.Equal(1, back.action);
		Assert.Equal(1, back.currentPoint);
		Frames(20);
		Assert.True(back.transform.position.z > bot.transform.position.z);
		Frames(12, KeyCode.S);
		Assert.False(back);
		SimpleAI again = Engine.Components<SimpleAI>().Single();
		Frames(12, KeyCode.W);
		Assert.False(again);
		Assert.Single(Engine.Components<Guard>());
	}

	[Fact]
	public void G1_AGuardCulledOnItsWayToItsOnlyRoutePointStopsThereAndSoDoesTheGuardItComesBackAs() {
		PC1 pc = Level();
		CullAI cull = Scenes.CullZone(new Vector3(3, 1, 0), new Vector3(2, 3, 4)), uncull = Scenes.CullZone(new Vector3(6, 1, 0), new Vector3(2, 3, 4));
		// The route has a single point two units ahead, and action 1 is forced so the guard is
		// moving when culled. Both forms must stop within half a unit of z=32.
		Guard guard = Scenes.Guard(new Vector3(0, 0, 30), new[] { new Vector3(0, 0, 32) });
		guard.action = 1;
		Enemy enemy = guard.GetComponent<Enemy>();
		enemy.CullWhenPossible = enemy.setTriggers = true;
		enemy.CullTriggers = new[] { cull };
		enemy.UnCullTriggers = new[] { uncull };
		Frames(4);
		Frames(10, KeyCode.W);
		SimpleAI bot = Engine.Components<SimpleAI>().Single();
		Frames(50);
		Assert.InRange(bot.transform.position.z, 31.5f, 32.5f);
		Frames(12, KeyCode.W);
		Guard back = Engine.Components<Guard>().Single();
		Frames(30);
		Assert.InRange(back.transform.position.z, 31.5f, 32.5f);
	}

	[Fact]
	public void G2_AGuardWalksItsRouteSeesThePlayerInFrontNotBehindAWallAndShoots() {
		PC1 pc = Level();
		// The wall at x=20 covers z 2 to 8 up to height 3. For a guard on z=9 at any x above 22.5,
		// the line to the origin crosses it, so at x≈23 the guard still holds action 1. Further
		// along, the line clears the wall's end. The guard then switches to action 2, counts one
		// detection and shoots the player below 100.
		Wall(new Vector3(20, 1.5f, 5), new Vector3(0.5f, 3, 6));
		Guard guard = Scenes.Guard(new Vector3(25, 0, 9), new[] { new Vector3(25, 0, 9), new Vector3(10, 0, 9) });
		Frames(40);
		Assert.Equal(1, guard.action);
		Assert.Equal(23f, guard.transform.position.x, 0);
		Frames(50);
		Assert.Equal(2, guard.action);
		Assert.Equal(1, pc.Detections);
		Frames(30);
		Assert.True(pc.health < 100);
	}

	[Fact]
	public void G2_AGuardWalksItsRouteBehindADog() {
		PC1 pc = Level();
		// The dog stands at z=3, on the guard's path. At z>2 the guard is shown to keep advancing
		// on action 1 with the dog ahead.
		Guard guard = Scenes.Guard(new Vector3(40, 0, 0), new[] { new Vector3(40, 0, 0), new Vector3(40, 0, 20) });
		Dog dog = Scenes.Dog(new Vector3(40, 0, 3));
		Frames(60);
		Assert.Equal(1, guard.action);
		Assert.True(guard.transform.position.z > 2);
	}

	[Fact]
	public void G2_AGuardHearsANoiseSearchesThereAndGoesBackToItsRoute() {
		PC1 pc = Level();
		// The wall at x=5 runs z -30 to 30 and hides the player from the guard at x=12. The noise
		// is its only cue, so the search ends with no detection.
		Wall(new Vector3(5, 2, 0), new Vector3(0.5f, 4, 60));
		Guard guard = Scenes.Guard(new Vector3(12, 0, -5), new[] { new Vector3(12, 0, -5), new Vector3(12, 0, -10) });
		Frames(10);
		// The sound is made at a bottle object rather than at the player, so the bottle's position
		// becomes the last point of searchRoute.
		pc.MakeSound(Make("Bottle", new Vector3(12, 0, 8)).transform, 30);
		Frames(20);
		Assert.Equal(5, guard.action);
		Assert.Equal(new Vector3(12, 0, 8), guard.searchRoute.Last());
		Frames(70);
		Assert.True(guard.animation.IsPlaying("SearchingPistol"));
		Assert.InRange(guard.transform.position.z, 7f, 8f);
		Frames(140);
		Assert.Equal(1, guard.action);
		Assert.InRange(guard.transform.position.z, -10f, -5f);
		Assert.Equal(0, pc.Detections);
	}

	[Fact]
	public void G2_AKnockedOutGuardWakesWhenHitAndAKilledOneDropsItsKeyAndStaysDown() {
		PC1 pc = Level();
		// Unlike the default guard, keeper shows its Key. Its 3 reappears as the dropped pickup's
		// power and as the keys index the player gains.
		Guard guard = Scenes.Guard(new Vector3(10, 0, 0)), keeper = Scenes.Guard(new Vector3(-10, 0, 0), null, 2, 3);
		Frames(2);
		Assert.False(guard.Key.activeSelf);
		Assert.True(keeper.Key.activeSelf);

		Hit(guard, guard.Head.Find("KnockoutCol").collider, 7.5f, 500);
		OutGuard knocked = guard.PelvisCol.GetComponent<OutGuard>();
		Frames(20);
		Assert.False(guard);
		Assert.True(knocked.transform.position.y < 0.5f);
		// Despite the wall beside the body, the woken guard stands near x=10. The expected 82.5 is
		// 100 less the 7.5 knockout blow and the 10-point waking hit.
		Wall(knocked.transform.position + new Vector3(1, 1.5f, 0), new Vector3(0.4f, 3, 3));
		Hit(knocked, knocked.collider, 10);
		Frames(1);
		Guard woken = Engine.Components<Guard>().Single(g => g != keeper);
		Assert.Equal(2, woken.action);
		Assert.Equal(82.5f, woken.health);
		Assert.InRange(woken.transform.position.x, 9.5f, 10.5f);
		Object.Destroy(woken.gameObject);

		Hit(keeper, keeper.HeadCol.collider, 100);
		OutGuard dead = keeper.PelvisCol.GetComponent<OutGuard>();
		Assert.True(dead.isDead);
		Assert.Equal(3, Engine.Components<Pickup>().Single(p => p.PickupType == 4).power);
		// After 110 frames the body's GameObject remains, but its OutGuard and Enemy are gone.
		// Walking 44 frames with S covers about 11 units, past the key at x=-10.
		Frames(110);
		Assert.True(dead.gameObject);
		Assert.False(dead);
		Assert.Null(dead.GetComponent<Enemy>());
		Assert.False(pc.keys[3]);
		Assert.Equal(24, pc.ammo[2]);
		Frames(44, KeyCode.S);
		Assert.True(pc.keys[3]);
	}

	[Fact]
	public void G2_AKnockedOutGuardUnderAVentIsPushedUpOnceWhenAShotgunWakesIt() {
		PC1 pc = Level();
		Guard guard = Scenes.Guard(new Vector3(10, 0, 0));
		Frames(2);
		Hit(guard, guard.Head.Find("KnockoutCol").collider, 7.5f, 500);
		OutGuard knocked = guard.PelvisCol.GetComponent<OutGuard>();
		Frames(20);
		// The vent sits 2 units above the body before the waking hit. Ten frames later the
		// OutGuard still exists and no Guard has spawned.
		Vent(knocked.transform.position + new Vector3(0, 2, 0));
		Hit(knocked, knocked.collider, 8);
		Frames(10);
		Assert.True(knocked);
		Assert.Empty(Engine.Components<Guard>());
	}

	[Fact]
	public void G2_AKnockedOutGuardUnderAVentWhenItsTimeRunsOutTriesAgainAfterAnotherWait() {
		PC1 pc = Level();
		Guard guard = Scenes.Guard(new Vector3(10, 0, 0));
		Frames(2);
		Hit(guard, guard.Head.Find("KnockoutCol").collider, 7.5f, 500);
		Frames(20);
		Vent(guard.PelvisCol.position + new Vector3(0, 2, 0));
		// With no hit, 1800 frames pass under the vent without a Guard. After 1800 more exactly
		// one exists, so the timed wake-up retries and does not spawn twice.
		Frames(1800);
		Assert.Empty(Engine.Components<Guard>());
		Frames(1800);
		Assert.Single(Engine.Components<Guard>());
	}

	[Fact]
	public void G3_AnOrcRunsAndShootsProjectilesAtASeenPlayerAndDropsItsKeyWhenKilled() {
		PC1 pc = Level();
		Orc orc = Scenes.Orc(new Vector3(30, 0, 0), null, 5);
		orc.transform.rotation = Quaternion.Euler(0, -90, 0);
		Frames(25);
		Assert.Equal(2, orc.action);
		Assert.True(orc.animation.IsPlaying("ShootRun"));
		Assert.True(orc.transform.position.x < 29f);
		Frames(40);
		Assert.NotEmpty(Engine.Components<Projectile>());
		Frames(15);
		// Health at or below 75 and a multiple of 25 means each projectile that lands takes 25.
		Assert.True(pc.health <= 75 && pc.health % 25 == 0);

		// 300 damage kills the orc outright and drops the power-5 key pickup. Within 20 frames the
		// Orc and its Key are gone and PelvisCol is on layer 22.
		Hit(orc, Body(orc), 300);
		Assert.Equal(5, Engine.Components<Pickup>().Single(p => p.PickupType == 4).power);
		Frames(20);
		Assert.False(pc.keys[5]);
		Assert.False(orc);
		Assert.False(orc.Key);
		Assert.Equal(22, orc.PelvisCol.gameObject.layer);
	}

	[Fact]
	public void G3_AnOrcFightingMidRangeShootsAfterItsFirstBreak() {
		PC1 pc = Level();
		Orc orc = Scenes.Orc(new Vector3(30, 0, 0));
		orc.transform.rotation = Quaternion.Euler(0, -90, 0);
		orc.combatType = 2;
		Frames(60);
		Assert.NotEmpty(Engine.Components<Projectile>());
	}

	[Fact]
	public void G3_AnOrcThatLosesThePlayerAlertsAGuardNearIt() {
		PC1 pc = Level();
		Orc orc = Scenes.Orc(new Vector3(25, 0, -3));
		Guard guard = LoseSight(orc);
		Assert.Equal(5, orc.action);
		Assert.True(guard.soundHeard);
	}

	[Fact]
	public void G3_AKnockedOutOrcLiesUnconsciousUntilHitAgainThenGoesBackToItsRoute() {
		PC1 pc = Level();
		// A knocked-out orc keeps its Orc component with isConscious false. A 1-point hit restores
		// it to action 1, and it walks on toward z=10.
		Orc orc = Scenes.Orc(new Vector3(10, 0, 0), new[] { new Vector3(10, 0, 0), new Vector3(10, 0, 10) });
		Frames(5);
		Hit(orc, orc.Head.Find("KnockoutCol").collider, 7.5f, 500);
		Frames(40);
		Assert.False(orc.isConscious);
		Vector3 spot = orc.transform.position;
		Hit(orc, Body(orc), 1);
		Assert.True(orc.isConscious);
		Assert.Equal(1, orc.action);
		Frames(40);
		Assert.True(orc.transform.position.z > spot.z + 0.5f);
	}

	[Fact]
	public void G4_AWardenThrowsItsLanternThenSlashesAndItsDeathUnlocksItsFightToOpenDoor() {
		PC1 pc = Level();
		Warden warden = Scenes.Warden(new Vector3(25, 0, 0));
		warden.transform.rotation = Quaternion.Euler(0, -90, 0);
		GameObject gate = Make("Gate", new Vector3(30, 0, 10));
		gate.AddComponent<Renderer>();
		Door door = Scenes.Door(gate);
		door.parts = 1;
		// The gate becomes a one-part locked door that opens only when KillToOpen1, the warden,
		// dies.
		door.isLocked = door.FightToOpen = true;
		door.KillToOpen1 = warden;
		Frames(60);
		Assert.Equal(2, warden.action);
		Assert.True(warden.transform.position.x < 24f);
		Frames(30);
		// The first blow costs exactly 30, and later losses also come in multiples of 30.
		Assert.Equal(70f, pc.health);
		Frames(40);
		Assert.True(pc.health < 70 && (70 - pc.health) % 30 == 0);
		Assert.True(door.isLocked);

		// One frame after the kill the door is unlocked and Die plays. Later the Sword has its own
		// root, the Lantern moves to layer 16 and the Warden component is destroyed.
		Hit(warden, Body(warden), 400);
		Frames(1);
		Assert.False(door.isLocked);
		Assert.True(warden.animation.IsPlaying("Die"));
		Frames(20);
		Assert.NotEqual(warden.transform, warden.Sword.transform.root);
		Assert.Equal(16, warden.Lantern.layer);
		Frames(40);
		Assert.False(warden);
	}

	[Fact]
	public void G4_AWardenThatLosesThePlayerAlertsAGuardNearIt() {
		PC1 pc = Level();
		Warden warden = Scenes.Warden(new Vector3(25, 0, -3));
		Guard guard = LoseSight(warden);
		Assert.Equal(5, warden.action);
		Assert.True(guard.soundHeard);
	}

	[Fact]
	public void G5_ADogThatLosesThePlayerAlertsAGuardNearIt() {
		PC1 pc = Level();
		Dog dog = Scenes.Dog(new Vector3(25, 0, -3));
		Guard guard = LoseSight(dog);
		Assert.Equal(5, dog.action);
		Assert.True(guard.soundHeard);
	}

	[Fact]
	public void G5_ADogChasesAndBitesThePlayerAndDiesIntoARagdollOnce() {
		PC1 pc = Level();
		Dog dog = Scenes.Dog(new Vector3(20, 0, 0));
		dog.transform.rotation = Quaternion.Euler(0, -90, 0);
		Frames(30);
		Assert.Equal(2, dog.action);
		Assert.True(dog.animation.IsPlaying("Run"));
		Frames(40);
		Assert.InRange(dog.distance, 1f, 1.5f);
		// Damage in multiples of 20 means each bite takes 20, while the dog holds 1 to 1.5 units
		// off.
		Assert.True(pc.health < 100 && pc.health % 20 == 0);

		// The Enemy is kept so a second hit can reach the ragdoll's PelvisCol. It must still carry
		// exactly one OutGuard.
		Enemy enemy = dog.GetComponent<Enemy>();
		Hit(dog, Body(dog), 100);
		Frames(1);
		Assert.False(dog);
		Assert.True(dog.PelvisCol.GetComponent<OutGuard>().isDead);
		Hit(enemy, dog.PelvisCol.collider, 100);
		Frames(1);
		Assert.Single(dog.PelvisCol.gameObject.components.OfType<OutGuard>());
	}

	[Fact]
	public void G6_APoweredBiteHurtsThePlayerOnceAndProjectilesHurtHimBreakAVentAndAColumnAndPushABody() {
		PC1 pc = Level();
		Dog dog = Scenes.Dog(new Vector3(1.4f, 0, 0));
		dog.transform.rotation = Quaternion.Euler(0, -90, 0);
		// The dog starts in reach, and the loop stops on the first frame health changes. One bite
		// costs 20 and clears isPowered, so 4 more frames of overlap leave health at 80.
		for (int i = 0; i < 60 && pc.health == 100; i++) Frames(1);
		Assert.Equal(80f, pc.health);
		Assert.False(dog.melscr1.isPowered);
		Frames(4);
		Assert.True(dog.melscr1.collider.Overlaps(pc.collider));
		Assert.Equal(80f, pc.health);
		Object.Destroy(dog.gameObject);

		// The orc at z=60 only supplies its ProjectileAttack prefab.
		GameObject shot = Scenes.Orc(new Vector3(0, 0, 60)).ProjectileAttack;
		GameObject vent = Vent(new Vector3(0, 1.5f, -10));
		GameObject column = Make("Column", new Vector3(10, 1.5f, -10));
		Scenes.Box(column, new Vector3(1, 3, 1));
		column.AddComponent<Breakable>();
		GameObject stone = Make("Stone", new Vector3(10, 1.5f, -10));
		stone.transform.parent = column.transform;
		stone.AddComponent<Renderer>().enabled = false;
		stone.AddComponent<Rigidbody>().isKinematic = true;
		GameObject crate = Make("Crate", new Vector3(-10, 0.5f, -10));
		crate.layer = 16;
		Scenes.Box(crate, new Vector3(1, 1, 1));
		crate.AddComponent<Rigidbody>().Sleep();
		// Three shots fly along -Z from 5 units in front of the vent, column and crate, and the
		// fourth flies along -X at the player. Eight frames later health is 55, 25 below 80. The
		// cover is off, the column is gone with its stone freed, the crate is pushed past z=-10.5,
		// and the vent pieces are loose.
		Fire(shot, new Vector3(0, 1.5f, -5), new Vector3(0, 0, -1));
		Fire(shot, new Vector3(10, 1.5f, -5), new Vector3(0, 0, -1));
		Fire(shot, new Vector3(-10, 0.5f, -5), new Vector3(0, 0, -1));
		Fire(shot, new Vector3(6, 1.5f, 0), new Vector3(-1, 0, 0));
		Frames(8);
		Assert.Equal(55f, pc.health);
		Assert.False(vent.transform.Find("vent").gameObject.activeSelf);
		Assert.False(stone.rigidbody.isKinematic);
		Assert.True(stone.renderer.enabled);
		Assert.False(column);
		Assert.True(crate.transform.position.z < -10.5f);
		Transform broken = GameObject.Find("ventCoverBroken").transform;
		Assert.Null(broken.parent);
		Assert.False(broken.Find("piece").rigidbody.isKinematic);
	}
}
