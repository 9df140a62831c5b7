// Stand-in for UnityEngine.MeshFilter (the Unity engine cannot be had here): holds the mesh a renderer shows.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		/// <summary>This filter's own copy of the shared mesh, made on first read (a new empty mesh when there is
		/// none), so that changing it leaves other users of the shared mesh alone.</summary>
		public Mesh mesh
		{
			get
			{
				if(ReferenceEquals(sharedMesh, null) || sharedMesh == null) {
					sharedMesh = new Mesh();
					sharedMesh.ownerFilter = this;
				} else if(!ReferenceEquals(sharedMesh.ownerFilter, this)) {
					sharedMesh = sharedMesh.copy();
					sharedMesh.ownerFilter = this;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
