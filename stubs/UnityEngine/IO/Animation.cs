// Stand-in for the Unity engine: legacy Animation with named clips that run over game time, write their float curves
// into the animated components' fields and fire their events by SendMessage.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;

		/// <summary>
		/// Unity picks the argument from the receiver's parameter type; here it is the first one
		/// set of object, string, nonzero float and nonzero int, or none.
		/// </summary>
		internal object Argument => objectReferenceParameter != null ? objectReferenceParameter
			: !string.IsNullOrEmpty(stringParameter) ? stringParameter
			: floatParameter != 0 ? floatParameter
			: intParameter != 0 ? (object)intParameter : null;
	}

	public class AnimationClip : Object
	{
		/// <summary>
		/// Unlike Unity's read-only length, which follows the curves, this is a plain field that
		/// stays 0 until set.
		/// </summary>
		public float length;
		public WrapMode wrapMode;
		readonly List<AnimationEvent> list = new List<AnimationEvent>();
		public AnimationEvent[] events => list.ToArray();
		readonly List<(string path, System.Type type, string property, AnimationCurve curve)> curves = new List<(string, System.Type, string, AnimationCurve)>();
		public void AddEvent(AnimationEvent evt)
		{
			int i = list.FindLastIndex(e => e.time <= evt.time);
			list.Insert(i + 1, evt);
		}

		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			curves.RemoveAll(c => c.path == relativePath && c.type == type && c.property == propertyName);
			if (curve != null) curves.Add((relativePath, type, propertyName, curve));
		}

		// Writes each curve's value at that time into the field of the component on the object at its path.
		internal void Sample(GameObject root, float time)
		{
			foreach (var c in curves)
			{
				Transform t = string.IsNullOrEmpty(c.path) ? root.transform : root.transform.Find(c.path);
				Component target = t != null ? t.GetComponent(c.type) : null;
				// Only fields are written, so a dotted name such as localPosition.x, which Unity
				// animates, matches nothing and the curve is skipped.
				FieldInfo field = c.type.GetField(c.property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (target != null && field != null) field.SetValue(target, c.curve.Evaluate(time));
			}
		}
	}

	public class AnimationState
	{
		internal string name;
		internal AnimationClip clip;
		public bool enabled;
		public float time;
		public WrapMode wrapMode;
		internal float sampleTime;
		public float length => clip.length;
		public float normalizedTime
		{
			get => length > 0 ? time / length : 0;
			set => time = value * length;
		}

		internal AnimationState Copy() => (AnimationState)MemberwiseClone();

		// Moves the play time on and answers the events passed: [from, to), and the clip's end itself.
		internal List<AnimationEvent> Advance(float dt)
		{
			var due = new List<AnimationEvent>();
			float len = length, from = time, to = time + dt;
			bool loop = wrapMode == WrapMode.Loop && len > 0;
			while (loop && to > len)
			{
				Due(due, from, len);
				from = 0;
				to -= len;
			}
			if (to >= len) to = len;
			Due(due, from, to);
			time = sampleTime = to;
			if (!loop && to >= len && wrapMode != WrapMode.ClampForever)
			{
				enabled = false;
				time = 0;
			}
			return due;
		}

		void Due(List<AnimationEvent> due, float from, float to)
		{
			if (from >= to) return;
			foreach (var e in clip.events)
				if (e.time >= from && (e.time < to || e.time == to && to >= length)) due.Add(e);
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();

		public AnimationState this[string name] => states.Find(s => s.name == name);

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
		}

		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}

		// Like Unity: the other clips stop and rewind; a clip already playing goes on without rewinding.
		public bool Play(string animation)
		{
			var state = this[animation];
			if (state == null) return false;
			foreach (var s in states)
				if (s != state && s.enabled) { s.enabled = false; s.time = 0; }
			state.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (var s in states) { s.enabled = false; s.time = 0; }
		}

		internal override void OnEngineFrame()
		{
			foreach (var s in states.ToArray())
			{
				if (!s.enabled) continue;
				var due = s.Advance(Time.deltaTime);
				s.clip.Sample(gameObject, s.sampleTime);
				foreach (var e in due)
				{
					object arg = e.Argument;
					// A missing receiver passes silently here; Unity logs an error for an
					// animation event with no receiver.
					if (arg == null) gameObject.SendMessage(e.functionName, SendMessageOptions.DontRequireReceiver);
					else gameObject.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		internal override void OnEngineCloned(Component source)
		{
			states = ((Animation)source).states.ConvertAll(s => s.Copy());
		}
	}
}
