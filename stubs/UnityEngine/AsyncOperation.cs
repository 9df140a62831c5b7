// Stand-in for UnityEngine.AsyncOperation (the Unity engine cannot be had here): a level load under way;
// done at the end of the frame that asked for it.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool finished;

		public bool isDone
		{
			get { return finished; }
		}

		public float progress
		{
			get { return finished ? 1f : 0f; }
		}
	}
}
