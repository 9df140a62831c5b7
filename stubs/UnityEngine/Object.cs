// Stand-in for UnityEngine.Object (the Unity engine cannot be had here): the base of every engine object.
// Compares equal to null once destroyed, converts to bool; Destroy takes effect at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId = 1;

		private readonly int instanceId;
		private string objectName = "";
		internal bool destroyed;

		public Object()
		{
			instanceId = nextInstanceId++;
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			if(ReferenceEquals(other, null)) {
				return !isAlive(this);
			}
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		private static bool isAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aAlive = isAlive(a);
			bool bAlive = isAlive(b);
			if(!aAlive || !bAlive) {
				return !aAlive && !bAlive;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return isAlive(o);
		}

		/// <summary>Destroys the object at the end of this frame (or after t seconds of game time).</summary>
		public static void Destroy(Object obj, float t)
		{
			if(!isAlive(obj)) {
				return;
			}
			if(obj is Transform) {
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the GameObject instead.");
				return;
			}
			Player.scheduleDestroy(obj, t);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>Really destroys the object: messages, unlinking, marking as destroyed.</summary>
		internal virtual void destroyNow()
		{
			destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if(ReferenceEquals(go, null)) {
				Component c = target as Component;
				if(!ReferenceEquals(c, null)) {
					go = c.gameObject;
				}
			}
			if(isAlive(go)) {
				go.transform.root.gameObject.keptOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.instantiate(original, false, Vector3.zero, Quaternion.identity);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.instantiate(original, true, position, rotation);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		/// <summary>Components of the type (or a subclass) on active objects, GameObjects that are active,
		/// and living ScriptableObjects of the type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			if(typeof(GameObject).IsAssignableFrom(type)) {
				foreach(GameObject go in Player.sceneObjects()) {
					if(go.activeInHierarchy) {
						found.Add(go);
					}
				}
			} else if(typeof(Component).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Component))) {
				foreach(GameObject go in Player.sceneObjects()) {
					if(!go.activeInHierarchy) {
						continue;
					}
					foreach(Component c in go.componentList) {
						if(type.IsInstanceOfType(c) && !c.destroyed) {
							found.Add(c);
						}
					}
				}
			}
			if(typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(ScriptableObject))) {
				foreach(ScriptableObject so in ScriptableObject.living) {
					if(type.IsInstanceOfType(so) && !so.destroyed) {
						found.Add(so);
					}
				}
			}
			// As in Unity, the array is of the type asked for, so "as WorldRegion[]" works on it.
			if(!typeof(Object).IsAssignableFrom(type)) {
				return found.ToArray();
			}
			Object[] typed = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(typed);
			return typed;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] result = new T[all.Length];
			for(int i = 0; i < all.Length; i++) {
				result[i] = (T)all[i];
			}
			return result;
		}
	}
}
