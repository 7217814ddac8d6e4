using UnityEngine;
using Xunit;

public class EnemyTests : SceneTest {
	[Fact]
	public void G2_AGuardPlacedInALevelWalksItsRoute() {
		Level();
		Guard guard = Scenes.Guard(new Vector3(20, 0, 0), new[] { new Vector3(20, 0, 0), new Vector3(20, 0, 6) });
		Frames(60);
		Assert.Equal(1, guard.action);
		Assert.True(guard.transform.position.z > 2f);
		Assert.Equal(20f, guard.transform.position.x, 1);
		Assert.True(guard.animation.IsPlaying("Walk"));
	}
}
