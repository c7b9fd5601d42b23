// Helpers of the scene builders (the engine runs Awake after the builder has set the inspector values).
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

static class Kit {
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component {
		T c = go.GetComponent<T>();
		if (c != null) return c;
		c = (T)go.AddComponent(typeof(T));
		Serialized(c);
		return c;
	}

	// Like a loaded scene: serialized fields are never null (arrays empty, strings "", [Serializable] classes made).
	static void Serialized(object o, int depth = 0) {
		foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			if (f.GetValue(o) != null || f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
			Type t = f.FieldType;
			if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
			else if (t == typeof(string)) f.SetValue(o, "");
			else if (depth < 7 && t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) {
				object v = Activator.CreateInstance(t);
				f.SetValue(o, v);
				Serialized(v, depth + 1);
			}
		}
	}

	// A mesh renderer with its own placeholder material.
	public static Material Mat(GameObject go) {
		Add<MeshFilter>(go);
		MeshRenderer r = Add<MeshRenderer>(go);
		r.material = new Material(Shader.Find("Diffuse"));
		return r.material;
	}

	public static Texture2D Blank() {
		return new Texture2D(4, 4);
	}

	public static Camera Cam(GameObject go, float depth, int cullingMask, float orthoSize = 0) {
		Camera c = Add<Camera>(go);
		c.depth = depth;
		c.cullingMask = cullingMask;
		c.orthographic = orthoSize > 0;
		if (orthoSize > 0) c.orthographicSize = orthoSize;
		return c;
	}

	public static BoxCollider Box(GameObject go, float w, float h, float d) {
		BoxCollider b = Add<BoxCollider>(go);
		b.size = new Vector3(w, h, d);
		return b;
	}

	// A clip of that length whose events call the methods at their times (by SendMessage on the animated object).
	public static AnimationClip Clip(float length, params (float time, string method)[] events) {
		AnimationClip clip = new AnimationClip();
		clip.length = length;
		foreach (var e in events) clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.method });
		return clip;
	}

	public static Animation Anim(GameObject go, params (string name, AnimationClip clip)[] clips) {
		Animation a = Add<Animation>(go);
		foreach (var c in clips) a.AddClip(c.clip, c.name);
		return a;
	}
}
