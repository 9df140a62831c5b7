// Stand-in for UnityEngine.BoxCollider (the Unity engine cannot be had here): a box of that size around center.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void localBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = size;
		}
	}
}
