using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest {
	[Fact]
	public void P8_ANoiseIsHeardForItsTimeThenRemovesItself() {
		PC1 pc = Level();
		pc.MakeNoise(pc.transform.position, false, 1f, pc.sounds[5], false);
		GameObject sound = System.Array.Find(GameObject.FindGameObjectsWithTag("SoundEffect"), s => s.audio.clip == pc.sounds[5]);
		Frames(39);
		Assert.True(sound);
		Frames(2);
		Assert.False(sound);
	}
}
