// Stands in for Unity's UnityEngine.Bounds (axis-aligned box).
namespace UnityEngine
{
	/// <summary>An axis-aligned box: centre and extents.</summary>
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.extents = size * 0.5f; }

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}
}
