// Stand-in for UnityEngine.Font (the Unity engine cannot be had here): a named font and its material; no glyphs.
namespace UnityEngine
{
	public class Font : Object
	{
		public Material material;

		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}
	}
}
