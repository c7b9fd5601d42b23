// Stand-in for the plugins' native side: delivers their callbacks on a later engine frame, as the device would.
using System;
using System.Collections.Generic;
using UnityEngine;

class PluginCallbacks : MonoBehaviour
{
	static PluginCallbacks runner;
	static readonly List<Action> queue = new List<Action>();

	internal static void Post(Action callback)
	{
		if (runner == null)
		{
			queue.Clear();
			GameObject go = new GameObject("PluginCallbacks");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<PluginCallbacks>();
		}
		queue.Add(callback);
	}

	void Update()
	{
		Action[] due = queue.ToArray();
		queue.Clear();
		foreach (Action callback in due)
			callback();
	}
}
