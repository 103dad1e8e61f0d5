/*
 * Spawns a pooled floating label that glides from a start to an end position over its lifetime,
 * then despawns itself. Birth spawns the prefab under the 3D text root and calls OnBirth, which
 * initialises the CTextMarker and records the time window.
 */
namespace Ord.Client
{
	using UnityEngine;
	using Ord.Client.Menu;
	
	public class COneShotText : MonoBehaviour
	{
		private CTextMarker m_cText;
		private Vector3 m_vStartPos;
		private Vector3 m_vEndPos;
		private float m_fStartTime;
		private float m_fEndTime;

		public static void Birth(string sLabel, Color cColor, float fScale, Vector3 vStartPos, Vector3 vEndPos, float fLifeTime)
		{
			GameObject oText = CPrefabLoader.Instance.Spawn("OneShotText", Vector3.zero, Quaternion.identity, CMenuMan.Instance.TRootGUI3DText);
			if (oText)
			{
				oText.GetComponentInChildren<COneShotText>().OnBirth(sLabel, cColor, fScale, vStartPos, vEndPos, fLifeTime);
			}
		}

		public void OnBirth(string sLabel, Color cColor, float fScale, Vector3 vStartPos, Vector3 vEndPos, float fLifeTime)
		{
			m_cText = this.GetComponentInChildren<CTextMarker>();
			m_cText.Init(sLabel, cColor, fScale, vStartPos, 0f, true);

			m_vStartPos = vStartPos;
			m_vEndPos = vEndPos;
			m_fStartTime = Time.time;
			m_fEndTime = Time.time + fLifeTime;
		}

		public void OnSpawned()
		{
		}

		public void OnDespawned()
		{
		}

		public void Update()
		{
			// Maps the current time into 0..1 over the life window. For example, with a start time
			// of 10 and a lifetime of 2, time 11 gives 0.5, which places the label midway.
			float fRate = (float)CMath.RemapValClamped(Time.time, m_fStartTime, m_fEndTime, 0, 1);
			m_cText.ChangePosition3D(Vector3.Lerp(m_vStartPos, m_vEndPos, fRate), 0f);
			if (fRate >= 1)
			{
				// Nulling m_cText after despawning keeps this check from despawning the object a
				// second time.
				if (m_cText != null)
				{
					CPrefabLoader.Instance.Despawn(this.gameObject.transform);
					m_cText = null;
				}
			}
		}
	}
}
