// Stand-in for UnityEngine.Physics (the Unity engine cannot be had here): queries against every collider's world
// box (enabled colliders on active objects, by layer mask, nearest first) and, after each FixedUpdate pass,
// OnTriggerEnter/Stay/Exit between trigger colliders and colliders that move with a Rigidbody or are a
// CharacterController. No simulation: no gravity, no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;


		private static readonly List<Collider> colliders = new List<Collider>();
		private static int deadColliders;

		/// <summary>Trigger contacts of the last physics step, by pair.</summary>
		private static readonly Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();

		static Physics()
		{
			Player.afterFixedUpdate += sendTriggerMessages;
			Player.onReset += clear;
		}

		// ---- the collider registry ----

		internal static void register(Collider c)
		{
			colliders.Add(c);
		}

		internal static void unregister(Collider c)
		{
			deadColliders++;
		}

		private static void clear()
		{
			colliders.Clear();
			deadColliders = 0;
			contacts.Clear();
		}

		/// <summary>Colliders that take part now (enabled, on active objects), in order of creation.</summary>
		internal static List<Collider> liveColliders()
		{
			if(deadColliders > 0) {
				colliders.RemoveAll(c => c.destroyed);
				deadColliders = 0;
			}
			List<Collider> live = new List<Collider>();
			foreach(Collider c in colliders) {
				if(c.isLive) {
					live.Add(c);
				}
			}
			return live;
		}

		private static bool takes(Collider c, int layerMask, QueryTriggerInteraction q)
		{
			if((layerMask & (1 << c.gameObject.layer)) == 0) {
				return false;
			}
			if(c.isTrigger) {
				return q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal;
			}
			return true;
		}

		// ---- rays ----

		/// <summary>The ray's first entry into box b within maxDistance (a ray that starts inside the box does not
		/// hit it, as with Unity's convex shapes).</summary>
		internal static bool rayBox(Collider c, Bounds b, Vector3 origin, Vector3 direction, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			if(dir == Vector3.zero) {
				return false;
			}
			Vector3 min = b.min;
			Vector3 max = b.max;
			float tEnter = float.NegativeInfinity;
			float tExit = float.PositiveInfinity;
			int enterAxis = -1;
			for(int i = 0; i < 3; i++) {
				float o = origin[i];
				float d = dir[i];
				if(Math.Abs(d) < 1e-9f) {
					if(o < min[i] || o > max[i]) {
						return false;
					}
					continue;
				}
				float t1 = (min[i] - o) / d;
				float t2 = (max[i] - o) / d;
				if(t1 > t2) {
					float s = t1;
					t1 = t2;
					t2 = s;
				}
				if(t1 > tEnter) {
					tEnter = t1;
					enterAxis = i;
				}
				if(t2 < tExit) {
					tExit = t2;
				}
				if(tEnter > tExit) {
					return false;
				}
			}
			if(enterAxis < 0 || tEnter < 0f || tEnter > maxDistance) {
				return false;
			}
			Vector3 normal = Vector3.zero;
			normal[enterAxis] = dir[enterAxis] > 0f ? -1f : 1f;
			hit.point = origin + dir * tEnter;
			hit.normal = normal;
			hit.distance = tEnter;
			hit.collider = c;
			return true;
		}

		private static List<RaycastHit> castAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction q)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 dir = direction.normalized;
			foreach(Collider c in liveColliders()) {
				if(!takes(c, layerMask, q)) {
					continue;
				}
				Bounds b = c.bounds;
				if(radius > 0f) {
					b.Expand(radius * 2f);
					if(b.Contains(origin)) {
						// overlapping where the sweep starts: Unity reports these at distance 0
						RaycastHit h0 = new RaycastHit();
						h0.point = Vector3.zero;
						h0.normal = -dir;
						h0.distance = 0f;
						h0.collider = c;
						hits.Add(h0);
						continue;
					}
				}
				RaycastHit h;
				if(rayBox(c, b, origin, dir, maxDistance, out h)) {
					if(radius > 0f) {
						h.point = c.bounds.ClosestPoint(h.point);
					}
					hits.Add(h);
				}
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask, queryTriggerInteraction);
		}

		/// <summary>The nearest collider box on the ray within maxDistance on a layer in layerMask.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
			int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<RaycastHit> hits = castAll(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction);
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		/// <summary>A sphere swept along the ray: the boxes grown by radius met within maxDistance, nearest first
		/// (those already touching the sphere at the start at distance 0).</summary>
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = AllLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return castAll(ray.origin, ray.direction, radius, maxDistance, layerMask, queryTriggerInteraction).ToArray();
		}

		// ---- overlaps ----

		/// <summary>Every collider whose box comes within radius of position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
			QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			List<Collider> found = new List<Collider>();
			float r2 = radius * radius;
			foreach(Collider c in liveColliders()) {
				if(takes(c, layerMask, queryTriggerInteraction) && c.bounds.SqrDistance(position) <= r2) {
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		// ---- trigger messages ----

		/// <summary>Moves with a body for trigger purposes: a Rigidbody on it or a parent, or a CharacterController.</summary>
		private static bool hasBody(Collider c)
		{
			return c is CharacterController || c.attachedRigidbody != null;
		}

		private static GameObject bodyObject(Collider c)
		{
			Rigidbody rb = c.attachedRigidbody;
			return rb != null ? rb.gameObject : c.gameObject;
		}

		private static long pairKey(Collider a, Collider b)
		{
			return ((long)a.GetInstanceID() << 32) ^ (uint)b.GetInstanceID();
		}

		/// <summary>Player.afterFixedUpdate: Enter for pairs that started to overlap, Stay for those still
		/// overlapping, Exit for those that parted or lost a side (destroyed, disabled, inactive).</summary>
		private static void sendTriggerMessages()
		{
			List<Collider> live = liveColliders();
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for(int i = 0; i < live.Count; i++) {
				Collider a = live[i];
				for(int j = i + 1; j < live.Count; j++) {
					Collider b = live[j];
					if(!a.isTrigger && !b.isTrigger) {
						continue;
					}
					if(!hasBody(a) && !hasBody(b)) {
						continue;
					}
					if(a.gameObject == b.gameObject || bodyObject(a) == bodyObject(b)) {
						continue;
					}
					if(!a.bounds.Intersects(b.bounds)) {
						continue;
					}
					now[pairKey(a, b)] = new Collider[] { a, b };
				}
			}
			List<KeyValuePair<string, Collider[]>> messages = new List<KeyValuePair<string, Collider[]>>();
			foreach(KeyValuePair<long, Collider[]> p in contacts) {
				if(!now.ContainsKey(p.Key)) {
					messages.Add(new KeyValuePair<string, Collider[]>("OnTriggerExit", p.Value));
				}
			}
			foreach(KeyValuePair<long, Collider[]> p in now) {
				messages.Add(new KeyValuePair<string, Collider[]>(contacts.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter", p.Value));
			}
			contacts.Clear();
			foreach(KeyValuePair<long, Collider[]> p in now) {
				contacts[p.Key] = p.Value;
			}
			foreach(KeyValuePair<string, Collider[]> m in messages) {
				send(m.Value[0], m.Key, m.Value[1]);
				send(m.Value[1], m.Key, m.Value[0]);
			}
		}

		/// <summary>The message to the scripts of the collider's object (and of its body's object, if another).</summary>
		private static void send(Collider to, string message, Collider other)
		{
			if(to.destroyed || ReferenceEquals(to.gameObject, null) || to.gameObject.destroyed) {
				return;
			}
			GameObject go = to.gameObject;
			Messages.sendToObject(go, message, other, true);
			GameObject body = bodyObject(to);
			if(body != go) {
				Messages.sendToObject(body, message, other, true);
			}
		}
	}
}
