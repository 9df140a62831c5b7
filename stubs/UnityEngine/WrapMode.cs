// Stand-in for UnityEngine.WrapMode and AnimationBlendMode (the Unity engine cannot be had here): how an
// animation treats time past its end, and how it mixes with others.
namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend = 0,
		Additive = 1
	}
}
