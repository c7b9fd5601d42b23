// Does Unity's part for the game: the scene registry, the frame loop and the input commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class GameHost {
	/// <summary>
	/// Invariant culture makes the numbers in commands parse with a dot as the decimal mark,
	/// whatever the machine's locale.
	/// </summary>
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// Must run before Start, because Start loads a scene by a name registered here. "Pottery" and
	/// "main MULTIRES" are two names for the same MainScene builder.
	/// </summary>
	public static void Setup(string dataPath) {
		Directory.CreateDirectory(dataPath);
		EngineHost.DataPath = Path.GetFullPath(dataPath);
		EngineHost.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		EngineHost.Reset();
		TextManager.instanceID = 0; // a fresh start in the same process
		EngineHost.SetScreen(1024, 768, 160);
		Register("Loader", LoaderScene.Build);
		Register("Pottery", MainScene.Build);
		Register("main MULTIRES", MainScene.Build);
		Register("GalleryTest", GalleryScene.Build);
		Register("AppleDemo", OtherScenes.AppleDemo);
		Register("PrintShop", OtherScenes.PrintShop);
		Register("Viewer", OtherScenes.Viewer);
		Register("QuestGenerator", OtherScenes.QuestGenerator);
		Register("Refundator", OtherScenes.Refundator);
	}

	/// <summary>
	/// Wraps each builder so that every load logs "Loading level NAME" before the builder creates
	/// any object.
	/// </summary>
	static void Register(string name, Action build) {
		EngineHost.RegisterScene(name, () => { EngineHost.Log("Loading level " + name); build(); });
	}

	/// <summary>
	/// Loads the scene and steps one frame, so the built objects exist before the first command
	/// runs.
	/// </summary>
	public static void Start(string scene) {
		EngineHost.LoadScene(scene);
		EngineHost.Step();
	}

	public static GameObject Find(string name) {
		return GameObject.Find(name);
	}

	/// <summary>
	/// Stops as soon as quit is requested, checked before the first line and again after each one,
	/// so the lines after "quit" are never read.
	/// </summary>
	public static void RunScript(IEnumerable<string> lines) {
		if (EngineHost.QuitRequested) return;
		foreach (string line in lines) {
			Run(line);
			if (EngineHost.QuitRequested) return;
		}
		EngineHost.Run(0.5f); // enough for Loader's delayed load when no command came
	}

	/// <summary>
	/// Blank lines and lines starting with "#" do nothing. The verb is the text before the first
	/// space, rest is everything after it, and a is rest split on spaces. For example, "drag Main
	/// Button 10 -20 0.5" gives a = [Main, Button, 10, -20, 0.5].
	/// </summary>
	public static void Run(string command) {
		string line = command.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return;
		int sp = line.IndexOf(' ');
		string verb = sp < 0 ? line : line.Substring(0, sp), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (verb) {
		// At least one frame step runs, so "wait 0" still advances the game.
		case "wait": EngineHost.Run(Math.Max(float.Parse(rest, Inv), EngineHost.FrameStep)); return;
		case "tap": {
			// ScreenPoint has already logged a missing object, so tap then does nothing. Otherwise
			// the press and the release land on separate frames.
			Vector3? p = ScreenPoint(rest);
			if (p == null) return;
			EngineHost.SetMousePosition(p.Value);
			Press(true);
			Press(false);
			return;
		}
		case "drag": {
			// The last three tokens are dx, dy and seconds; everything before them is the object
			// name, which may contain spaces. If FrameStep were 0.02, then 0.5 s would give 25
			// frames.
			int n = a.Length;
			Vector3? p = ScreenPoint(string.Join(" ", a, 0, n - 3));
			if (p == null) return;
			Vector3 d = new Vector3(float.Parse(a[n - 3], Inv), float.Parse(a[n - 2], Inv), 0);
			int frames = Math.Max(1, (int)Math.Round(float.Parse(a[n - 1], Inv) / EngineHost.FrameStep));
			EngineHost.SetMousePosition(p.Value);
			Press(true);
			for (int i = 1; i <= frames; i++) {
				// Frame i sits at i/frames of the way, so the last frame reaches exactly p + d
				// before the release.
				EngineHost.SetMousePosition(p.Value + d * ((float)i / frames));
				EngineHost.Step();
			}
			Press(false);
			return;
		}
		// These verbs break to the single Step below. wait, tap, drag, pause, quit and unknown
		// verbs return without it.
		case "mouse": EngineHost.SetMousePosition(new Vector3(float.Parse(a[0], Inv), float.Parse(a[1], Inv), 0)); break;
		case "down": EngineHost.SetMouseButton(0, true); break;
		case "up": EngineHost.SetMouseButton(0, false); break;
		case "key": EngineHost.PressKey(Enum.Parse<KeyCode>(rest, true)); break;
		case "gui": EngineHost.GuiClick = rest; break;
		case "type": EngineHost.TypedText = rest; break;
		case "pause": EngineHost.Pause(true); return;
		case "resume": EngineHost.Pause(false); break;
		case "quit": EngineHost.Quit(); return;
		default: EngineHost.Log("host: unknown command: " + line); return;
		}
		EngineHost.Step();
	}

	/// <summary>
	/// Each change of button 0 is followed by its own frame, so scripts see a down and an up as
	/// distinct frames.
	/// </summary>
	static void Press(bool down) {
		EngineHost.SetMouseButton(0, down);
		EngineHost.Step();
	}

	// The named object's collider centre as the highest camera that sees its layer shows it; of several
	// objects with that name (e.g. each page's MainMenu button) the first one on screen.
	static Vector3? ScreenPoint(string name) {
		// Colliders are searched first, so a visible collider wins. GameObject.Find is the
		// fallback for objects without one.
		foreach (Collider c in UnityEngine.Object.FindObjectsOfType(typeof(Collider)))
			if (c.gameObject.name == name) {
				Vector3? p = Project(c.gameObject);
				if (p != null) return p;
			}
		GameObject go = GameObject.Find(name);
		Vector3? q = go != null ? Project(go) : null;
		if (q == null) EngineHost.Log("host: no active object " + name + " that a camera sees");
		return q;
	}

	// Null when that camera does not show it on screen (off the screen or behind the camera).
	public static Vector3? Project(GameObject go) {
		// Picks the deepest camera whose culling mask has the object's layer bit; for layer 8 that
		// bit is 256. With equal depths the first camera found is kept.
		Camera cam = null;
		foreach (Camera c in Camera.allCameras)
			if ((c.cullingMask & (1 << go.layer)) != 0 && (cam == null || c.depth > cam.depth)) cam = c;
		if (cam == null) return null;
		Vector3 p = cam.WorldToScreenPoint(go.collider ? go.collider.bounds.center : go.transform.position);
		// A z of 0 or less means the point is behind the camera. x must be in [0, width) and y in
		// [0, height). The returned z is 0, since only x and y serve as the mouse position.
		if (p.z <= 0 || p.x < 0 || p.y < 0 || p.x >= Screen.width || p.y >= Screen.height) return null;
		return new Vector3(p.x, p.y, 0);
	}
}
