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
		public static int loadedLevel { get; private set; }
		public static int levelCount { get { return Player.sceneNames.Count; } }
		public static bool isLoadingLevel { get { return Player.loadingLevel; } }

		public static bool isEditor
		{
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isMobilePlatform
		{
			get { return runningPlatform == RuntimePlatform.Android || runningPlatform == RuntimePlatform.IPhonePlayer; }
		}

		public static RuntimePlatform platform
		{
			get { return runningPlatform; }
		}

		/// <summary>For the start or a test: the platform that the game believes it runs on (LinuxPlayer by default).</summary>
		public static void setPlatform(RuntimePlatform p)
		{
			runningPlatform = p;
		}

		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static string unityVersion { get { return "4.6.0f3"; } }
		public static string version { get { return "2.41"; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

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

		public static string streamingAssetsPath
		{
			get { return Path.Combine(dataPath, "StreamingAssets"); }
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

		public static void LoadLevel(int index)
		{
			LoadLevel(levelName(index));
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Player.requestLevel(name, op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return LoadLevelAsync(levelName(index));
		}

		private static string levelName(int index)
		{
			if(index >= 0 && index < Player.sceneNames.Count) {
				return Player.sceneNames[index];
			}
			return "Level" + index;
		}

		internal static void setLoadedLevel(string name, int index)
		{
			loadedLevelName = name;
			loadedLevel = index < 0 ? 0 : index;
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

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		internal static void reset(string persistentPath)
		{
			savePath = persistentPath;
			loadedLevelName = "";
			loadedLevel = 0;
			targetFrameRate = -1;
			runningPlatform = RuntimePlatform.LinuxPlayer;
		}
	}
}
