// Stand-in for UnityEngine.GUI (the Unity engine cannot be had here): the immediate-mode GUI draws nothing and
// is never clicked, so buttons answer false.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			return false;
		}
	}
}
