// Stand-in for UnityEngine.Transform (the Unity engine cannot be had here): position, rotation and scale of a
// GameObject, local to its parent, with the parent/children tree and the conversions between spaces.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		private readonly List<Transform> children = new List<Transform>();
		private Vector3 localPos = Vector3.zero;
		private Quaternion localRot = Quaternion.identity;
		private Vector3 localScl = Vector3.one;

		internal Transform()
		{
		}

		// ---- tree ----

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if(ReferenceEquals(newParent, parentTransform)) {
				return;
			}
			if(!ReferenceEquals(newParent, null) && newParent.IsChildOf(this)) {
				Debug.LogError("Can't make '" + name + "' a child of its own child '" + newParent.name + "'");
				return;
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if(!ReferenceEquals(parentTransform, null)) {
				parentTransform.children.Remove(this);
			}
			parentTransform = newParent;
			if(!ReferenceEquals(newParent, null)) {
				newParent.children.Add(this);
				// A child of a kept root is kept too: only roots carry the flag.
				gameObject.keptOnLoad = false;
			}
			if(worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = ReferenceEquals(parentTransform, null) ? Vector3.one : parentTransform.lossyScale;
				localScl = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
			}
			Player.refreshActivation(gameObject);
		}

		internal void removeChild(Transform child)
		{
			children.Remove(child);
			child.parentTransform = null;
		}

		/// <summary>
		/// World axis-aligned bounds of a local box (center, extents) carried through this transform.
		/// </summary>
		internal Bounds localBoxToWorld(Vector3 lc, Vector3 le)
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for(int i = 0; i < 8; i++) {
				Vector3 corner = new Vector3(
					lc.x + ((i & 1) == 0 ? -le.x : le.x),
					lc.y + ((i & 2) == 0 ? -le.y : le.y),
					lc.z + ((i & 4) == 0 ? -le.z : le.z));
				Vector3 w = TransformPoint(corner);
				min = Vector3.Min(min, w);
				max = Vector3.Max(max, w);
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}

		/// <summary>This transform and every transform below it, parents before children.</summary>
		internal List<Transform> subtree()
		{
			List<Transform> list = new List<Transform>();
			addSubtree(list);
			return list;
		}

		private void addSubtree(List<Transform> list)
		{
			list.Add(this);
			foreach(Transform c in children.ToArray()) {
				c.addSubtree(list);
			}
		}

		public Transform root
		{
			get {
				Transform t = this;
				while(!ReferenceEquals(t.parentTransform, null)) {
					t = t.parentTransform;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			if(index < 0 || index >= children.Count) {
				throw new UnityException("Transform child out of bounds");
			}
			return children[index];
		}

		/// <summary>The child with that name, or the descendant at that path of names ("a/b"), inactive ones too.</summary>
		public Transform Find(string name)
		{
			if(name == null) {
				return null;
			}
			Transform t = this;
			foreach(string part in name.Split('/')) {
				if(part.Length == 0) {
					continue;
				}
				Transform next = null;
				foreach(Transform c in t.children) {
					if(c.gameObject.name == part) {
						next = c;
						break;
					}
				}
				if(ReferenceEquals(next, null)) {
					return null;
				}
				t = next;
			}
			return t;
		}

		public bool IsChildOf(Transform parent)
		{
			for(Transform t = this; !ReferenceEquals(t, null); t = t.parentTransform) {
				if(ReferenceEquals(t, parent)) {
					return true;
				}
			}
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			// This enumerates a copy of the child list taken when the loop starts, so children
			// added, removed or reparented during a foreach do not change what it visits. Unity's
			// enumerator reads the children by index as it goes, so there such changes are seen
			// mid-loop or shift the walk.
			return children.ToArray().GetEnumerator();
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Quaternion localRotation
		{
			get { return localRot; }
			set { localRot = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return ReferenceEquals(parentTransform, null) ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPosition = ReferenceEquals(parentTransform, null) ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTransform, null) ? localRot : parentTransform.rotation * localRot; }
			set { localRotation = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get {
				if(ReferenceEquals(parentTransform, null)) {
					return localScl;
				}
				// This multiplies the local scales up the parent chain and ignores rotation. Unity
				// instead reads the diagonal of the world rotation-and-scale matrix in the child's
				// own axes, so the two differ for a rotated child under a non-uniformly scaled
				// parent. For example, take a child with local scale one, turned 90° about z,
				// under a parent scaled (2, 1, 1): this code gives (2, 1, 1), while Unity gives
				// about (1, 2, 1). SetParent's kept-scale step inherits the same difference.
				return Vector3.Scale(parentTransform.lossyScale, localScl);
			}
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPos, localRot, localScl);
				return ReferenceEquals(parentTransform, null) ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		// ---- conversions ----

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localRot * Vector3.Scale(localScl, p) + localPos;
			return ReferenceEquals(parentTransform, null) ? v : parentTransform.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = ReferenceEquals(parentTransform, null) ? p : parentTransform.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRot) * (v - localPos);
			return new Vector3(div(v.x, localScl.x), div(v.y, localScl.y), div(v.z, localScl.z));
		}

		public Vector3 TransformDirection(Vector3 d)
		{
			return rotation * d;
		}

		public Vector3 InverseTransformDirection(Vector3 d)
		{
			return Quaternion.Inverse(rotation) * d;
		}

		private static float div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// ---- movement ----

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if(relativeTo == Space.World) {
				position = position + translation;
			} else {
				position = position + TransformDirection(translation);
			}
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			if(ReferenceEquals(relativeTo, null)) {
				position = position + translation;
			} else {
				position = position + relativeTo.TransformDirection(translation);
			}
		}

		public void Translate(float x, float y, float z, Transform relativeTo)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if(relativeTo == Space.Self) {
				localRotation = localRot * q;
			} else {
				rotation = q * rotation;
			}
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if(relativeTo == Space.Self) {
				localRotation = localRot * Quaternion.AngleAxis(angle, axis);
			} else {
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if(dir.sqrMagnitude > 1e-10f) {
				rotation = Quaternion.LookRotation(dir, worldUp);
			}
		}
	}
}
