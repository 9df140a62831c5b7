// Stand-in for UnityEngine.AnimatorStateInfo (the Unity engine cannot be had here): what an Animator tells of
// a state on a layer.
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int fullHash;
		internal int shortHash;
		internal float normalized;
		internal float stateLength;
		internal float stateSpeed;
		internal bool looping;

		public int fullPathHash { get { return fullHash; } }
		public int shortNameHash { get { return shortHash; } }
		/// <summary>The full path hash, as in Unity.</summary>
		public int nameHash { get { return fullHash; } }
		/// <summary>States have no tags here.</summary>
		public int tagHash { get { return 0; } }
		public float normalizedTime { get { return normalized; } }
		public float length { get { return stateLength; } }
		public float speed { get { return stateSpeed; } }
		public bool loop { get { return looping; } }

		/// <summary>True when the name (short, or with its layer as "Base Layer.Name") is this state's.</summary>
		public bool IsName(string name)
		{
			int h = Animator.StringToHash(name);
			return h == fullHash || h == shortHash;
		}

		/// <summary>False: states have no tags here.</summary>
		public bool IsTag(string tag)
		{
			return false;
		}
	}
}
