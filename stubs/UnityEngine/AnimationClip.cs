// Stand-in for UnityEngine.AnimationClip (the Unity engine cannot be had here): a named clip and its curves.
// A clip has no length unless one is set or its curves have keys (then the last key's time); the curves are kept
// but not applied to any object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		private float setLength;
		private readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();

		public bool legacy;
		public WrapMode wrapMode = WrapMode.Default;

		/// <summary>Seconds: the length set, or the time of the last key of its curves (0 without either).</summary>
		public float length
		{
			get
			{
				float len = setLength;
				foreach(AnimationCurve c in curves.Values) {
					foreach(Keyframe k in c.keys) {
						len = Math.Max(len, k.time);
					}
				}
				return len;
			}
			set { setLength = value < 0f ? 0f : value; }
		}

		/// <summary>Sets the curve for the property of the component of that type on the object at relativePath
		/// ("" for the animated object itself); a null curve removes it.</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			string key = relativePath + "|" + (type == null ? "" : type.FullName) + "|" + propertyName;
			if(curve == null) {
				curves.Remove(key);
			} else {
				curves[key] = curve;
			}
		}
	}
}
