// Part of the stand-in for the Unity engine (the engine cannot be had here): finds script messages (Awake,
// Update, OnTriggerEnter, SendMessage targets...) by name through reflection, at any access level, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache =
			new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		/// <summary>The methods of that name that the most derived script class declaring it has.</summary>
		private static MethodInfo[] methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if(!cache.TryGetValue(type, out byName)) {
				byName = new Dictionary<string, MethodInfo[]>();
				cache[type] = byName;
			}
			MethodInfo[] found;
			if(byName.TryGetValue(name, out found)) {
				return found;
			}
			found = new MethodInfo[0];
			for(Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject)
					&& t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				List<MethodInfo> list = new List<MethodInfo>();
				foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if(m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) {
						list.Add(m);
					}
				}
				if(list.Count > 0) {
					found = list.ToArray();
					break;
				}
			}
			byName[name] = found;
			return found;
		}

		private static MethodInfo choose(MethodInfo[] candidates, object arg, bool hasArg)
		{
			MethodInfo noArgMethod = null;
			MethodInfo oneArgMethod = null;
			foreach(MethodInfo m in candidates) {
				ParameterInfo[] ps = m.GetParameters();
				if(ps.Length == 0) {
					noArgMethod = noArgMethod ?? m;
				} else if(oneArgMethod == null) {
					Type pt = ps[0].ParameterType;
					if(arg == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(arg)) {
						oneArgMethod = m;
					}
				}
			}
			if(hasArg && arg != null) {
				return oneArgMethod ?? noArgMethod;
			}
			return noArgMethod ?? oneArgMethod;
		}

		/// <summary>Calls the message on a script (MonoBehaviour or ScriptableObject). A message returning
		/// IEnumerator is started as a coroutine. Exceptions are logged, as the engine does. Returns whether the
		/// script has the message.</summary>
		internal static bool call(object target, string name, object arg, bool hasArg)
		{
			if(!(target is MonoBehaviour) && !(target is ScriptableObject)) {
				return false;
			}
			MethodInfo[] candidates = methods(target.GetType(), name);
			if(candidates.Length == 0) {
				return false;
			}
			MethodInfo m = choose(candidates, arg, hasArg);
			if(m == null) {
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": the argument does not fit");
				return true;
			}
			object[] args;
			if(m.GetParameters().Length == 0) {
				args = null;
			} else {
				ParameterInfo p = m.GetParameters()[0];
				object a = arg;
				if(a == null && p.ParameterType.IsValueType) {
					a = p.HasDefaultValue && p.DefaultValue != null ? p.DefaultValue : Activator.CreateInstance(p.ParameterType);
				}
				args = new object[] { a };
			}
			object result;
			try {
				result = m.Invoke(target, args);
			} catch(TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e, target as Object);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			MonoBehaviour mb = target as MonoBehaviour;
			if(routine != null && mb != null) {
				mb.startRoutine(routine, name);
			}
			return true;
		}

		internal static bool call(object target, string name)
		{
			return call(target, name, null, false);
		}

		/// <summary>Sends a message to every script on an active GameObject (enabled or not).</summary>
		internal static bool sendToObject(GameObject go, string name, object arg, bool hasArg)
		{
			if(ReferenceEquals(go, null) || !go.activeInHierarchy) {
				return false;
			}
			bool received = false;
			foreach(Component c in go.componentList.ToArray()) {
				if(c is MonoBehaviour && !c.destroyed && call(c, name, arg, hasArg)) {
					received = true;
				}
			}
			return received;
		}
	}
}
