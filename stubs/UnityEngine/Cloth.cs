// Stand-in for UnityEngine.Cloth (the Unity engine cannot be had here): the cloth's switch and colliders, kept
// as set; nothing is simulated.
namespace UnityEngine
{
	public class Cloth : Component
	{
		private CapsuleCollider[] capsules = new CapsuleCollider[0];

		public bool enabled = true;

		/// <summary>A copy of the capsules the cloth collides with; assign a new array to change them.</summary>
		public CapsuleCollider[] capsuleColliders
		{
			get { return (CapsuleCollider[])capsules.Clone(); }
			set { capsules = value == null ? new CapsuleCollider[0] : (CapsuleCollider[])value.Clone(); }
		}

		/// <summary>Forgets the motion since the last frame, so a teleport causes no swing.</summary>
		public void ClearTransformMotion()
		{
		}
	}
}
