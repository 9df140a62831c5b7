// Stand-in for UnityEngine.TextAsset (the Unity engine cannot be had here): a file's bytes and its UTF-8 text.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] data;

		public TextAsset() : this(new byte[0])
		{
		}

		public TextAsset(byte[] data)
		{
			this.data = data ?? new byte[0];
		}

		public byte[] bytes
		{
			get { return (byte[])data.Clone(); }
		}

		public string text
		{
			get {
				int start = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, start, data.Length - start);
			}
		}

		public override string ToString()
		{
			return text;
		}
	}
}
