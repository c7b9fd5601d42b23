// Stand-in for the Unity engine: TextMesh, TextAlignment, Font (plain monospace metric), CharacterInfo.
namespace UnityEngine {
	public enum TextAlignment { Left, Center, Right }

	public class TextMesh : Component {
		public string text = "";
		public Font font;
		public TextAlignment alignment;
	}

	public struct CharacterInfo {
		public Rect uv, vert;
		public float width;
		public bool flipped;
	}

	// Every glyph is 10 x 16 pixels, laid out 16 a row in the font texture.
	public class Font : Object {
		public delegate void FontTextureRebuildCallback();
		public FontTextureRebuildCallback textureRebuildCallback { get; set; }
		public bool GetCharacterInfo(char ch, out CharacterInfo info) {
			int c = ch % 256;
			info = new CharacterInfo { width = 10f, vert = new Rect(0f, 0f, 10f, -16f), uv = new Rect(c % 16 / 16f, 1f - (c / 16 + 1) / 16f, 1f / 16f, 1f / 16f) };
			return true;
		}
	}
}
