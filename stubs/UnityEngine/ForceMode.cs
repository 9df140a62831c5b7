// Stand-in for UnityEngine.ForceMode (the Unity engine cannot be had here).
namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}
}
