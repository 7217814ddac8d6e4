using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene with no saved settings, and runs frames as the engine does.
public abstract class SceneTest : System.IDisposable {
	/// <summary>
	/// Engine, settings, time and input state are static and shared, so every test resets them
	/// here. For the same reason, tests in this assembly never run in parallel.
	/// </summary>
	protected SceneTest() {
		Engine.Clear();
		Engine.errors.Clear();
		PlayerPrefs.file = null;
		PlayerPrefs.Reload();
		Time.Reset();
		Application.levelRequested = null;
		// A fixed seed gives the same random choices on every run, so the frame counts the tests
		// assert stay stable.
		Random.InitState(1);
		Input.EndFrame();
		Input.EndFrame();
	}

	// A script that threw fails the test, though the engine, as Unity, only logs it.
	public void Dispose() {
		// Comparing the joined text with "" puts every logged error into the failure message.
		Assert.Equal("", string.Join("\n", Engine.errors.Select(e => e.ToString())));
	}

	protected static GameObject Make(string name, Vector3 position) {
		var go = new GameObject(name);
		go.transform.position = position;
		return go;
	}

	// A trigger box the player walks (or falls) into, by default at the player's height.
	protected static GameObject Trigger(float x, float y = 1.3f, float size = 2, float z = 0) {
		GameObject go = Make("Trigger", new Vector3(x, y, z));
		Scenes.Box(go, new Vector3(size, size, size), true);
		return go;
	}

	// Whether a sound effect playing this clip is in the scene.
	protected static bool Heard(AudioClip clip) {
		return System.Array.Exists(GameObject.FindGameObjectsWithTag("SoundEffect"), s => s.audio.clip == clip);
	}

	// A level scene as the host builds it, run until the player can move.
	protected static PC1 Level(string name = "Level_2") {
		Play.Load(name);
		Frames(45);
		return PC1.Pc;
	}

	// Turns the body (Mouse X) and the camera (Mouse Y) to follow a thing for a second; the arms' aim follows.
	protected static void Aim(PC1 pc, Transform target) {
		Look look = pc.look.GetComponent<Look>();
		for (int i = 0; i < 20; i++) {
			// Pitch is the target's angle above the horizontal. Turn is the yaw from the body's
			// right axis to the target.
			Vector3 d = target.position - pc.look.position, facing = pc.transform.right;
			float pitch = Mathf.Atan2(d.y, new Vector3(d.x, 0, d.z).magnitude) * Mathf.Rad2Deg;
			float turn = (Mathf.Atan2(-d.z, d.x) - Mathf.Atan2(-facing.z, facing.x)) * Mathf.Rad2Deg;
			// Wrapping into -180..180 makes the body turn the short way; a raw 350 becomes -10.
			if (turn > 180) turn -= 360;
			if (turn < -180) turn += 360;
			// Each frame asks for the whole remaining gap in sensitivity units. Recomputing it
			// over 20 frames lets the aim settle while the body and camera move.
			Play.Frame(null, new System.Collections.Generic.Dictionary<string, float> {
				{ "Mouse X", turn / pc.SensX }, { "Mouse Y", (look.RotationY - pitch) / look.SensY } });
		}
	}

	protected static void Frames(int count, params KeyCode[] keys) { Play.Frames(count, keys); }
}
