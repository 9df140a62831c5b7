// Stand-in for UnityEngine.SkinnedMeshRenderer and SkinQuality (the Unity engine cannot be had here): the
// skinned mesh, its bones and settings, kept as set; nothing is skinned or drawn.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		private Transform[] boneList = new Transform[0];

		public Mesh sharedMesh;

		/// <summary>A copy of the bones; assign a new array to change them.</summary>
		public Transform[] bones
		{
			get { return (Transform[])boneList.Clone(); }
			set { boneList = value == null ? new Transform[0] : (Transform[])value.Clone(); }
		}

		internal override Mesh boundsMesh()
		{
			return sharedMesh;
		}
	}
}
