// Stand-in for UnityEngine.HumanBodyBones (the Unity engine cannot be had here): the bones of a humanoid
// avatar, as Animator.GetBoneTransform asks for them.
namespace UnityEngine
{
	public enum HumanBodyBones
	{
		RightHand = 18
	}
}
