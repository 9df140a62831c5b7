// Stand-in for UnityEngine.QueryTriggerInteraction (the Unity engine cannot be had here): whether a physics query
// reports trigger colliders.
namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		UseGlobal = 0,
		Ignore = 1,
		Collide = 2
	}
}
