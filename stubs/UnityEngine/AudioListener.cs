// Stand-in for UnityEngine.AudioListener (the Unity engine cannot be had here): the ears of the scene; the
// global volume is kept as set (nothing is heard); Player.reset restores them.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;

		static AudioListener()
		{
			Player.onReset += () => { volume = 1f; };
		}
	}
}
