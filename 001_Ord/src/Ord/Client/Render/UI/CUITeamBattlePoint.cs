using UnityEngine;
using Ord.Client.Render.Data;

namespace Ord.Client.Render.UI
{
	/// <summary>
	/// The two teams' battle points of the victory gauge, read from CRenderData.VictoryGuageData every
	/// frame, with a lock mark on the red team's points.
	/// </summary>
	public class CUITeamBattlePoint : MonoBehaviour
	{
		public UILabel m_lBluePoint;
		public UILabel m_lRedPoint;
		public GameObject m_goRedTeamLock;
		public GameObject m_goStartEffect;

		public void ResetData()
		{
			SetLabel(m_lBluePoint, 0);
			SetLabel(m_lRedPoint, 0);
			SetActive(m_goStartEffect, false);
		}

		/// <summary>
		/// Plays the effect of the battle's start.
		/// </summary>
		public void GameStart()
		{
			SetActive(m_goStartEffect, true);
		}

		public void SetRedTeamLock(bool bLock)
		{
			SetActive(m_goRedTeamLock, bLock);
		}

		private void Update()
		{
			SetLabel(m_lBluePoint, CRenderData.VictoryGuageData.m_BluePoint);
			SetLabel(m_lRedPoint, CRenderData.VictoryGuageData.m_RedPoint);
		}

		private static void SetLabel(UILabel cLabel, int iPoint)
		{
			if (cLabel != null)
			{
				cLabel.text = iPoint.ToString();
			}
		}

		private static void SetActive(GameObject oObj, bool bActive)
		{
			if (oObj != null)
			{
				oObj.SetActive(bActive);
			}
		}
	}
}
