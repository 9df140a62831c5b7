// Part of the stand-in for the Unity engine (the engine cannot be had here): Object.Instantiate. A GameObject is
// cloned with its children and components; a script's fields are copied as Unity's serialisation would (public
// or [SerializeField] fields of types Unity keeps; [Serializable] classes deep; arrays and lists as new ones),
// an engine component's fields all; references to objects inside the clone point to their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private const int MAX_DEPTH = 7;

		internal static Object instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if(ReferenceEquals(original, null) || original.destroyed) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if(!ReferenceEquals(comp, null)) {
				go = comp.gameObject;
			}
			if(!ReferenceEquals(go, null)) {
				Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				GameObject clone = cloneHierarchy(go, map, place, position, rotation);
				return ReferenceEquals(comp, null) ? (Object)clone : (Object)map[comp];
			}
			ScriptableObject so = original as ScriptableObject;
			Object copy = so != null ? (Object)Activator.CreateInstance(original.GetType(), true) : newInstance(original.GetType());
			copy.name = original.name + "(Clone)";
			copyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), so == null || isEngineType(original.GetType()));
			if(so != null) {
				((ScriptableObject)copy).start();
			}
			return copy;
		}

		private static Object newInstance(Type t)
		{
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if(ctor != null) {
				return (Object)ctor.Invoke(null);
			}
			Object o = (Object)RuntimeHelpers.GetUninitializedObject(t);
			// An object made without its constructor still needs its own identity.
			FieldInfo id = typeof(Object).GetField("instanceId", BindingFlags.Instance | BindingFlags.NonPublic);
			id.SetValue(o, ((Object)Activator.CreateInstance(typeof(Object))).GetInstanceID());
			return o;
		}

		private static GameObject cloneHierarchy(GameObject original, Dictionary<object, object> map, bool place, Vector3 position, Quaternion rotation)
		{
			List<Transform> all = original.transform.subtree();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			foreach(Transform t in all) {
				GameObject src = t.gameObject;
				GameObject dst = new GameObject(src.name, true);
				dst.layer = src.layer;
				dst.tag = src.tag;
				map[src] = dst;
				map[t] = dst.transform;
				if(t != original.transform) {
					dst.transform.SetParent((Transform)map[t.parent], false);
				}
				dst.transform.localPosition = t.localPosition;
				dst.transform.localRotation = t.localRotation;
				dst.transform.localScale = t.localScale;
				foreach(Component c in src.componentList) {
					if(c is Transform || c.destroyed) {
						continue;
					}
					Component d = dst.createComponent(c.GetType());
					map[c] = d;
					pairs.Add(new KeyValuePair<Component, Component>(c, d));
				}
			}
			foreach(KeyValuePair<Component, Component> p in pairs) {
				copyFields(p.Key, p.Value, map, isEngineType(p.Key.GetType()));
				Behaviour b = p.Key as Behaviour;
				if(b != null) {
					((Behaviour)p.Value).setEnabledQuietly(b.enabled);
				}
			}
			GameObject root = (GameObject)map[original];
			root.name = original.name + "(Clone)";
			root.transform.position = place ? position : original.transform.position;
			root.transform.rotation = place ? rotation : original.transform.rotation;
			foreach(Transform t in all) {
				GameObject dst = (GameObject)map[t.gameObject];
				dst.setActiveQuietly(t.gameObject.activeSelf);
			}
			Player.refreshActivation(root);
			return root;
		}

		private static bool isEngineType(Type t)
		{
			return t.Assembly == typeof(Object).Assembly;
		}

		/// <summary>Is this a base class whose fields are the object's identity and engine state?</summary>
		private static bool isCoreType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);
		}

		private static void copyFields(object src, object dst, Dictionary<object, object> map, bool allFields)
		{
			copyFields(src, dst, map, allFields, 0);
		}

		private static void copyFields(object src, object dst, Dictionary<object, object> map, bool allFields, int depth)
		{
			for(Type t = src.GetType(); t != null && !isCoreType(t); t = t.BaseType) {
				bool engine = allFields || isEngineType(t);
				foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if(!engine && !isSerialized(f)) {
						continue;
					}
					f.SetValue(dst, copyValue(f.GetValue(src), map, engine, depth));
				}
			}
		}

		private static bool isSerialized(FieldInfo f)
		{
			if(f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) {
				return false;
			}
			if(!f.IsPublic && f.GetCustomAttribute(typeof(SerializeField)) == null) {
				return false;
			}
			return serializableType(f.FieldType, 0);
		}

		private static bool serializableType(Type t, int depth)
		{
			if(t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) {
				return true;
			}
			if(t.IsArray) {
				return t.GetArrayRank() == 1 && depth == 0 && serializableType(t.GetElementType(), 1);
			}
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				return depth == 0 && serializableType(t.GetGenericArguments()[0], 1);
			}
			if(t.IsValueType && isEngineType(t)) {
				return true;
			}
			if(t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) {
				return false;
			}
			return (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly;
		}

		private static object copyValue(object v, Dictionary<object, object> map, bool engine, int depth)
		{
			if(v == null) {
				return null;
			}
			Object o = v as Object;
			if(!ReferenceEquals(o, null)) {
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = v.GetType();
			if(t.IsPrimitive || t.IsEnum || v is string) {
				return v;
			}
			Array a = v as Array;
			if(a != null) {
				if(a.Rank != 1) {
					return a.Clone();
				}
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for(int i = 0; i < a.Length; i++) {
					copy.SetValue(copyValue(a.GetValue(i), map, engine, depth + 1), i);
				}
				return copy;
			}
			if(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach(object e in (IList)v) {
					list.Add(copyValue(e, map, engine, depth + 1));
				}
				return list;
			}
			// A struct is returned as it stands, so an Object reference inside a script's
			// serialisable struct still points into the original hierarchy, and an array or list
			// held in it stays shared. Unity instead gives the clone its own copy of the struct's
			// contents, with references into the cloned hierarchy remapped to the copies.
			if(t.IsValueType) {
				return v;
			}
			if(engine) {
				IDictionary dict = v as IDictionary;
				if(dict != null && t.GetConstructor(Type.EmptyTypes) != null) {
					IDictionary copy = (IDictionary)Activator.CreateInstance(t);
					foreach(DictionaryEntry e in dict) {
						copy[copyValue(e.Key, map, engine, depth + 1)] = copyValue(e.Value, map, engine, depth + 1);
					}
					return copy;
				}
				return v;
			}
			// A [Serializable] class of the game's: a deep copy, as far as Unity's serialisation goes.
			if(depth >= MAX_DEPTH || (t.Attributes & TypeAttributes.Serializable) == 0 || t.IsAbstract) {
				return v;
			}
			object obj;
			ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			obj = ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
			copyFields(v, obj, map, false, depth + 1);
			return obj;
		}
	}
}
