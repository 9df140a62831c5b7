// Stand-in for UnityEngine.AudioListener (the Unity engine cannot be had here): the ears of the scene; the
// global volume and pause switch are kept as set (nothing is heard); Player.reset restores them.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;

		static AudioListener()
		{
			Player.onReset += () => { volume = 1f; pause = false; };
		}
	}
}
