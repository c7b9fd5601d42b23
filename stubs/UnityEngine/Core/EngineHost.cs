// Stand-in for the Unity engine: EngineHost, the frame loop and inputs that the host program drives in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string DataPath = Path.Combine(AppContext.BaseDirectory, "Data");
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static float FrameStep = 1f / 30f;
		public static string LoadedLevel;
		public static bool QuitRequested;
		public static Action<string> Log = Console.WriteLine;
		public static Vector3 Acceleration;
		public static DeviceOrientation Orientation = DeviceOrientation.LandscapeLeft;
		public static string GuiClick;
		public static string TypedText;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<(Object obj, double at)> destroys = new List<(Object, double)>();
		internal static readonly List<Delayed> invokes = new List<Delayed>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static double Now, levelStart;
		internal static int frame, suspend;
		internal static string pendingLoad;
		internal static bool stepping, quit;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal class Delayed { public MonoBehaviour owner; public string name; public double at; public float repeat; }

		public static void RegisterScene(string name, Action build) => scenes[name] = build;

		public static void Reset()
		{
			foreach (var g in objects) g.IsDestroyed = true;
			foreach (var c in components) c.IsDestroyed = true;
			objects.Clear(); components.Clear(); destroys.Clear(); invokes.Clear(); coroutines.Clear();
			Now = levelStart = 0; frame = suspend = 0;
			QuitRequested = quit = false;
			pendingLoad = LoadedLevel = GuiClick = TypedText = null;
			Input.Clear();
			Acceleration = Vector3.zero;
			Orientation = DeviceOrientation.LandscapeLeft;
			PlayerPrefs.Load();
			Resources.loaded.Clear();
		}

		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			foreach (var g in objects.ToArray()) if (!g.IsDestroyed && g.transform.par == null && !g.dontDestroy) g.DestroyTree();
			destroys.RemoveAll(d => d.obj.IsDestroyed);
			LoadedLevel = name;
			levelStart = Now;
			// The builder sets the inspector values first; Awake and OnEnable follow for the whole scene, like Unity.
			suspend++;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { suspend--; }
			// No OnLevelWasLoaded message is sent after the scene is built; Unity sends it to
			// scripts once a level has loaded.
			foreach (var c in components.ToArray()) (c as MonoBehaviour)?.Refresh();
		}

		public static void Step()
		{
			if (pendingLoad != null) { string n = pendingLoad; pendingLoad = null; LoadScene(n); }
			stepping = true;
			BeginFrameInput();
			// Time advances by the fixed FrameStep each frame, whatever real time passed; in Unity
			// it advances by the measured frame time.
			Now += FrameStep;
			frame++;
			foreach (var mb in Scripts())
				if (!mb.started && mb.CanRun) { mb.started = true; Call(mb, "Start"); }
			// No FixedUpdate pass runs in this loop; Unity also calls FixedUpdate on its own fixed
			// timestep.
			foreach (var mb in Scripts()) if (mb.started && mb.CanRun) Call(mb, "Update");
			foreach (var c in components.ToArray())
				if (!c.IsDestroyed && (!(c is Behaviour b) || b.en) && c.gameObject.activeInHierarchy)
					try { c.OnEngineFrame(); } catch (Exception e) { Debug.LogException(e); }
			foreach (var d in invokes.ToArray())
			{
				if (d.at > Now + 1e-6 || !invokes.Contains(d)) continue;
				if (d.repeat < 0) invokes.Remove(d); else d.at += Math.Max(d.repeat, FrameStep);
				if (Find(d.owner.GetType(), d.name) == null) Debug.LogError("Trying to Invoke method: " + d.owner.GetType().Name + "." + d.name + " couldn't be called.");
				else Call(d.owner, d.name);
			}
			foreach (var c in coroutines.ToArray()) if (c.Ready) c.Advance();
			foreach (var mb in Scripts()) if (mb.started && mb.CanRun) Call(mb, "LateUpdate");
			// Called once a frame here; Unity calls OnGUI at least twice a frame, once for layout
			// and once for repaint, plus once for each input event.
			foreach (var mb in Scripts()) if (mb.started && mb.CanRun) Call(mb, "OnGUI");
			GuiClick = null;
			foreach (var c in coroutines.ToArray()) if (!c.done && c.wait is WaitForEndOfFrame) c.Advance();
			coroutines.RemoveAll(c => c.done);
			for (int i = 0; i < destroys.Count; i++)
				if (destroys[i].at <= Now + 1e-6) { var o = destroys[i].obj; destroys.RemoveAt(i--); Object.DestroyNow(o); }
			EndFrameInput();
			stepping = false;
			if (QuitRequested) Quit();
			PlayerPrefs.Flush();
		}

		// As Unity quits (at the end of the frame that asked): OnApplicationQuit to every live script, the objects
		// destroyed (OnDisable, OnDestroy), then PlayerPrefs written.
		public static void Quit()
		{
			QuitRequested = true;
			if (stepping || quit) return;
			quit = true;
			foreach (var mb in Scripts()) if (mb.CanRun) Call(mb, "OnApplicationQuit");
			foreach (var g in objects.ToArray()) if (!g.IsDestroyed && g.transform.par == null) g.DestroyTree();
			PlayerPrefs.Save();
		}

		// The device sends the game to the background (true) and brings it back (false).
		public static void Pause(bool paused)
		{
			foreach (var mb in Scripts()) if (mb.CanRun) Call(mb, "OnApplicationPause", paused);
		}

		public static void Run(float seconds)
		{
			double end = Now + seconds - 1e-6;
			while (Now < end && !QuitRequested) Step();
		}

		public static void SetMousePosition(Vector3 p) => Input.mouse = p;
		public static void SetMouseButton(int button, bool down)
		{
			Input.held[button] = down;
			(down ? Input.nextDown : Input.nextUp)[button] = true;
		}
		public static void PressKey(KeyCode key) => Input.nextKeys.Add(key);
		public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;
		public static void SetScreen(int width, int height, float dpi)
		{
			Screen.width = width; Screen.height = height; Screen.dpi = dpi;
			Screen.orientation = width >= height ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
		}

		internal static void BeginFrameInput()
		{
			for (int i = 0; i < 3; i++) { Input.down[i] = Input.nextDown[i]; Input.up[i] = Input.nextUp[i]; Input.nextDown[i] = Input.nextUp[i] = false; }
			Input.keys.Clear(); Input.keys.UnionWith(Input.nextKeys); Input.nextKeys.Clear();
		}
		internal static void EndFrameInput()
		{
			Array.Clear(Input.down); Array.Clear(Input.up); Input.keys.Clear();
		}

		static MonoBehaviour[] Scripts() => components.FindAll(c => c is MonoBehaviour).ConvertAll(c => (MonoBehaviour)c).ToArray();

		// A Unity message: the nearest method of that name (private ones too) taking no or one argument.
		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && x.GetParameters().Length <= 1 && !x.ContainsGenericParameters) { m = x; break; }
			return methods[(type, name)] = m;
		}

		// Calls a message if the script has it; a script's exception is logged and the frame goes on. An IEnumerator answer runs as a coroutine.
		internal static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			var m = Find(mb.GetType(), name);
			if (m == null) return;
			try
			{
				var p = m.GetParameters();
				object[] args = p.Length == 0 ? null : new[] { arg ?? (p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : null) };
				if (m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator e && !mb.IsDestroyed) mb.StartCoroutine(e);
			}
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void StopCoroutines(MonoBehaviour mb, string method)
		{
			foreach (var c in coroutines) if (c.owner == (object)mb && (method == null || c.method == method)) c.done = true;
		}
	}
}
