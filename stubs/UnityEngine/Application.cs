// Stand-in for UnityEngine.Application (the Unity engine cannot be had here): level loading through the
// Player loop, the save folder given by the start, platform facts and Quit.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		private static string savePath;
		private static RuntimePlatform runningPlatform = RuntimePlatform.LinuxPlayer;

		public static string loadedLevelName { get; private set; } = "";

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static RuntimePlatform platform
		{
			get { return runningPlatform; }
		}

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The folder for saved files; made when first asked for.</summary>
		public static string persistentDataPath
		{
			get {
				if(savePath == null) {
					savePath = Path.Combine(AppContext.BaseDirectory, "save");
				}
				Directory.CreateDirectory(savePath);
				return savePath;
			}
		}

		/// <summary>For the start or a test: where persistentDataPath points.</summary>
		public static void setPersistentDataPath(string path)
		{
			savePath = path;
			PlayerPrefs.reset();
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static string temporaryCachePath
		{
			get {
				string p = Path.Combine(persistentDataPath, "cache");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static void LoadLevel(string name)
		{
			Player.requestLevel(name, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Player.requestLevel(name, op);
			return op;
		}

		internal static void setLoadedLevel(string name)
		{
			loadedLevelName = name;
		}

		/// <summary>Ends the Player loop (sets Player.quitRequested); OnApplicationQuit is sent at the end of the frame.</summary>
		public static void Quit()
		{
			Player.requestQuit();
		}

		/// <summary>Writes a blank picture of the screen size as PNG to the file (a relative name is taken in the save folder).</summary>
		public static void CaptureScreenshot(string filename)
		{
			CaptureScreenshot(filename, 1);
		}

		public static void CaptureScreenshot(string filename, int superSize)
		{
			string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			// Nothing is drawn: the picture is blank.
			int scale = Math.Max(1, superSize);
			File.WriteAllBytes(path, new Texture2D(Screen.width * scale, Screen.height * scale).EncodeToPNG());
		}

		internal static void reset(string persistentPath)
		{
			savePath = persistentPath;
			loadedLevelName = "";
			targetFrameRate = -1;
			runningPlatform = RuntimePlatform.LinuxPlayer;
		}
	}
}
