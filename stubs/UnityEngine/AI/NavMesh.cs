// Stand-in for UnityEngine.AI.NavMesh, NavMeshPath, NavMeshHit and NavMeshPathStatus (the Unity engine cannot be
// had here): there is no baked navigation mesh; a path is the straight line from start to end.
namespace UnityEngine.AI
{
	public static class NavMesh
	{
		/// <summary>Fills path with the straight line {start, end}; always complete.</summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new Vector3[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}
	}

	public class NavMeshPath
	{
		private Vector3[] pathCorners = new Vector3[0];

		public Vector3[] corners
		{
			get { return pathCorners; }
			internal set { pathCorners = value ?? new Vector3[0]; }
		}

		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
	}

	public struct NavMeshHit
	{
	}

	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2
	}
}
