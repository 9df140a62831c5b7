// Stand-in for UnityEngine.AnimatorStateInfo (the Unity engine cannot be had here): what an Animator tells of
// a state on a layer.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int fullHash;
		internal float stateLength;

		/// <summary>The full path hash, as in Unity.</summary>
		public int nameHash { get { return fullHash; } }
		public float length { get { return stateLength; } }
	}
}
