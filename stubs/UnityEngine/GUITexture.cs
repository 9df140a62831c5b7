// Stand-in for UnityEngine.GUITexture (the Unity engine cannot be had here): a flat screen image's texture,
// tint and pixel rectangle, kept as set; nothing is drawn.
namespace UnityEngine
{
	public class GUITexture : Behaviour
	{
		public Texture texture;
		/// <summary>Tint; Unity's default is half grey at half alpha.</summary>
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}
}
