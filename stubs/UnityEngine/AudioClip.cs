// Stand-in for UnityEngine.AudioClip (the Unity engine cannot be had here): a named sound with no samples; its
// length is 0 unless set.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		private float clipLength;

		public float length
		{
			get { return clipLength; }
			set { clipLength = value < 0f ? 0f : value; }
		}
	}
}
