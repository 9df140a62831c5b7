// Stand-in for UnityEngine.MeshCollider (the Unity engine cannot be had here): the box of its mesh's bounds (its
// own sharedMesh, else the MeshFilter's); without a mesh that has vertices, a unit box scaled by the transform.
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;

		internal override void localBox(out Vector3 c, out Vector3 s)
		{
			Mesh m = sharedMesh;
			if(m == null && !ReferenceEquals(gameObject, null)) {
				MeshFilter mf = gameObject.GetComponent<MeshFilter>();
				if(mf != null) {
					m = mf.sharedMesh;
				}
			}
			if(m != null && m.vertexCount > 0) {
				Bounds b = m.bounds;
				c = b.center;
				s = b.size;
			} else {
				c = Vector3.zero;
				s = Vector3.one;
			}
		}
	}
}
