// Stand-in for UnityEngine.Texture, TextureWrapMode and FilterMode (the Unity engine cannot be had here): an
// image's size and sampling settings; art loaded by the game has none of its pixels here.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int texWidth;
		internal int texHeight;

		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;

		public virtual int width
		{
			get { return texWidth; }
			set { texWidth = value; }
		}

		public virtual int height
		{
			get { return texHeight; }
			set { texHeight = value; }
		}
	}

	public enum TextureWrapMode
	{
		Repeat = 0,
		Clamp = 1
	}
}
