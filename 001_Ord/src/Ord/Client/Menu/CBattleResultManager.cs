using System;
using System.Collections.Generic;
using UnityEngine;
using Ord.Common.Enum;
using Ord.Client.Render;
using Ord.Client.Render.Data.RenderClass;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
	/// <summary>
	/// Owns the battle result screens (ResultRootObj): the ranking rows, the player's performance
	/// panel and the personal result panels. It keeps the local player's kill and battle point
	/// details gathered during the battle and passes each section's data to the panel that shows it.
	/// </summary>
	public class CBattleResultManager : MonoBehaviour
	{
		/// <summary>Battle point IDs run from 0 to 36.</summary>
		private const int BATTLEPOINT_NUM = 37;

		/// <summary>
		/// One battle point of the local player: how often it was earned and the points it gave.
		/// </summary>
		public class CBattlePointDetail
		{
			public int ID;
			public eBATTLEPOINT_CATEGORY Category;
			public string Name = string.Empty;
			public int Count;
			public int TotalPoint;
			public string Explanation = string.Empty;

			public CBattlePointDetail(int iID)
			{
				ID = iID;
			}

			public void SetBPData(eBATTLEPOINT_CATEGORY eCategory, string sName, int iCount, int iTotalPoint, string sExplanation)
			{
				Category = eCategory;
				Name = sName;
				Count = iCount;
				TotalPoint = iTotalPoint;
				Explanation = sExplanation;
			}
		}

		/// <summary>
		/// The local player's kills in the battle.
		/// </summary>
		public class CMyKillDetailData
		{
			/// <summary>A party the player defeated, in the order of the kills.</summary>
			public class CKillPartyData
			{
				public string Name;
				public ePARTYCATEGORY Category;
			}

			public int LastKillCount;
			public int UnitDefeatCount;
			public int MyPartyDeadCount;
			public List<CKillPartyData> KillPartyData = new List<CKillPartyData>();

			public void AddKillParty(string sName, ePARTYCATEGORY eCategory)
			{
				KillPartyData.Add(new CKillPartyData { Name = sName, Category = eCategory });
			}

			public void ResetData()
			{
				LastKillCount = 0;
				UnitDefeatCount = 0;
				MyPartyDeadCount = 0;
				KillPartyData.Clear();
			}
		}

		public static CBattleResultManager Instance { get; private set; }

		/// <summary>Root of the result screens (children Performance, Personal, Header...).</summary>
		public GameObject ResultRootObj;

		/// <summary>Cue played while the result is shown; empty plays none.</summary>
		public string m_sBGMCueName = string.Empty;

		/// <summary>The local player's place in the battle's ranking (1 = first).</summary>
		public int m_PlayerRank;

		public bool m_bTankChallengeComp;
		public bool m_bAssistChallengeComp;
		public bool m_bStrikeChallengeComp;

		public CMyKillDetailData MyKillDetailData = new CMyKillDetailData();
		public CBattlePointDetail[] BattlePointDetails = new CBattlePointDetail[BATTLEPOINT_NUM];

		private CriAtomExPlayback m_cBGMPlayback;
		private bool m_bBGMPlay;
		private bool m_bDetailView;
		private bool m_bPlayerPageOpen;

		/// <summary>Skip handling of the panel shown now; true lets the section move on.</summary>
		private Func<bool> m_cSkip;

		/// <summary>The personal result panel shown now.</summary>
		private CBattleResultPersonalBase m_cPersonal;

		private void Awake()
		{
			Instance = this;
			if (ResultRootObj == null)
			{
				ResultRootObj = gameObject;
			}
			for (int i = 0; i < BattlePointDetails.Length; i++)
			{
				BattlePointDetails[i] = new CBattlePointDetail(i);
			}
		}

		private T Panel<T>() where T : UnityEngine.Component
		{
			return ResultRootObj.GetComponentInChildren<T>(true);
		}

		private void ShowPanel(bool bPerformance, bool bPersonal)
		{
			ResultRootObj.transform.FindChild("Performance").gameObject.SetActive(bPerformance);
			ResultRootObj.transform.FindChild("Personal").gameObject.SetActive(bPersonal);
		}

		/// <summary>
		/// Place (1 = first) of the local player's entry in the ranking, 0 when it has none.
		/// </summary>
		private static int PlayerRank(CPartyStatusData[] pcRanking)
		{
			for (int i = 0; i < pcRanking.Length; i++)
			{
				if (pcRanking[i].m_ePartyCategory == ePARTYCATEGORY.PLAYER)
				{
					return i + 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// A party of the battle: the score board's ranking copies no side (every entry's is unknown), so the
		/// party's kind tells an empty slot.
		/// </summary>
		private static bool IsUsed(CPartyStatusData cData)
		{
			return cData != null && cData.m_ePartyCategory != ePARTYCATEGORY.NONE && cData.m_ePartyCategory != ePARTYCATEGORY.UNKNOWN;
		}

		/// <summary>
		/// Keeps the local player's place of the battle's score board, which the result refers to.
		/// </summary>
		public void SetReferScoreData()
		{
			m_PlayerRank = PlayerRank(CRenderManager.UIBattlePanelManager.ScoreBoard.RankingData);
		}

		#region 順位
		/// <summary>
		/// Shows the ranking: one row per party in order, a crown for the best of each point kind and
		/// the bonus mark for the parties in piPrizeWinner.
		/// </summary>
		public void StartResult(CPartyStatusData[] pcRanking, int[] piPrizeWinner)
		{
			m_PlayerRank = PlayerRank(pcRanking);
			m_bDetailView = false;
			m_bPlayerPageOpen = false;
			m_cSkip = () => true;
			ShowPanel(false, false);

			int iCapture = 0, iBattle = 0, iSkill = 0, iEtc = 0;
			foreach (CPartyStatusData cData in pcRanking)
			{
				if (IsUsed(cData))
				{
					iCapture = Math.Max(iCapture, cData.m_CapturePt);
					iBattle = Math.Max(iBattle, cData.m_BattlePt);
					iSkill = Math.Max(iSkill, cData.m_SkillPt);
					iEtc = Math.Max(iEtc, cData.m_OtherPt);
				}
			}

			CBattleResutItem[] pcItem = ResultRootObj.GetComponentsInChildren<CBattleResutItem>(true);
			for (int i = 0; i < pcItem.Length; i++)
			{
				CBattleResutItem cItem = pcItem[i];
				cItem.ResetData();
				if (i < pcRanking.Length && IsUsed(pcRanking[i]))
				{
					CPartyStatusData cData = pcRanking[i];
					cItem.SetItemValue(cData);
					cItem.Rank = i + 1;
					cItem.CaptureCrown = iCapture > 0 && cData.m_CapturePt == iCapture;
					cItem.BattleCrown = iBattle > 0 && cData.m_BattlePt == iBattle;
					cItem.SkillCrown = iSkill > 0 && cData.m_SkillPt == iSkill;
					cItem.EtcCrown = iEtc > 0 && cData.m_OtherPt == iEtc;
					cItem.BonusGet = piPrizeWinner != null && Array.IndexOf(piPrizeWinner, cData.m_PartyId) >= 0;
					cItem.SwitchDetailView(false);
				}
				cItem.SetRender();
			}

			if (!string.IsNullOrEmpty(m_sBGMCueName))
			{
				m_cBGMPlayback = CSoundMan.Play(m_sBGMCueName);
				m_bBGMPlay = true;
			}
		}

		/// <summary>
		/// Switches every ranking row between the total and the points of each kind.
		/// </summary>
		public void SwitchDetailView()
		{
			m_bDetailView = !m_bDetailView;
			foreach (CBattleResutItem cItem in ResultRootObj.GetComponentsInChildren<CBattleResutItem>(true))
			{
				cItem.SwitchDetailView(m_bDetailView);
			}
		}

		/// <summary>
		/// Opens the player page of a ranking row; one page at a time.
		/// </summary>
		public void PushPlayerPageButton(int iUserID)
		{
			if (m_bPlayerPageOpen)
			{
				return;
			}
			m_bPlayerPageOpen = true;
			CPlayerPage.PopupOpen(iUserID, ClosePlayerPage);
		}

		public void ClosePlayerPage()
		{
			m_bPlayerPageOpen = false;
		}
		#endregion

		#region 成績
		/// <summary>
		/// Shows the local player's performance: kills, kill log, battle point breakdown and the four
		/// point gauges against the average of all parties.
		/// </summary>
		public void SetMyPerformanceResultData(CPartyStatusData[] pcRanking)
		{
			foreach (CBattleResutItem cItem in ResultRootObj.GetComponentsInChildren<CBattleResutItem>(true))
			{
				cItem.ResetData();
				cItem.SetRender();
			}
			ShowPanel(true, false);

			CBattleResultPerformance cPerformance = Panel<CBattleResultPerformance>();
			m_cSkip = cPerformance.PushSkipButton;

			CPartyStatusData cPlayer = null;
			int iNum = 0, iCapture = 0, iBattle = 0, iSkill = 0, iEtc = 0;
			foreach (CPartyStatusData cData in pcRanking)
			{
				if (!IsUsed(cData))
				{
					continue;
				}
				if (cData.m_ePartyCategory == ePARTYCATEGORY.PLAYER)
				{
					cPlayer = cData;
				}
				iNum++;
				iCapture += cData.m_CapturePt;
				iBattle += cData.m_BattlePt;
				iSkill += cData.m_SkillPt;
				iEtc += cData.m_OtherPt;
			}
			iNum = Math.Max(iNum, 1);
			if (cPlayer == null)
			{
				cPlayer = new CPartyStatusData();
				cPlayer.Init();
			}

			cPerformance.StartMyPerformanceResult(cPlayer.m_UserName, cPlayer.m_IconName, MyKillDetailData, BattlePointDetails);
			cPerformance.SetBattlePointGuageData(cPlayer.m_CapturePt, iCapture / iNum, cPlayer.m_BattlePt, iBattle / iNum,
				cPlayer.m_SkillPt, iSkill / iNum, cPlayer.m_OtherPt, iEtc / iNum);
		}
		#endregion

		#region 個人リザルト
		private T ShowPersonal<T>() where T : CBattleResultPersonalBase
		{
			ShowPanel(false, true);
			T cPanel = Panel<T>();
			m_cPersonal = cPanel;
			return cPanel;
		}

		/// <summary>
		/// God rank (group battle) result.
		/// </summary>
		public void SetPersonalGodRankResultData(bool isWin, bool isPerfect, int totalPt, int rankPt, eGOD_RANK_NAME eGodRank, int totalGodPt, int upValue)
		{
			CBattleResultPersonalGodSkill cPanel = ShowPersonal<CBattleResultPersonalGodSkill>();
			m_cSkip = cPanel.PushSkipButton;
			cPanel.SetPersonalResultData(isWin, isPerfect, totalPt, rankPt, eGodRank, totalGodPt, upValue);
		}

		/// <summary>
		/// God level (world battle) result, with the bonus reward.
		/// </summary>
		public void SetPersonalGodLevelResultData(bool isWin, bool isPerfect, int battlePt, int lastGodLevel, int godLevel, int totalExpPt, int totalExpPtAfter)
		{
			CBattleResultPersonalGodRank cPanel = ShowPersonal<CBattleResultPersonalGodRank>();
			m_cSkip = cPanel.PushSkipButton;
			cPanel.SetPersonalResultData(isWin, isPerfect, battlePt, lastGodLevel, godLevel, totalExpPt, totalExpPtAfter);
		}

		public void SetBonusRewardData(int nowCount, int maxCount, int bonusNum, bool isPurchase, long endTicks, int itemNum, int itemMaxNum, int stackCount)
		{
			Panel<CBattleResultPersonalGodRank>().SetBonusRewardData(nowCount, maxCount, bonusNum, isPurchase, endTicks, itemNum, itemMaxNum, stackCount);
		}

		public void PlayPurchaseBonusRewardStart()
		{
			Panel<CBattleResultPersonalGodRank>().PlayPurchaseBonusRewardStart();
		}

		/// <summary>
		/// Queues a mission line on the personal result shown.
		/// </summary>
		public void AddMissionData(string sTitle, bool isComplete, int iID)
		{
			m_cPersonal.AddMissionData(sTitle, iID, isComplete);
		}

		/// <summary>
		/// Replaces the skip button of the personal result with rematch and return.
		/// </summary>
		public void ExitPersonalResultSection(bool rematchOk)
		{
			m_cPersonal.ExitPersonalResultSection(rematchOk);
		}

		/// <summary>
		/// Event battle result.
		/// </summary>
		public void SetEventPersonalResultData(bool isWin, bool isPerfect, int battlePt, int getEventPt, int lastBestPoint1, int lastBestPoint2,
			int lastBestPoint3, int lastBestPoint4, int lastBestPoint5)
		{
			ShowPanel(false, true);
			CBattleResultEventPersonal cPanel = Panel<CBattleResultEventPersonal>();
			m_cSkip = cPanel.PushSkipButton;
			cPanel.SetEventPersonalResultData(isWin, isPerfect, battlePt, getEventPt, lastBestPoint1, lastBestPoint2, lastBestPoint3, lastBestPoint4, lastBestPoint5);
		}

		public void ExitEventPersonalResultSection()
		{
			Panel<CBattleResultEventPersonal>().ExitPersonalResultSection();
		}
		#endregion

		/// <summary>
		/// The first press ends the running animation of the panel shown; true once the section may
		/// move on.
		/// </summary>
		public bool PushSkipButton()
		{
			return m_cSkip == null || m_cSkip();
		}

		public void StopBGM()
		{
			if (m_bBGMPlay)
			{
				CSoundMan.Stop(m_cBGMPlayback);
				m_bBGMPlay = false;
			}
		}
	}
}
