// Stand-in for UnityEngine.GameObject (the Unity engine cannot be had here): a named object with a Transform
// and components, a tag, a layer and an active flag; static Find and FindWithTag look among active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> componentList = new List<Component>();
		private Transform ownTransform;
		private bool selfActive = true;
		private string ownTag = "Untagged";
		private int ownLayer;
		/// <summary>Kept when a new level loads (DontDestroyOnLoad on the root).</summary>
		internal bool keptOnLoad;
		/// <summary>A prefab made in code (Resources.register): not part of the scene, never active.</summary>
		internal bool isAsset;
		/// <summary>The active state that OnEnable/OnDisable were last sent for.</summary>
		internal bool activeSent;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, new Type[0])
		{
		}

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.attach(this);
			componentList.Add(ownTransform);
			Player.registerObject(this);
			activeSent = activeInHierarchy;
			if(components != null) {
				foreach(Type t in components) {
					AddComponent(t);
				}
			}
		}

		/// <summary>Made by Instantiate: no components yet but the Transform, inactive until activated.</summary>
		internal GameObject(string name, bool forClone)
		{
			this.name = name;
			selfActive = false;
			ownTransform = new Transform();
			ownTransform.attach(this);
			componentList.Add(ownTransform);
			Player.registerObject(this);
			activeSent = false;
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer
		{
			get { return ownLayer; }
			set { ownLayer = value; }
		}

		public string tag
		{
			get { return ownTag; }
			// Any string is accepted as a tag here, and null becomes "Untagged". Unity throws for
			// a tag that is not defined in the project, while in this stub an undefined tag is
			// simply stored, and the tag searches return nothing for it.
			set { ownTag = value ?? "Untagged"; }
		}

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get {
				if(destroyed || !selfActive) {
					return false;
				}
				Transform p = ownTransform.parent;
				if(ReferenceEquals(p, null)) {
					return !isAsset;
				}
				return p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			// A destroyed object ignores SetActive silently in this stub, unlike Unity, where
			// calling it on a destroyed GameObject throws a MissingReferenceException.
			if(destroyed) {
				return;
			}
			selfActive = value;
			Player.refreshActivation(this);
		}

		internal void setActiveQuietly(bool value)
		{
			selfActive = value;
		}

		public bool CompareTag(string tag)
		{
			return ownTag == tag;
		}

		// ---- components ----

		public Component AddComponent(Type componentType)
		{
			// A destroyed object gives null in this stub, unlike Unity, which throws a
			// MissingReferenceException when AddComponent is called on a destroyed GameObject.
			if(destroyed) {
				return null;
			}
			if(typeof(Transform).IsAssignableFrom(componentType)) {
				Debug.LogError("Can't add a Transform: a GameObject has one already");
				return ownTransform;
			}
			foreach(object a in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
				RequireComponent rc = (RequireComponent)a;
				foreach(Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 }) {
					if(req != null && GetComponent(req) == null && !req.IsAbstract) {
						AddComponent(req);
					}
				}
			}
			Component c = createComponent(componentType);
			Player.componentAdded(c);
			return c;
		}

		/// <summary>Creates and attaches a component without sending any message.</summary>
		internal Component createComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.attach(this);
			componentList.Add(c);
			if(c is MonoBehaviour) {
				Player.registerBehaviour((MonoBehaviour)c);
			}
			c.onAttached();
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach(Component c in componentList) {
				if(type.IsInstanceOfType(c) && !c.destroyed) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach(Component c in componentList) {
				if(c is T && !c.destroyed) {
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach(Component c in componentList) {
				if(c is T && !c.destroyed) {
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		private void collect(Type type, List<Component> list)
		{
			foreach(Component c in componentList) {
				if(type.IsInstanceOfType(c) && !c.destroyed) {
					list.Add(c);
				}
			}
		}

		public Component GetComponentInChildren(Type type)
		{
			return GetComponentInChildren(type, false);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			foreach(Transform t in ownTransform.subtree()) {
				if(!includeInactive && !t.gameObject.activeInHierarchy) {
					continue;
				}
				Component c = t.gameObject.GetComponent(type);
				if(c != null) {
					return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T), false);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			foreach(Transform t in ownTransform.subtree()) {
				if(!includeInactive && !t.gameObject.activeInHierarchy) {
					continue;
				}
				t.gameObject.collect(type, list);
			}
			return typedArray(type, list);
		}

		/// <summary>As in Unity, an array of the type asked for (when it is a component class).</summary>
		private static Component[] typedArray(Type type, List<Component> list)
		{
			if(!typeof(Component).IsAssignableFrom(type)) {
				return list.ToArray();
			}
			Component[] typed = (Component[])Array.CreateInstance(type, list.Count);
			list.CopyTo(typed);
			return typed;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			Component[] all = GetComponentsInChildren(typeof(T), includeInactive);
			T[] result = new T[all.Length];
			for(int i = 0; i < all.Length; i++) {
				result[i] = (T)(object)all[i];
			}
			return result;
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.sendToObject(this, methodName, value, true);
			if(!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// ---- finding ----

		/// <summary>The active object with that name, or with that path of names ("a/b", "/root/b").</summary>
		public static GameObject Find(string name)
		{
			if(name == null) {
				return null;
			}
			bool rooted = name.StartsWith("/");
			string[] parts = (rooted ? name.Substring(1) : name).Split('/');
			foreach(GameObject go in Player.sceneObjects()) {
				if(go.activeInHierarchy && matchesPath(go.ownTransform, parts, rooted)) {
					return go;
				}
			}
			return null;
		}

		private static bool matchesPath(Transform t, string[] parts, bool rooted)
		{
			for(int i = parts.Length - 1; i >= 0; i--) {
				if(ReferenceEquals(t, null) || t.gameObject.name != parts[i]) {
					return false;
				}
				t = t.parent;
			}
			return !rooted || ReferenceEquals(t, null);
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach(GameObject go in Player.sceneObjects()) {
				if(go.activeInHierarchy && go.ownTag == tag) {
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach(GameObject go in Player.sceneObjects()) {
				if(go.activeInHierarchy && go.ownTag == tag) {
					list.Add(go);
				}
			}
			return list.ToArray();
		}

		// ---- destruction ----

		internal override void destroyNow()
		{
			if(destroyed) {
				return;
			}
			List<Transform> all = ownTransform.subtree();
			// OnDisable for everything that was enabled, then OnDestroy, children before parents last.
			foreach(Transform t in all) {
				GameObject go = t.gameObject;
				if(go.activeSent) {
					go.activeSent = false;
					foreach(Component c in go.componentList.ToArray()) {
						Player.sendDisable(c);
					}
				}
			}
			foreach(Transform t in all) {
				foreach(Component c in t.gameObject.componentList.ToArray()) {
					Player.sendDestroy(c);
				}
			}
			if(!ReferenceEquals(ownTransform.parent, null)) {
				ownTransform.parent.removeChild(ownTransform);
			}
			foreach(Transform t in all) {
				GameObject go = t.gameObject;
				foreach(Component c in go.componentList) {
					c.destroyed = true;
					c.onDestroyed();
				}
				go.destroyed = true;
				Player.unregisterObject(go);
			}
		}
	}
}
