// Stand-in for UnityEngine.Shader (the Unity engine cannot be had here): a named shader with its level of
// detail limits; Shader.Find hands back one shader per name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

		/// <summary>Limit on this shader's level of detail.</summary>
		public int maximumLOD = int.MaxValue;

		/// <summary>Queue materials with this shader use unless they set their own (Geometry).</summary>
		public int renderQueue
		{
			get { return 2000; }
		}

		/// <summary>The shader of that name (the same object on every call for a name).</summary>
		public static Shader Find(string name)
		{
			if(name == null) {
				return null;
			}
			Shader s;
			if(!byName.TryGetValue(name, out s) || s == null) {
				s = new Shader();
				s.name = name;
				byName[name] = s;
			}
			return s;
		}
	}
}
