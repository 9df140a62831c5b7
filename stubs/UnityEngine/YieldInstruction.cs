// Stand-in for UnityEngine.YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate and
// CustomYieldInstruction (the Unity engine cannot be had here): what a coroutine can wait for.
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	/// <summary>Waits the given seconds of scaled game time (never ends while Time.timeScale is 0).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Waits until the end of the current frame.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
