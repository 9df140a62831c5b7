// Stand-in for UnityEngine.Rigidbody and UnityEngine.RigidbodyConstraints (the Unity engine cannot be had here):
// no simulation runs (no gravity, no collision response, the transform is not moved); forces change the velocity
// that the game reads, and a body with one counts for trigger messages.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;
		public float sleepThreshold = 0.005f;
		public float maxAngularVelocity = 7f;
		private bool sleeping;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			transform.rotation = rot;
		}

		/// <summary>Changes the velocity as Unity would for one physics step (Force and Acceleration over
		/// Time.fixedDeltaTime, Force and Impulse divided by mass); nothing for a kinematic body.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if(isKinematic) {
				return;
			}
			velocity += velocityChange(force, mode);
			sleeping = false;
		}

		public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			AddForce(new Vector3(x, y, z), mode);
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			AddForce(transform.TransformDirection(force), mode);
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			if(isKinematic) {
				return;
			}
			angularVelocity += velocityChange(torque, mode);
			sleeping = false;
		}

		public void AddTorque(float x, float y, float z, ForceMode mode = ForceMode.Force)
		{
			AddTorque(new Vector3(x, y, z), mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 d = transform.position - explosionPosition;
			float dist = d.magnitude;
			if(explosionRadius > 0f && dist > explosionRadius) {
				return;
			}
			float k = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = dist > 0f ? d / dist : Vector3.up;
			dir = (dir + Vector3.up * upwardsModifier).normalized;
			AddForce(dir * (explosionForce * k), mode);
		}

		private Vector3 velocityChange(Vector3 f, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch(mode) {
				case ForceMode.Force: return f * (Time.fixedDeltaTime / m);
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / m;
				default: return f;
			}
		}

		/// <summary>Stops the body (velocity zero) until a force or WakeUp.</summary>
		public void Sleep()
		{
			sleeping = true;
			velocity = Vector3.zero;
			angularVelocity = Vector3.zero;
		}

		public void WakeUp()
		{
			sleeping = false;
		}

		public bool IsSleeping()
		{
			return sleeping;
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}
}
