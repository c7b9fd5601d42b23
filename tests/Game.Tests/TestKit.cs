// Shared set-up: the engine is one static world, so the tests run one at a time, each on a fresh data folder.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestKit {
	public static readonly List<string> Log = new List<string>();

	// A fresh data folder and engine; the scene is loaded and its first frame run.
	public static string Start(string scene = null) {
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		GameHost.Setup(dir);
		Log.Clear();
		EngineHost.Log = line => { lock (Log) Log.Add(line); };
		if (scene != null) GameHost.Start(scene);
		return dir;
	}

	// The main menu of a player who has read the first mail (Create shows from then on), with these prefs.
	public static string Begin(params (string key, int value)[] prefs) {
		string dir = Start();
		SaveGame.FirstEmail = 1;
		foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
		GameHost.Start("Loader");
		Play("wait 1");
		return dir;
	}

	// Runs the host's commands, as a player would give them.
	public static void Play(params string[] commands) {
		foreach (string c in commands) GameHost.Run(c);
	}

	// TextManager's mark of a text id that its tables lack, on an active TextMesh.
	public static bool NoTextShown() {
		return Array.Exists(UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)), t => ((TextMesh)t).text == "NO TEXT!!!");
	}

	public static bool Logged(string part) {
		lock (Log) return Log.Exists(l => l.Contains(part));
	}
}
