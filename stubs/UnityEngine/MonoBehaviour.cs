// Stand-in for UnityEngine.MonoBehaviour (the Unity engine cannot be had here): the base of the game's scripts,
// with coroutines, Invoke and print. The messages themselves are found by name (see Messages and Player).
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Starts coroutines from an iterator, or from a method found by name through reflection on the
	/// classes below MonoBehaviour; the method must return IEnumerator and take at most one
	/// argument. New coroutines are handed to Player, run to their first yield at once, and are
	/// stopped through Player; Invoke timers are likewise queued there.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		public static void print(object message)
		{
			Debug.Log(message);
		}

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return startRoutine(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			System.Reflection.MethodInfo m = null;
			for(Type t = GetType(); t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach(System.Reflection.MethodInfo c in t.GetMethods(System.Reflection.BindingFlags.Instance
						| System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic
						| System.Reflection.BindingFlags.DeclaredOnly)) {
					if(c.Name == methodName && typeof(IEnumerator).IsAssignableFrom(c.ReturnType) && c.GetParameters().Length <= 1) {
						m = c;
						break;
					}
				}
			}
			if(m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try {
				routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			} catch(System.Reflection.TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e, this);
				return null;
			}
			return startRoutine(routine, methodName);
		}

		internal Coroutine startRoutine(IEnumerator routine, string methodName)
		{
			if(routine == null) {
				return null;
			}
			if(destroyed || !gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine, methodName);
			Player.addCoroutine(c);
			c.step();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			Player.stopCoroutines(this, c => c.methodName == methodName);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Player.stopCoroutines(this, c => c == routine);
		}

		public void StopAllCoroutines()
		{
			Player.stopCoroutines(this, c => true);
		}

		// ---- Invoke ----

		public void Invoke(string methodName, float time)
		{
			Player.addInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Player.addInvoke(this, methodName, time, repeatRate);
		}
	}
}
