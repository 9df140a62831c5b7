// Stand-in for UnityEngine.RenderTexture and RenderTextureFormat (the Unity engine cannot be had here): a
// render target's size and settings; nothing is rendered into it.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		/// <summary>The render target that ReadPixels reads (null: the screen).</summary>
		public static RenderTexture active;

		public int depth;

		public RenderTexture(int width, int height, int depth)
		{
			texWidth = width;
			texHeight = height;
			this.depth = depth;
		}
	}
}
