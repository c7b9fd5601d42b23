// Stand-in for the Unity engine: GameObject (components, activation, Find, SendMessage, cloning).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, dontDestroy;
		Transform _transform;
		/// <summary>
		/// Any string is accepted here; Unity rejects a tag that is not defined in its tag list.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			EngineHost.objects.Add(this);
			Attach(_transform = new Transform());
			foreach (var t in components) AddComponent(t);
		}

		internal static IEnumerable<GameObject> All => EngineHost.objects;

		public Transform transform => _transform;
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();

		public bool activeSelf => self;
		public bool activeInHierarchy
		{
			get { for (Transform t = _transform; t != null; t = t.par) if (!t.gameObject.self) return false; return true; }
		}
		public bool active { get => activeInHierarchy; set => SetActive(value); }
		public void SetActive(bool value) { if (self != value) ChangeActive(() => self = value); }
		public void SetActiveRecursively(bool state) => ChangeActive(() => { foreach (var g in Tree()) g.self = state; });

		// Runs a change of activation or parenting, then gives each script of the tree its Awake/OnEnable/OnDisable.
		internal void ChangeActive(Action change)
		{
			change();
			foreach (var g in Tree()) g.Refresh();
		}
		internal void Refresh() { foreach (var c in components.ToArray()) (c as MonoBehaviour)?.Refresh(); }
		internal List<GameObject> Tree(List<GameObject> into = null)
		{
			into = into ?? new List<GameObject>();
			into.Add(this);
			foreach (var k in _transform.kids.ToArray()) k.gameObject.Tree(into);
			return into;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			EngineHost.components.Add(c);
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var q in new[] { r.m_Type0, r.m_Type1 })
					if (q != null && GetComponent(q) == null) AddComponent(q);
			var c = (Component)Activator.CreateInstance(componentType, true);
			if (c is Transform t)
			{
				// A Transform kind (RectTransform) takes the place of the plain Transform like in Unity.
				Transform o = _transform;
				t.gameObject = this;
				t.lp = o.lp; t.lr = o.lr; t.ls = o.ls; t.par = o.par; t.kids = o.kids;
				if (o.par != null) o.par.kids[o.par.kids.IndexOf(o)] = t;
				foreach (var k in t.kids) k.par = t;
				components[components.IndexOf(o)] = t;
				EngineHost.components[EngineHost.components.IndexOf(o)] = t;
				o.IsDestroyed = true;
				return _transform = t;
			}
			Attach(c);
			(c as MonoBehaviour)?.Refresh();
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			var c = GetComponent(type);
			if (c != null) return c;
			foreach (var k in _transform.kids) if ((c = k.gameObject.GetComponentInChildren(type)) != null) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var r = new List<T>();
			foreach (var g in Tree())
				if (includeInactive || g.activeInHierarchy)
					foreach (var c in g.components) if (c is T x) r.Add(x);
			return r.ToArray();
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (var g in EngineHost.objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				Transform t = g._transform;
				int i = path.Length - 1;
				for (; i >= 0 && path[i] != "" && t != null && t.gameObject.name == path[i]; i--) t = t.par;
				if (i < 0 || i == 0 && path[0] == "" && t == null) return g;
			}
			return null;
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool got = false;
			foreach (var g in Tree()) got |= g.Send(methodName, parameter);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		bool Send(string methodName, object value)
		{
			if (IsDestroyed || !activeInHierarchy) return false;
			bool got = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.IsDestroyed && EngineHost.Find(mb.GetType(), methodName) != null) { got = true; EngineHost.Call(mb, methodName, value); }
			return got;
		}

		internal void DestroyTree()
		{
			var tree = Tree();
			foreach (var g in tree) foreach (var c in g.components.ToArray()) c.DestroyComponent(true);
			_transform.par?.kids.Remove(_transform);
			_transform.par = null;
			foreach (var g in tree) g.IsDestroyed = true;
			EngineHost.objects.RemoveAll(g => g.IsDestroyed);
			EngineHost.components.RemoveAll(c => c.IsDestroyed);
		}

		// Instantiate of a GameObject: the tree, its components and their fields (references into the tree remapped).
		internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			map = map ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			EngineHost.suspend++;
			GameObject root;
			try
			{
				root = CloneNode(src, null, map);
				root.name = src.name + "(Clone)";
				root._transform.lp = src._transform.position;
				root._transform.lr = src._transform.rotation;
				foreach (var kv in map)
				{
					if (!(kv.Key is Component s)) continue;
					var d = (Component)kv.Value;
					if (s is Behaviour sb) ((Behaviour)d).en = sb.en;
					for (Type t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							f.SetValue(d, CloneValue(f.GetValue(s), map));
				}
				foreach (var kv in map) if (kv.Key is Component s) ((Component)kv.Value).OnEngineCloned(s);
			}
			finally { EngineHost.suspend--; }
			foreach (var g in root.Tree()) g.Refresh();
			return root;
		}
		static GameObject CloneNode(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, self = src.self };
			if (src._transform.GetType() != typeof(Transform)) g.AddComponent(src._transform.GetType());
			Transform s = src._transform, t = g._transform;
			map[src] = g; map[s] = t;
			t.lp = s.lp; t.lr = s.lr; t.ls = s.ls; t.par = parent;
			parent?.kids.Add(t);
			foreach (var c in src.components)
				if (c != s) { var n = (Component)Activator.CreateInstance(c.GetType(), true); g.Attach(n); map[c] = n; }
			foreach (var k in s.kids) CloneNode(k.gameObject, t, map);
			return g;
		}
	}
}
