// Stand-in for the Unity engine: Time, Input, Screen, Application, Debug, SystemInfo, QualitySettings, RenderSettings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)EngineHost.Now;
		public static float deltaTime => EngineHost.FrameStep;
		public static int frameCount => EngineHost.frame;
		/// <summary>
		/// Reads the simulated clock, the same as time; Unity reports real seconds elapsed since
		/// startup here.
		/// </summary>
		public static float realtimeSinceStartup => (float)EngineHost.Now;
		public static float timeSinceLevelLoad => (float)(EngineHost.Now - EngineHost.levelStart);
	}

	public static class Input
	{
		internal static Vector3 mouse;
		internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3], nextDown = new bool[3], nextUp = new bool[3];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonDown(int button) => down[button];
		public static bool GetMouseButtonUp(int button) => up[button];
		/// <summary>
		/// True only on the frame after PressKey, from the set BeginFrameInput fills; Unity's
		/// GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// Reads the same set as GetKey, so it is true on the press frame; Unity gives true only on
		/// the frame the key is released.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
		public static Vector3 acceleration => EngineHost.Acceleration;
		public static DeviceOrientation deviceOrientation => EngineHost.Orientation;

		internal static void Clear()
		{
			mouse = Vector3.zero;
			foreach (var a in new[] { held, down, up, nextDown, nextUp }) Array.Clear(a);
			keys.Clear(); nextKeys.Clear(); axes.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 800;
		public static float dpi { get; internal set; } = 160f;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Application
	{
		public static string persistentDataPath => EngineHost.DataPath;
		public static string dataPath => EngineHost.DataPath.Replace('\\', '/') + "/Data";
		/// <summary>
		/// Fixed to Android here; Unity reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isEditor => false;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName => EngineHost.LoadedLevel;
		public static void LoadLevel(string name) => EngineHost.pendingLoad = name;
		public static void LoadLevelAsync(string levelName) => EngineHost.pendingLoad = levelName;
		public static void OpenURL(string url) => EngineHost.Log?.Invoke("OpenURL: " + url);
		public static void ExternalCall(string functionName, params object[] args) => EngineHost.Log?.Invoke("ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")");
		public static void Quit() => EngineHost.Quit();
	}

	public static class Debug
	{
		public static void Log(object message) => EngineHost.Log?.Invoke(message == null ? "Null" : message.ToString());
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Log("Warning: " + message);
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogError(object message) => Log("Error: " + message);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception exception) => Log("Exception: " + exception);
		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
	}

	public static class SystemInfo
	{
		public static string deviceName => "Android Device";
		public static string operatingSystem => "Android OS 4.4.2 / API-19";
		public static int processorCount => Environment.ProcessorCount;
		public static int systemMemorySize => 2048;
	}

	public static class QualitySettings
	{
		public static int antiAliasing { get; set; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
