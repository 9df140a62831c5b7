// Stand-in for UnityEngine.CapsuleCollider (the Unity engine cannot be had here): the box around the capsule
// (direction 0, 1, 2 = the X, Y, Z axis).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void localBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = capsuleSize(radius, height, direction);
		}

		internal static Vector3 capsuleSize(float radius, float height, int direction)
		{
			float d = 2f * radius;
			float len = height > d ? height : d;
			return new Vector3(direction == 0 ? len : d, direction == 1 ? len : d, direction == 2 ? len : d);
		}
	}
}
