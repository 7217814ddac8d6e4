using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene with no saved settings, and runs frames as the engine does.
public abstract class SceneTest : System.IDisposable {
	protected SceneTest() {
		Engine.Clear();
		Engine.errors.Clear();
		PlayerPrefs.file = null;
		PlayerPrefs.Reload();
		Time.timeScale = 1f;
		Application.levelRequested = null;
		Input.Set(new KeyCode[0], null);
		Input.EndFrame(); // no key held over from another test's last frame
	}

	// A script that threw fails the test, though the engine, as Unity, only logs it.
	public void Dispose() {
		Assert.Equal("", string.Join("\n", Engine.errors.Select(e => e.ToString())));
	}

	protected static GameObject Make(string name, Vector3 position) {
		var go = new GameObject(name);
		go.transform.position = position;
		return go;
	}

	// A level scene as the host builds it, run until the player can move.
	protected static PC1 Level(string name = "Level_2") {
		Play.Load(name);
		Frames(45);
		return PC1.Pc;
	}

	protected static void Frames(int count, params KeyCode[] keys) { Play.Frames(count, keys); }
}
