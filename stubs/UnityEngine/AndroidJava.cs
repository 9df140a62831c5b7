// Stand-in for UnityEngine.AndroidJavaObject and AndroidJavaClass (the Unity engine cannot be had here): the
// bridge to Java on Android. There is no Java behind them: they answer as a phone would, a device whose UI mode
// type is normal (1), not a television (4); object results are empty handles (so chained calls do not fail) and
// other values are their type's default.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		internal AndroidJavaObject()
		{
		}

		private static T answer<T>(string name)
		{
			if(typeof(T) == typeof(AndroidJavaObject)) {
				return (T)(object)new AndroidJavaObject();
			}
			if(name == "getCurrentModeType") {
				return (T)(object)1;
			}
			if(name == "UI_MODE_TYPE_TELEVISION") {
				return (T)(object)4;
			}
			return default(T);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return answer<T>(methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			return answer<T>(fieldName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
