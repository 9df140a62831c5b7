// Stand-in for UnityEngine.Resources (the Unity engine cannot be had here): files under Resources/ beside the
// program give TextAssets; prefabs that the project's start makes in code are registered under their path;
// anything else is null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The folder that plays Unity's Resources folder.</summary>
		public static string folder
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		/// <summary>For the project's start: makes obj what Load(path) gives. A GameObject becomes a prefab:
		/// it leaves the scene (never active, not found, not updated); Instantiate makes live copies.</summary>
		public static void register(string path, Object obj)
		{
			GameObject go = obj as GameObject;
			if(ReferenceEquals(go, null) && obj is Component) {
				go = ((Component)obj).gameObject;
			}
			if(!ReferenceEquals(go, null)) {
				GameObject root = go.transform.root.gameObject;
				root.isAsset = true;
				Player.refreshActivation(root);
			}
			registered[normalise(path)] = obj;
		}

		/// <summary>For the project's start: a new empty prefab registered under the path. Components added to it
		/// get no Awake (it is not in the scene); its Instantiate copies do.</summary>
		public static GameObject newPrefab(string path)
		{
			GameObject go = new GameObject(Path.GetFileName(path));
			register(path, go);
			return go;
		}

		private static string normalise(string path)
		{
			return path.Replace('\\', '/').Trim('/');
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if(path == null) {
				return null;
			}
			string key = normalise(path);
			Object obj;
			if(registered.TryGetValue(key, out obj) && obj != null && systemTypeInstance.IsInstanceOfType(obj)) {
				return obj;
			}
			if(!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) {
				return null;
			}
			string file = findFile(key);
			if(file == null) {
				return null;
			}
			TextAsset ta = new TextAsset(File.ReadAllBytes(file));
			ta.name = Path.GetFileName(key);
			return ta;
		}

		/// <summary>The file Resources/&lt;path&gt;.&lt;any extension&gt; (names compared without case), or null.</summary>
		private static string findFile(string key)
		{
			string dir = folder;
			string[] parts = key.Split('/');
			for(int i = 0; i < parts.Length - 1; i++) {
				dir = findEntry(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i], false);
				if(dir == null) {
					return null;
				}
			}
			if(!Directory.Exists(dir)) {
				return null;
			}
			string[] files = Directory.GetFiles(dir);
			Array.Sort(files, StringComparer.Ordinal);
			return findEntry(files, parts[parts.Length - 1], true);
		}

		private static string findEntry(string[] entries, string name, bool withoutExtension)
		{
			string caseless = null;
			foreach(string e in entries) {
				string n = withoutExtension ? Path.GetFileNameWithoutExtension(e) : Path.GetFileName(e);
				if(withoutExtension && e.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) {
					continue;
				}
				if(n == name) {
					return e;
				}
				if(caseless == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) {
					caseless = e;
				}
			}
			return caseless;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.finished = true;
			return op;
		}

		internal static void reset()
		{
			registered.Clear();
		}
	}
}
