// Stand-in for UnityEngine.RenderTexture and RenderTextureFormat (the Unity engine cannot be had here): a
// render target's size and settings; nothing is rendered into it.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		private bool created;

		/// <summary>The render target that ReadPixels reads (null: the screen).</summary>
		public static RenderTexture active;

		public int depth;
		public RenderTextureFormat format = RenderTextureFormat.Default;

		public RenderTexture(int width, int height, int depth)
		{
			texWidth = width;
			texHeight = height;
			this.depth = depth;
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
		{
			this.format = format;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			return new RenderTexture(width, height, depthBuffer);
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if(temp != null) {
				temp.Release();
			}
		}

		public bool Create()
		{
			created = true;
			return true;
		}

		public void Release()
		{
			created = false;
		}

		public bool IsCreated()
		{
			return created;
		}
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2,
		RGB565 = 4,
		ARGB4444 = 5,
		Default = 7
	}
}
