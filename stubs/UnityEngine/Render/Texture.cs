// Stand-in for the Unity engine: Texture, Texture2D (real pixels, PNG/JPEG through StbImageSharp/StbImageWriteSharp), RenderTexture.
using System;
using System.IO;

namespace UnityEngine {
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	public class Texture : Object {
		internal int w, h;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}

	// Pixels row by row from the bottom-left corner, like Unity.
	public class Texture2D : Texture {
		internal Color[] pixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) {}
		/// <summary>
		/// The mipmap flag is ignored here; Unity builds a mip chain for the texture when it is
		/// true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { name = ""; Init(width, height, format); }
		void Init(int width, int height, TextureFormat f) {
			w = width; h = height; format = f; pixels = new Color[w * h];
			if (f == TextureFormat.RGB24) Array.Fill(pixels, Color.black);
		}
		static float B(float f) { return (float)Math.Round(Math.Clamp(f, 0f, 1f) * 255f) / 255f; }
		// Stored as the format keeps it: 8 bits a channel, no alpha in RGB24.
		Color Q(Color c) { return new Color(B(c.r), B(c.g), B(c.b), format == TextureFormat.RGB24 ? 1f : B(c.a)); }
		int At(int x, int y) { return ((y % h) + h) % h * w + ((x % w) + w) % w; }
		public Color GetPixel(int x, int y) { return pixels[At(x, y)]; }
		public void SetPixel(int x, int y, Color c) { pixels[At(x, y)] = Q(c); }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { SetPixels(0, 0, w, h, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			if (x < 0 || y < 0 || x + blockWidth > w || y + blockHeight > h || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Texture rectangle is out of bounds");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) pixels[(y + j) * w + x + i] = Q(colors[j * blockWidth + i]);
		}
		/// <summary>
		/// Empty: pixel changes are seen at once here, while Unity's Apply uploads them to the GPU.
		/// </summary>
		public void Apply() {}
		public void Apply(bool updateMipmaps) {}
		// Copies from RenderTexture.active; with none active (the screen) the pixels stay as they are.
		public void ReadPixels(Rect source, int destX, int destY) {
			RenderTexture rt = RenderTexture.active;
			if (rt == null) return;
			int sx = (int)source.x, sy = (int)source.y;
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++) {
					int px = sx + i, py = sy + j, dx = destX + i, dy = destY + j;
					if (px >= 0 && py >= 0 && px < rt.w && py < rt.h && dx >= 0 && dy >= 0 && dx < w && dy < h) pixels[dy * w + dx] = Q(rt.pixels != null ? rt.pixels[py * rt.w + px] : default);
				}
		}
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }
		public byte[] EncodeToPNG() {
			int n = format == TextureFormat.RGB24 ? 3 : 4, k = 0;
			byte[] data = new byte[w * h * n];
			for (int y = h - 1; y >= 0; y--)
				for (int x = 0; x < w; x++) {
					Color c = pixels[y * w + x];
					data[k++] = (byte)(B(c.r) * 255f); data[k++] = (byte)(B(c.g) * 255f); data[k++] = (byte)(B(c.b) * 255f);
					if (n == 4) data[k++] = (byte)(B(c.a) * 255f);
				}
			using (MemoryStream ms = new MemoryStream()) {
				new StbImageWriteSharp.ImageWriter().WritePng(data, w, h, n == 3 ? StbImageWriteSharp.ColorComponents.RedGreenBlue : StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}
		// PNG becomes ARGB32 and JPEG RGB24, like Unity; the texture takes the image's size.
		public bool LoadImage(byte[] data) {
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (img == null) return false;
			Init(img.Width, img.Height, data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 ? TextureFormat.RGB24 : TextureFormat.ARGB32);
			byte[] d = img.Data;
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++) {
					int s = ((h - 1 - y) * w + x) * 4;
					pixels[y * w + x] = Q(new Color(d[s] / 255f, d[s + 1] / 255f, d[s + 2] / 255f, d[s + 3] / 255f));
				}
			return true;
		}
	}

	public class RenderTexture : Texture {
		internal Color[] pixels; // null while nothing was drawn into it (Render draws nothing): all clear
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { name = ""; w = width; h = height; }
		/// <summary>
		/// Each call makes a new texture and ReleaseTemporary does nothing, while Unity reuses
		/// temporary textures from a pool.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static void ReleaseTemporary(RenderTexture temp) {}
	}
}
