/*
 * Holds one mission condition as serializable data: a series of opt-in checks, each switched on by
 * a bool and tuned by the fields after it. ResetParam sets defaults, OnEnterParam clears the
 * achieved flags and records starting positions for the movement checks, and IsOrganized evaluates
 * every enabled check against parties, towers, camera, quest state and missions. The enabled
 * checks are combined with OR, so any one passing clears the condition. CheckAchieved wraps
 * IsOrganized with a gate and a one-time guard, then applies the BP reward. A static frame stamp
 * shared by every instance allows at most one successful evaluation per frame.
 */
using System;
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Battle;
using Ord.Client.Menu;

namespace Ord.Client
{
	//================================================================
	// 
	// CMissionSetting
	// ミッション設定
	// 
	[Serializable]
	public class CMissionSetting
	{
		public eVICTORY_CONDITION			m_eAchievedCondition;			// 条件
		/// <summary>
		/// Amount passed to CMapMan.FightGaugeDamage for the west team when CheckAchieved first
		/// succeeds.
		/// </summary>
		public int							m_iGetBP;						// 取得BP
		public int							m_iGetScore;					// 取得スコア
		/// <summary>
		/// Set to true by CheckAchieved on success and reset by OnEnterParam; while true,
		/// CheckAchieved returns early so the reward is applied only once.
		/// </summary>
		public bool							m_bIsAchieved;					// 達成したか (内部の判定用, ロード時クリア)
		public bool							m_bViewMissionClear;			// 達成したか (画面表示用, クエスト開始時クリア)
		/// <summary>
		/// When true, CheckAchieved evaluates even if QuestSetting.m_bCanAchievedMission is false.
		/// </summary>
		public bool							m_bFromPlayMakerAction;			// フラグをアクションから呼び出したか
		/// <summary>
		/// Static, so it is shared by all instances: once any condition succeeds in a frame, every
		/// other IsOrganized call in that same frame returns false.
		/// </summary>
		public static int					s_iLastOrganizedTime;			// 条件を満たした最終フレーム (1 frame 内で複数回の達成を行わないように)

		// 細条件:パーティ番号で判定
		public bool							m_bPartyID;						// パーティ番号で判定
		/// <summary>
		/// Party number used by the party checks and the party movement check; those checks run
		/// only while m_bPartyID is set.
		/// </summary>
		public int							m_iTargetParty;					// 対象のパーティ番号

		// 細条件:総数
		public bool							m_bUnitNumOver;					// パーティ内ユニット数
		public int							m_iUnitNumOver;					// 規定パーティ内ユニット数以上

		// 細条件:総BP
		public bool							m_bTotalBPNumOver;				// 総BP数
		public int							m_iTotalBPUnitNumOver;			// 規定総BP数

		// 細条件:BP
		public bool							m_bOneBPCntOver;				// BP数
		public eBATTLEPOINT_NAME			m_eOneBP;						// BP種類 (ex BP.MELEE)
		public int							m_iOneBPCntOver;				// 規定BP以上

		// 細条件:カテゴリBP
		public bool							m_bBPCategoryNumOver;			// BP数
		public eBATTLEPOINT_CATEGORY		m_eBPCategory;					// BP種類 (防御, SURVIVAL, ...)
		public int							m_iBPCategoryNumOver;			// 規定BP以上

		// 細条件:撃破
		public bool							m_bDefeated;					// 撃破された

		// 細条件:位置
		public bool							m_bGoalPosition;				// ゴール地点
		public Vector3						m_vGoalPosition;				// ゴール地点の座標
		public float						m_fGoalRadius;					// ゴール地点に入ったかを判定する半径

		// 細条件:移動距離
		public bool							m_bPartyMoveStart;				// パーティが移動を開始した
		public float						m_fPartyMoveStart;				// パーティが移動し始め、画面から見て動いていると判断するまでの距離
		/// <summary>
		/// Baseline for the movement check, captured in OnEnterParam and moved forward by
		/// IsOrganized each time the party has moved.
		/// </summary>
		public Vector3						m_vPartyMoveTemp;				// 前回判定時のパーティ位置
		/// <summary>
		/// Running total of distance moved; the check passes once it exceeds m_fPartyMoveStart.
		/// </summary>
		public float						m_fPartyMoveTemp;				// 累計移動距離

		// 細条件:自陣から出た
		public bool							m_bOutPortal;					// 自陣から出た

		// ユニットスキル:使用可能
		public bool							m_bUnitSkillReady;				// 使用可能なユニットが存在
		public eUNITSELECT					m_eUnitSkillReady;				// 存在できるユニット条件
		public bool							m_bUnitSkillReadyAll;			// ユニット条件に該当するユニットが全て使用可能か

		// ユニットスキル:使用済み
		public bool							m_bUnitSkillUsed;				// 使用済みユニットが存在
		public eUNITSELECT					m_eUnitSkillUsed;				// 存在できるユニット条件
		public bool							m_bUnitSkillUsedAll;			// ユニット条件に該当するユニットが全て使用済みか

		// ユニット出撃可能数
		public bool							m_bUnitSortieReady;				// 出撃可能なユニット数が範囲内
		public eUNITSELECT					m_eUnitSortieReady;				// 出撃可能できるユニット条件
		public bool							m_bUnitSortieReadyAll;			// 出撃可能ユニット条件で該当するユニット数の範囲内か

		// 発動条件:勢力全滅
		public bool							m_bUnitSelfDefeat;				// 自軍ユニットの全滅
		public eUNITSELECT					m_eUnitSelfDefeat;				// 全滅判定に使用される全滅したかを判定するユニット
		public bool							m_bUnitSelfDefeatAll;			// eUnitSelfDefeat 以外の部隊が全滅しているか

		// 該当部隊数
		public bool							m_bUnitFighting;				// 敵数
		public eUNITSELECT					m_eUnitFighting;				// 存在できるユニット条件
		public bool							m_bUnitFightingAll;				// ユニット条件に該当するユニットが全て敵か

		// 発動条件:領域占拠
		public bool							m_bInsideGimmick;				// 領域を占拠してゲーム終了
		public int							m_iInsideGimmickKind;			// 領域の種類
		public int							m_iInsideGimmickCurrentTeam;	// 占拠するチームの番号
		public int							m_iInsideGimmickDefaultTeam;	// 占拠される前チームの番号
		public bool							m_bInsideGimmickAll;			// すべて占拠すること

		// 発動条件:撃破数
		public bool							m_bTeam;						// 勢力ごとの撃破部隊数
		public int							m_iTeam;						// 勢力番号
		public int							m_iPartyNumDefeated;			// 撃破部隊数

		// 発動条件:部隊撃破数
		public bool							m_bDefeatParty;					// 部隊撃破数
		/// <summary>
		/// Threshold compared with each selected party's m_iDefeatedCount.
		/// </summary>
		public int							m_iDefeatPartyCount;			// 部隊ごとのクリア条件数
		public bool							m_bDefeatPartyAll;				// 部隊クリア必要数以上の部隊が全部隊
		/// <summary>
		/// Bit i of this mask selects party number i, for i from 0 to 29.
		/// </summary>
		public ePARTYSELECT					m_eDefeatPartySelect;			// 対象部隊選択ビット

		// 発動条件:生存数
		public bool							m_bSurvivorParty;				// 生存時間で判定
		/// <summary>
		/// Compared with the party's m_iMaxSurvivorTime after it is scaled by 0.033333.
		/// </summary>
		public float						m_fSurvivorPartyTime;			// 軍ごとの必要生存時間
		public bool							m_bSurvivorPartyAll;			// 生存必要数以上の軍が全部隊
		public ePARTYSELECT					m_eSurvivorPartySelect;			// 対象軍選択ビット

		// 発動条件:出撃可能数
		public bool							m_bSortieParty;					// 出撃可能数で判定
		/// <summary>
		/// Per-party threshold, indexed by party number and read only for parties whose bit is set
		/// in m_eSortiePartySelect.
		/// </summary>
		public int[]						m_piSortiePartyUnits = new int[30];	// 軍ごとのクリア条件数
		public bool							m_bSortiePartyAll;				// 生存必要数以上の軍が全部隊
		public ePARTYSELECT					m_eSortiePartySelect;			// 対象軍選択ビット

		// 発動条件:と塔
		public bool							m_bTower;						// 塔を占拠
		public UnityEngine.Object			m_oTargetTower;					// 対象の塔
		/// <summary>
		/// Compared byte-wise with the tower's m_eTeam.
		/// </summary>
		public int							m_iOccupaidTeam;				// 攻める側のチーム

		// 発動条件:ゲーム判定
		public bool							m_bGame;						// ゲーム終了時の勝敗で判定
		public bool							m_bWinGameNormal;				// 味方側が通常クリア時
		public bool							m_bWinGamePerfect;				// 味方側が完全クリア時
		public bool							m_bLoseGame;					// 敵側が通常クリア時

		// 発動条件:カメラ
		public bool							m_bCameraPosition;				// カメラが指定範囲内に入る
		public Vector3						m_vCameraPosition;				// 指定座標
		public float						m_fCameraRadius;				// 範囲

		// 発動条件:カメラ移動開始
		public bool							m_bCameraMoveStart;				// カメラが動力した
		public float						m_fCameraMoveStart;				// 指定距離
		public float						m_fCameraMoveMargin;			// 誤差の許容範囲
		public Vector3						m_vCameraMoveTemp;				// 前回判定時のカメラ位置
		/// <summary>
		/// Accumulated camera travel, which is compared with m_fCameraMoveStart.
		/// </summary>
		public float						m_fCameraMoveTemp;				// 一時的な距離

		// 発動条件:指定範囲に入る
		public bool							m_bInRangePartyNum;				// 指定範囲に入る
		public eINRANGEPARTYTYPE			m_eInRangePartyEnemy;			// 部隊の種類 (ID, 敵, 味方, 複数選択)
		public int							m_iInRangePartyID;				// 部隊ID
		public ePARTYSELECT					m_eInRangePartySelect;			// 複数選択
		public bool							m_bInRangePartyAll;				// 複数指定した全てが満たすか
		public Vector3						m_vInRangePartyPos;				// 範囲判定の中心座標
		public eINRANGEPARTYSHAPE			m_eInRangePartyShape;			// 判定する範囲として形状
		public float						m_fInRangePartyRadius;			// 判定する範囲として半径
		/// <summary>
		/// MatchInRangeParty compares squared XZ distance with this value, not with
		/// m_fInRangePartyRadius, so it must hold the square of the intended radius.
		/// </summary>
		public float						m_fInRangePartyRadiusSq;		// 距離の 2 乗 (高速化用)
		public float						m_fInRangePartyWidth;			// 判定する範囲として幅
		public float						m_fInRangePartyHeight;			// 判定する範囲として高さ
		public float						m_fInRangePartyAngle;			// 判定する範囲として角度
		public bool							m_bInRangeReverse;				// 判定を反対にする
		/// <summary>
		/// Polygon used by MatchInRangeParty for shapes other than CIRCLE.
		/// </summary>
		public Vector3[]					m_pvInRangePartyVerts;			// 判定する範囲として頂点配列

		// 発動条件:領域占拠
		public bool							m_bGimmickOccupaid;				// 領域を占拠する
		public int							m_iGimmickOccupaidNum;			// 指定領域数
		/// <summary>
		/// Only the first m_iGimmickOccupaidNum entries are read, and each must be a GameObject.
		/// </summary>
		public UnityEngine.Object[]			m_poTargetGimmickOccupaid;		// 対象の領域
		public int							m_iGimmickOccupaidTeam;			// 占拠
		public bool							m_bGimmickOccupaidAll;			// 全て占拠?

		// 発動条件:文章状態
		public bool							m_bPassingState;				// ある文章状態
		public bool							m_bPassingStateAll;				// 全て
		public string[]						m_psPassingState;				// 対象の文章状態

		// 発動条件:UI非表示
		public bool							m_bHideUI;						// リザルト演出完了、ミッション表示が消えた

		// 発動条件:ミッション達成
		public bool							m_bClearMission;				// 対象ミッションをクリア
		/// <summary>
		/// Index i refers to QuestSetting.m_peMissions[i]; the sub array refers to
		/// m_peSubMissions[i] in the same way.
		/// </summary>
		public bool[]						m_pbMainMissions = new bool[3];	// 対象メインミッション
		public bool[]						m_pbSubMissions = new bool[3];	// 対象サブミッション
		public bool							m_bPassingMissionAll;			// 全て

		//------------------------------------------------------------
		// 初期化
		public CMissionSetting()
		{
			// とりあえず Reset
			this.ResetParam();
		}

		//------------------------------------------------------------
		// 値の初期化
		public void ResetParam()
		{
			// 勝利の条件
			this.m_eAchievedCondition		= eVICTORY_CONDITION.NONE;
			// Reward and achievement state start cleared.
			this.m_iGetBP					= 0;
			this.m_iGetScore				= 0;
			this.m_bIsAchieved				= false;
			this.m_bViewMissionClear		= false;
			this.m_bFromPlayMakerAction		= false;

			// 細かい条件
			this.m_bPartyID					= false;
			this.m_iTargetParty				= 0;
			this.m_bUnitNumOver				= false;
			this.m_iUnitNumOver				= 0;
			this.m_bTotalBPNumOver			= false;
			this.m_iTotalBPUnitNumOver		= 0;
			this.m_bOneBPCntOver			= false;
			this.m_eOneBP					= eBATTLEPOINT_NAME.ENEMY_UNIT_DEFEAT;
			this.m_iOneBPCntOver			= 0;
			this.m_bBPCategoryNumOver		= false;
			this.m_eBPCategory				= eBATTLEPOINT_CATEGORY.NONE;
			this.m_iBPCategoryNumOver		= 0;
			this.m_bDefeated				= false;

			// ゴール地点
			this.m_bGoalPosition			= false;
			this.m_vGoalPosition			= Vector3.zero;
			// Default goal radius, measured on the XZ plane.
			this.m_fGoalRadius				= 2.5f;

			// 移動開始の判定
			this.m_bPartyMoveStart			= false;
			// With this default, a party must travel more than one unit in total before the
			// movement check passes.
			this.m_fPartyMoveStart			= 1.0f;
			this.m_fPartyMoveTemp			= 0.0f;

			// 自陣から出た
			this.m_bOutPortal				= false;

			// ユニットスキル使用可能
			this.m_bUnitSkillReady			= false;
			this.m_eUnitSkillReady			= eUNITSELECT.NONE;
			this.m_bUnitSkillReadyAll		= false;

			// ユニットスキル
			this.m_bUnitSkillUsed			= false;
			this.m_eUnitSkillUsed			= eUNITSELECT.NONE;
			this.m_bUnitSkillUsedAll		= false;

			// ユニット出撃可能数
			this.m_bUnitSortieReady			= false;
			this.m_eUnitSortieReady			= eUNITSELECT.NONE;
			this.m_bUnitSortieReadyAll		= false;

			// ユニット全滅
			this.m_bUnitSelfDefeat			= false;
			this.m_eUnitSelfDefeat			= eUNITSELECT.NONE;
			this.m_bUnitSelfDefeatAll		= false;

			// 該当ユニット数条件
			this.m_bUnitFighting			= false;
			this.m_eUnitFighting			= eUNITSELECT.NONE;
			this.m_bUnitFightingAll			= false;

			// 領域を占拠
			this.m_bInsideGimmick			= false;
			// Enum values are stored as ints and cast back, through byte for team values, when
			// IsOrganized uses them.
			this.m_iInsideGimmickKind		= (int)eMAP_GIMMICK.NORMAL;
			this.m_iInsideGimmickCurrentTeam = (int)eTEAMID.WEST_TEAM;
			this.m_iInsideGimmickDefaultTeam = (int)eTEAMID.WEST_TEAM;
			this.m_bInsideGimmickAll		= false;

			// 総合撃破数
			this.m_bTeam					= false;
			// With NEUTRAL, the team check counts defeated parties of both teams.
			this.m_iTeam					= (int)eTEAMID.NEUTRAL;
			this.m_iPartyNumDefeated		= 0;

			// 軍撃破数
			this.m_bDefeatParty				= false;
			// Defaults make a selection check require every selected party to meet a threshold of
			// 1.
			this.m_iDefeatPartyCount		= 1;
			this.m_bDefeatPartyAll			= true;
			this.m_eDefeatPartySelect		= ePARTYSELECT.NONE;

			// 生存数
			this.m_bSurvivorParty			= false;
			this.m_fSurvivorPartyTime		= 1.0f;
			this.m_bSurvivorPartyAll		= true;
			this.m_eSurvivorPartySelect		= ePARTYSELECT.NONE;

			// 出撃可能数
			this.m_bSortieParty				= false;
			this.m_bSortiePartyAll			= true;
			this.m_eSortiePartySelect		= ePARTYSELECT.NONE;
			// A new array is allocated here, so per-party sortie thresholds set earlier are
			// discarded.
			this.m_piSortiePartyUnits		= new int[30];

			// と塔
			this.m_bTower					= false;
			this.m_oTargetTower				= null;
			this.m_iOccupaidTeam			= (int)eTEAMID.WEST_TEAM;

			// ゲーム判定
			this.m_bGame					= false;
			this.m_bWinGameNormal			= false;
			this.m_bLoseGame				= false;

			// カメラが一定範囲内に入る
			this.m_bCameraPosition			= false;
			this.m_vCameraPosition			= Vector3.zero;
			this.m_fCameraRadius			= 2.5f;

			// カメラ移動開始
			this.m_bCameraMoveStart			= false;
			this.m_fCameraMoveStart			= 1.0f;
			// Camera moves of 0.05 or less between checks are not added to the accumulated
			// distance.
			this.m_fCameraMoveMargin		= 0.05f;
			this.m_fCameraMoveTemp			= 0.0f;

			// 指定範囲
			this.m_bInRangePartyNum			= false;
			this.m_eInRangePartyEnemy		= eINRANGEPARTYTYPE.PARTYID;
			this.m_eInRangePartySelect		= ePARTYSELECT.NONE;
			this.m_bInRangePartyAll			= true;
			this.m_iInRangePartyID			= 0;
			this.m_vInRangePartyPos			= Vector3.zero;
			this.m_eInRangePartyShape		= eINRANGEPARTYSHAPE.CIRCLE;
			this.m_fInRangePartyRadius		= 1.0f;
			this.m_fInRangePartyRadiusSq	= 1.0f;
			this.m_fInRangePartyWidth		= 1.0f;
			this.m_fInRangePartyHeight		= 1.0f;
			this.m_fInRangePartyAngle		= 0.0f;
			this.m_bInRangeReverse			= false;

			// 領域占拠
			this.m_bGimmickOccupaid			= false;
			this.m_iGimmickOccupaidNum		= 1;
			// Capacity for up to 11 target areas; the entries start null.
			this.m_poTargetGimmickOccupaid	= new UnityEngine.Object[11];
			this.m_iGimmickOccupaidTeam		= (int)eTEAMID.WEST_TEAM;
			this.m_bGimmickOccupaidAll		= true;

			// 文章状態
			this.m_bPassingState			= false;
			this.m_bPassingStateAll			= true;
			this.m_psPassingState			= new string[] { string.Empty };

			// UI非表示
			this.m_bHideUI					= false;

			// ミッション達成
			this.m_bClearMission			= false;
			// The mission arrays are cleared in place, not reallocated, so their length stays
			// whatever was serialized.
			for (int i = 0; i < 3; i++)
			{
				this.m_pbMainMissions[i]	= false;
				this.m_pbSubMissions[i]		= false;
			}
			// The defaults for the "all" flags make each multi-target check require every target.
			this.m_bPassingMissionAll		= true;
		}

		//------------------------------------------------------------
		// 判定開始時の初期化
		public void OnEnterParam(bool bFromPlayMakerAction)
		{
			// フラグをアクションから呼び出したか
			this.m_bFromPlayMakerAction = bFromPlayMakerAction;

			// ビューの情報は初期化
			this.m_bIsAchieved				= false;
			// Both flags are cleared at the start of each evaluation so CheckAchieved can fire
			// again.
			this.m_bViewMissionClear		= false;

			// 移動判定を行う時、判定の初期位置・距離を取得
			if (this.m_bPartyMoveStart)
			{
				// If the party is not found, the baseline keeps its previous position, but the
				// accumulated distance is still reset to zero.
				CPartyAgent cParty = CPartyAgent.GetParty(this.m_iTargetParty);
				if (cParty)
				{
					this.m_vPartyMoveTemp = cParty.transform.position;
				}
				this.m_fPartyMoveTemp	= 0.0f;
			}

			// ホームのカメラの判定を行う時、判定の初期位置・距離を取得
			if (this.m_bCameraMoveStart)
			{
				// The camera baseline is written straight into the field through the out
				// parameter.
				CMenuMan.Instance.ViewController.GetCameraCv(out this.m_vCameraMoveTemp);
				this.m_fCameraMoveTemp	= 0.0f;
			}
		}


		// 指定範囲判定
		private bool MatchInRangeParty(CPartyAgent cParty)
		{
			// A missing party, or one with no fighting units, fails here before the reverse flag
			// is applied, so it never counts as in range even when the check is reversed.
			if (cParty == null || cParty.GetFightingUnits(false) == 0)
			{
				return false;
			}

			// Uses m_tTransform, while the party checks in IsOrganized read transform.
			Vector3 vPos = cParty.m_tTransform.position;

			// Shapes other than CIRCLE must first pass the radius test and then the polygon test,
			// so their vertices should lie within that radius.
			bool bIsIn = false;

			// 距離
			if ((CMath.sqDistanceXZ(new Vector3d(vPos), new Vector3d(this.m_vInRangePartyPos)) < this.m_fInRangePartyRadiusSq))
			{
				// 円形判定
				if (this.m_eInRangePartyShape == eINRANGEPARTYSHAPE.CIRCLE)
				{
					bIsIn = true;
				}
				else
				{
					// その他の形状
					bIsIn = CMath.IsPointInPoly(vPos, this.m_pvInRangePartyVerts);
				}
			}

			// 反対の時
			if ( this.m_bInRangeReverse )
			{
				// Reversed, the result means "outside the area": a party 3 units away with a
				// squared radius of 4 gives 9 < 4 false, which becomes true.
				return !bIsIn;
			}

			return bIsIn;
		}

		//------------------------------------------------------------
		// 判定に来ているパーティが指定の条件を満たしているか
		public bool IsOrganized()
		{
			// 既にこのフレームで達成済であれば終了する
			if (s_iLastOrganizedTime == Time.frameCount)
			{
				// Another condition, or this one, already succeeded during this frame.
				return false;
			}

			// Each enabled block below can only set this to true, never back to false.
			bool bIsClear			= false;

			// パーティ番号で判定
			if ( this.m_bPartyID )
			{
				// Every party check, including the movement check, is skipped when m_bPartyID is
				// off or the party does not exist.
				CPartyAgent cParty	= CPartyAgent.GetParty(this.m_iTargetParty);
				if ( cParty )
				{
					// パーティ判定
					int iUnitNum		= cParty.GetFightingUnits(true);

					// 移動距離判定
					if ( this.m_bPartyMoveStart )
					{
						// Movement accumulates here before the checks are combined. For example,
						// steps of 0.4 and then 0.7 give 1.1, which exceeds the default 1.0.
						float fTempDist = (cParty.transform.position - this.m_vPartyMoveTemp).magnitude;
						if ( fTempDist > 0.0f )
						{
							// The baseline moves only after an actual change in position, so each
							// step is counted once.
							this.m_vPartyMoveTemp = cParty.transform.position;
							this.m_fPartyMoveTemp += fTempDist;
						}
					}

					// 判定
					if( (this.m_bDefeated		&& iUnitNum == 0 && cParty.m_iDefeatedCount > 0) ||
						(this.m_bUnitNumOver	&& iUnitNum >= this.m_iUnitNumOver) ||
						(this.m_bGoalPosition	&& CMath.DistanceXZ(cParty.m_vPositiond, new Vector3d(this.m_vGoalPosition)) < this.m_fGoalRadius) ||
						(this.m_bOutPortal		&& cParty.IsOutMyTerritory()) ||
						(this.m_bUnitSkillReady	&& cParty.IsSkillAvailable(this.m_eUnitSkillReady, this.m_bUnitSkillReadyAll)) ||
						(this.m_bUnitSkillUsed	&& cParty.IsSkillUsed(this.m_eUnitSkillUsed, this.m_bUnitSkillUsedAll)) ||
						(this.m_bUnitSortieReady && cParty.IsSortieReady(this.m_eUnitSortieReady, this.m_bUnitSortieReadyAll)) ||
						(this.m_bTotalBPNumOver && cParty.BattlePoint.GetTotalPoint() >= this.m_iTotalBPUnitNumOver) ||
						(this.m_bOneBPCntOver	&& cParty.m_piBPIncrementCount[(int)this.m_eOneBP] >= this.m_iOneBPCntOver) ||
						(this.m_bBPCategoryNumOver && cParty.BattlePoint.GetPoint(this.m_eBPCategory) >= this.m_iBPCategoryNumOver) ||
						(this.m_bPartyMoveStart && this.m_fPartyMoveTemp > this.m_fPartyMoveStart) ||
						(this.m_bUnitSelfDefeat && cParty.IsSelfDefeat(this.m_eUnitSelfDefeat, this.m_bUnitSelfDefeatAll)) ||
						(this.m_bUnitFighting && cParty.IsFightingUnits(this.m_eUnitFighting, this.m_bUnitFightingAll)) ||
						(this.m_bInsideGimmick && cParty.IsInsideGimmick((eMAP_GIMMICK)this.m_iInsideGimmickKind, (eTEAMID)(byte)this.m_iInsideGimmickCurrentTeam, (eTEAMID)(byte)this.m_iInsideGimmickDefaultTeam, this.m_bInsideGimmickAll))
						)
					{
						// Any single enabled sub-check passes the whole party block. A defeat
						// needs zero fighting units and at least one recorded defeat.
						bIsClear = true;
					}
				}
			}

			// チームで判定
			if ( this.m_bTeam )
			{
				// The byte cast keeps only the low 8 bits of m_iTeam before it is compared with
				// the team values.
				switch( (eTEAMID)(byte)this.m_iTeam )
				{
				case eTEAMID.NEUTRAL:
				// NEUTRAL and any unlisted team value share the summed count of both teams.
				default:
					// 撃破数判定
					if( CPartyAgent.GetDefeatedParties(eTEAMID.EAST_TEAM) +
						CPartyAgent.GetDefeatedParties(eTEAMID.WEST_TEAM) >= this.m_iPartyNumDefeated)
					{
						bIsClear = true;
					}
					break;
					
				case eTEAMID.EAST_TEAM:
					// 撃破数判定
					if( CPartyAgent.GetDefeatedParties(eTEAMID.EAST_TEAM) >= this.m_iPartyNumDefeated)
					{
						bIsClear = true;
					}
					break;

				case eTEAMID.WEST_TEAM:
					// 撃破数判定
					if( CPartyAgent.GetDefeatedParties(eTEAMID.WEST_TEAM) >= this.m_iPartyNumDefeated)
					{
						bIsClear = true;
					}
					break;
				}
			}

			// 部隊単位
			if ( this.m_bDefeatParty )
			{
				int iNum = 0;
				int iMatch = 0;
				// Fixed range of 30 party numbers, matching the width of the selection mask.
				for ( int i = 0; i < 30; i++ )
				{
					// Parenthesized as (1 << i) & mask, so bit i of the mask tests party i.
					if ( (1 << i & (int)this.m_eDefeatPartySelect) == 0 )
					{
						continue;
					}

					// iNum counts the selected parties even when GetParty finds no party, so a
					// missing party prevents an "all" match.
					iNum++;

					CPartyAgent cParty = CPartyAgent.GetParty(i);
					if ( cParty && cParty.m_iDefeatedCount >= this.m_iDefeatPartyCount )
					{
						iMatch++;

						// 選択した部隊のどれかを倒されている
						if ( !this.m_bDefeatPartyAll )
						{
							bIsClear = true;
							break;
						}
					}
				}

				// 選択した部隊が全滅している
				if ( this.m_bDefeatPartyAll && iMatch > 0 && iMatch == iNum )
				{
					bIsClear = true;
				}
			}

			// 生存判定
			if ( this.m_bSurvivorParty )
			{
				int iNum = 0;
				int iMatch = 0;
				for ( int i = 0; i < 30; i++ )
				{
					if ( (1 << i & (int)this.m_eSurvivorPartySelect) == 0 )
					{
						continue;
					}

					iNum++;

					CPartyAgent cParty = CPartyAgent.GetParty(i);
					// The scaled value must reach the threshold. For example, 30 gives 0.99999,
					// which is just under 1.0, so 31 is the first value that passes the default.
					if ( cParty && cParty.m_iMaxSurvivorTime * 0.033333f >= this.m_fSurvivorPartyTime )
					{
						iMatch++;

						// 選択した部隊のどれかの生存時間を越えている
						if ( !this.m_bSurvivorPartyAll )
						{
							bIsClear = true;
							break;
						}
					}
				}

				// 選択した部隊の生存時間を越えている
				if ( this.m_bSurvivorPartyAll && iMatch > 0 && iMatch == iNum )
				{
					bIsClear = true;
				}
			}

			// 出撃可能ユニット数
			if ( this.m_bSortieParty )
			{
				int iNum = 0;
				int iMatch = 0;
				for ( int i = 0; i < 30; i++ )
				{
					if ( (1 << i & (int)this.m_eSortiePartySelect) == 0 )
					{
						continue;
					}

					iNum++;

					CPartyAgent cParty = CPartyAgent.GetParty(i);
					// Each party is compared with its own threshold at the same index i.
					if ( cParty && cParty.GetFightingUnits(true) >= this.m_piSortiePartyUnits[ i ] )
					{
						iMatch++;

						// 選択した部隊のどれかが一定値以上の出撃ユニット数がある
						if ( !this.m_bSortiePartyAll )
						{
							bIsClear = true;
							break;
						}
					}
				}

				// 選択した部隊が全て一定値以上の出撃ユニット数がある
				if ( this.m_bSortiePartyAll && iMatch > 0 && iMatch == iNum )
				{
					bIsClear = true;
				}
			}

			// 塔
			if ( this.m_bTower && this.m_oTargetTower != null )
			{
				// Assumes the target object is a GameObject; the tower itself is looked up as a
				// component on it.
				CObjTower objTower = (this.m_oTargetTower as GameObject).GetComponent<CObjTower>();
				if ( objTower != null && (byte)objTower.m_eTeam == (byte)this.m_iOccupaidTeam )
				{
					bIsClear = true;
				}
			}

			// ゲーム判定
			if ( this.m_bGame && CMapMan.Instance.IsGameOver() )
			{
				if ( CMapMan.Instance.WinLocalTeam )
				{
					if ( this.m_bWinGameNormal )
					{
						bIsClear = true;
					}
				}
				else if ( this.m_bLoseGame )
				{
					bIsClear = true;
				}
			}

			// カメラ判定 (ホームの場合)
			if ( this.m_bCameraPosition )
			{
				Vector3 v;
				CMenuMan.Instance.ViewController.GetCameraCv(out v);

				// Planar distance, so the camera's height is ignored.
				if ( CMath.DistanceXZ(new Vector3d(v), new Vector3d(this.m_vCameraPosition)) < this.m_fCameraRadius )
				{
					bIsClear = true;
				}
			}

			// カメラ移動判定
			if (this.m_bCameraMoveStart)
			{
				Vector3 v;
				CMenuMan.Instance.ViewController.GetCameraCv(out v);

				float f = (v - this.m_vCameraMoveTemp).magnitude;
				// Small moves leave the baseline unchanged, so slow drift builds up until it
				// exceeds the margin. For example, two steps of 0.03 give 0.06, which is then
				// added in one piece.
				if (f > this.m_fCameraMoveMargin)
				{
					this.m_fCameraMoveTemp += f;
					this.m_vCameraMoveTemp = v;
				}

				if (this.m_fCameraMoveTemp > this.m_fCameraMoveStart)
				{
					bIsClear = true;
				}
			}

			// 範囲判定
			if ( this.m_bInRangePartyNum || this.m_bInRangeReverse )
			{
				switch( this.m_eInRangePartyEnemy )
				{
				case eINRANGEPARTYTYPE.PARTYID:
					if (this.MatchInRangeParty(CPartyAgent.GetParty(this.m_iInRangePartyID)))
					{
						bIsClear = true;
					}
					break;

				case eINRANGEPARTYTYPE.FRIEND:
				case eINRANGEPARTYTYPE.ENEMY:
					// FRIEND matches west-team parties and ENEMY matches east-team parties; the
					// first party in range ends the search.
					foreach (CPartyAgent cParty in Ord.Client.Battle.CPartyAgent.s_dtAgentsAll.Values)
					{
						if (cParty != null && ((cParty.m_eTeam == eTEAMID.WEST_TEAM && this.m_eInRangePartyEnemy == eINRANGEPARTYTYPE.FRIEND) || (cParty.m_eTeam == eTEAMID.EAST_TEAM && this.m_eInRangePartyEnemy == eINRANGEPARTYTYPE.ENEMY)))
						{
							if (this.MatchInRangeParty(cParty))
							{
								bIsClear = true;
								break;
							}
						}
					}
					break;

				case eINRANGEPARTYTYPE.SELECTION:
					int iNum = 0;
					int iMatch = 0;
					for ( int i = 0; i < 30; i++ )
					{
						if ( (1 << i & (int)this.m_eInRangePartySelect) == 0 )
						{
							continue;
						}

						iNum++;

						CPartyAgent cParty = CPartyAgent.GetParty(i);
						if ( cParty && this.MatchInRangeParty(cParty) )
						{
							iMatch++;

							// 選択した部隊がいずれかの位置にいる
							if ( !this.m_bInRangePartyAll )
							{
								bIsClear = true;
								break;
							}
						}
					}

					// 選択した部隊が全てに位置にいる
					if ( this.m_bInRangePartyAll && iMatch > 0 && iMatch == iNum )
					{
						bIsClear = true;
					}
					break;
				}
			}

			// 領域占拠の時
			if ( this.m_bGimmickOccupaid )
			{
				int iIn = 0;
				int iMatch = 0;
				for ( int i = 0; i < this.m_iGimmickOccupaidNum; i++ )
				{
					// GetComponentInChildren also finds a tower on a child object; entries without
					// a tower are skipped and do not count toward iIn.
					CObjTower objTower = ((GameObject)this.m_poTargetGimmickOccupaid[i]).GetComponentInChildren<CObjTower>();
					if ( objTower != null )
					{
						iIn++;

						if ( objTower.m_iTeam == this.m_iGimmickOccupaidTeam )
						{
							iMatch++;

							// 指定した領域のいずれかが占拠される
							if ( !this.m_bGimmickOccupaidAll )
							{
								bIsClear = true;
								break;
							}
						}
					}
				}

				// 指定した領域がすべて占拠される
				if ( this.m_bGimmickOccupaidAll && iIn > 0 && iMatch == iIn )
				{
					bIsClear = true;
				}
			}

			// 文章状態が通過済かを判定
			if ( this.m_bPassingState )
			{
				int iMatch = 0;
				// Each string is checked with CQuestMan.IsPassingState.
				for ( int i = 0; i < this.m_psPassingState.Length; i++ )
				{
					if ( CQuestMan.IsPassingState(this.m_psPassingState[ i ]) )
					{
						iMatch++;

						// 指定した文章状態のいずれかを通過
						if ( !this.m_bPassingStateAll )
						{
							bIsClear = true;
							break;
						}
					}
				}

				// 指定した文章状態をすべて通過
				if ( this.m_bPassingStateAll && iMatch == this.m_psPassingState.Length )
				{
					bIsClear = true;
				}
			}

			// Passes once the result effect has finished and the mission view is no longer
			// running.
			if (this.m_bHideUI && CMapMan.Instance.IsEndPlayResultEffect() && !CQuestMan.Instance.isMissionViewWorking())
			{
				bIsClear = true;
			}

			// ミッション達成を判定
			if ( this.m_bClearMission )
			{
				int iClearCount = 0;
				int iTargetCount = 0;
				for (int i = 0; i < 3; i++ )
				{
					if (this.m_pbMainMissions[i])
					{
						iTargetCount++;
					}
					if (this.m_pbSubMissions[i])
					{
						iTargetCount++;
					}

					// Reads the achieved flag of the matching quest mission at the same index.
					if ( this.m_pbMainMissions[i] && CMenuMan.Instance.QuestSetting.m_peMissions[i].m_bIsAchieved )
					{
						iClearCount++;
					}
					if (this.m_pbSubMissions[i] && CMenuMan.Instance.QuestSetting.m_peSubMissions[i].m_bIsAchieved)
					{
						iClearCount++;
					}

					// 指定のミッションの1つがクリア
					if ( !this.m_bPassingMissionAll && iClearCount > 0 )
					{
						bIsClear = true;
						break;
					}
				}

				// 指定したミッションがすべてクリア
				if ( this.m_bPassingMissionAll && iClearCount == iTargetCount )
				{
					bIsClear = true;
				}
			}

			// 判定の結果を記録する
			if ( bIsClear )
			{
				// The frame is stamped only on success, so failed checks do not block other
				// conditions.
				s_iLastOrganizedTime = Time.frameCount;
			}

			return bIsClear;
		}

		//------------------------------------------------------------
		// クリアしているかを判定する
		public void CheckAchieved()
		{
			// 強制終了判定
			if ( !CMenuMan.Instance.QuestSetting.m_bCanAchievedMission && !this.m_bFromPlayMakerAction )
			{
				// Evaluation is suspended while the quest disallows achievements, unless the call
				// came from a PlayMaker action.
				return;
			}

			// 既に判定済みの場合は判定をスキップとする (判定していると終了判定が二重に行われてしまうため)
			if ( this.m_bIsAchieved )
			{
				return;
			}

			// 勝利条件判定に来ているパーティが指定の条件を満たしているか
			if ( this.IsOrganized() )
			{
				// 獲得BPを味方側に反映する
				CMapMan.Instance.FightGaugeDamage(eTEAMID.WEST_TEAM, this.m_iGetBP, false);

				// 勝利条件判定済印をつける
				this.m_bIsAchieved = true;
			}
		}
	}
}
