// Stand-in for the Unity engine: Material and Shader (values kept, nothing drawn).
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();
		public Shader shader;
		public int renderQueue = 2000;
		public Material(Shader shader) { name = ""; this.shader = shader; colors["_Color"] = Color.white; }
		public Material(Material source) {
			name = source.name; shader = source.shader; renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors); textures = new Dictionary<string, Texture>(source.textures);
			scales = new Dictionary<string, Vector2>(source.scales); offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color GetColor(string name) { Color c; colors.TryGetValue(name, out c); return c; }
		public void SetColor(string name, Color c) { colors[name] = c; }
		public Texture GetTexture(string name) { Texture t; textures.TryGetValue(name, out t); return t; }
		public void SetTexture(string name, Texture t) { textures[name] = t; }
		public Vector2 GetTextureScale(string name) { Vector2 v; return scales.TryGetValue(name, out v) ? v : Vector2.one; }
		public void SetTextureScale(string name, Vector2 v) { scales[name] = v; }
		public Vector2 GetTextureOffset(string name) { Vector2 v; offsets.TryGetValue(name, out v); return v; }
		public void SetTextureOffset(string name, Vector2 v) { offsets[name] = v; }
	}

	public class Shader : Object {
		internal static Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();
		internal static HashSet<string> keywords = new HashSet<string>();
		/// <summary>
		/// Any name gives a new shader here, even an unknown one; Unity returns null when no shader
		/// has that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void DisableKeyword(string keyword) { keywords.Remove(keyword); }
		public static void SetGlobalColor(string name, Color c) { globals[name] = c; }
		public static void SetGlobalVector(string name, Vector4 v) { globals[name] = v; }
	}
}
