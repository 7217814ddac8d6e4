using UnityEngine;
using Xunit;

public class BossTests : SceneTest {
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
