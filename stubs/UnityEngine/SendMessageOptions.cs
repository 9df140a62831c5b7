// Stand-in for UnityEngine.SendMessageOptions and UnityEngine.Space (the Unity engine cannot be had here).
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum Space
	{
		World = 0,
		Self = 1
	}
}
