/*
 * Holds a quest's battle setup, which is edited on the component: parties, towers, portals, main
 * and bonus missions, and UI and gauge switches. Each time the component is enabled, SetSettings
 * fills in missing tower and portal entries and resets mission state. It then looks up map and
 * quest master data by the loaded map ID, and any quest master slot that is set overrides the
 * matching mission condition, BP and score. During battle, CheckMission polls the missions and
 * asks CQuestMan to show each clear once. IsQuestClear decides the end of the battle from a forced
 * conclusion, then the fight gauges, then the time limit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Ord.Common.Enum;
using Ord.Common;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Component;

using Ord.Client.Battle;

namespace Ord.Client
{
	//----------------------------------------
	// クエスト設定監視クラス
	//----------------------------------------
	public class CQuestSetting : CWrapBehaviour
	{
		// メンバ変数
		//----------------------------------------
		public int m_iBattleTime = 300;
		public int m_iDefeatPartyID = 0;
		public bool m_bNoDraw_NPCPartyCircle_NoUnit = false;
		
		// パーティー最大数
		public int m_iMaxPartyEast = 1;		
		public int m_iMaxPartyWest = 1;		
		// チームの勝利条件
		public eBATTLECONDITION m_eVictoryCondition = eBATTLECONDITION.DEFEAT_ALLENEMY;
		// 勝利条件を達成したらバトル終了 falseの場合バトル継続（遊べるものならどうぞって感じ） trueで勝ったら終わります。負けたら終わります。
		public bool m_bBattleAutoShutDown = true;
		// パーティー設定
		public CPartySetting[] m_peParties = new CPartySetting[30];
		// 筆頭NPCをフルメンバーで召喚するか
		public bool m_bFullSummon = true;
		// 塔最大数
		public int m_iMaxTower = 11;
		// 塔設定
		public CTowerSetting[] m_peTowers = new CTowerSetting[11];

		public CPortalSetting[] m_pePortals = new CPortalSetting[6];

		// ミッション項目数
		public int m_iMaxMission = 3;
		// ミッション設定
		public CMissionSetting[] m_peMissions = new CMissionSetting[3];
		// ミッション項目数
		public int m_iMaxSubMission = 3;
		// ミッション設定
		public CMissionSetting[] m_peSubMissions = new CMissionSetting[3];

		// バトル開始時のカメラ位置
		public Vector3 m_vInitialCameraPos = Vector3.zero;
		// バトル開始時のカメラを設定するか
		public bool m_bSetInitialCamera = false;

		// UIのテロップを非表示
		public bool m_bNoDrawUITelop = false;
		// ナレーションのテロップを非表示
		public bool m_bNoDrawNarrationTelop;
		// ミニマップのアイコンを非表示
		public bool m_bNoDrawMiniMapIcon = false;
		// クリアした時のテロップを非表示
		public bool m_bNoDrawAwardTelop = false;
		// allパーティ＆近接NPC投入ゲージの初期値を設定するか
		public bool m_bBPGaugeInitialSet = false;
		// 上記がtrue時のほうの初期値
		public int m_iBPGaugeInitialValue = 0;
		// BPゲージが増えるのを監視
		public bool m_bBPGaugeNoAdd = false;

		/// <summary>
		/// Set only by SetConclusion and cleared by SetSettings. While it is true, IsQuestClear
		/// checks m_eConclusion before anything else.
		/// </summary>
		private bool m_bConclusion = false;
		private eBATTLECONCLUSION m_eConclusion = eBATTLECONCLUSION.WIN_NORMAL;

		// NoNameのキャラクターのHPバーを表示するか
		public bool m_bNoDrawHPBar = false;
		// キャラクターの名前を表示するか
		public bool m_bNoDrawName = false;
		// キャラクターのエースかどうかの冠を表示するか
		public bool m_bNoDrawAceCrown = false;
		// バフアイコンを表示するか
		public bool m_bNoDrawBuffIcon = false;


		// ally NPC投入ゲージの初期値を設定するか
		public bool m_bAllyBPGaugeInitialSet;
		// 上記がtrue時のほうの初期値
		public int m_iAllyBPGaugeInitialValue;
		// BPゲージが増えるのを監視
		public bool m_bAllyBPGaugeNoAdd;
		// 陣地(砦？)を占領不可にする
		public bool m_bNoOccupation;

		// 養子オヤがミッションクリアするまで、アチーブメントを判定しない
		public bool m_bCanAchievedMission = true;

		/// <summary>
		/// Stays null when the map ID is 500 or more, because quest data then comes from
		/// CSceneMerger instead.
		/// </summary>
		MMapMasterData m_cMapMD = null;
		MQuestMasterData m_cQuestMD = null;

		// 初期化
		//----------------------------------------
		public void SetSettings()
		{						
			// The array is forced to exactly 11 entries. Only the first m_iMaxTower entries get
			// OverwriteSetting: with m_iMaxTower = 3, indices 0 to 2 are overwritten and 3 to 10
			// stay as default objects.
			if( m_peTowers.Length != 11 ) System.Array.Resize( ref m_peTowers, 11 );
			for( int i = 0; i < 11; ++i ) {
				if( m_peTowers[i] == null ) m_peTowers[i] = new CTowerSetting();
				if( i < m_iMaxTower ) m_peTowers[i].OverwriteSetting();
			}

			// This loop expects m_pePortals to hold at least six entries, and it only creates
			// entries that are null.
			for( int i=0; i<6; i++ ){
				if( m_pePortals[i] == null ) m_pePortals[i] = new CPortalSetting();
			}

            // Unlike towers, missions are not created here. Each slot up to m_iMaxMission and
            // m_iMaxSubMission must already exist.
            for( int i=0; i < m_iMaxMission; ++i ){
				m_peMissions[i].OnEnterParam( false );
			}
            for( int i=0; i < m_iMaxSubMission; ++i ){
				m_peSubMissions[i].OnEnterParam( false );
			}

			//--------------------

			m_cMapMD = null;
			m_cQuestMD = null;
			int iMapID = CMenuMan.Instance.LoadedMapID();
			// A map ID of 1 or less loads no master data, so the missions keep their component
			// values. IDs below 500 read the map master, and higher IDs take the quest ID from the
			// current merged scene.
			if( iMapID > 1 ){
				int iQuestID = 0;
				if( iMapID < 500 ){
					MMapMaster.Instance.TryGetMasterData( iMapID, out m_cMapMD );
					iQuestID = m_cMapMD.Quest_id;
				}else{
					iQuestID = CSceneMerger.Instance.CurrentMapData.m_iQuestId;
				}
				
				if( iQuestID > 1 ){
					MQuestMaster.Instance.TryGetMasterData( iQuestID, out m_cQuestMD );
				}
			}
			
			if( m_cQuestMD != null ){
				// A slot value of 1 or less leaves that mission as configured on the component.
				// Larger values are cast straight to eVICTORY_CONDITION.
				if( m_cQuestMD.Main_mission_1_name > 1 ){
					m_peMissions[ 0 ].m_eAchievedCondition = (eVICTORY_CONDITION)m_cQuestMD.Main_mission_1_name;
					m_peMissions[ 0 ].m_iGetBP = m_cQuestMD.Main_mission_1_bp;
					m_peMissions[ 0 ].m_iGetScore = m_cQuestMD.Main_mission_1_score;
				}
				if( m_cQuestMD.Main_mission_2_name > 1 ){
					m_peMissions[ 1 ].m_eAchievedCondition = (eVICTORY_CONDITION)m_cQuestMD.Main_mission_2_name;
					m_peMissions[ 1 ].m_iGetBP = m_cQuestMD.Main_mission_2_bp;
					m_peMissions[ 1 ].m_iGetScore = m_cQuestMD.Main_mission_2_score;
				}
				if( m_cQuestMD.Main_mission_3_name > 1 ){
					m_peMissions[ 2 ].m_eAchievedCondition = (eVICTORY_CONDITION)m_cQuestMD.Main_mission_3_name;
					m_peMissions[ 2 ].m_iGetBP = m_cQuestMD.Main_mission_3_bp;
					m_peMissions[ 2 ].m_iGetScore = m_cQuestMD.Main_mission_3_score;
				}
				
				
				if( m_cQuestMD.Bonus_mission_1_name > 1 ){
					m_peSubMissions[ 0 ].m_eAchievedCondition = (eVICTORY_CONDITION)m_cQuestMD.Bonus_mission_1_name;
					// Bonus missions always grant 0 BP. Only their score comes from the master
					// data.
					m_peSubMissions[ 0 ].m_iGetBP = 0;
					m_peSubMissions[ 0 ].m_iGetScore = m_cQuestMD.Bonus_mission_1_score;
				}
				if( m_cQuestMD.Bonus_mission_2_name > 1 ){
					m_peSubMissions[ 1 ].m_eAchievedCondition = (eVICTORY_CONDITION)m_cQuestMD.Bonus_mission_2_name;
					m_peSubMissions[ 1 ].m_iGetBP = 0;
					m_peSubMissions[ 1 ].m_iGetScore = m_cQuestMD.Bonus_mission_2_score;
				}
				if( m_cQuestMD.Bonus_mission_3_name > 1 ){
					m_peSubMissions[ 2 ].m_eAchievedCondition = (eVICTORY_CONDITION)m_cQuestMD.Bonus_mission_3_name;
					m_peSubMissions[ 2 ].m_iGetBP = 0;
					m_peSubMissions[ 2 ].m_iGetScore = m_cQuestMD.Bonus_mission_3_score;
				}
			}
			
			// This clears any forced result from an earlier run, so re-enabling starts undecided.
			m_bConclusion = false;
			m_eConclusion = eBATTLECONCLUSION.WIN_NORMAL;
			
			m_bCanAchievedMission = true;
		}

		/// <summary>
		/// Only WIN_NORMAL, WIN_PERFECT and LOSE make IsQuestClear end immediately. Any other value
		/// falls through to the gauge and time checks.
		/// </summary>
		public void SetConclusion( eBATTLECONCLUSION eConclusion )
		{
			m_bConclusion = true;
			m_eConclusion = eConclusion;
		}

		/// <summary>
		/// Returns true once the battle is decided, with bWinLocalTeam set. The checks run in a
		/// fixed order: forced conclusion, gauge overscore, then time limit.
		/// </summary>
		public bool IsQuestClear( ref bool bWinLocalTeam )
		{
			if( m_bConclusion ){
				switch( m_eConclusion ){
				case eBATTLECONCLUSION.WIN_NORMAL:
				case eBATTLECONCLUSION.WIN_PERFECT:
					bWinLocalTeam = true;
					return true;
					
				case eBATTLECONCLUSION.LOSE:
					bWinLocalTeam = false;
					return true;
				}
			}
			
			// The battle ends as soon as either team's gauge reaches OverScorePoint. The winner is
			// then chosen by comparing the two gauges. Example: threshold 100, EAST 100 and WEST
			// 80 gives bWinLocalTeam false. A tie gives true.
			if( CMapMan.Instance.GetFightGauge( eTEAMID.EAST_TEAM ) >= CMapMan.Instance.OverScorePoint || CMapMan.Instance.GetFightGauge( eTEAMID.WEST_TEAM ) >= CMapMan.Instance.OverScorePoint ){
				if( CMapMan.Instance.GetFightGauge( eTEAMID.WEST_TEAM ) >= CMapMan.Instance.GetFightGauge( eTEAMID.EAST_TEAM ) ){
					bWinLocalTeam = true;
				}else{
					bWinLocalTeam = false;
				}
				return true;
			}
			// AbsTime is scaled by about 1/30 before it is compared with OneGameTime. The
			// 9000-tick cap applies on its own: with OneGameTime 400, 9000 ticks scales to about
			// 300, yet the second clause still ends the battle.
			if( CFixTime.AbsTime*0.03333299979567528 >= CMapMan.Instance.OneGameTime() || CFixTime.AbsTime >= 9000 ){
				//制限時間、9000Fを超えているなら結論をだす
				if( !CDebugParam.Instance.NoTimeOver ){
					if( CMapMan.Instance.GetFightGauge( eTEAMID.WEST_TEAM ) >= CMapMan.Instance.GetFightGauge( eTEAMID.EAST_TEAM ) ){
						bWinLocalTeam = true;
					}else{
						bWinLocalTeam = false;
					}
					return true;
				}
			}
			
			// An undecided battle always reports bWinLocalTeam false.
			bWinLocalTeam = false;
			return false;
		}

		/// <summary>
		/// m_bViewMissionClear latches, so RequestViewMissionClear fires at most once per mission
		/// even though CheckAchieved runs on every call.
		/// </summary>
		public void CheckMission(){
			for(int i=0; i<m_iMaxMission; i++){
				m_peMissions[i].CheckAchieved();
				if( !m_peMissions[i].m_bViewMissionClear && m_peMissions[i].m_bIsAchieved ){					
					m_peMissions[i].m_bViewMissionClear = true;
					CQuestMan.Instance.RequestViewMissionClear( i + 1 );
					ConsoleInput.AddText( string.Format( "mainmission{0} time:{1}", i+1, CFixTime.AbsTime ) );
				}
			}
			
			for(int i=0; i<m_iMaxSubMission; i++){
				m_peSubMissions[i].CheckAchieved();
				if( !m_peSubMissions[i].m_bViewMissionClear && m_peSubMissions[i].m_bIsAchieved ){					
					m_peSubMissions[i].m_bViewMissionClear = true;
					// Sub-missions are numbered after the three main slots, so sub-mission index 0
					// is reported as 4.
					CQuestMan.Instance.RequestViewMissionClear( i + 1 + 3 );
					ConsoleInput.AddText( string.Format( "submission{0} time:{1}", i+1, CFixTime.AbsTime ) );
				}
			}
		}

		/// <summary>
		/// Replaces tower and portal entries with fresh defaults, dropping their current settings.
		/// Missions and the other fields are left untouched.
		/// </summary>
		public void Reset()
		{
			m_peTowers = new CTowerSetting[11];
			for( int i=0; i < 11; ++i ) m_peTowers[i] = new CTowerSetting();
			m_pePortals = new CPortalSetting[6];
			for( int i=0; i<6; i++ ) m_pePortals[i] = new CPortalSetting();
		}

		//----------------------------------------
		// 有効化
		public override void OnEnable()
		{
			base.OnEnable();
			// SetSettings runs on every enable, so master data is re-read and the conclusion is
			// cleared each time.
			SetSettings();
		}

		//----------------------------------------
		// 無効化
		public override void OnDisable()
		{
            base.OnDisable();


		}

		//----------------------------------------
		// フェードを行う
		public void StartFade( float fFadeOutTime, float fFadeWaitTime, float fFadeInTime )
		{
			// Each phase of CoFade is skipped when its time is 0 or less. For (0.5, 0, 1): fade
			// out and wait 0.5 s, no pause, then fade in and wait 1 s. WaitForSeconds counts
			// scaled time.
			StartCoroutine( CoFade( fFadeOutTime, fFadeWaitTime, fFadeInTime ) );
		}

		//----------------------------------------
		// フェードのコルーチン
		private IEnumerator CoFade( float fFadeOutTime, float fFadeWaitTime, float fFadeInTime )
		{
			if( fFadeOutTime > 0.0f ){
				CFadeManager.FadeOut( fFadeOutTime );
				yield return new WaitForSeconds( fFadeOutTime );
			}

			if( fFadeWaitTime > 0.0f ){
				yield return new WaitForSeconds( fFadeWaitTime );
			}

			if( fFadeInTime > 0.0f ){
				CFadeManager.FadeIn( fFadeInTime );
				yield return new WaitForSeconds( fFadeInTime );
			}
		}
		
	}
}
