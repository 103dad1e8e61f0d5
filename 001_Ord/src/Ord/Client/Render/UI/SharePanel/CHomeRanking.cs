/*
 * Runs the home ranking panel, which has three tabs: the player's nearby ranks, the overall top
 * list and the previous top list. RankingOpen stores a CHomeRankingData snapshot and shows the
 * nearby tab. Each tab button, bound by method name, reruns RankingSet against that same snapshot.
 * RankingSet fills the reward rows, covers the unselected tabs and swaps the background pair. Init
 * is guarded so it can run from both Awake and an open call, and the object lookups exist
 * whichever comes first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using UnityEngine;
using Ord.Common.Packet;
using Ord.Common;
using Ord.Client.Sound;
using Ord.Client.Menu;
using Ord.Component;

namespace Ord.Client.Render.UI.SharePanel
{
	public class CHomeRanking : MonoBehaviour
	{
		/// <summary>
		/// Values 0 to 2 double as indexes into the black tab array built in GetObjects, so their
		/// order must match that array.
		/// </summary>
		public enum eRankingKind : int
		{
			MyRank = 0,
			AllRank,
			LastRank,
			Max
		}
		private static readonly int TAB_NUM = 3;
		private static readonly int BG_PAIR_NUM = 2;
		/// <summary>
		/// The key is the handler method name and the value is the button's child name.
		/// SetButtonEvent binds them by name, so renaming MyRanking, AllRanking or LastRanking
		/// breaks the binding without any compile error.
		/// </summary>
		private static readonly Dictionary<string, string> dicButtonAndFuncName = new Dictionary<string, string>
		{
			{"AllRanking", "AllRankButton"},
			{"MyRanking", "MyRankButton"},
			{"LastRanking", "LastRankButton"} 
		};

		#region Static変数
		private static CHomeRanking s_instance;
		#endregion

		private GameObject m_oRanking;

		private GameObject[] m_aryoTabBlack;
		private GameObject m_oLastRankButton;
		private UILabel m_lScoreTitle;

		private CRankingKindAndBGPair[] m_arycRankKindBGPair;

		private CHomeRankingRewardItem[] m_arycRankingRewardItem;

		private CHomeRankingData m_cRankingData;

		/// <summary>
		/// When no instance has awoken yet, this finds the component under the menu's shared parts.
		/// </summary>
		public static CHomeRanking Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = CMenuMan.Instance.GetGUIParts("SharePartsPanel/Ranking").GetComponent<CHomeRanking>();
				}

				return s_instance;
			}
		}

		private void Awake()
		{
			// Keeps any instance that was already found through the Instance getter.
			if (s_instance == null)
			{
				s_instance = this;
			}

			Init();
		}

		/// <summary>
		/// Called from Awake and again from _RankingOpen; the m_oRanking check turns the second
		/// call into a no-op.
		/// </summary>
		private void Init()
		{
			// 既に取得済みなら何もしない
			if (m_oRanking != null)
			{
				return;
			}

			GetObjects();

			SetButtonEvent();
			SetLabelText();
		}

		private void GetObjects()
		{
			// オブジェクトの取得
			m_oRanking = transform.FindChild("UI_Home_EventRanking").gameObject;
			// スコア名
			m_lScoreTitle = m_oRanking.transform.FindChild("Ranking/Title/RankLabel 2").GetComponent<UILabel>();
			
			m_oLastRankButton = m_oRanking.transform.FindChild("LastRankButton").gameObject;
			Transform numTf = m_oRanking.transform.FindChild("Ranking/Num");
			m_arycRankingRewardItem = numTf.GetComponentsInChildren<CHomeRankingRewardItem>(true);

			// 黒いタブの取得
			m_aryoTabBlack = new GameObject[TAB_NUM];
			m_aryoTabBlack[0] = m_oRanking.transform.FindChild("MyRankButton/BlackPlate").gameObject;
			m_aryoTabBlack[1] = m_oRanking.transform.FindChild("AllRankButton/BlackPlate").gameObject;
			m_aryoTabBlack[2] = m_oRanking.transform.FindChild("LastRankButton/BlackPlate").gameObject;

			// ランキングの各コマに対応したTF
			Transform ShareBGTf = m_oRanking.transform.FindChild("BG");
			Transform RankingBGTf = m_oRanking.transform.FindChild("Ranking/BG");
			string ShareBGName = "BG";
			string RankingBGName = "BG";

			// 矢印と光りのある背景のペアを作る
			CBGPair[] BG_Pair = new CBGPair[BG_PAIR_NUM];
			for (int cnt = 0; cnt < BG_PAIR_NUM; ++cnt)
			{
				Transform oBGTf = ShareBGTf.FindChild(string.Format("{0}{1}", ShareBGName, (cnt + 1).ToString()));
				Transform oFrameBGTf = RankingBGTf.FindChild(string.Format("{0}{1}", RankingBGName, (cnt + 1).ToString()));

				BG_Pair[cnt] = new CBGPair(oBGTf.gameObject, oFrameBGTf.gameObject);
			}

			// ランキング一覧のペアを作る
			m_arycRankKindBGPair = new CRankingKindAndBGPair[3];
			m_arycRankKindBGPair[0] = new CRankingKindAndBGPair(eRankingKind.MyRank, BG_Pair[0]);
			m_arycRankKindBGPair[1] = new CRankingKindAndBGPair(eRankingKind.AllRank, BG_Pair[0]);
			m_arycRankKindBGPair[2] = new CRankingKindAndBGPair(eRankingKind.LastRank, BG_Pair[1]);
		}

		private void SetButtonEvent()
		{
			foreach (var keyValue in dicButtonAndFuncName)
			{
				Transform tTransform = m_oRanking.transform.FindChild(keyValue.Value);
				UIButton tempButton = tTransform.GetComponent<UIButton>();
				SetButtonClickDelegate(this, keyValue.Key, tempButton);
			}
		}

		private void SetButtonClickDelegate(MonoBehaviour target, string funcName, UIButton bt)
		{
			// The Contains check stops the same handler from being added twice to a button.
			EventDelegate click_delegate = new EventDelegate(target, funcName);
			if (!bt.onClick.Contains(click_delegate))
			{
				bt.onClick.Add(click_delegate);
			}
		}

		private void SetLabelText()
		{
			m_oRanking.transform.FindChild("Ranking/Title/RankLabel").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 176);
			m_oRanking.transform.FindChild("Ranking/Title/RankLabel 1").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 226);
		}

		// 外部から開くのに使用(Pの存在を保証)
		public static void RankingOpen(CHomeRankingData data, FieldMode eFieldMode, bool isDailyRanking)
		{
			if (Instance != null)
			{
				Instance._RankingOpen(data, eFieldMode, isDailyRanking);
			}
		}
		/// <summary>
		/// Calls Init before activating, since the instance may not have awoken yet. The LastRank
		/// button shows only for daily rankings, and field modes outside the switch keep the
		/// previous score title. The stored data is then shown on the MyRank tab.
		/// </summary>
		private void _RankingOpen(CHomeRankingData data, FieldMode eFieldMode, bool isDailyRanking)
		{
			CSoundMan.Play("SE_c_0002");

			Init();

			gameObject.SetActive(true);
			m_oRanking.SetActive(true);

			m_oLastRankButton.SetActive(isDailyRanking);

			switch (eFieldMode)
			{
				case FieldMode.BestPoint3:
				case FieldMode.BestPoint5:
					m_lScoreTitle.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 229);
					break;
				case FieldMode.RaceSingle:
					m_lScoreTitle.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 227);
					break;
				case FieldMode.RaceGroup:
					m_lScoreTitle.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 228);
					break;
			}

			m_cRankingData = data;

			RankingSet(eRankingKind.MyRank);
		}

		public static void RankingClose()
		{
			if (Instance != null)
			{
				Instance._RankingClose();
			}
		}

		private void _RankingClose()
		{
			// Only the inner panel is hidden; this object itself stays active.
			gameObject.SetActive(true);
			m_oRanking.SetActive(false);
		}

		/// <summary>
		/// Everything shown comes from m_cRankingData, so _RankingOpen must have stored it before
		/// any tab handler runs.
		/// </summary>
		private void RankingSet(eRankingKind selectKind)
		{
			var rankingData = GetRankingRewardData(selectKind, m_cRankingData);

			SetRankRewardInfo(
				rankingData.m_iStartRank,
				rankingData.m_iMyRank,
				m_arycRankingRewardItem,
				rankingData.m_aryNames,
				rankingData.m_aryScores
			);

			ChangeBlackTabActive(selectKind, m_aryoTabBlack);

			ChangeBGActive(selectKind, m_arycRankKindBGPair);
		}

		/// <summary>
		/// MyRank uses the nearby list starting at close_start_rank. AllRank and LastRank both
		/// start at rank 1, and LastRank compares against yesterday's own rank. Any other kind
		/// returns the default struct with null arrays, and SetRankRewardInfo then clears every
		/// row.
		/// </summary>
		private CRankingData GetRankingRewardData(eRankingKind eKind,CHomeRankingData homeRankingData)
		{
			CRankingData retData;
			retData = new CRankingData();

			switch (eKind)
			{
				case eRankingKind.MyRank:
					retData.m_iStartRank = homeRankingData.close_start_rank;
					retData.m_aryNames = homeRankingData.close_name;
					retData.m_aryScores = homeRankingData.close_score;
					retData.m_iMyRank = homeRankingData.m_iNowMyRank;
					break;
				case eRankingKind.AllRank:
					retData.m_iStartRank = 1;
					retData.m_aryNames = homeRankingData.top_name;
					retData.m_aryScores = homeRankingData.top_score;
					retData.m_iMyRank = homeRankingData.m_iNowMyRank;
					break;
				case eRankingKind.LastRank:
					retData.m_iStartRank = 1;
					retData.m_aryNames = homeRankingData.last_top_name;
					retData.m_aryScores = homeRankingData.last_top_score;
					retData.m_iMyRank = homeRankingData.m_iLastMyRank;
					break;
			}

			return retData;
		}

		/// <summary>
		/// Row i shows rank startRank + i and is highlighted when that rank equals myRank. With
		/// startRank 48, myRank 50 and five entries, rows 0 to 4 show ranks 48 to 52, row 2 is
		/// highlighted, and every later row is cleared. Null arrays count as empty, and rows past
		/// the shorter array are cleared.
		/// </summary>
		private void SetRankRewardInfo(int startRank, int myRank, CHomeRankingRewardItem[] aryRankingRewardItem, string[] aryName, int[] aryScore)
		{
			if (aryRankingRewardItem == null) return;
			if (aryName == null || aryScore == null)
			{
				aryName = new string[0];
				aryScore = new int[0];
			}

			for (int i = 0; i < aryRankingRewardItem.Length; ++i)
			{
				CHomeRankingRewardItem targetItem = aryRankingRewardItem[i];

				int targetRank = startRank + i;
				// ランキングに値があるなら
				if (i < aryName.Length && i < aryScore.Length)
				{
					bool isHighLightType = myRank == targetRank;
					targetItem.SetInfo(
						targetRank,
						aryName[i],
						aryScore[i],
						isHighLightType);
				}
				else
				{
					// 値がない
					targetItem.ClearLabel();
				}
			}
		}

		/// <summary>
		/// Black plates cover the unselected tabs; only the selected index has its plate hidden.
		/// </summary>
		private void ChangeBlackTabActive(eRankingKind selKind, GameObject[] aryTab)
		{
			for (int i = 0; i < aryTab.Length; ++i)
			{
				bool isActive = selKind != (eRankingKind)i;
				aryTab[i].SetActive(isActive);
			}
		}

		/// <summary>
		/// Because two kinds share one pair, every pair must be switched off before the selected
		/// one is switched on. In the reverse order, the loop would hide a shared pair that had
		/// just been enabled.
		/// </summary>
		private void ChangeBGActive(eRankingKind selKind, CRankingKindAndBGPair[] aryRankKindBGPair)
		{
			// 使用している背景を全て消す
			for (int i = 0; i < aryRankKindBGPair.Length; ++i)
			{
				aryRankKindBGPair[i].m_cBGSet.SetActive(false);
			}

			// 選択された順位の背景を表示
			var kindAndSprite = CRankingKindAndBGPair.Find(selKind, aryRankKindBGPair);
			kindAndSprite.m_cBGSet.SetActive(true);
		}

		/// <summary>
		/// Tab handler, reached by name through dicButtonAndFuncName, as are AllRanking and
		/// LastRanking.
		/// </summary>
		public void MyRanking()
		{
			CSoundMan.Play("SE_c_0002");
			RankingSet(eRankingKind.MyRank);
		}

		public void AllRanking()
		{
			CSoundMan.Play("SE_c_0002");
			RankingSet(eRankingKind.AllRank);
		}

		public void LastRanking()
		{
			CSoundMan.Play("SE_c_0002");
			RankingSet(eRankingKind.LastRank);
		}

		[Serializable]
		private class CRankingKindAndBGPair
		{
			public eRankingKind m_eRankKind;
			
			public CBGPair m_cBGSet;

			public CRankingKindAndBGPair(eRankingKind eRankKind, CBGPair cBGSet)
			{
				this.m_eRankKind = eRankKind;
				this.m_cBGSet = cBGSet;
			}

			/// <summary>
			/// Returns the first entry whose kind matches, or null when none does.
			/// </summary>
			public static CRankingKindAndBGPair Find(eRankingKind eTargetKind, CRankingKindAndBGPair[] arySearchAry)
			{
				for (int i = 0; i < arySearchAry.Length; ++i)
				{
					if (arySearchAry[i].m_eRankKind == eTargetKind)
					{
						return arySearchAry[i];
					}
				}

				return null;
			}
		}

		[Serializable]
		private class CBGPair
		{
			public GameObject m_goFrameBG;
			public GameObject m_goInnerBG;

			public CBGPair(GameObject goFrame, GameObject goInner)
			{
				m_goFrameBG = goFrame;
				m_goInnerBG = goInner;
			}

			public void SetActive(bool isActive)
			{
				m_goFrameBG.SetActive(isActive);
				m_goInnerBG.SetActive(isActive);
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct CHomeRankingData
		{
			/// <summary>フィールドランキングでの現在のランキング</summary>
			public int m_iNowMyRank { get; set; }
			/// <summary>イベントランキングでの昨日のランキング</summary>
			public int m_iLastMyRank { get; set; }

			/// <summary>フィールドの近傍ランキングの名前</summary>
			public string[] close_name { get; set; }

			/// <summary>フィールドの近傍ランキングのスコア</summary>
			public int[] close_score { get; set; }

			/// <summary>フィールドの近傍ランキングの自分をのぞいた一番上のランキング</summary>
			public int close_start_rank { get; set; }

			/// <summary>フィールドの近傍ランキングのユーザーID</summary>
			public int[] close_user { get; set; }

			/// <summary>フィールドのトップランキングの名前</summary>
			public string[] top_name { get; set; }

			/// <summary>フィールドのトップランキングのスコア</summary>
			public int[] top_score { get; set; }
			
			/// <summary>フィールドのトップランキングのユーザーID</summary>
			public int[] top_user { get; set; }

			/// <summary>イベントで昨日のトップランキングの名前</summary>
			public string[] last_top_name { get; set; }

			/// <summary>イベントで昨日のトップランキングのスコア</summary>
			public int[] last_top_score { get; set; }

			/// <summary>イベントで昨日のトップランキングのユーザーID</summary>
			public int[] last_top_user { get; set; }

			/// <summary>
			/// The two ranks are set here, apart from SetPacket, which does not fill them.
			/// </summary>
			public void SetRank(int myRank, int LastRank)
			{
				m_iNowMyRank = myRank;
				m_iLastMyRank = LastRank;
			}

			/// <summary>
			/// A null packet leaves the previous values in place; otherwise each array reference is
			/// taken straight from the packet.
			/// </summary>
			public void SetPacket(ResRsEventRankingRange rankingPacket)
			{
				if (rankingPacket == null) return;

				close_name = rankingPacket.close_name;
				close_score = rankingPacket.close_score;
				close_start_rank = rankingPacket.close_start_rank;
				close_user = rankingPacket.close_user;

				top_name = rankingPacket.top_name;
				top_score = rankingPacket.top_score;
				top_user = rankingPacket.top_user;

				last_top_name = rankingPacket.last_top_name;
				last_top_score = rankingPacket.last_top_score;
				last_top_user = rankingPacket.last_top_user;
			}
		}

		/// <summary>
		/// What one tab needs: the first rank shown, the player's own rank, and parallel name and
		/// score arrays.
		/// </summary>
		private struct CRankingData
		{
			public int m_iStartRank;
			public int m_iMyRank;
			public string[] m_aryNames;
			public int[] m_aryScores;
		}
	}
}
