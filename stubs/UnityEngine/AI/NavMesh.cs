// Stand-in for UnityEngine.AI.NavMesh, NavMeshPath, NavMeshHit and NavMeshPathStatus (the Unity engine cannot be
// had here): there is no baked navigation mesh; every point counts as on it and a path is the straight line from
// start to end.
namespace UnityEngine.AI
{
	public static class NavMesh
	{
		public const int AllAreas = -1;

		/// <summary>Fills path with the straight line {start, end}; always complete.</summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			path.corners = new Vector3[] { sourcePosition, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		/// <summary>The nearest point on the mesh: the point itself.</summary>
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = sourcePosition;
			hit.normal = Vector3.up;
			hit.distance = 0f;
			hit.hit = true;
			return true;
		}

		/// <summary>No mesh edge lies between two points: false, with the hit at the target.</summary>
		public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
		{
			hit = new NavMeshHit();
			hit.position = targetPosition;
			hit.normal = Vector3.up;
			hit.distance = Vector3.Distance(sourcePosition, targetPosition);
			hit.hit = false;
			return false;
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

		public void ClearCorners()
		{
			pathCorners = new Vector3[0];
		}

		public int GetCornersNonAlloc(Vector3[] results)
		{
			int n = System.Math.Min(results.Length, pathCorners.Length);
			System.Array.Copy(pathCorners, results, n);
			return n;
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public int mask { get; set; }
		public bool hit { get; set; }
	}

	public enum NavMeshPathStatus
	{
		PathComplete = 0,
		PathPartial = 1,
		PathInvalid = 2
	}
}
