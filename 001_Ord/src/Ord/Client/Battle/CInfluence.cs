using UnityEngine;

namespace Ord.Client.Battle
{
	/// <summary>
	/// The extent of the map's navigation mesh, which bounds the area the battle's influence (fog) covers.
	/// </summary>
	public class CInfluence
	{
		private static Bounds s_cNaviBB;

		/// <summary>
		/// The box holding every vertex of the navigation mesh, set by CalcNaviBB.
		/// </summary>
		public static Bounds NaviBB { get { return s_cNaviBB; } }

		/// <summary>
		/// Measures the loaded map's navigation mesh; with no mesh the box is empty at the origin.
		/// </summary>
		public static void CalcNaviBB()
		{
			Vector3[] avVertex = NavMesh.CalculateTriangulation().vertices;
			if (avVertex == null || avVertex.Length == 0) {
				s_cNaviBB = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 vMin = avVertex[0];
			Vector3 vMax = avVertex[0];
			foreach (Vector3 v in avVertex) {
				vMin = new Vector3(Mathf.Min(vMin.x, v.x), Mathf.Min(vMin.y, v.y), Mathf.Min(vMin.z, v.z));
				vMax = new Vector3(Mathf.Max(vMax.x, v.x), Mathf.Max(vMax.y, v.y), Mathf.Max(vMax.z, v.z));
			}
			s_cNaviBB = new Bounds((vMin + vMax) * 0.5f, vMax - vMin);
		}
	}
}
