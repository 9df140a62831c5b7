// Stand-in for UnityEngine.PlayerPrefs (the Unity engine cannot be had here): keyed ints, floats and strings
// kept in the file PlayerPrefs.txt under Application.persistentDataPath (written on every change and on Save).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public const string FILE_NAME = "PlayerPrefs.txt";

		private static SortedDictionary<string, object> values;

		private static string filePath
		{
			get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}

		private static SortedDictionary<string, object> prefs
		{
			get {
				if(values == null) {
					values = new SortedDictionary<string, object>(StringComparer.Ordinal);
					load();
				}
				return values;
			}
		}

		private static void load()
		{
			string path = filePath;
			if(!File.Exists(path)) {
				return;
			}
			foreach(string line in File.ReadAllLines(path, Encoding.UTF8)) {
				string[] parts = line.Split('\t');
				if(parts.Length != 3) {
					continue;
				}
				string key = unescape(parts[1]);
				string v = unescape(parts[2]);
				switch(parts[0]) {
				case "i":
					int i;
					if(int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
					break;
				case "f":
					float f;
					if(float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f;
					break;
				case "s":
					values[key] = v;
					break;
				}
			}
		}

		private static void write()
		{
			StringBuilder sb = new StringBuilder();
			foreach(KeyValuePair<string, object> p in prefs) {
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string v = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(escape(p.Key)).Append('\t').Append(escape(v)).Append('\n');
			}
			string path = filePath;
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, path, true);
		}

		private static string escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for(int i = 0; i < s.Length; i++) {
				char c = s[i];
				if(c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				} else {
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		private static void set(string key, object value)
		{
			if(key == null) {
				throw new ArgumentNullException("key");
			}
			prefs[key] = value;
			// Unity keeps changes in memory and writes them to its own store on Save or on quit;
			// this stub rewrites the whole file on every set. Unity also offers HasKey, DeleteKey
			// and DeleteAll, which this stub does not define, so a key can't be removed once it is
			// set.
			write();
		}

		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetFloat(string key, float value) { set(key, value); }
		public static void SetString(string key, string value) { set(key, value ?? ""); }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return key != null && prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return key != null && prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return key != null && prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void Save()
		{
			write();
		}

		/// <summary>Forgets the cached values: the next call reads the file under the current persistentDataPath.</summary>
		internal static void reset()
		{
			values = null;
		}
	}
}
