// Plain stand-in for the Unity engine (UnityEngine): objects, components, transforms and the frame loop.
// Written from the game's callers; nothing is rendered, heard or solved.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		string objectName;
		// A component's name is its GameObject's, as in Unity.
		public string name {
			get { var c = this as Component; return c != null && c.go != null ? c.go.name : objectName; }
			set { var c = this as Component; if (c != null && c.go != null) c.go.name = value; else objectName = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj) { if (!IsNull(obj)) Engine.destroys.Add(obj); }

		/// <summary>
		/// Only a GameObject or a Component can be copied here, because anything else fails the
		/// cast, whereas Unity's Instantiate also copies other Objects such as materials.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<object, object>();
			GameObject clone = Engine.CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Value is Component) Engine.RemapFields((Component)pair.Key, (Component)pair.Value, map);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			if (clone.activeSelf) Engine.Wake(clone);
			return original is Component ? (Object)map[original] : clone;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		public int layer { get; set; }
		public string tag { get; set; }

		internal GameObject(string name) {
			this.name = name;
			tag = "Untagged";
			AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (active == value) return;
			if (!value && activeInHierarchy) Engine.Disable(this);
			active = value;
			// Outside Frame, activation calls nothing at once here: scripts not yet awoken get
			// Awake and OnEnable at the next Frame, and awoken ones get no OnEnable, whereas Unity
			// calls them within SetActive.
			if (value && activeInHierarchy && Engine.inFrame) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
		internal Component AddComponent(System.Type type) {
			var c = (Component)System.Activator.CreateInstance(type);
			c.go = this;
			if (c is RectTransform && components.Count > 0 && components[0].GetType() == typeof(Transform)) components[0] = c;
			else components.Add(c);
			// A script added outside Frame is awoken only by the next Frame, whereas Unity runs
			// Awake inside AddComponent on an active object.
			if (Engine.inFrame && activeInHierarchy && c is MonoBehaviour) Engine.Awaken((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() where T : class { return components.FirstOrDefault(c => c is T && !c.destroyed) as T; }
		public Component GetComponent(System.Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public Component GetComponent(string className) { return components.FirstOrDefault(c => c.GetType().Name == className && !c.destroyed); }
		public T GetComponentInChildren<T>() where T : class { return transform.Tree().Where(t => t.gameObject.activeInHierarchy).Select(t => t.gameObject.GetComponent<T>()).FirstOrDefault(c => c != null); }
		public T[] GetComponentsInChildren<T>() where T : class {
			return transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.Where(c => c is T && !c.destroyed).Cast<T>()).ToArray();
		}
		internal T GetComponentInParent<T>() where T : class {
			for (Transform t = transform; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return null;
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>
		/// Matches the object's own name only, whereas Unity's GameObject.Find also accepts a
		/// slash-separated path through parents.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy); }
		/// <summary>
		/// An unused tag gives an empty array here, whereas Unity throws when the tag is not
		/// defined in the project.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => !o.destroyed && o.tag == tag && o.activeInHierarchy).ToArray(); }
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } }
		public Animation animation { get { return go.animation; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public Component GetComponent(System.Type type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() where T : class { return go.GetComponentInParent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				if (!value && this is MonoBehaviour && ((MonoBehaviour)(object)this).awoken && go.activeInHierarchy) Engine.Call(this, "OnDisable");
				isEnabled = value;
				if (value && this is MonoBehaviour && go.activeInHierarchy && Engine.inFrame) Engine.Wake((MonoBehaviour)(object)this);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public static void print(object message) { Debug.Log(message); }
	}

	public enum Space { World = 1 }

	public class Transform : Component {
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Transform parent {
			get { return parentT; }
			set { SetParent(value); }
		}
		public void SetParent(Transform value) {
			Vector3 p = position, s = lossyScale; Quaternion r = rotation;
			if (parentT != null) parentT.children.Remove(this);
			parentT = value;
			if (value != null) value.children.Add(this);
			position = p; rotation = r;
			Vector3 ps = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
			localScale = new Vector3(ps.x == 0 ? s.x : s.x / ps.x, ps.y == 0 ? s.y : s.y / ps.y, ps.z == 0 ? s.z : s.z / ps.z);
		}
		public Transform root { get { return parentT == null ? this : parentT.root; } }

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPosition); }
			set {
				if (parentT == null) { localPosition = value; return; }
				Vector3 s = parentT.lossyScale, d = Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		internal Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public void Translate(Vector3 v) { Translate(v, default(Space)); }
		public void Translate(Vector3 v, Space space) { position = position + (space == Space.World ? v : rotation * v); }
		public void Rotate(Vector3 euler) { Rotate(euler, default(Space)); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), default(Space)); }
		public void Rotate(Vector3 euler, Space space) {
			localRotation = space == default(Space) ? localRotation * Quaternion.Euler(euler) : localRotation * Quaternion.Inverse(rotation) * Quaternion.Euler(euler) * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 point) { LookAt(point, Vector3.up); }
		public void LookAt(Vector3 point, Vector3 worldUp) { if (point != position) rotation = Quaternion.LookRotation(point - position, worldUp); }
		public Vector3 TransformDirection(Vector3 v) { return rotation * v; }
		public Vector3 TransformDirection(float x, float y, float z) { return rotation * new Vector3(x, y, z); }

		/// <summary>
		/// Looks only at direct children by exact name, whereas Unity's Transform.Find also follows
		/// slash-separated paths down the hierarchy.
		/// </summary>
		public Transform Find(string childName) { return children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == childName); }
		public Transform FindChild(string childName) { return Find(childName); }
		internal IEnumerable<Transform> Tree() { yield return this; foreach (Transform c in children.ToArray()) foreach (Transform t in c.Tree()) yield return t; }
	}

	// The frame loop and the object registry, in Unity's order.
	internal static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroys = new List<Object>();
		internal static bool inFrame;
		internal static readonly List<System.Exception> errors = new List<System.Exception>();
		static readonly Dictionary<string, System.Type> types = new Dictionary<string, System.Type>();
		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		internal static System.Type FindType(string name) {
			if (!types.TryGetValue(name, out System.Type t)) {
				t = System.AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
					.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				types[name] = t;
			}
			return t;
		}

		// Calls the named message on a script, with its parameter or none, as Unity's messages do.
		internal static void Call(Component c, string message, object arg = null) {
			var key = (c.GetType(), message);
			if (!methods.TryGetValue(key, out MethodInfo m)) {
				for (System.Type t = c.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) {
				// As Unity does, the exception is logged and the other scripts go on.
				errors.Add(e.InnerException);
				Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace.Split('\n')[0]);
			}
		}

		internal static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.go.activeInHierarchy; }

		// Sends a message to every live script on an object.
		internal static void Send(GameObject go, string message, object arg = null) {
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && Live((MonoBehaviour)c)) Call(c, message, arg);
		}

		// Awake (once) and OnEnable for the scripts that come alive under this object.
		internal static void Wake(GameObject go) {
			foreach (Transform t in go.transform.Tree().ToArray())
				if (t.gameObject.activeInHierarchy)
					foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) Wake(b);
		}
		internal static void Wake(MonoBehaviour b) {
			if (b.destroyed) return;
			if (!b.awoken) Awaken(b);
			else if (b.enabled) Call(b, "OnEnable");
		}
		// OnDisable for the awake scripts that go out under this object (made inactive or destroyed).
		internal static void Disable(GameObject go) {
			foreach (Transform t in go.transform.Tree().ToArray())
				if (t.gameObject.activeInHierarchy)
					foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToArray()) if (b.awoken && Live(b)) Call(b, "OnDisable");
		}
		internal static void Awaken(MonoBehaviour b) {
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed) Call(b, "OnEnable");
		}

		internal static void Frame(float dt) {
			inFrame = true;
			Time.Advance(dt);
			foreach (MonoBehaviour b in Scripts()) Awaken(b);
			var scripts = Scripts();
			foreach (MonoBehaviour b in scripts) if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			// FixedUpdate runs exactly once per Frame here, and physics steps by that frame's
			// delta, whereas Unity runs it on a fixed timestep, zero or more times per frame.
			foreach (MonoBehaviour b in scripts) if (Live(b)) Call(b, "FixedUpdate");
			Physics.Step(Time.deltaTime);
			// No LateUpdate is ever called here, whereas Unity calls it after every Update.
			foreach (MonoBehaviour b in scripts) if (Live(b) && b.started) Call(b, "Update");
			// Scripts that came alive during Update start in the same frame, after the Updates (as Unity's delayed Start).
			foreach (MonoBehaviour b in Scripts()) if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			foreach (Animation a in Components<Animation>()) a.Advance(Time.deltaTime);
			foreach (AudioSource a in Components<AudioSource>()) a.Advance(dt);
			GUI.Begin();
			foreach (MonoBehaviour b in Scripts()) if (Live(b) && b.started) Call(b, "OnGUI");
			GUI.End();
			Input.EndFrame();
			DoDestroys();
			inFrame = false;
		}

		internal static List<MonoBehaviour> Scripts() { return Components<MonoBehaviour>(); }
		internal static List<T> Components<T>() where T : class {
			var list = new List<T>();
			foreach (GameObject o in objects.ToArray())
				if (!o.destroyed && o.activeInHierarchy)
					foreach (Component c in o.components) if (c is T && !c.destroyed) list.Add(c as T);
			return list;
		}

		internal static void DoDestroys() {
			while (destroys.Count > 0) {
				Object[] batch = destroys.ToArray();
				destroys.Clear();
				foreach (Object o in batch) {
					if (o is GameObject) {
						var go = (GameObject)o;
						// Only OnDisable is sent, whereas Unity also calls OnDestroy on the
						// scripts of destroyed objects.
						if (go.activeInHierarchy) Disable(go);
						foreach (Transform t in go.transform.Tree().ToArray()) {
							t.gameObject.destroyed = true;
							foreach (Component c in t.gameObject.components) c.destroyed = true;
							objects.Remove(t.gameObject);
						}
						if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
					}
					else if (o is Component) { o.destroyed = true; ((Component)o).go.components.Remove((Component)o); }
					else o.destroyed = true;
				}
			}
		}

		// Takes an object and its children out of the scene, as a prefab that is only instantiated.
		internal static void ToAsset(GameObject go) {
			foreach (Transform t in go.transform.Tree()) objects.Remove(t.gameObject);
		}

		internal static void Clear() {
			foreach (GameObject o in objects) { o.destroyed = true; foreach (Component c in o.components) c.destroyed = true; }
			objects.Clear();
			destroys.Clear();
			Physics.Clear();
		}

		internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map) {
			var clone = new GameObject(source.name);
			clone.layer = source.layer; clone.tag = source.tag; clone.active = source.active;
			map[source] = clone;
			map[source.transform] = clone.transform;
			if (parent != null) clone.transform.parent = parent;
			clone.transform.localPosition = source.transform.localPosition;
			clone.transform.localRotation = source.transform.localRotation;
			clone.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1)) {
				if (c.destroyed) continue;
				Component copy = c is MonoBehaviour ? (Component)System.Activator.CreateInstance(c.GetType()) : (Component)c.MemberwiseCloneOf();
				copy.go = clone; copy.destroyed = false;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToArray()) CloneTree(child.gameObject, clone.transform, map);
			return clone;
		}

		// Copies a script's serialized (public) fields, pointing references inside the cloned tree at their clones.
		internal static void RemapFields(Component from, Component to, Dictionary<object, object> map) {
			bool script = from is MonoBehaviour;
			for (System.Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Private script fields are skipped even when marked SerializeField, and
					// public fields marked NonSerialized are copied anyway, whereas Unity copies
					// the former and leaves the latter at their initial values.
					if (script && !f.IsPublic && t.Assembly != typeof(Object).Assembly) continue;
					if (f.Name == "<go>k__BackingField" || f.Name == "go" || f.Name == "destroyed" || f.Name == "awoken" || f.Name == "started" || f.IsInitOnly) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			to.Cloned();
		}

		static object Remap(object value, Dictionary<object, object> map) {
			if (value == null) return null;
			if (map.TryGetValue(value, out object mapped)) return mapped;
			if (value is System.Array && !(value is string)) {
				var a = (System.Array)((System.Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (value is System.Collections.IList && value.GetType().IsGenericType) {
				var list = (System.Collections.IList)System.Activator.CreateInstance(value.GetType());
				foreach (object item in (System.Collections.IList)value) list.Add(Remap(item, map));
				return list;
			}
			return value;
		}
	}

	internal static class CloneHelp {
		static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		internal static object MemberwiseCloneOf(this object o) { return clone.Invoke(o, null); }
	}
}
