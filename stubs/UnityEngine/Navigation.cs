// Stands in for Unity's navigation (NavMesh, NavMeshAgent, NavMeshPath, NavMeshHit, NavMeshObstacle, OffMeshLink):
// no navigation mesh exists, so queries find nothing and agents do not move; settings are held.
namespace UnityEngine
{
	public static class NavMesh
	{
		public const int AllAreas = -1;

		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) { hit = default(NavMeshHit); return false; }
		public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask) { hit = default(NavMeshHit); return false; }
		/// <summary>No navigation mesh is baked here: the triangulation is empty.</summary>
		public static NavMeshTriangulation CalculateTriangulation() { return new NavMeshTriangulation { vertices = new Vector3[0] }; }
	}

	public struct NavMeshTriangulation
	{
		public Vector3[] vertices;
	}

	public struct NavMeshHit
	{
		public bool hit;
		public Vector3 position;
		public Vector3 normal;
		public float distance;
		public int mask;
	}

	public class NavMeshPath
	{
		public Vector3[] corners = new Vector3[0];

		public void ClearCorners() { corners = new Vector3[0]; }
	}

	/// <summary>An agent off any mesh: paths are not found and it does not move.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float angularSpeed = 120f;
		public float radius = 0.5f;
		public int avoidancePriority = 50;
		public ObstacleAvoidanceType obstacleAvoidanceType;
		public bool updatePosition = true;
		public bool updateRotation = true;

		public bool isOnNavMesh { get { return false; } }
		public bool isOnOffMeshLink { get { return false; } }
		public OffMeshLinkData nextOffMeshLinkData { get { return default(OffMeshLinkData); } }

		public bool SetDestination(Vector3 target) { return false; }
		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) { return false; }
		public bool Warp(Vector3 newPosition) { return false; }
		public void Move(Vector3 offset) { }
		public void Stop() { }
		public void Resume() { }
	}

	public class NavMeshObstacle : Behaviour
	{
	}

	public struct OffMeshLinkData
	{
		public bool valid;
		public bool activated;
		public Vector3 startPos;
		public Vector3 endPos;
		public int linkType;
		public OffMeshLink offMeshLink;
	}

	public class OffMeshLink : Component
	{
		public bool activated;
		public bool occupied;
		public int area;
		public bool autoUpdatePositions;
		public bool biDirectional;
		public float costOverride;
		public Transform startTransform;
		public Transform endTransform;
	}
}
