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

	[Fact]
	public void M10_ApplySoundRescalesSoundEffectsAndAmbientSounds() {
		PC1 pc = Level();
		GameObject hum = Make("Hum", Vector3.zero);
		hum.tag = "AmbientSound";
		hum.AddComponent<AudioSource>();
		hum.AddComponent<AmbientSoundVolume>().vol = 0.5f;
		pc.MakeNoise(pc.transform.position, true, 0.5f, pc.sounds[5], false);
		GameObject effect = System.Array.Find(GameObject.FindGameObjectsWithTag("SoundEffect"), s => s.audio.clip == pc.sounds[5]);
		pc.ambientvol = 0.4f;
		pc.soundvol = 0.6f;
		pc.mastervol = 0.5f;
		pc.ApplySound();
		Assert.Equal(0.5f * 0.4f * 0.5f, hum.audio.volume, 4);
		Assert.Equal(0.5f * 0.6f * 0.5f, effect.audio.volume, 4);
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("AmbientVol"));
	}
}
