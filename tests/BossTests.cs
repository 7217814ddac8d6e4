using UnityEngine;
using Xunit;

public class BossTests : SceneTest {
	[Fact]
	public void B1_AWokenWraithMakesItsEntranceShowsItsBarFightsAndOnDeathFreesItsDoors() {
		PC1 pc = Level("Level_7");
		Door door = Scenes.LockDoor("WraithDoor", new Vector3(0, 0, -30));
		door.isLocked = true;
		Wraith wraith = Scenes.Wraith(new Vector3(0, -0.7f, -12), door.gameObject);
		Scenes.WakeTrigger(new Vector3(0, 1.3f, -4), new Vector3(6, 4, 2), wraith.gameObject).lockCam = true;
		Frames(12, KeyCode.D);
		Assert.True(wraith.awake);
		Assert.True(pc.specialLook);
		Frames(56);
		Assert.False(wraith.entrance);
		Assert.False(pc.specialLook);
		Assert.Equal(1.3f, wraith.transform.position.y, 1);
		Frames(10);
		Assert.True(pc.BossMeter.activeSelf);
		Assert.Equal("Maxwell's Daemon", wraith.BossName.text);
		Assert.True(wraith.shield.activeSelf);
		Frames(40);
		Assert.False(wraith.shield.activeSelf);
		Assert.Equal(70f, pc.health);
		Collider body = wraith.transform.FindChild("Body").collider;
		wraith.GetComponent<Enemy>().GetHit(200, 0, false, body, body.transform.position, Vector3.forward, 200, 1);
		Assert.False(pc.BossMeter.activeSelf);
		Assert.True(wraith.animation.IsPlaying("Die"));
		Frames(41);
		Assert.False(wraith);
		Assert.Equal(1, PlayerPrefs.GetInt("AtWraith1"));
		Assert.False(door.isLocked);
	}

	[Fact]
	public void B2_TheWraithFightShowsTheWeaponMarkersAndEndsWhenItsProjectilesAreGone() {
		PC1 pc = Level("Level_7");
		Make("lornesMark", Vector3.zero);
		var fight = Make("WraithFight", new Vector3(10, 0, 0)).AddComponent<WraithFight>();
		GameObject projectile = Make("WraithProjectile", new Vector3(10, 0, 0));
		projectile.transform.parent = fight.transform;
		projectile.AddComponent<WraithProjectile>();
		pc.hasPistol = true;
		pc.hasShotgun = false;
		Frames(2);
		Assert.True(pc.inWraithFight);
		Assert.True(pc.Navigators[6].renderer.enabled);
		Assert.False(pc.Navigators[7].renderer.enabled);
		Assert.Equal(pc.transform.position, pc.enemyAimNode.position);
		Object.Destroy(projectile);
		Frames(2);
		Assert.False(fight);
		Assert.False(pc.lockVerticalLooking);
	}
}
