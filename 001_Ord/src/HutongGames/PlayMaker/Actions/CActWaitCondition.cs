/*
 * Waits in a PlayMaker state until any one of its enabled conditions holds, then sends
 * m_finishEvent and finishes. Each bool flag switches on one check, and the fields after it hold
 * that check's settings. OnEnter records the starting positions for the movement checks, then runs
 * OnUpdate once, and OnUpdate repeats every frame. The checks cover a party, team defeats, towers,
 * match result, the camera, parties inside an area and gimmick occupation. A static frame stamp
 * shared by all instances allows at most one of them to fire per frame. Replace_CActWaitMission
 * and CTempWaitCondition copy every setting into a mission action.
 */
using UnityEngine;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Battle;
using Ord.Common;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// 条件の成立を待って、イベントを発行するステートアクション。
	/// </summary>
	[ActionCategory("OrdWars")]
	[Tooltip("指定した条件の成立を待って、イベントを発行する。")]
	public class CActWaitCondition : CActBase
	{
		// 今フレーム除外用フレーム数保存
		public static int s_iLastOrganizedTime = 0;

		// 戦闘部隊ID
		public bool m_bPartyID = false;
		/// <summary>
		/// Party looked up through CPartyAgent.GetParty; the per-party checks in OnUpdate run only
		/// while m_bPartyID is set and this party exists.
		/// </summary>
		public int m_iTargetParty = 0;

		// 数値チェック：ユニット数
		public bool m_bUnitNumOver = false;
		public int m_iUnitNumOver = 0;

		// 数値チェック：BP数
		public bool m_bTotalBPNumOver = false;
		public int m_iTotalBPUnitNumOver = 0;

		// 数値チェック：BP1項目数
		public bool m_bOneBPCntOver = false;
		public Ord.Common.Enum.eBATTLEPOINT_NAME m_eOneBP;
		public int m_iOneBPCntOver = 0;

		// 数値チェック：BPカテゴリ別数
		public bool m_bBPCategoryNumOver = false;
		public Ord.Common.Enum.eBATTLEPOINT_CATEGORY m_eBPCategory;
		public int m_iBPCategoryNumOver = 0;

		// Defeat
		public bool m_bDefeated = false;

		// Goal
		public bool m_bGoalPosition = false;
		public Vector3 m_vGoalPosition;
		public float m_fGoalRadius;

		// 移動強制もどし
		public bool m_bPartyMoveStart = false;
		public float m_fPartyMoveStart;
		public Vector3 m_vPartyMoveTemp;
		/// <summary>
		/// Total path length the party has travelled since OnEnter, summed frame by frame, so
		/// moving back and forth still adds up.
		/// </summary>
		private float m_fPartyMoveTemp = 0.0f;

		// ポータルから出る
		public bool m_bOutPortal = false;

		// スキル使用可能
		public bool m_bUnitSkillReady = false;
		/// <summary>
		/// Selects units on the target party; the matching ...All flag is passed through to decide
		/// whether every selected unit must qualify.
		/// </summary>
		public eUNITSELECT m_eUnitSkillReady = eUNITSELECT.NONE;
		public bool m_bUnitSkillReadyAll = false;

		// スキル使用完了
		public bool m_bUnitSkillUsed = false;
		public eUNITSELECT m_eUnitSkillUsed = eUNITSELECT.NONE;
		public bool m_bUnitSkillUsedAll = false;
		
		// 出撃可能
		public bool m_bUnitSortieReady = false;
		public eUNITSELECT m_eUnitSortieReady = eUNITSELECT.NONE;
		public bool m_bUnitSortieReadyAll = false;

		// 出撃前撃破
		public bool m_bUnitSelfDefeat = false;
		public eUNITSELECT m_eUnitSelfDefeat = eUNITSELECT.NONE;
		public bool m_bUnitSelfDefeatAll = false;

		// チームIDと撃破部隊数
		public bool m_bTeam = false;
		public int m_iTeam;
		/// <summary>
		/// Threshold compared with GetDefeatedParties: for one team if m_iTeam names WEST_TEAM or
		/// EAST_TEAM, otherwise for both teams added together.
		/// </summary>
		public int m_iPartyNumDefeated = 0;

		// フラグを取る
		public bool m_bTower = false;
		public Object m_oTargetTower = null;
		public int m_iOccupaidTeam;

		// 対戦終了
		public bool m_bGame = false;
		public bool m_bWinGameNormal = false;
		public bool m_bWinGamePerfect = false;
		public bool m_bLoseGame = false;

		// カメラ位置移動
		public bool m_bCameraPosition = false;
		public Vector3 m_vCameraPosition;
		public float m_fCameraRadius;

		// カメラの移動戻し
		public bool m_bCameraMoveStart = false;
		public float m_fCameraMoveStart;
		/// <summary>
		/// Camera moves of this size or less per frame are not added and do not move the reference
		/// point, so a slow drift is measured from the older point until the gap is larger.
		/// </summary>
		public float m_fCameraMoveMargin;
		private Vector3 m_vCameraMoveTemp;
		private float m_fCameraMoveTemp = 0.0f;

		// 範囲内部隊数
		public bool m_bInRangePartyNum = false;
		public eINRANGEPARTYTYPE m_eInRangePartyEnemy = eINRANGEPARTYTYPE.PARTYID;
		public int m_iInRangePartyID = 0;
		public Vector3 m_vInRangePartyPos;
		public eINRANGEPARTYSHAPE m_eInRangePartyShape = eINRANGEPARTYSHAPE.CIRCLE;
		public float m_fInRangePartyRadius;
		public float m_fInRangePartyWidth;
		public float m_fInRangePartyHeight;
		public float m_fInRangePartyAngle = 0.0f;
		public Vector3[] m_pvInRangePartyVerts;
		/// <summary>
		/// Compared against the squared XZ distance, so it must hold the square of the radius; it
		/// is not derived from m_fInRangePartyRadius here.
		/// </summary>
		public float m_fInRangePartyRadiusSq;

		// ギミック占領
		public bool m_bGimmickOccupaid = false;
		public int m_iGimmickOccupaidNum;
		/// <summary>
		/// Only the first m_iGimmickOccupaidNum entries are read; Reset allocates 11 slots.
		/// </summary>
		public Object[] m_poTargetGimmickOccupaid;
		public int m_iGimmickOccupaidTeam;
		public bool m_bGimmickOccupaidAll;

		// 受付回数.ゼロになると未受付になる.-1で無限.
		public int m_iEffectiveMax;
		// 受付回数.-1で無限.
		int m_iEffectiveCount;

		// 完了したら発行するイベント
		public FsmEvent m_finishEvent = null;

		/// <summary>
		/// Restores editor defaults; m_iEffectiveCount becomes -1, so the action fires without
		/// limit unless ResetEffective is called with a non-negative m_iEffectiveMax.
		/// </summary>
		public override void Reset()
		{
			m_iEffectiveMax = -1;
			m_iEffectiveCount = -1;

			// 既定値設定
			// 戦闘部隊ID
			m_bPartyID = false;
			m_iTargetParty = 0;
			// 数値チェック：ユニット数
			m_bUnitNumOver = false;
			m_iUnitNumOver = 0;
			// 数値チェック：BP数
			m_bTotalBPNumOver = false;
			m_iTotalBPUnitNumOver = 0;
			// 数値チェック：BP1項目数
			m_bOneBPCntOver = false;
			m_eOneBP = Ord.Common.Enum.eBATTLEPOINT_NAME.ENEMY_UNIT_DEFEAT;
			m_iOneBPCntOver = 0;
			// 数値チェック：BPカテゴリ別数
			m_bBPCategoryNumOver = false;
			m_eBPCategory = Ord.Common.Enum.eBATTLEPOINT_CATEGORY.BATTLE_POINT;
			m_iBPCategoryNumOver = 0;
			// Defeat
			m_bDefeated = false;
			// Goal
			m_bGoalPosition = false;
			m_vGoalPosition = Vector3.zero;
			m_fGoalRadius = 2.5f;
			// 移動強制もどし
			m_bPartyMoveStart = false;
			m_fPartyMoveStart = 1.0f;
			m_fPartyMoveTemp = 0.0f;
			// ポータルに戻らない
			m_bOutPortal = false;
			// スキル使用可能
			m_bUnitSkillReady = false;
			m_eUnitSkillReady = eUNITSELECT.NONE;
			m_bUnitSkillReadyAll = false;
			// スキル使用完了
			m_bUnitSkillUsed = false;
			m_eUnitSkillUsed = eUNITSELECT.NONE;
			m_bUnitSkillUsedAll = false;
			// 出撃可能
			m_bUnitSortieReady = false;
			m_eUnitSortieReady = eUNITSELECT.NONE;
			m_bUnitSortieReadyAll = false;
			// 出撃前撃破
			m_bUnitSelfDefeat = false;
			m_eUnitSelfDefeat = eUNITSELECT.NONE;
			m_bUnitSelfDefeatAll = false;
			// チームIDと撃破部隊数
			m_bTeam = false;
			m_iTeam = 5;
			m_iPartyNumDefeated = 0;
			// タワー
			m_bTower = false;
			m_oTargetTower = null;
			m_iOccupaidTeam = (int)eTEAMID.WEST_TEAM;
			// 対戦終了
			m_bGame = false;
			m_bWinGameNormal = false;
			m_bLoseGame = false;
			// カメラ位置移動
			m_bCameraPosition = false;
			m_vCameraPosition = Vector3.zero;
			m_fCameraRadius = 2.5f;
			// カメラ移動強制もどし
			m_bCameraMoveStart = false;
			m_fCameraMoveStart = 1.0f;
			m_fCameraMoveMargin = 0.05f;
			m_fCameraMoveTemp = 0.0f;
			// 範囲内部隊数
			m_bInRangePartyNum = false;
			m_eInRangePartyEnemy = eINRANGEPARTYTYPE.PARTYID;
			m_iInRangePartyID = 0;
			m_vInRangePartyPos = Vector3.zero;
			m_eInRangePartyShape = eINRANGEPARTYSHAPE.CIRCLE;
			m_fInRangePartyRadius = 1.0f;
			m_fInRangePartyRadiusSq = 1.0f;
			m_fInRangePartyWidth = 1.0f;
			m_fInRangePartyHeight = 1.0f;
			m_fInRangePartyAngle = 0.0f;
			// ギミック占領
			m_bGimmickOccupaid = false;
			m_iGimmickOccupaidNum = 1;
			m_poTargetGimmickOccupaid = new Object[11];
			m_iGimmickOccupaidTeam = (int)eTEAMID.WEST_TEAM;
			m_bGimmickOccupaidAll = true;

			m_finishEvent = null;
		}

		/// <summary>
		/// 有効にする
		/// </summary>
		public override void ResetEffective()
		{
			// With a negative max the count keeps its current value, so an unlimited action stays
			// unlimited. Example: max 2 gives count 2, two fires bring it to 0, and further
			// updates are skipped.
			if(m_iEffectiveMax >= 0)
			{
				m_iEffectiveCount = m_iEffectiveMax;
			}
		}

		public override void OnEnter()
		{
			// 移動強制もどし
			if(m_bPartyMoveStart){
				CPartyAgent cParty = CPartyAgent.GetParty(m_iTargetParty);
				if(cParty){
					// Baseline for the movement total; the total is reset even when the party is
					// not found.
					m_vPartyMoveTemp = cParty.transform.position;	// 始めの位置セット
				}
				m_fPartyMoveTemp = 0.0f;
			}
			// カメラ移動強制もどし
			if(m_bCameraMoveStart){
				// Camera baseline for m_fCameraMoveTemp, taken only when the camera-move check is
				// enabled.
				CMenuMan.Instance.ViewController.GetCameraCv(out m_vCameraMoveTemp);
				m_fCameraMoveTemp = 0.0f;
			}
			
			// スタートした時点で待たなくても良いなら、1回目で終了する
			OnUpdate();
		}

		// 対照部隊が指定陣地にいるか
		// return: bool
		private bool MatchInRangeParty(CPartyAgent cParty)
		{
			// A party with no fighting units never counts as inside the area.
			if(cParty == null || cParty.GetFightingUnits(false) == 0) return false;

			Vector3 vPartyPos = cParty.m_tTransform.position;	// 始めの位置セット
			bool bRet = false;
			// The circle test runs first for both shapes; a rectangle is tested with IsPointInPoly
			// only after passing it, so its vertices must lie within the radius to be reached.
			if(CMath.sqDistanceXZ(new Vector3d(vPartyPos), new Vector3d(m_vInRangePartyPos)) < m_fInRangePartyRadiusSq){
				if(m_eInRangePartyShape == eINRANGEPARTYSHAPE.CIRCLE)
				{// 円内判定
					bRet = true;
				} else
				{// 矩形内判定
					bRet = CMath.IsPointInPoly(vPartyPos, m_pvInRangePartyVerts);
				}
			}
			return bRet;
		}

		public override void OnUpdate()
		{
			// 今フレーム除外
			if(s_iLastOrganizedTime == Time.frameCount){
				return;
			}

			// 受付できなくなっている場合はスキップ
			if(m_iEffectiveCount == 0){
				return;
			}
			
			// Every enabled block below is evaluated each frame and any one can set this, so the
			// conditions act as an OR; the camera-move total keeps accumulating even when an
			// earlier block has already matched.
			bool bEventThrow = false;	// イベント発行するか

			// 戦闘部隊目標
			if(m_bPartyID)
			{
				CPartyAgent cTarget = CPartyAgent.GetParty(m_iTargetParty);
				if(cTarget){
					int iFightingUnit = cTarget.GetFightingUnits(true);
					// 移動強制もどし
					if(m_bPartyMoveStart){
						Vector3 vDec = cTarget.transform.position - m_vPartyMoveTemp;
						float fMove = vDec.magnitude;
						// Example with the default threshold 1.0: moves of 0.4 and then 0.7 give a
						// total of 1.1, which fires the move condition below.
						if(fMove > 0.0f){
							m_vPartyMoveTemp = cTarget.transform.position;	// 次の始めの位置セット
							m_fPartyMoveTemp += fMove;
						}
					}
					if(
						(m_bDefeated && iFightingUnit == 0 && cTarget.m_iDefeatedCount > 0)		// Defeat
						|| (m_bUnitNumOver && iFightingUnit >= m_iUnitNumOver)					// 数値チェック：ユニット数
						|| (m_bGoalPosition && CMath.DistanceXZ(new Vector3d(cTarget.transform.position), new Vector3d(m_vGoalPosition)) < m_fGoalRadius)	// Goal
						|| (m_bOutPortal && cTarget.IsOutMyTerritory())							// ポータルから出た
						|| (m_bUnitSkillReady && cTarget.IsSkillAvailable(m_eUnitSkillReady, m_bUnitSkillReadyAll))	// スキル使用可能
						|| (m_bUnitSkillUsed && cTarget.IsSkillUsed(m_eUnitSkillUsed, m_bUnitSkillUsedAll))			// スキル使用完了
						|| (m_bUnitSortieReady && cTarget.IsSortieReady(m_eUnitSortieReady, m_bUnitSortieReadyAll))	// 出撃可能
						|| (m_bTotalBPNumOver && cTarget.BattlePoint.GetTotalPoint() >= m_iTotalBPUnitNumOver)	// 数値チェック：BP数
						|| (m_bOneBPCntOver && cTarget.m_piBPIncrementCount[(int)m_eOneBP] >= m_iOneBPCntOver)	// 数値チェック：BP1項目数
						|| (m_bBPCategoryNumOver && cTarget.BattlePoint.GetPoint(m_eBPCategory) >= m_iBPCategoryNumOver)	// 数値チェック：BPカテゴリ別数
						|| (m_bPartyMoveStart && m_fPartyMoveTemp > m_fPartyMoveStart)							// 移動強制戻し
						|| (m_bUnitSelfDefeat && cTarget.IsSelfDefeat(m_eUnitSelfDefeat, m_bUnitSelfDefeatAll))	// 出撃前撃破
						){
						bEventThrow = true;
					}
				}
			}
			// チーム目標
			if(m_bTeam)
			{
				// The cast goes through byte, so only the low 8 bits of m_iTeam pick the branch.
				switch((eTEAMID)(byte)m_iTeam)
				{
				default:
					if(CPartyAgent.GetDefeatedParties(eTEAMID.WEST_TEAM)		// 全滅したチーム
									+ CPartyAgent.GetDefeatedParties(eTEAMID.EAST_TEAM)
									>= m_iPartyNumDefeated){
						bEventThrow = true;
					}
					break;
				case eTEAMID.WEST_TEAM:
					if(CPartyAgent.GetDefeatedParties(eTEAMID.WEST_TEAM) >= m_iPartyNumDefeated){
						bEventThrow = true;
					}
					break;
				case eTEAMID.EAST_TEAM:
					if(CPartyAgent.GetDefeatedParties(eTEAMID.EAST_TEAM) >= m_iPartyNumDefeated){
						bEventThrow = true;
					}
					break;
				}
			}
			// タワー目標
			if(m_bTower)
			{
				// Assumes m_oTargetTower is a GameObject; the tower's current team is compared
				// with m_iOccupaidTeam each frame.
				CObjTower compTower = (m_oTargetTower as GameObject).GetComponent<CObjTower>();		// ギミック取得
				if(compTower != null && compTower.m_iTeam == m_iOccupaidTeam)	// 占領チームチェック
				{
					bEventThrow = true;
				}
			}
			// 対戦目標
			if(m_bGame)
			{
				if(CMapMan.Instance.IsGameOver())	// 対戦終了確認
				{
					// Local win fires only with m_bWinGameNormal and a loss only with m_bLoseGame;
					// m_bWinGamePerfect is not read here.
					if(CMapMan.Instance.WinLocalTeam){	// 自軍が勝った
						if(m_bWinGameNormal) bEventThrow = true;
					} else
					{
						if(m_bLoseGame) bEventThrow = true;
					}
				}
			}
			// カメラ位置目標
			if(m_bCameraPosition)
			{
				Vector3 vCv;
				CMenuMan.Instance.ViewController.GetCameraCv(out vCv);
				if(CMath.DistanceXZ(new Vector3d(vCv), new Vector3d(m_vCameraPosition)) < m_fCameraRadius){
					bEventThrow = true;
				}
			}
			// カメラ移動強制もどし
			if(m_bCameraMoveStart){
				Vector3 vCvNow;
				CMenuMan.Instance.ViewController.GetCameraCv(out vCvNow);
				float fMove = (vCvNow - m_vCameraMoveTemp).magnitude;
				// Example with margin 0.05: a drift of 0.03 per frame adds nothing on the first
				// frame, then adds 0.06 on the second and moves the reference point.
				if(fMove > m_fCameraMoveMargin){
					m_fCameraMoveTemp += fMove;
					m_vCameraMoveTemp = vCvNow;	// 次の始めの位置セット
				}
				if(m_fCameraMoveTemp > m_fCameraMoveStart){
					bEventThrow = true;
				}
			}
			// 範囲内部隊数
			if(m_bInRangePartyNum)
			{
				switch(m_eInRangePartyEnemy)
				{
				case eINRANGEPARTYTYPE.PARTYID:
					if(MatchInRangeParty(CPartyAgent.GetParty(m_iInRangePartyID))){
						bEventThrow = true;
					}
					break;
				default:
					foreach(var agent in CPartyAgent.s_dtAgentsAll.Values)
					{
						if(agent != null)
						{
							// FRIEND matches WEST_TEAM agents and ENEMY matches EAST_TEAM agents;
							// any other type matches none of them.
							if(
									(agent.m_eTeam == eTEAMID.WEST_TEAM && m_eInRangePartyEnemy == eINRANGEPARTYTYPE.FRIEND)
								||	(agent.m_eTeam == eTEAMID.EAST_TEAM && m_eInRangePartyEnemy == eINRANGEPARTYTYPE.ENEMY)	)
							{
								if(MatchInRangeParty(agent))	// 対象部隊が指定陣地にいるか
								{
									bEventThrow = true;
									break;	// 範囲内で奪われたら, 即勝ち
								}
							}
						}
					}
					break;
				}
			}
			// ギミック占領
			if(m_bGimmickOccupaid)
			{
				int iOccupaid = 0, iTargetNum = 0;
				for(int i=0; i < m_iGimmickOccupaidNum; i++)
				{// 対象総数
					// Each slot is cast to GameObject and searched in its children; slots with no
					// CObjTower are left out of the target count.
					CObjTower compTower = ((GameObject)m_poTargetGimmickOccupaid[i]).GetComponentInChildren<CObjTower>();
					if(compTower != null)
					{
						iTargetNum++;
						if(compTower.m_iTeam == m_iGimmickOccupaidTeam)
						{
							iOccupaid++;
							if(!m_bGimmickOccupaidAll)
							{
								bEventThrow = true;
								break;	// 抜ける
							}
						}
					}
				}

				// In all-mode the event fires when every found tower belongs to the team; if none
				// of the slots has a tower, both counts are 0 and it fires.
				if(m_bGimmickOccupaidAll && iOccupaid == iTargetNum)
				{
					bEventThrow = true;
				}
			}

			// イベント発行
			if(bEventThrow) {
				// 有効化
				s_iLastOrganizedTime = Time.frameCount;

				// Event is sent before Finish; a null event still finishes the action and uses up
				// one count.
				if(m_finishEvent != null) Fsm.Event(m_finishEvent);

				// 受付カウンタ減らす
				if(m_iEffectiveCount > 0){
					m_iEffectiveCount--;
				}

				// 終了
				Finish();
				return;
			}
		}
		
		// ミッションアクションにコピーする
		public void Replace_CActWaitMission(CActWaitMission p)
		{
			p.m_iEffectiveMax = this.m_iEffectiveMax;
			p.m_iEffectiveCount = this.m_iEffectiveCount;
			p.m_finishEvent = this.m_finishEvent;
			
			var s = p.m_cMissionSetting;
			s.m_bPartyID = this.m_bPartyID;
			s.m_iTargetParty = this.m_iTargetParty;
			s.m_bUnitNumOver = this.m_bUnitNumOver;
			s.m_iUnitNumOver = this.m_iUnitNumOver;
			s.m_bTotalBPNumOver = this.m_bTotalBPNumOver;
			s.m_iTotalBPUnitNumOver = this.m_iTotalBPUnitNumOver;
			s.m_bOneBPCntOver = this.m_bOneBPCntOver;
			s.m_eOneBP = this.m_eOneBP;
			s.m_iOneBPCntOver = this.m_iOneBPCntOver;
			s.m_bBPCategoryNumOver = this.m_bBPCategoryNumOver;
			s.m_eBPCategory = this.m_eBPCategory;
			s.m_iBPCategoryNumOver = this.m_iBPCategoryNumOver;
			s.m_bDefeated = this.m_bDefeated;
			s.m_bGoalPosition = this.m_bGoalPosition;
			s.m_vGoalPosition = this.m_vGoalPosition;
			s.m_fGoalRadius = this.m_fGoalRadius;
			s.m_bPartyMoveStart = this.m_bPartyMoveStart;
			s.m_fPartyMoveStart = this.m_fPartyMoveStart;
			s.m_vPartyMoveTemp = this.m_vPartyMoveTemp;
			s.m_fPartyMoveTemp = this.m_fPartyMoveTemp;
			s.m_bOutPortal = this.m_bOutPortal;
			s.m_bUnitSkillReady = this.m_bUnitSkillReady;
			s.m_eUnitSkillReady = this.m_eUnitSkillReady;
			s.m_bUnitSkillReadyAll = this.m_bUnitSkillReadyAll;
			s.m_bUnitSkillUsed = this.m_bUnitSkillUsed;
			s.m_eUnitSkillUsed = this.m_eUnitSkillUsed;
			s.m_bUnitSkillUsedAll = this.m_bUnitSkillUsedAll;
			s.m_bUnitSortieReady = this.m_bUnitSortieReady;
			s.m_eUnitSortieReady = this.m_eUnitSortieReady;
			s.m_bUnitSortieReadyAll = this.m_bUnitSortieReadyAll;
			s.m_bUnitSelfDefeat = this.m_bUnitSelfDefeat;
			s.m_eUnitSelfDefeat = this.m_eUnitSelfDefeat;
			s.m_bUnitSelfDefeatAll = this.m_bUnitSelfDefeatAll;
			s.m_bTeam = this.m_bTeam;
			s.m_iTeam = this.m_iTeam;
			s.m_iPartyNumDefeated = this.m_iPartyNumDefeated;
			s.m_bTower = this.m_bTower;
			s.m_oTargetTower = this.m_oTargetTower;
			s.m_iOccupaidTeam = this.m_iOccupaidTeam;
			s.m_bGame = this.m_bGame;
			s.m_bWinGameNormal = this.m_bWinGameNormal;
			s.m_bWinGamePerfect = this.m_bWinGamePerfect;
			s.m_bLoseGame = this.m_bLoseGame;
			s.m_bCameraPosition = this.m_bCameraPosition;
			s.m_vCameraPosition = this.m_vCameraPosition;
			s.m_fCameraRadius = this.m_fCameraRadius;
			s.m_bCameraMoveStart = this.m_bCameraMoveStart;
			s.m_fCameraMoveStart = this.m_fCameraMoveStart;
			s.m_fCameraMoveMargin = this.m_fCameraMoveMargin;
			s.m_vCameraMoveTemp = this.m_vCameraMoveTemp;
			s.m_fCameraMoveTemp = this.m_fCameraMoveTemp;
			s.m_bInRangePartyNum = this.m_bInRangePartyNum;
			s.m_eInRangePartyEnemy = this.m_eInRangePartyEnemy;
			s.m_iInRangePartyID = this.m_iInRangePartyID;
			s.m_vInRangePartyPos = this.m_vInRangePartyPos;
			s.m_eInRangePartyShape = this.m_eInRangePartyShape;
			s.m_fInRangePartyRadius = this.m_fInRangePartyRadius;
			s.m_fInRangePartyWidth = this.m_fInRangePartyWidth;
			s.m_fInRangePartyHeight = this.m_fInRangePartyHeight;
			s.m_fInRangePartyAngle = this.m_fInRangePartyAngle;
			s.m_fInRangePartyRadiusSq = this.m_fInRangePartyRadiusSq;
			s.m_bGimmickOccupaid = this.m_bGimmickOccupaid;
			s.m_iGimmickOccupaidNum = this.m_iGimmickOccupaidNum;
			// Array reference is assigned, so both actions share the same gimmick slots.
			s.m_poTargetGimmickOccupaid = this.m_poTargetGimmickOccupaid;
			s.m_iGimmickOccupaidTeam = this.m_iGimmickOccupaidTeam;
			s.m_bGimmickOccupaidAll = this.m_bGimmickOccupaidAll;
			// Vertices go into a new array, element by element; when there are none, the target's
			// array is left as it was.
			if(m_pvInRangePartyVerts.Length > 0)
			{
				s.m_pvInRangePartyVerts = new Vector3[m_pvInRangePartyVerts.Length];
				for(int i=0; i < m_pvInRangePartyVerts.Length; i++) {
					s.m_pvInRangePartyVerts[i] = m_pvInRangePartyVerts[i];
				}
			}
		}
	}

	// 他のステートアクションに複写する時に使うテンポラリクラス
	public class CTempWaitCondition
	{
		public static CActWaitCondition s_cTempMission = null;
		public static void CopyTempMission(CActWaitCondition cSrc){
			Debug.Log("copy.", null);
			s_cTempMission = cSrc;
		}
		/// <summary>
		/// Must follow CopyTempMission, since the slot is read and then cleared; a second paste
		/// finds it empty.
		/// </summary>
		public static void PasteTempMission(CActWaitMission cDst){
			s_cTempMission.Replace_CActWaitMission(cDst);
			s_cTempMission = null;
		}
	}
}
