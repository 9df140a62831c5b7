// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (the Unity engine cannot be had here): the
// bridge to Java on Android. The platform is never Android here, so there is no Java behind them: object results
// are empty handles (so chained calls do not fail) and value results are their type's default.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		internal AndroidJavaObject()
		{
		}

		private static T nothing<T>()
		{
			if(typeof(T) == typeof(AndroidJavaObject)) {
				return (T)(object)new AndroidJavaObject();
			}
			if(typeof(T) == typeof(AndroidJavaClass)) {
				return (T)(object)new AndroidJavaClass("");
			}
			return default(T);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return nothing<T>();
		}

		public T GetStatic<T>(string fieldName)
		{
			return nothing<T>();
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
