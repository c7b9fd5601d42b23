// Stand-in for GoKit: a small tween engine advanced on the engine's frames.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType { Linear, BackIn, BackOut, CubicOut }

public class Go : MonoBehaviour
{
	static Go instance;
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration, config);
		tween.play();
		return tween;
	}

	internal static void add(AbstractGoTween tween)
	{
		if (instance == null)
		{
			tweens.Clear();
			GameObject go = new GameObject("GoKit");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<Go>();
		}
		if (!tweens.Contains(tween)) tweens.Add(tween);
	}

	void Update()
	{
		foreach (AbstractGoTween tween in tweens.ToArray())
			if (tween.update(Time.deltaTime)) tweens.Remove(tween);
	}
}

/// <summary>
/// Each tween here runs once and then stays complete, with no iterations, looping, pausing or time
/// scale, all of which GoKit tweens support.
/// </summary>
public abstract class AbstractGoTween
{
	public float duration;
	public float totalElapsedTime;
	bool complete;
	Action<AbstractGoTween> onComplete;

	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
	{
		this.onComplete = onComplete;
	}

	public void play()
	{
		Go.add(this);
	}

	internal bool update(float deltaTime)
	{
		goTo(totalElapsedTime + deltaTime);
		return complete;
	}

	internal void goTo(float time)
	{
		if (complete) return;
		totalElapsedTime = Math.Min(time, duration);
		// A tween whose target was destroyed ends without its handler, as in GoKit.
		if (!apply(totalElapsedTime)) complete = true;
		else if (totalElapsedTime >= duration)
		{
			complete = true;
			if (onComplete != null) onComplete(this);
		}
	}

	protected abstract bool apply(float time);
}

public class GoTween : AbstractGoTween
{
	public object target;
	readonly GoTweenConfig config;
	Vector3[] start;

	public GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	protected override bool apply(float time)
	{
		if (target is UnityEngine.Object o && o == null) return false;
		List<GoTweenConfig.Property> props = config.properties;
		if (start == null)
		{
			start = new Vector3[props.Count];
			for (int i = 0; i < props.Count; i++) start[i] = get(props[i]);
		}
		float t = ease(config.easeType, duration > 0f ? time / duration : 1f);
		for (int i = 0; i < props.Count; i++)
		{
			Vector3 end = props[i].relative ? start[i] + props[i].end : props[i].end;
			set(props[i], start[i] + (end - start[i]) * t);
		}
		return true;
	}

	Vector3 get(GoTweenConfig.Property p)
	{
		if (p.name == null) return transform().localPosition;
		return new Vector3((float)member(p).GetValue(target), 0f, 0f);
	}

	void set(GoTweenConfig.Property p, Vector3 value)
	{
		if (p.name == null) transform().localPosition = value;
		else member(p).SetValue(target, value.x);
	}

	Transform transform()
	{
		return target is Component c ? c.transform : ((GameObject)target).transform;
	}

	PropertyInfo member(GoTweenConfig.Property p)
	{
		return target.GetType().GetProperty(p.name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
	}

	/// <summary>
	/// Only these four curves exist here, and anything else runs linearly; GoKit offers the full
	/// set of Penner eases.
	/// </summary>
	static float ease(GoEaseType type, float t)
	{
		const float s = 1.70158f;
		switch (type)
		{
			case GoEaseType.BackIn: return t * t * ((s + 1f) * t - s);
			case GoEaseType.BackOut: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
			case GoEaseType.CubicOut: t -= 1f; return t * t * t + 1f;
			default: return t;
		}
	}
}

/// <summary>
/// Only local position and float properties can be tweened here; GoKit's config also offers
/// position, scale, rotation and other properties, and settings such as delay and iterations.
/// </summary>
public class GoTweenConfig
{
	// name null: the target's local position; else a float property of the target.
	internal class Property { public string name; public Vector3 end; public bool relative; }

	internal readonly List<Property> properties = new List<Property>();
	internal GoEaseType easeType = GoEaseType.Linear;

	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
	{
		properties.Add(new Property { end = endValue, relative = isRelative });
		return this;
	}

	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		properties.Add(new Property { name = propertyName, end = new Vector3(endValue, 0f, 0f), relative = isRelative });
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}
}

public class GoTweenFlow : AbstractGoTween
{
	readonly List<KeyValuePair<float, AbstractGoTween>> items = new List<KeyValuePair<float, AbstractGoTween>>();

	public GoTweenFlow insert(float startTime, AbstractGoTween tween)
	{
		items.Add(new KeyValuePair<float, AbstractGoTween>(startTime, tween));
		duration = Math.Max(duration, startTime + tween.duration);
		return this;
	}

	protected override bool apply(float time)
	{
		foreach (KeyValuePair<float, AbstractGoTween> item in items)
			if (time >= item.Key) item.Value.goTo(time - item.Key);
		return true;
	}
}
