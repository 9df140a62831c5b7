// Stand-in for UnityEngine.Component (the Unity engine cannot be had here): a part of a GameObject, with the
// GameObject's lookups and messages forwarded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		private GameObject owner;

		internal void attach(GameObject go)
		{
			owner = go;
		}

		/// <summary>Hook for engine components (same assembly): called once the component is on its GameObject.</summary>
		internal virtual void onAttached()
		{
		}

		/// <summary>Hook for engine components (same assembly): called when the component has been destroyed.</summary>
		internal virtual void onDestroyed()
		{
		}

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return ReferenceEquals(owner, null) ? null : owner.transform; }
		}

		public override string name
		{
			get { return ReferenceEquals(owner, null) ? "" : owner.name; }
			set { if(!ReferenceEquals(owner, null)) owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponentInChildren(Type t) { return owner.GetComponentInChildren(t); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }

		internal override void destroyNow()
		{
			if(destroyed) {
				return;
			}
			if(!ReferenceEquals(owner, null) && owner.activeSent) {
				Player.sendDisable(this);
			}
			Player.sendDestroy(this);
			destroyed = true;
			if(!ReferenceEquals(owner, null)) {
				owner.componentList.Remove(this);
			}
			onDestroyed();
		}
	}
}
