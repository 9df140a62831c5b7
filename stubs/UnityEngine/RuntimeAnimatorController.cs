// Stand-in for UnityEngine.RuntimeAnimatorController (the Unity engine cannot be had here): an animator
// controller asset, known here by its clips (one state per clip, named after it).
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}
}
