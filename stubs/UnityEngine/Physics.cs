// Stands in for Unity's physics: there are no collision shapes, so raycasts hit nothing; colliders hold their values.
namespace UnityEngine
{
	/// <summary>A ray: origin and unit direction.</summary>
	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	/// <summary>What a raycast hit.</summary>
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider collider;
	}

	/// <summary>Raycasts: nothing is ever hit.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>World box: a box collider's centre and size placed by its transform (rotation left out); else a point.</summary>
		public Bounds bounds
		{
			get
			{
				var b = this as BoxCollider;
				Vector3 vScale = transform.TransformPoint(Vector3.one) - transform.TransformPoint(Vector3.zero);
				return b == null ? new Bounds(transform.position, Vector3.zero)
					: new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, new Vector3(Mathf.Abs(vScale.x), Mathf.Abs(vScale.y), Mathf.Abs(vScale.z))));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
	}

	/// <summary>A contact with the other collider (reported as Rigidbody.cs describes).</summary>
	public class Collision
	{
		public Transform transform;
		public Collider collider;
	}

	public struct LayerMask
	{
		/// <summary>No user layers are set up: -1 for any name but "Default".</summary>
		public static int NameToLayer(string layerName) { return layerName == "Default" ? 0 : -1; }
	}
}
