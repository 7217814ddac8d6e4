using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The scenes that Unity's scene files would hold, built in code: objects, their scripts and the fields they set.
// Missing art is a blank placeholder: an empty, named texture, sprite, clip or material.
public static partial class Scenes {
	public static GameObject Node(string name, Transform parent = null, Vector3 local = default(Vector3)) {
		var go = new GameObject(name);
		if (parent != null) { go.transform.parent = parent; go.layer = parent.gameObject.layer; }
		go.transform.localPosition = local;
		return go;
	}

	// An object held as a prefab: out of the scene, only instantiated.
	public static GameObject Prefab(string name, params System.Type[] components) {
		var go = new GameObject(name);
		foreach (System.Type t in components) go.AddComponent(t);
		Engine.ToAsset(go);
		return go;
	}

	public static Collider Box(GameObject go, Vector3 size, bool trigger = false) {
		go.transform.localScale = size;
		var c = go.AddComponent<Collider>();
		c.isTrigger = trigger;
		return c;
	}

	// Sets what a scene file sets for a script's public fields that its code does not: every engine object or
	// asset it names gets a named child object or a blank asset, arrays get the lengths given (else none), strings
	// are empty. Fields that name the game's own scripts, and those listed as prefabs, are left to the builder.
	public static void Fill(Component script, Dictionary<string, int> lengths = null, params string[] prefabs) {
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			System.Type t = f.FieldType;
			object value = f.GetValue(script);
			if (t == typeof(string)) { if (value == null) f.SetValue(script, ""); continue; }
			if (t.IsArray) {
				if (value != null && ((System.Array)value).Length > 0) continue;
				int n = lengths != null && lengths.ContainsKey(f.Name) ? lengths[f.Name] : 0;
				var a = System.Array.CreateInstance(t.GetElementType(), n);
				for (int i = 0; i < n; i++) a.SetValue(Make(t.GetElementType(), f.Name + i, script, prefabs.Contains(f.Name)), i);
				f.SetValue(script, a);
			}
			else if (typeof(IList).IsAssignableFrom(t) && value == null) f.SetValue(script, System.Activator.CreateInstance(t));
			else if (value == null && !prefabs.Contains(f.Name)) f.SetValue(script, Make(t, f.Name, script, false));
		}
	}

	static object Make(System.Type t, string name, Component owner, bool prefab) {
		if (t == typeof(string)) return "";
		if (t.Assembly != typeof(Object).Assembly || !typeof(Object).IsAssignableFrom(t)) return t.IsValueType ? System.Activator.CreateInstance(t) : null;
		if (t == typeof(GameObject)) return prefab ? Prefab(name) : Node(name, owner.transform);
		if (t == typeof(Transform)) return Node(name, owner.transform).transform;
		if (typeof(Component).IsAssignableFrom(t)) return Node(name, owner.transform).AddComponent(t);
		var asset = (Object)System.Activator.CreateInstance(t);
		asset.name = name;
		return asset;
	}
}

