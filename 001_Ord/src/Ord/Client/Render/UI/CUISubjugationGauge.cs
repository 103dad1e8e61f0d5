using UnityEngine;
using Ord.Client.Render.Data;

namespace Ord.Client.Render.UI
{
	/// <summary>
	/// The enemies left to defeat in a subjugation battle: one crystal (CUISubjugationCrystalItem)
	/// per enemy, broken as CRenderData.VictoryGuageData.m_LeftTargetNum goes down.
	/// </summary>
	public class CUISubjugationGauge : MonoBehaviour
	{
		private CUISubjugationCrystalItem[] m_pcCrystal = new CUISubjugationCrystalItem[0];
		private int m_iMax;

		private void Awake()
		{
			m_pcCrystal = GetComponentsInChildren<CUISubjugationCrystalItem>(true);
		}

		public void ResetData()
		{
			foreach (CUISubjugationCrystalItem cCrystal in m_pcCrystal)
			{
				cCrystal.Init();
			}
		}

		/// <summary>
		/// Shows one crystal per enemy to defeat.
		/// </summary>
		public void SetSubjugationMax(int iMax)
		{
			m_iMax = iMax;
			for (int i = 0; i < m_pcCrystal.Length; i++)
			{
				m_pcCrystal[i].gameObject.SetActive(i < iMax);
				m_pcCrystal[i].Init();
			}
		}

		private void Update()
		{
			int iDefeated = m_iMax - CRenderData.VictoryGuageData.m_LeftTargetNum;
			for (int i = 0; i < iDefeated && i < m_pcCrystal.Length; i++)
			{
				m_pcCrystal[i].KillAction();
			}
		}
	}
}
