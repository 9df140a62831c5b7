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
		public bool isKinematic;
		private bool sleeping;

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
}
