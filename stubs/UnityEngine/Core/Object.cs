// Stand-in for the Unity engine: Object (Unity null rule, Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool IsDestroyed;

		public virtual string name { get => _name; set => _name = value; }

		static bool IsNull(Object o) => (object)o == null || o.IsDestroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && IsDestroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj)) EngineHost.destroys.Add((obj, EngineHost.Now + t));
		}

		public static void DestroyImmediate(Object obj) => DestroyNow(obj);

		internal static void DestroyNow(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject g) g.DestroyTree();
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c) c.DestroyComponent();
			else obj.IsDestroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g == null) return;
			Transform t = g.transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.dontDestroy = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var r = new List<Object>();
			// Searches components only, so asking for GameObject gives an empty array here; Unity
			// returns the active GameObjects for that type.
			foreach (var c in EngineHost.components)
				if (type.IsInstanceOfType(c) && !c.IsDestroyed && c.gameObject.activeInHierarchy) r.Add(c);
			return r.ToArray();
		}
		public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object Instantiate(Object original)
		{
			if (original is GameObject g) return GameObject.CloneTree(g, null);
			if (original is Component c) { var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance); GameObject.CloneTree(c.gameObject, map); return (Object)map[c]; }
			var o = (Object)original.MemberwiseClone();
			o.IsDestroyed = false;
			o.name = original.name + "(Clone)";
			for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.GetValue(o) is Array a) f.SetValue(o, a.Clone());
			return o;
		}

		// Value copied into a clone: objects of the cloned tree are remapped, arrays and lists copied, anything else shared.
		internal static object CloneValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out var m)) return m;
			if (v is Array a)
			{
				var r = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < r.Length; i++) r.SetValue(CloneValue(r.GetValue(i), map), i);
				return r;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l) r.Add(CloneValue(e, map));
				return r;
			}
			// Any other reference, such as an object of a serializable class, is shared between
			// original and clone here; Unity's Instantiate gives the clone its own copy of such
			// fields.
			return v;
		}
	}
}
