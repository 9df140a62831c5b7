// Stand-in for UnityEngine.SystemInfo (the Unity engine cannot be had here): facts about a plain desktop device.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string graphicsDeviceName { get { return "Stand-in Renderer"; } }
		public static string graphicsDeviceVersion { get { return "OpenGL ES 3.0 Stand-in"; } }
		public static int graphicsMemorySize { get { return 1024; } }
	}
}
