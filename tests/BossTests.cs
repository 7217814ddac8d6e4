/*
 * Scenario tests for the game's bosses, special enemies and the triggers around them, run on the
 * stub engine. Each test loads a level through Level, which returns the player's PC1, and builds
 * its enemies, doors, triggers and props with the Scenes helpers or Make. It then runs the game
 * with Frames, passing a frame count and sometimes a KeyCode, and checks state between runs. The
 * checks sit at fixed frame counts, so changing a speed, a clip length or a trigger size can move
 * the frame at which an asserted state holds. Checks like Assert.False(wraith) use the stub
 * Object's bool conversion, which turns false once the object has been destroyed at the end of a
 * frame.
 */
using UnityEngine;
using Xunit;

public class BossTests : SceneTest {
	/// <summary>
	/// The wraith is given the door to free, and its wake trigger gets lockCam, so the checks cover
	/// the camera as well as the fight.
	/// </summary>
	[Fact]
	public void B1_AWokenWraithMakesItsEntranceShowsItsBarFightsAndOnDeathFreesItsDoors() {
		PC1 pc = Level("Level_7");
		pc.hasPistol = true;
		Frames(1, KeyCode.Alpha2);
		Frames(25);
		Door door = Scenes.Door(Scenes.Node("WraithDoor", null, new Vector3(0, 0, -30)), 8);
		Wraith wraith = Scenes.Wraith(new Vector3(9.5f, -0.7f, -2.5f), door.gameObject);
		wraith.transform.rotation = Quaternion.Euler(0, -90, 0);
		Scenes.WakeTrigger(new Vector3(0, 1.3f, -4), new Vector3(6, 4, 2), wraith.gameObject).lockCam = true;
		Frames(12, KeyCode.D);
		// Twelve frames of D reach the trigger: the wraith wakes and the player is in specialLook,
		// and 56 frames later the entrance has ended and the look is released.
		Assert.True(wraith.awake);
		Assert.True(pc.specialLook);
		Frames(56);
		Assert.False(wraith.entrance);
		Assert.False(pc.specialLook);
		// Precision 1 compares to one decimal place; the wraith was placed at y -0.7, so its
		// entrance has raised it by about 2.
		Assert.Equal(1.3f, wraith.transform.position.y, 1);
		Frames(10);
		Assert.True(pc.BossMeter.activeSelf);
		Assert.Equal("Maxwell's Daemon", wraith.BossName.text);
		Assert.True(wraith.shield.activeSelf);
		Frames(1, KeyCode.Mouse0);
		// Read right after the single Mouse0 frame: the third clip entry shows 11, while the
		// wraith, whose shield is up, still has 200 health.
		Assert.Equal(11, pc.clip[2]);
		Assert.Equal(200f, wraith.health);
		Frames(39);
		Assert.False(wraith.shield.activeSelf);
		// The player has lost health in whole multiples of 30: 70 or 40 left passes, 75 left
		// fails.
		Assert.True(pc.health < 100 && (100 - pc.health) % 30 == 0);
		Collider body = wraith.transform.FindChild("Body").collider;
		// Damage 200 equals the health asserted above, so this single call kills the wraith, and
		// the bar hides and Die plays before any frame runs.
		wraith.GetComponent<Enemy>().GetHit(200, 0, false, body, body.transform.position, Vector3.forward, 200, 1);
		Assert.False(pc.BossMeter.activeSelf);
		Assert.True(wraith.animation.IsPlaying("Die"));
		Frames(41);
		// False through Object's bool conversion, so the wraith has been destroyed within 41
		// frames of its death.
		Assert.False(wraith);
		Assert.Equal(1, PlayerPrefs.GetInt("AtWraith1"));
		Assert.False(door.isLocked);
	}

	[Fact]
	public void B2_TheWraithFightShowsTheWeaponMarkersAndEndsWhenItsProjectilesAreGone() {
		PC1 pc = Level("Level_7");
		GameObject mark = Make("lornesMark", new Vector3(5, 0, 5));
		var fight = Make("WraithFight", new Vector3(10, 0, 0)).AddComponent<WraithFight>();
		GameObject projectile = Make("WraithProjectile", new Vector3(10, 0, 0));
		// The projectile is a child of the fight, which ends only once the projectile is gone.
		projectile.transform.parent = fight.transform;
		projectile.AddComponent<WraithProjectile>();
		pc.hasPistol = true;
		pc.hasShotgun = false;
		Frames(2);
		Assert.True(pc.inWraithFight);
		// These two Navigators are checked against the weapons set just above, with the pistol on
		// and the shotgun off.
		Assert.True(pc.Navigators[6].renderer.enabled);
		Assert.False(pc.Navigators[7].renderer.enabled);
		// The mark sits exactly on the player, and it still does after five frames of W have
		// carried him past x 0.5.
		Assert.Equal(pc.transform.position, mark.transform.position);
		Frames(5, KeyCode.W);
		Assert.True(pc.transform.position.x > 0.5f);
		Assert.Equal(pc.transform.position, mark.transform.position);
		// Only the projectile is destroyed, yet two frames later the fight object is gone too and
		// vertical looking is unlocked.
		Object.Destroy(projectile);
		Frames(2);
		Assert.False(fight);
		Assert.False(pc.lockVerticalLooking);
	}

	[Fact]
	public void B3_TheHammerBossWakesSmashesANearPlayerAndTheGroundAndItsDeathOpensTheElevator() {
		PC1 pc = Level("Boss");
		HammerBoss boss = Scenes.HammerBoss(new Vector3(22, 0, 0), -90);
		Breakable ground = Scenes.Pillar(new Vector3(4.5f, -0.25f, 3), new Vector3(2, 0.5f, 2), 2);
		Scenes.WakeTrigger(new Vector3(4, 1.3f, 0), new Vector3(2, 4, 6), boss.gameObject);
		// Ten frames of W bring the player into the wake trigger at x 4, and two more frames let
		// WakeUp start.
		Frames(10, KeyCode.W);
		Frames(2);
		Assert.True(boss.animation.IsPlaying("WakeUp"));
		Frames(39);
		Assert.True(boss.isAwakened);
		Assert.True(pc.BossMeter.activeSelf);
		Assert.Equal("Forgotten Sentinel", boss.BossName.text);
		Frames(17);
		Assert.Equal(pc.Music[1], pc.LoopMusic.clip);
		Assert.True(boss.animation.IsPlaying("RunningSwing"));
		Frames(9);
		// Health goes from 100 to 75 after RunningSwing and then to 60 after Swing1, so the two
		// hits cost 25 and 15.
		Assert.Equal(75f, pc.health);
		Frames(7);
		Assert.True(boss.animation.IsPlaying("Swing1"));
		Frames(9);
		Assert.Equal(60f, pc.health);
		// The breakable ground made by Scenes.Pillar under the swing is destroyed by this frame.
		Assert.False(ground);
		Collider body = boss.transform.FindChild("Body").collider;
		// Damage 800 ends the fight at once: the bar hides and Die plays before any further frame.
		boss.GetComponent<Enemy>().GetHit(800, 0, false, body, body.transform.position, Vector3.right, 200, 1);
		Assert.False(pc.BossMeter.activeSelf);
		Assert.True(boss.animation.IsPlaying("Die"));
		Frames(25);
		// After 25 frames the hammer has been detached while Elv2 is still off, and 60 frames
		// later BossTime is over and Elv2 replaces Elv1 with Open playing.
		Assert.Null(boss.Hammer.parent);
		Assert.False(boss.Elv2.activeSelf);
		Frames(60);
		Assert.False(pc.BossTime);
		Assert.False(boss.Elv1.activeSelf);
		Assert.True(boss.Elv2.activeSelf);
		Assert.True(boss.Elv2.animation.IsPlaying("Open"));
	}

	[Fact]
	public void B3_AFarHammerBossSendsItsWaveThroughAColumnAtThePlayerThenPatrolsTheRouteNavigatePlans() {
		PC1 pc = Level("Boss");
		// Placed at x 195, far from the player, while the wall at x -10 and the breakable column
		// at x -12.5 stand on the player's side.
		HammerBoss boss = Scenes.HammerBoss(new Vector3(195, 0, 0), -90);
		Scenes.WakeTrigger(new Vector3(-2, 1.3f, 0), new Vector3(2, 4, 6), boss.gameObject);
		GameObject wall = Make("Wall", new Vector3(-10, 2, 0));
		wall.layer = Scenes.WallLayer;
		Scenes.Box(wall, new Vector3(1, 4, 8));
		Breakable column = Scenes.Pillar(new Vector3(-12.5f, 2, 0), new Vector3(1, 4, 1), 1);
		Transform[] nav = Scenes.NavPoints(new Vector3(25, 1.5f, 10), new Vector3(25, 1.5f, -10), new Vector3(40, 1.5f, 0));
		Frames(35, KeyCode.S);
		Frames(308);
		Assert.True(boss.animation.IsPlaying("RangeSwing"));
		// While RangeSwing plays the boss is still more than 22 units away, so the attack comes
		// from range.
		Assert.True(boss.distance > 22);
		Frames(25, KeyCode.S);
		Frames(17);
		Assert.False(column);
		// The wave breaks the column and costs the player 20 health, from 100 to 80.
		Assert.Equal(80f, pc.health);
		Frames(44);
		Assert.False(boss.playerSeen);
		Assert.True(boss.animation.IsPlaying("Patrol"));
		// The route holds all three nav points with nav[2] first, while the order of the other two
		// is left open.
		Assert.Equal(3, boss.route.Length);
		Assert.Equal(nav[2], boss.route[0]);
		Assert.Contains(nav[0], boss.route);
		Assert.Contains(nav[1], boss.route);
		Frames(120);
		// With nav[2] at x 40 first on its route, the boss has passed x 30 after 120 frames.
		Assert.True(boss.transform.position.x > 30);
		Assert.Equal(0, boss.GetComponent<Navigate>().GetAroundCover(boss.gameObject, nav[2], nav[0], nav[1], nav[1], 3));
	}

	[Fact]
	public void B3_AHammerBossThatLosesThePlayerChargesToWhereHeVanishedThenPatrolsAOnePointRoute() {
		PC1 pc = Level("Boss");
		HammerBoss boss = Scenes.HammerBoss(new Vector3(60, 0, 0), -90);
		// This limits the automatic route to one point, and the route check below expects exactly
		// nav[1].
		boss.GetComponent<Navigate>().maxAutoRoute = 1;
		Scenes.WakeTrigger(new Vector3(-2, 1.3f, 0), new Vector3(2, 4, 6), boss.gameObject);
		GameObject wall = Make("Wall", new Vector3(-10, 2, 0));
		wall.layer = Scenes.WallLayer;
		Scenes.Box(wall, new Vector3(1, 4, 8));
		Transform[] nav = Scenes.NavPoints(new Vector3(-2, 1.5f, 12), new Vector3(10, 1.5f, -10));
		Frames(35, KeyCode.S);
		Frames(35);
		Assert.True(boss.playerSeen);
		Frames(20, KeyCode.S);
		Assert.False(boss.checkedSpot);
		// Instantiate names copies with a (Clone) suffix, so this finds the copied navTemp marker,
		// which must lie between x -11 and -10, by the wall at x -10.
		Assert.InRange(GameObject.Find("navTemp(Clone)").transform.position.x, -11, -10);
		Frames(70);
		Assert.True(boss.checkedSpot);
		Assert.Equal(new[] { nav[1] }, boss.route);
		Frames(150);
		Assert.True(boss.animation.IsPlaying("LookAround"));
		// With a one-point route, currentPoint stays at 0.
		Assert.Equal(0, boss.currentPoint);
	}

	[Fact]
	public void B3_AHammerBossSwingsAtAColumnInItsWayAndBreaksIt() {
		PC1 pc = Level("Boss");
		HammerBoss boss = Scenes.HammerBoss(new Vector3(22, 0, 0), -90);
		Breakable column = Scenes.Pillar(new Vector3(14, 2, 0), new Vector3(1, 4, 1), 1);
		Scenes.WakeTrigger(new Vector3(4, 1.3f, 0), new Vector3(2, 4, 6), boss.gameObject);
		Frames(10, KeyCode.W);
		Frames(50);
		// Swing2 is under way while the column still stands, and ten frames later it is broken.
		Assert.True(boss.animation.IsPlaying("Swing2"));
		Assert.True(column);
		Frames(10);
		Assert.False(column);
	}

	[Fact]
	public void B4_ASymlinkThatSeesThePlayerScreamsAlertingASpiderSummonsAGuardAndDiesWhenTapped() {
		PC1 pc = Level("Level_4");
		Symlink link = Scenes.Symlink(new Vector3(15, 0, 0));
		link.transform.rotation = Quaternion.Euler(0, -90, 0);
		Transform[] nav = Scenes.NavPoints(new Vector3(12, 1.5f, 6), new Vector3(12, 1.5f, -6), new Vector3(20, 1.5f, 0));
		GridBug bug = Scenes.GridBug(new Vector3(30, 0, 10), new Vector3(30, 0, 10), new Vector3(36, 0, 10));
		Frames(40);
		// After 40 frames the Symlink holds all three nav points as its route and walks with
		// WalkAlt.
		Assert.Equal(3, link.route.Length);
		Assert.True(link.animation.IsPlaying("WalkAlt"));
		Assert.False(link.playerSeen);
		Frames(2, KeyCode.W);
		Assert.True(link.animation.IsPlaying("Scream"));
		Frames(4);
		// Components lists only sources on active, undestroyed objects, so a live source carries
		// the scream clip clips[0].
		Assert.Contains(Engine.Components<AudioSource>(), s => s.clip == link.clips[0]);
		// The far spider is alerted to action 2, yet the player's Detections count stays 0.
		Assert.Equal(2, bug.action);
		Assert.Equal(0, pc.Detections);
		Frames(8);
		// Assert.Single checks that exactly one Guard exists and returns it.
		Guard guard = Assert.Single(Engine.Components<Guard>());
		// The guard stands at x 20, the x of the third nav point.
		Assert.Equal(20f, guard.transform.position.x, 1);
		// The guard shares the Symlink's yaw of -90; eulerAngles reports angles from 0 to 360, so
		// -90 reads as 270.
		Assert.Equal(270f, guard.transform.eulerAngles.y, 0);
		// GetTapped kills at once: Die plays with no frame run in between, and ten frames later
		// the Symlink is destroyed.
		link.GetComponent<Enemy>().GetTapped();
		Assert.True(link.animation.IsPlaying("Die"));
		Frames(10);
		Assert.False(link);
	}

	[Fact]
	public void B4_ASpiderPatrolsSeesOnlyAMovingPlayerAndShootsHimWhileItsIconFollowsIt() {
		PC1 pc = Level("Level_4");
		GridBug bug = Scenes.GridBug(new Vector3(20, 0, 0), new Vector3(20, 0, 0), new Vector3(14, 0, 0));
		var icon = Make("SpiderIcon", Vector3.zero).AddComponent<IconFollow>();
		icon.target = bug.transform;
		Frames(40);
		Assert.Equal(1, bug.action);
		// The bug starts on its first waypoint at x 20 and heads for x 14, so after 40 frames it
		// has moved more than 0.4.
		Assert.True(bug.transform.position.x < 19.6f);
		// The icon sits exactly 0.75 above the bug.
		Assert.Equal(bug.transform.position + Vector3.up * 0.75f, icon.transform.position);
		Frames(2, KeyCode.W);
		Assert.Equal(2, bug.action);
		// Unlike the scream, the spider's own sighting adds one detection.
		Assert.Equal(1, pc.Detections);
		Frames(30);
		// Thirty frames of being shot leave the player at 90 health.
		Assert.Equal(90f, pc.health);
		Frames(50);
		Assert.False(icon);
	}

	[Fact]
	public void B4_ASpiderGuardingASinglePointStaysOnIt() {
		PC1 pc = Level("Level_4");
		GridBug bug = Scenes.GridBug(new Vector3(20, 0, 0), new Vector3(20, 0, 0));
		Frames(40);
		Assert.Equal(1, bug.action);
		Assert.Equal(0, bug.currentPoint);
	}

	/// <summary>
	/// The mimic is revealed only once the player has kept running for two more frames after the
	/// drop trigger has activated it.
	/// </summary>
	[Fact]
	public void B5_ADroppedMimicRevealsItselfToARunningPlayerChasesHimAndExplodes() {
		PC1 pc = Level("Level_3");
		ExtinguisherMimic mimic = Scenes.Mimic(new Vector3(10, 0, 0));
		mimic.transform.rotation = Quaternion.Euler(0, -90, 0);
		Scenes.DropTrigger(new Vector3(4, 1.3f, 0), new Vector3(2, 4, 6), mimic.gameObject);
		Frames(12, KeyCode.W);
		Assert.True(mimic.gameObject.activeSelf);
		Assert.False(mimic.isRevealed);
		Frames(2, KeyCode.W);
		Assert.True(mimic.isRevealed);
		Assert.True(mimic.limbsRender.enabled);
		Assert.True(mimic.animation.IsPlaying("JumpDown"));
		// The reveal counts one detection.
		Assert.Equal(1, pc.Detections);
		Frames(20);
		Assert.Contains(Engine.Components<AudioSource>(), s => s.clip == mimic.SpawnLaugh);
		Assert.True(mimic.animation.IsPlaying("Run"));
		Frames(15);
		// Exploding destroys the mimic, costs the player 40 health (100 to 60) and leaves a
		// MimicExplosion(Clone) in the scene.
		Assert.False(mimic);
		Assert.Equal(60f, pc.health);
		Assert.NotNull(GameObject.Find("MimicExplosion(Clone)"));
	}

	[Fact]
	public void B5_AHiddenMimicKnockedOutBecomesAnExtinguisherThePlayerCanCarry() {
		PC1 pc = Level("Level_3");
		ExtinguisherMimic mimic = Scenes.Mimic(new Vector3(1, 0, 0));
		Frames(10);
		Assert.False(mimic.isRevealed);
		Collider body = mimic.bodyCol;
		// This hit, with 5 and 60 as its first two arguments, knocks the hidden mimic out without
		// an explosion, so no MimicExplosion(Clone) is found and the player keeps 100 health.
		mimic.GetComponent<Enemy>().GetHit(5, 60, false, body, body.transform.position, Vector3.right, 100, 1);
		Frames(2);
		Assert.False(mimic);
		Assert.Null(GameObject.Find("MimicExplosion(Clone)"));
		Assert.Equal(100f, pc.health);
		Assert.False(mimic.limbsRender.enabled);
		Assert.Equal(16, body.gameObject.layer);
		Assert.False(body.rigidbody.isKinematic);
		// The body collider is now loose, with no parent and a non-kinematic Rigidbody.
		Assert.Null(body.transform.parent);
		var down = new System.Collections.Generic.Dictionary<string, float> { { "Mouse Y", 0.05f } };
		// Twenty frames feed 0.05 on the Mouse Y axis before F is pressed, after which the body
		// hangs from pc.aimNode.
		for (int i = 0; i < 20; i++) Play.Frame(null, down);
		Frames(1, KeyCode.F);
		Assert.True(pc.isCarrying);
		Assert.Equal(pc.aimNode, body.transform.parent);
		Assert.Equal(23, body.gameObject.layer);
	}

	[Fact]
	public void B6_AnEnemyTriggerWakesItsEnemySavesTheCheckpointAndSwapsTheDoors() {
		PC1 pc = Level("Level_8");
		Wraith wraith = Scenes.Wraith(new Vector3(0, -0.7f, -15));
		GameObject doorway = Make("OpenDoorway", new Vector3(0, 1.5f, 2));
		GameObject shut = Scenes.Door(Scenes.Node("ShutDoor", null, new Vector3(0, 0, 2)), 8).gameObject;
		// The door is deactivated first, so its active state afterwards shows that the trigger
		// switched it on.
		shut.SetActive(false);
		TriggerEnemy trigger = Scenes.WakeTrigger(new Vector3(0, 1.3f, -4), new Vector3(6, 4, 2), wraith.gameObject);
		trigger.Checkpoint = true;
		trigger.DisableDoors = new[] { doorway };
		trigger.EnableDoors = new[] { shut };
		KillPlane plane = GameObject.Find("KillPlane").GetComponent<KillPlane>();
		Transform respawn = plane.Destination2;
		// The wraith is still asleep after 8 frames of D and awake after 4 more, so the player
		// reaches the trigger in that window.
		Frames(8, KeyCode.D);
		Assert.False(wraith.awake);
		Frames(4, KeyCode.D);
		Assert.True(wraith.awake);
		// The trigger is gone once it has fired.
		Assert.False(trigger);
		Assert.Equal(1, PlayerPrefs.GetInt("AtWraith2"));
		// With Checkpoint set, the kill plane's Destination has become its Destination2.
		Assert.Equal(respawn, plane.Destination);
		Assert.False(doorway.activeSelf);
		Assert.True(shut.activeSelf);
		Assert.True(shut.GetComponent<Door>().isLocked);
	}

	[Fact]
	public void B6_AnEnemyTriggerWithNoDoorsToOpenStillShutsItsDoors() {
		PC1 pc = Level("Level_8");
		Wraith wraith = Scenes.Wraith(new Vector3(0, -0.7f, -15));
		GameObject shut = Scenes.Door(Scenes.Node("ShutDoor", null, new Vector3(0, 0, 2)), 8).gameObject;
		shut.SetActive(false);
		// With only EnableDoors given, waking still activates the shut door.
		Scenes.WakeTrigger(new Vector3(0, 1.3f, -4), new Vector3(6, 4, 2), wraith.gameObject).EnableDoors = new[] { shut };
		Frames(12, KeyCode.D);
		Assert.True(wraith.awake);
		Assert.True(shut.activeSelf);
	}

	[Fact]
	public void B6_ASceneTriggerPlaysItsSceneWhenTheOpeningWordsEndWhileThePlayerStandsInIt() {
		PC1 pc = Level("Level_8");
		GameObject scene = Make("AnimatedScene", new Vector3(0, 0, 10));
		scene.SetActive(false);
		GameObject doorway = Make("OpenDoorway", new Vector3(0, 1.5f, 2));
		// The trigger is centred on the player, so he stands inside it from the first frame.
		TriggerEnemy trigger = Scenes.WakeTrigger(pc.transform.position, new Vector3(4, 4, 4), scene);
		trigger.targetEnemy = null;
		trigger.isScene = true;
		trigger.AnimatedScene = scene;
		trigger.DisableDoors = new[] { doorway };
		pc.dialogue = 1;
		PlayerPrefs.SetInt("StartWords", 0);
		// While StartWords is 0, five frames pass with no scene, and once it is 1 the scene plays
		// within two frames.
		Frames(5);
		Assert.False(scene.activeSelf);
		PlayerPrefs.SetInt("StartWords", 1);
		Frames(2);
		Assert.True(scene.activeSelf);
		// The doorway listed in DisableDoors stays active on this scene path.
		Assert.True(doorway.activeSelf);
		Assert.False(trigger);
	}

	[Fact]
	public void B6_AStealthChallengeLocksItsDoorWhenItsFightStartsAndUnlocksItWhenItsOrcsAreDown() {
		PC1 pc = Level("Level_5");
		Door door = Scenes.Door(Scenes.Node("ChallengeDoor", null, new Vector3(-5, 0, 0)));
		Orc watcher = Scenes.Orc(new Vector3(30, 0, 0));
		watcher.transform.rotation = Quaternion.Euler(0, -90, 0);
		Orc other = Scenes.Orc(new Vector3(40, 0, 30));
		StealthChallenge challenge = Scenes.StealthChallenge(door, new Vector3(20, 1.5f, 20), watcher, other);
		Frames(5);
		Assert.False(challenge.isTriggered);
		Assert.False(door.isLocked);
		// Between the fifth and twenty-fifth frame the challenge triggers, locking the door and
		// putting the far orc at (40, 0, 30) into action 5.
		Frames(20);
		Assert.True(challenge.isTriggered);
		Assert.True(door.isLocked);
		Assert.Equal(5, other.action);
		Assert.True(challenge.Server.position.y < 1.5f);
		foreach (Orc orc in new[] { watcher, other })
			orc.GetComponent<Enemy>().GetHit(300, 0, false, orc.PelvisCol.collider, orc.PelvisCol.position, Vector3.right, 100, 1);
		Frames(2);
		Assert.False(door.isLocked);
	}

	[Fact]
	public void B6_APlantDroppedIntoItsTriggerAlertsTheEnemiesAround() {
		PC1 pc = Level("Level_4");
		GridBug bug = Scenes.GridBug(new Vector3(-20, 0, 15), new Vector3(-20, 0, 15), new Vector3(-26, 0, 15));
		Guard guard = Scenes.Guard(new Vector3(20, 0, -10));
		guard.transform.rotation = Quaternion.LookRotation(Vector3.right);
		Guard farGuard = Scenes.Guard(new Vector3(-60, 0, 0));
		// The guard is about 21.7 units from the trigger, the bug's start about 26 and the far
		// guard about 60, against the 30 passed here, and only the first two get alerted.
		DroppedObjectAlertTrigger alert = Scenes.DropAlert(new Vector3(0, 0.25f, -1.6f), new Vector3(2, 0.5f, 2), 30);
		Scenes.Box(Scenes.Node("Table", null, new Vector3(1.8f, 0.4f, 0)), new Vector3(1, 0.8f, 1));
		Rigidbody plant = Scenes.Plant(new Vector3(1.8f, 1.2f, 0));
		Frames(5);
		// The player aims at the plant and takes it with F, aims above the trigger, and then lets
		// it fall with Mouse1.
		Aim(pc, plant.transform);
		Frames(1, KeyCode.F);
		Aim(pc, Scenes.Node("AboveTheTrigger", null, new Vector3(0, 1.3f, -3)).transform);
		Assert.Equal(1, bug.action);
		Assert.False(guard.soundHeard);
		Frames(1, KeyCode.Mouse1);
		Frames(10);
		Assert.Equal(2, bug.action);
		Assert.True(guard.soundHeard);
		// The sound position the guard records is the trigger's AlertSpot rather than where the
		// plant lands.
		Assert.Equal(alert.AlertSpot.position, guard.soundPos);
		Assert.False(farGuard.soundHeard);
	}
}
