// Stand-in for UnityEngine.RaycastHit (the Unity engine cannot be had here): where a ray met a collider's box.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		/// <summary>No texture mapping on a box: always zero.</summary>
		public Vector2 textureCoord { get; internal set; }

		public Transform transform
		{
			get {
				if(collider == null) {
					return null;
				}
				Rigidbody rb = collider.attachedRigidbody;
				return rb != null ? rb.transform : collider.transform;
			}
		}
	}
}
