// Stand-in for UnityEngine.CharacterController (the Unity engine cannot be had here): a capsule's box (upright,
// around center) that Move carries along with its transform. The only contact worked out is the ground: a move
// downwards stops on the top of a solid (non-trigger) collider under it, which makes isGrounded true; walls and
// ceilings do not stop it.
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public float stepOffset = 0.3f;
		public float skinWidth = 0.08f;

		private bool grounded;

		internal override void localBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = CapsuleCollider.capsuleSize(radius, height, 1);
		}

		public bool isGrounded
		{
			get { return grounded; }
		}

		/// <summary>Moves the transform by motion; a downward move lands on the highest solid top that lies between
		/// the controller's feet (plus stepOffset) and where they would end up.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Transform t = transform;
			Vector3 start = t.position;
			Vector3 target = start + motion;
			CollisionFlags flags = CollisionFlags.None;
			if(motion.y <= 0f) {
				Bounds b = bounds;
				float feetBefore = b.min.y;
				float feetAfter = feetBefore + motion.y;
				float top;
				if(findGround(new Vector3(b.center.x + motion.x, 0f, b.center.z + motion.z), b.extents, feetBefore + stepOffset, feetAfter - skinWidth, out top)) {
					if(top > feetAfter) {
						target.y += top - feetAfter;
					}
					flags |= CollisionFlags.Below;
				}
			}
			t.position = target;
			grounded = (flags & CollisionFlags.Below) != 0;
			return flags;
		}

		private bool findGround(Vector3 footCenter, Vector3 extents, float highest, float lowest, out float top)
		{
			top = float.MinValue;
			bool found = false;
			foreach(Collider c in Physics.liveColliders()) {
				if(c == this || c.isTrigger || c.transform.IsChildOf(transform)) {
					continue;
				}
				Bounds cb = c.bounds;
				if(cb.max.x < footCenter.x - extents.x || cb.min.x > footCenter.x + extents.x ||
					cb.max.z < footCenter.z - extents.z || cb.min.z > footCenter.z + extents.z) {
					continue;
				}
				float y = cb.max.y;
				if(y <= highest && y >= lowest && y > top) {
					top = y;
					found = true;
				}
			}
			return found;
		}
	}
}
