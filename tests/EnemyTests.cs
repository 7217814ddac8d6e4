using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest {
	static GameObject Wall(Vector3 position, Vector3 size) {
		GameObject wall = Make("Wall", position);
		wall.layer = Scenes.WallLayer;
		Scenes.Box(wall, size);
		return wall;
	}

	static void Hit(Component enemy, Collider col, float damage, float stamina = 0f) {
		enemy.GetComponent<Enemy>().GetHit(damage, stamina, false, col, col.transform.position, enemy.transform.forward * -1, 100, 1);
	}

	[Fact]
	public void G2_AGuardWalksItsRouteSeesThePlayerInFrontNotBehindAWallAndShoots() {
		PC1 pc = Level();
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
	public void G2_AGuardHearsANoiseSearchesThereAndGoesBackToItsRoute() {
		PC1 pc = Level();
		Wall(new Vector3(5, 2, 0), new Vector3(0.5f, 4, 60));
		Guard guard = Scenes.Guard(new Vector3(12, 0, -5), new[] { new Vector3(12, 0, -5), new Vector3(12, 0, -10) });
		Frames(10);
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
		Guard guard = Scenes.Guard(new Vector3(10, 0, 0)), keeper = Scenes.Guard(new Vector3(-10, 0, 0), null, 2, 3);
		Frames(2);
		Assert.False(guard.Key.activeSelf);
		Assert.True(keeper.Key.activeSelf);

		Hit(guard, guard.Head.Find("KnockoutCol").collider, 7.5f, 500);
		OutGuard knocked = guard.PelvisCol.GetComponent<OutGuard>();
		Frames(20);
		Assert.False(guard);
		Assert.True(knocked.transform.position.y < 0.5f);
		Hit(knocked, knocked.collider, 10);
		Frames(1);
		Guard woken = Engine.Components<Guard>().Single(g => g != keeper);
		Assert.Equal(2, woken.action);
		Assert.Equal(82.5f, woken.health);

		Hit(keeper, keeper.HeadCol.collider, 100);
		OutGuard dead = keeper.PelvisCol.GetComponent<OutGuard>();
		Assert.True(dead.isDead);
		Assert.Equal(3, Engine.Components<Pickup>().Single(p => p.PickupType == 4).power);
		Frames(110);
		Assert.True(dead.gameObject);
		Assert.False(dead);
		Assert.Null(dead.GetComponent<Enemy>());
	}
}
