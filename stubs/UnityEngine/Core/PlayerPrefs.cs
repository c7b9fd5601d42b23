// Stand-in for the Unity engine: PlayerPrefs, kept in "PlayerPrefs.txt" in the data folder (one `type<TAB>key<TAB>value` a line, escaped).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static bool dirty;
		static string FilePath => Path.Combine(EngineHost.DataPath, "PlayerPrefs.txt");
		static Dictionary<string, object> P { get { if (prefs == null) Load(); return prefs; } }

		internal static void Load()
		{
			prefs = new Dictionary<string, object>();
			dirty = false;
			if (!File.Exists(FilePath)) return;
			foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
			{
				var p = line.Split('\t');
				if (p.Length != 3) continue;
				string k = Unescape(p[1]), v = Unescape(p[2]);
				prefs[k] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
			}
		}

		// Written on each Set; during a frame the file is written once at its end.
		static void Set(string key, object value) { P[key] = value; Changed(); }
		/// <summary>
		/// Outside a Step each change reaches the file at once, including DeleteKey and DeleteAll;
		/// Unity keeps changes in memory until Save or quit.
		/// </summary>
		static void Changed() { dirty = true; if (!EngineHost.stepping) Flush(); }
		internal static void Flush() { if (dirty) Save(); }
		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in P)
				sb.Append(kv.Value is int ? "i" : kv.Value is float ? "f" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t')
					.Append(Escape(string.Format(CultureInfo.InvariantCulture, "{0}", kv.Value))).Append('\n');
			Directory.CreateDirectory(EngineHost.DataPath);
			File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
			dirty = false;
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
				sb.Append(c);
			}
			return sb.ToString();
		}

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => P.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue) => P.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => P.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static bool HasKey(string key) => P.ContainsKey(key);
		public static void DeleteKey(string key) { if (P.Remove(key)) Changed(); }
		public static void DeleteAll() { P.Clear(); Changed(); }
	}
}
