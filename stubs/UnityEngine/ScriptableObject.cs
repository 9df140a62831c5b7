// Stand-in for UnityEngine.ScriptableObject (the Unity engine cannot be had here): a script object that lives
// outside any GameObject; CreateInstance sends Awake and OnEnable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		internal static readonly List<ScriptableObject> living = new List<ScriptableObject>();

		public static ScriptableObject CreateInstance(string className)
		{
			Type t = Player.findType(className);
			if(t == null || !typeof(ScriptableObject).IsAssignableFrom(t) || t.IsAbstract) {
				Debug.LogWarning("Instance of " + className + " couldn't be created because there is no script with that name.");
				return null;
			}
			return CreateInstance(t);
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.start();
			return so;
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		/// <summary>Registers a new instance and sends Awake and OnEnable.</summary>
		internal void start()
		{
			living.Add(this);
			Messages.call(this, "Awake");
			if(!destroyed) {
				Messages.call(this, "OnEnable");
			}
		}

		internal override void destroyNow()
		{
			if(destroyed) {
				return;
			}
			Messages.call(this, "OnDisable");
			Messages.call(this, "OnDestroy");
			destroyed = true;
			living.Remove(this);
		}
	}
}
