// Stands in for Unity's physics: a raycast hits the nearest active box collider with volume (its world box,
// rotation left out); other colliders hold their values and are never hit.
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

	/// <summary>Raycasts against the scene's box colliders.</summary>
	public static class Physics
	{
		/// <summary>The nearest active box with volume the ray enters (from outside or inside); false when none.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			float fNearest = float.PositiveInfinity;
			foreach (GameObject o in FrameLoop.s_lGameObjects)
			{
				if (!o.m_bActive || o.m_bDestroyed) continue;
				foreach (Component c in o.m_lComponents)
				{
					var b = c as BoxCollider;
					if (b == null || b.m_bDestroyed || !b.enabled) continue;
					Bounds box = b.bounds;
					if (box.extents.x <= 0 || box.extents.y <= 0 || box.extents.z <= 0) continue;
					float fEnter, fExit = float.PositiveInfinity;
					int iAxis;
					if (!Enter(ray, box, out fEnter, ref fExit, out iAxis) || fEnter >= fNearest) continue;
					fNearest = fEnter;
					hitInfo.point = ray.origin + ray.direction * fEnter;
					float fSide = At(ray.direction, iAxis) > 0f ? -1f : 1f;
					hitInfo.normal = new Vector3(iAxis == 0 ? fSide : 0f, iAxis == 1 ? fSide : 0f, iAxis == 2 ? fSide : 0f);
					hitInfo.collider = b;
				}
			}
			return hitInfo.collider != null;
		}

		/// <summary>Where the ray enters the box (slab test): the distance, and the axis of the face entered.</summary>
		private static bool Enter(Ray ray, Bounds box, out float fEnter, ref float fExit, out int iAxis)
		{
			fEnter = 0f;
			iAxis = 1;
			for (int i = 0; i < 3; i++)
			{
				float o = At(ray.origin, i), d = At(ray.direction, i), lo = At(box.min, i), hi = At(box.max, i);
				if (d == 0f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > fEnter) { fEnter = t1; iAxis = i; }
				fExit = Mathf.Min(fExit, t2);
				if (fEnter > fExit) return false;
			}
			return true;
		}

		private static float At(Vector3 v, int i) { return i == 0 ? v.x : (i == 1 ? v.y : v.z); }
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
	}

	public struct LayerMask
	{
		/// <summary>No user layers are set up: -1 for any name but "Default".</summary>
		public static int NameToLayer(string layerName) { return layerName == "Default" ? 0 : -1; }
	}
}
