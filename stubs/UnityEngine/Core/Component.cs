// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (messages, Invoke, coroutines) and the yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get => go; internal set => go = value; }
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public Renderer renderer => GetComponent<Renderer>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();

		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponentInChildren(Type type) => go.GetComponentInChildren(type);

		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => go.BroadcastMessage(methodName, parameter, options);

		internal virtual void OnEngineFrame() {}
		internal virtual void OnEngineDestroy() {}
		internal virtual void OnEngineCloned(Component source) {}

		internal void DestroyComponent(bool whole = false)
		{
			if (IsDestroyed) return;
			(this as MonoBehaviour)?.Kill();
			try { OnEngineDestroy(); } catch (Exception e) { Debug.LogException(e); }
			if (!whole) { go.components.Remove(this); EngineHost.components.Remove(this); }
			IsDestroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool en = true;
		public bool enabled
		{
			get => en;
			set { if (en == value) return; en = value; (this as MonoBehaviour)?.Refresh(); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, on;

		// Awake on the first activation, then OnEnable/OnDisable as enabled and activeInHierarchy change.
		internal void Refresh()
		{
			if (EngineHost.suspend > 0 || IsDestroyed) return;
			bool act = go.activeInHierarchy;
			if (act && !awoken) { awoken = true; EngineHost.Call(this, "Awake"); if (IsDestroyed) return; }
			bool want = act && en;
			if (want != on) { on = want; EngineHost.Call(this, want ? "OnEnable" : "OnDisable"); }
			if (!act) EngineHost.StopCoroutines(this, null);
		}
		internal void Kill()
		{
			if (on) { on = false; EngineHost.Call(this, "OnDisable"); }
			if (awoken) EngineHost.Call(this, "OnDestroy");
			EngineHost.StopCoroutines(this, null);
			EngineHost.invokes.RemoveAll(i => i.owner == (object)this);
		}
		internal bool CanRun => !IsDestroyed && en && awoken && go.activeInHierarchy;

		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineHost.invokes.Add(new EngineHost.Delayed { owner = this, name = methodName, at = EngineHost.Now + time, repeat = repeatRate });
		public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == (object)this && i.name == methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = EngineHost.Find(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			try { return Start((IEnumerator)m.Invoke(this, System.Reflection.BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null), methodName); }
			catch (Exception e) { Debug.LogException(e); return null; }
		}
		public void StopCoroutine(string methodName) => EngineHost.StopCoroutines(this, methodName);

		Coroutine Start(IEnumerator routine, string method)
		{
			if (!go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!"); return null; }
			var c = new Coroutine { owner = this, routine = routine, method = method };
			EngineHost.coroutines.Add(c);
			c.Advance();
			return c;
		}
	}

	public class YieldInstruction {}
	/// <summary>
	/// Unity's CustomYieldInstruction implements IEnumerator, but this one does not, so it can't be
	/// enumerated or started as a coroutine and only works as a yielded value.
	/// </summary>
	public abstract class CustomYieldInstruction { public abstract bool keepWaiting { get; } }
	public sealed class WaitForEndOfFrame : YieldInstruction {}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Ready treats a yielded Coroutine like any other value and resumes the yielding routine on
	/// the next frame, while Unity resumes it only after that coroutine has finished.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal bool done;
		internal object wait;
		internal int frame;
		internal double until;

		internal void Advance()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { done = true; return; }
			wait = routine.Current;
			frame = EngineHost.frame;
			if (wait is WaitForSeconds w) until = EngineHost.Now + w.seconds;
		}

		// Resumes from the frame after the yield: null and others next frame, WaitForSeconds on game time, a custom one when it stops waiting.
		internal bool Ready => !done && !(wait is WaitForEndOfFrame) && frame < EngineHost.frame
			&& (wait is WaitForSeconds ? EngineHost.Now >= until - 1e-6 : !(wait is CustomYieldInstruction c) || !c.keepWaiting);
	}
}
