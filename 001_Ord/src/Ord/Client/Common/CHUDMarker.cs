/*
 * Holds a HUD element at a stored position each LateUpdate: in 2D mode as a local position, and in
 * 3D mode as a world position converted into GUI space using the stored Z.
 */
namespace Ord.Client.Common
{
	using UnityEngine;
	
	public class CHUDMarker : MonoBehaviour
	{
		private bool m_b3D;
		private Vector3 m_vPos;
		private float m_fZ;

		public void ChangePosition3D(Vector3 vPos, float fZ)
		{
			m_b3D = true;
			m_vPos = vPos;
			m_fZ = fZ;
		}

		public void ChangePosition2D(Vector3 vPos)
		{
			m_b3D = false;
			m_vPos = vPos;
		}

		public void LateUpdate()
		{
			if (m_b3D == false)
			{
				this.transform.localPosition = m_vPos;
			}
			else
			{
				this.transform.position = CTool.WorldSpaceToGUISpace(m_vPos, m_fZ);
			}
		}
	}
}
