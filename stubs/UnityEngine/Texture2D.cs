// Stand-in for UnityEngine.Texture2D and TextureFormat (the Unity engine cannot be had here): keeps its pixels
// (row 0 at the bottom, as in Unity); EncodeToPNG and LoadImage really write and read PNG (StbImageWriteSharp,
// StbImageSharp). ReadPixels reads a blank screen, since nothing is drawn.
using System;
using System.IO;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		private Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			if(width < 0 || height < 0) {
				throw new ArgumentException("Texture2D: negative size " + width + "x" + height);
			}
			texWidth = width;
			texHeight = height;
			pixels = new Color[width * height];
		}

		public override int width
		{
			get { return texWidth; }
			set { throw new InvalidOperationException("Texture2D width can not be set; use Resize"); }
		}

		public override int height
		{
			get { return texHeight; }
			set { throw new InvalidOperationException("Texture2D height can not be set; use Resize"); }
		}

		private int wrap(int v, int size)
		{
			if(wrapMode == TextureWrapMode.Clamp) {
				return Math.Min(Math.Max(v, 0), size - 1);
			}
			int m = v % size;
			return m < 0 ? m + size : m;
		}

		public Color GetPixel(int x, int y)
		{
			if(texWidth == 0 || texHeight == 0) {
				return new Color(0f, 0f, 0f, 0f);
			}
			return pixels[wrap(y, texHeight) * texWidth + wrap(x, texWidth)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if(x < 0 || y < 0 || x >= texWidth || y >= texHeight) {
				return;
			}
			pixels[y * texWidth + x] = color;
		}

		/// <summary>The colour at texture coordinates (u, v) in 0..1, blended between the four nearest pixels.</summary>
		public Color GetPixelBilinear(float u, float v)
		{
			if(texWidth == 0 || texHeight == 0) {
				return new Color(0f, 0f, 0f, 0f);
			}
			float fx = u * texWidth - 0.5f;
			float fy = v * texHeight - 0.5f;
			int x0 = (int)Math.Floor(fx);
			int y0 = (int)Math.Floor(fy);
			float tx = fx - x0;
			float ty = fy - y0;
			Color bottom = Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color top = Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.Lerp(bottom, top, ty);
		}

		/// <summary>Uploads the pixels to the graphics card in Unity; nothing to do here.</summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		/// <summary>Copies a rectangle of the screen to (destX, destY). Nothing is drawn here, so the screen
		/// reads as opaque black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int w = (int)source.width;
			int h = (int)source.height;
			for(int j = 0; j < h; j++) {
				for(int i = 0; i < w; i++) {
					SetPixel(destX + i, destY + j, Color.black);
				}
			}
		}

		/// <summary>The pixels as a PNG file (RGBA, 8 bits a channel).</summary>
		public byte[] EncodeToPNG()
		{
			byte[] rgba = new byte[texWidth * texHeight * 4];
			for(int y = 0; y < texHeight; y++) {
				// PNG rows run from the top; Unity's row 0 is the bottom.
				int srcRow = (texHeight - 1 - y) * texWidth;
				for(int x = 0; x < texWidth; x++) {
					Color32 c = pixels[srcRow + x];
					int o = (y * texWidth + x) * 4;
					rgba[o] = c.r;
					rgba[o + 1] = c.g;
					rgba[o + 2] = c.b;
					rgba[o + 3] = c.a;
				}
			}
			using(MemoryStream ms = new MemoryStream()) {
				StbImageWriteSharp.ImageWriter writer = new StbImageWriteSharp.ImageWriter();
				writer.WritePng(rgba, texWidth, texHeight, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
				return ms.ToArray();
			}
		}

		/// <summary>Replaces size and pixels with a PNG or JPG image's; false (texture unchanged) when the data is
		/// not an image.</summary>
		public bool LoadImage(byte[] data)
		{
			if(data == null || data.Length == 0) {
				return false;
			}
			StbImageSharp.ImageResult img;
			try {
				img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			} catch(Exception) {
				return false;
			}
			if(img == null || img.Data == null) {
				return false;
			}
			texWidth = img.Width;
			texHeight = img.Height;
			pixels = new Color[texWidth * texHeight];
			for(int y = 0; y < texHeight; y++) {
				int dstRow = (texHeight - 1 - y) * texWidth;
				for(int x = 0; x < texWidth; x++) {
					int o = (y * texWidth + x) * 4;
					pixels[dstRow + x] = new Color32(img.Data[o], img.Data[o + 1], img.Data[o + 2], img.Data[o + 3]);
				}
			}
			return true;
		}
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		RGBA4444 = 13,
		BGRA32 = 14
	}
}
