// Stand-in for the Unity engine: Resources.Load from EngineHost.ResourcesPath (text files as TextAsset, PNG/JPEG as Texture2D) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(EngineHost.ResourcesPath, path);
			if (!loaded.TryGetValue(full, out var o))
			{
				string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
				if (!Directory.Exists(dir)) return null;
				foreach (var f in Directory.GetFiles(dir, name + ".*"))
				{
					string ext = Path.GetExtension(f).ToLowerInvariant();
					if (ext == ".txt" || ext == ".xml" || ext == ".bytes" || ext == ".json") o = new TextAsset { bytes = File.ReadAllBytes(f) };
					else if (ext == ".png" || ext == ".jpg" || ext == ".jpeg") { var t = new Texture2D(2, 2); t.LoadImage(File.ReadAllBytes(f)); o = t; }
					else continue;
					o.name = name;
					loaded[full] = o;
					break;
				}
			}
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		/// <summary>
		/// Does nothing here; Unity unloads assets no longer referenced and returns an
		/// AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() {}
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
		public string text => Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
	}
}
