// Stand-in for UnityEngine.Collider (the Unity engine cannot be had here): a world-space axis-aligned box around
// its transform (the shape's local box with the transform's position, rotation and scale applied), which the
// Physics stand-in's queries and trigger messages test.
namespace UnityEngine
{
	public class Collider : Component
	{
		private bool isEnabled = true;

		public bool isTrigger;

		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; }
		}

		internal override void onAttached()
		{
			Physics.register(this);
		}

		internal override void onDestroyed()
		{
			Physics.unregister(this);
		}

		/// <summary>The shape's box in the transform's local space (center and size).</summary>
		internal virtual void localBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
		}

		/// <summary>Takes part in queries and triggers: enabled, not destroyed, its object active.</summary>
		internal bool isLive
		{
			get { return isEnabled && !destroyed && !ReferenceEquals(gameObject, null) && gameObject.activeInHierarchy; }
		}

		/// <summary>World axis-aligned bounds of the shape.</summary>
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 lc, ls;
				localBox(out lc, out ls);
				if(ReferenceEquals(t, null)) {
					return new Bounds(lc, ls);
				}
				return t.localBoxToWorld(lc, ls * 0.5f);
			}
		}

		/// <summary>The Rigidbody this collider moves with: on its own object or the nearest parent.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for(Transform t = transform; !ReferenceEquals(t, null); t = t.parent) {
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
					if(rb != null) {
						return rb;
					}
				}
				return null;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}

		/// <summary>A ray against this collider alone (any layer, trigger or not); false while disabled.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if(!isLive) {
				return false;
			}
			return Physics.rayBox(this, bounds, ray.origin, ray.direction, maxDistance, out hitInfo);
		}
	}
}
