using System.Collections.Generic;
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Menu;
using Ord.Client.PlayerData;

namespace Ord.Client.Render.UI.SharePanel
{
	/// <summary>
	/// A window listing the god levels in a scroll view, one row per level cloned from Item00, that
	/// scrolls to the player's level when it opens and shows the time left in the season. It opens and
	/// closes with the TweenScale of m_tTween. The windows set the parts in their SetUIRoot.
	/// </summary>
	public class CUIGodRankListWindow : MonoBehaviour
	{
		protected Transform m_tUIRoot;
		protected Transform m_tScrollRoot;
		protected Transform m_tTween;
		protected GameObject m_gScrollBar;
		protected GameObject m_gOriginalItem;
		protected UIScrollBar m_cScrollBar;
		protected UIScrollView m_cScrollView;
		protected UISprite m_cScrollBarSprite;

		/// <summary>Row of the player's god level.</summary>
		protected int m_iNowLevelIndex;

		/// <summary>Label showing the time left in the season.</summary>
		public UILabel m_lSeasonEnd;

		private List<GameObject> m_lsItem = new List<GameObject>();
		private bool m_bOpen;
		private bool m_bFocus;
		private float m_fSeasonUpdate;

		public virtual void Open()
		{
			gameObject.SetActive(true);
			m_tUIRoot.gameObject.SetActive(true);
			m_bOpen = true;
			m_bFocus = true;
			foreach (TweenScale cTween in m_tTween.GetComponents<TweenScale>())
			{
				cTween.PlayForward();
			}
			CalcSeasonEndText();
		}

		public virtual void Close()
		{
			if (!m_bOpen)
			{
				return;
			}
			m_bOpen = false;
			foreach (TweenScale cTween in m_tTween.GetComponents<TweenScale>())
			{
				cTween.PlayReverse();
			}
		}

		/// <summary>
		/// Hides the window once the closing tween has ended.
		/// </summary>
		protected void OnFinishTweenScale()
		{
			if (!m_bOpen)
			{
				m_tUIRoot.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Builds one row per god level of the master data and finds the player's level.
		/// </summary>
		public void ReadMasterDataAndProfileData()
		{
			CProfileDetail cProfile = new CProfileDetail();
			cProfile.SetPacket(CCLConnect.Listener.PlayerData);

			ClearObjects();
			m_gOriginalItem.SetActive(false);
			MGodLevelMasterData cLevel;
			for (int iLevel = 1; MGodLevelMaster.Instance.TryGetMasterData(iLevel, out cLevel); iLevel++)
			{
				GameObject oItem = Instantiate(m_gOriginalItem);
				oItem.name = string.Format("Item{0:D2}", iLevel);
				oItem.transform.parent = m_tScrollRoot;
				oItem.transform.localScale = Vector3.one;
				UILabel cLabel = oItem.GetComponentInChildren<UILabel>();
				if (cLabel != null)
				{
					cLabel.text = iLevel.ToString();
				}
				oItem.SetActive(true);
				m_lsItem.Add(oItem);
			}
			UIGrid cGrid = m_tScrollRoot.GetComponent<UIGrid>();
			if (cGrid != null)
			{
				cGrid.Reposition();
			}
			m_iNowLevelIndex = Mathf.Clamp(cProfile.GodLevel - 1, 0, Mathf.Max(m_lsItem.Count - 1, 0));
			SetNowExpView(cProfile.GodLevelExp);
		}

		public void ReadDataAndOpen()
		{
			ReadMasterDataAndProfileData();
			Open();
		}

		/// <summary>
		/// Removes the rows built by ReadMasterDataAndProfileData.
		/// </summary>
		public void ClearObjects()
		{
			foreach (GameObject oItem in m_lsItem)
			{
				Destroy(oItem);
			}
			m_lsItem.Clear();
		}

		/// <summary>
		/// Scrolls to the player's row.
		/// </summary>
		protected virtual void FocusNowLevel()
		{
			m_cScrollBar.value = m_lsItem.Count > 1 ? (float)m_iNowLevelIndex / (m_lsItem.Count - 1) : 0f;
		}

		/// <summary>
		/// Shows the player's god level experience.
		/// </summary>
		protected virtual void SetNowExpView(int iNowExp)
		{
			if (m_iNowLevelIndex < m_lsItem.Count)
			{
				UILabel[] pcLabel = m_lsItem[m_iNowLevelIndex].GetComponentsInChildren<UILabel>();
				if (pcLabel.Length > 1)
				{
					pcLabel[1].text = iNowExp.ToString();
				}
			}
		}

		/// <summary>
		/// Scrolls to the player's row once the opened window has been laid out.
		/// </summary>
		protected void UpdateOpen()
		{
			if (m_bOpen && m_bFocus)
			{
				m_bFocus = false;
				FocusNowLevel();
			}
		}

		/// <summary>
		/// Refreshes the season time once a second while the window is open.
		/// </summary>
		protected void UpdateSeason()
		{
			if (!m_bOpen)
			{
				return;
			}
			m_fSeasonUpdate -= Time.deltaTime;
			if (m_fSeasonUpdate <= 0f)
			{
				m_fSeasonUpdate = 1f;
				CalcSeasonEndText();
			}
		}

		public void SetSeasonEndLabel(string sText)
		{
			if (m_lSeasonEnd != null)
			{
				m_lSeasonEnd.text = sText;
			}
		}

		/// <summary>
		/// Shows the time left in the season (CLeftTimeMan GODRANK_SEASON_END) in days, hours or
		/// minutes.
		/// </summary>
		public void CalcSeasonEndText()
		{
			CLeftTimeMan.CLeftTime cLeft;
			if (CLeftTimeMan.Instance == null || !CLeftTimeMan.Instance.m_dicLeftTime.TryGetValue(CLeftTimeMan.TIME_CATEGORY.GODRANK_SEASON_END, out cLeft))
			{
				return;
			}
			eCOMMON_WINDOW eText;
			int iValue;
			if (cLeft.LeftDay > 0)
			{
				eText = eCOMMON_WINDOW.SEASON_DAY;
				iValue = cLeft.LeftDay;
			}
			else if (cLeft.LeftHour > 0)
			{
				eText = eCOMMON_WINDOW.SEASON_HOUR;
				iValue = cLeft.LeftHour;
			}
			else
			{
				eText = eCOMMON_WINDOW.SEASON_MINUTE;
				iValue = cLeft.LeftMinute;
			}
			SetSeasonEndLabel(string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eText), iValue));
		}
	}
}
