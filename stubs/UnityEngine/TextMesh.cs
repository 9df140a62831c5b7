// Stand-in for UnityEngine.TextMesh, TextAnchor, TextAlignment and FontStyle (the Unity engine cannot be had
// here): the text and its layout settings, kept as set; the screen picture reads the text and the renderer's
// bounds use an estimated box of it.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
		public int fontSize;
		public Color color = Color.white;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public float characterSize = 1f;
		public float lineSpacing = 1f;

		/// <summary>An estimate of the text's box in its own space (no glyphs are known here): a line is
		/// fontSize / 10 units high (fontSize 0: the font's 13) times characterSize and lineSpacing, a character half
		/// as wide as a line is high; placed by the anchor.</summary>
		internal Bounds localBounds()
		{
			string[] lines = (text ?? "").Split('\n');
			int longest = 0;
			foreach(string l in lines) {
				longest = System.Math.Max(longest, l.Length);
			}
			float lineHeight = (fontSize > 0 ? fontSize : 13) / 10f * characterSize;
			float h = lineHeight * (1f + (lines.Length - 1) * lineSpacing);
			float w = longest * lineHeight * 0.5f;
			int a = (int)anchor;
			float cx = a % 3 == 0 ? w / 2f : (a % 3 == 1 ? 0f : -w / 2f);
			float cy = a / 3 == 0 ? -h / 2f : (a / 3 == 1 ? 0f : h / 2f);
			return new Bounds(new Vector3(cx, cy, 0f), new Vector3(w, h, 0f));
		}
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}
}
