// Plain stand-in for Unity's animation, audio and rendering types (UnityEngine): values are stored and read back;
// animation states run for their clip's length and call their events by name; nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class AnimationEvent {
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public class AnimationClip : Object {
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		// Where the clip's curves put a child of the animated object, from a time on (no blending).
		internal readonly List<(float time, string child, Vector3 position)> moves = new List<(float, string, Vector3)>();
		internal float length { get; set; } = 1f;
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState {
		internal AnimationClip clip;
		internal bool playing;
		internal float fade; // what is left of a fade-out: the state stops when it ends
		internal string name { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		/// <summary>
		/// Does nothing in this stub; in Unity it limits the state's animation to that transform,
		/// and to its children when recursive is true.
		/// </summary>
		public void AddMixingTransform(Transform mix, bool recursive) { }
	}

	public class Animation : Behaviour, IEnumerable {
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip { get; set; }

		public AnimationState this[string name] {
			get {
				// A name with no state gets a new one here, with a fresh one-second clip and no
				// events, whereas Unity's indexer returns null for an unknown name.
				if (!states.TryGetValue(name, out AnimationState s))
					states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
				return s;
			}
		}
		public AnimationClip GetClip(string name) { return this[name].clip; }
		public bool IsPlaying(string name) { return states.ContainsKey(name) && states[name].playing; }
		public bool Play(string name) {
			AnimationState s = this[name];
			foreach (AnimationState o in states.Values) if (o != s && o.layer == s.layer) o.playing = false;
			Begin(s);
			// Always true here, even for a name that had no clip, whereas Unity returns false when
			// the animation cannot be played.
			return true;
		}
		public void CrossFade(string name) { CrossFade(name, 0.3f); }
		// The other states of the layer fade out over fadeLength, still playing until the fade ends.
		public void CrossFade(string name, float fadeLength) {
			AnimationState s = this[name];
			foreach (AnimationState o in states.Values)
				if (o != s && o.layer == s.layer) { o.fade = fadeLength; o.playing = o.playing && fadeLength > 0; }
			Begin(s);
		}
		static void Begin(AnimationState s) {
			s.fade = 0;
			if (!s.playing) { s.playing = true; s.time = 0; }
		}
		public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }
		public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }

		// Runs the playing states and calls the events whose time they pass.
		internal void Advance(float dt) {
			foreach (AnimationState s in states.Values.ToArray()) {
				if (!s.playing) continue;
				float before = s.time;
				s.time += dt * s.speed;
				foreach (var m in s.clip.moves)
					if (before <= m.time && m.time < s.time) transform.Find(m.child).localPosition = m.position;
				foreach (AnimationEvent e in s.clip.events.ToArray())
					if (before <= e.time && e.time < s.time) Engine.Send(gameObject, e.functionName);
				if (s.time >= s.clip.length || (s.fade > 0 && (s.fade -= dt) <= 0)) s.playing = false;
			}
		}
		internal override void Cloned() {
			states = states.ToDictionary(p => p.Key, p => new AnimationState { name = p.Key, clip = p.Value.clip, speed = p.Value.speed, layer = p.Value.layer });
		}
	}

	public class AudioClip : Object {
		public float length { get; internal set; } = 1f;
	}

	public class AudioSource : Behaviour {
		internal List<AudioClip> played = new List<AudioClip>();
		bool playing;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float time { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public bool isPlaying { get { return playing && clip != null; } }
		public void Play() { playing = true; played.Add(clip); }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; time = 0; }
		public void PlayOneShot(AudioClip c) { played.Add(c); }
		internal void Advance(float dt) {
			if (!isPlaying) return;
			time += dt;
			if (time >= clip.length) { if (loop) time -= clip.length; else { playing = false; time = 0; } }
		}
		internal override void Cloned() { played = new List<AudioClip>(); }
	}

	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
	}

	public class Camera : Behaviour {
		public float fieldOfView { get; set; } = 60f;
	}

	public class Shader : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class Cubemap : Texture { }
	public class Sprite : Object { }

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		internal readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return textures.TryGetValue("_MainTex", out Texture t) ? t : null; } set { SetTexture("_MainTex", value); } }
		public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
		public void SetColor(string property, Color c) { colors[property] = c; }
		public void SetTexture(string property, Texture t) { textures[property] = t; }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
	}

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		public Material material { get; set; }
		/// <summary>
		/// Returns the very Material that material returns, whereas in Unity material hands out a
		/// per-renderer copy and sharedMaterial the shared asset.
		/// </summary>
		public Material sharedMaterial { get { return material; } }
	}

	public class LineRenderer : Renderer {
		internal Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		internal override void Cloned() { positions = new Dictionary<int, Vector3>(positions); }
	}

	public class Mesh : Object {
		public Vector3[] vertices { get; set; }
		public int[] triangles { get; set; }
	}

	public class MeshFilter : Component {
		public Mesh mesh { get; set; }
	}

	public class ParticleSystem : Component {
		public Color startColor { get; set; } = Color.white;
	}

	public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

	public static class QualitySettings {
		public static AnisotropicFiltering anisotropicFiltering { get; set; }
		public static int antiAliasing { get; set; }
		public static int masterTextureLimit { get; set; }
		public static int vSyncCount { get; set; }
	}
}
