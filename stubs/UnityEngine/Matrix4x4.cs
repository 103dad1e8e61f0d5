// Stands in for Unity's UnityEngine.Matrix4x4 (row/column fields mRC).
namespace UnityEngine
{
	/// <summary>A 4x4 matrix.</summary>
	public struct Matrix4x4
	{
		/// <summary>
		/// Holds a 4x4 matrix's entries but, unlike Unity's Matrix4x4, has no m30 or m31.
		/// </summary>
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m32, m33;

		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f }; } }

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(
				m00 * p.x + m01 * p.y + m02 * p.z + m03,
				m10 * p.x + m11 * p.y + m12 * p.z + m13,
				m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}
	}
}
