using UnityEngine;
using Ord.Common.Packet;
using Ord.Client.Menu;
using Ord.Client.Sound;

namespace Ord.Client.Render.UI
{
	/// <summary>
	/// The god-rank (season) ranking window: one CUIGodRankRankingItem row per player ranked around the player,
	/// filled from the event ranking reply; tapping another player's row opens their player page.
	/// </summary>
	public class CUIGodRankRanking : MonoBehaviour
	{
		public static CUIGodRankRanking Instance { get; private set; }

		private CUIGodRankRankingItem[] m_acItem;
		private bool m_bPlayerPageOpen;

		void Awake()
		{
			Instance = this;
			m_acItem = GetComponentsInChildren<CUIGodRankRankingItem>(true);
		}

		void OnDestroy()
		{
			if (Instance == this) { Instance = null; }
		}

		/// <summary>
		/// Opens the window on the given ranking; nothing happens while no window exists.
		/// </summary>
		public static void RankingOpen(ArgData data)
		{
			if (Instance != null) {
				Instance.Open(data);
			}
		}

		public static void RankingClose()
		{
			if (Instance != null) {
				Instance.gameObject.SetActive(false);
			}
		}

		private void Open(ArgData data)
		{
			CSoundMan.Play("SE_c_0002");
			gameObject.SetActive(true);
			ResRsEventRankingRange cRanking = data.Ranking;
			// Rows run from close_start_rank down; rows past the end of the reply are blanked.
			for (int i = 0; i < m_acItem.Length; i++) {
				if (cRanking == null || cRanking.close_user == null || i >= cRanking.close_user.Length) {
					m_acItem[i].Clear();
					continue;
				}
				int iRank = cRanking.close_start_rank + i;
				bool bMine = (iRank == data.NowRank);
				m_acItem[i].Setup(new CUIGodRankRankingItem.ArgData(
					cRanking.close_user[i],
					iRank,
					Get(cRanking.close_name, i, string.Empty),
					Get(cRanking.close_score, i, 0),
					bMine,
					Get(cRanking.close_nickname, i, 0),
					Get(cRanking.close_level, i, 0),
					Get(cRanking.close_faceicon, i, 0),
					bMine ? null : (System.Action<int>)OpenPlayerPage));
			}
		}

		private static T Get<T>(T[] array, int i, T defaultValue)
		{
			return (array != null && i < array.Length) ? array[i] : defaultValue;
		}

		/// <summary>
		/// Opens a ranked player's page; one page at a time.
		/// </summary>
		private void OpenPlayerPage(int iUserID)
		{
			if (m_bPlayerPageOpen) { return; }
			m_bPlayerPageOpen = true;
			CPlayerPage.PopupOpen(iUserID, () => { m_bPlayerPageOpen = false; });
		}

		/// <summary>
		/// The ranking to show: the player's rank now and the ranking reply.
		/// </summary>
		public class ArgData
		{
			public int NowRank;
			public ResRsEventRankingRange Ranking;

			public void Init(int iNowRank, int iLastRank, ResRsEventRankingRange cRanking)
			{
				NowRank = iNowRank;
				Ranking = cRanking;
			}
		}
	}
}
