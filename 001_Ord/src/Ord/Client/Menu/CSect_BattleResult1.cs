using UnityEngine;
using Ord.Client.Render;
using Ord.Client.Render.Data;
using Ord.Common.Enum;
using FieldMode = Ord.Common.FieldMode;
using eVICTORY_TYPE = Ord.Common.eVICTORY_TYPE;

namespace Ord.Client.Menu {
	/// <summary>
	/// バトルリザルト
	/// </summary>
	[OrdMenuResist( "CSect_BattleResult1" )]
	public class CSect_BattleResult1 : CSect_BattleResultBase {

		/// <summary>
		/// GUIテーブル
		/// </summary>
		protected override void GUITable(){
			m_pData = new CUIPartsData[]{
				new CUIPartsData( CTrs.T( "スキップ" ), "MenuPanel/BattleResult/Header/SkipButton", "OnClickSkipButton" ),
			};
		}

		/// <summary>
		/// プレハブ名
		/// </summary>
		public override string[] MyPrefabName(){
			return new string[] { "MenuPanel/BattleResult" };
		}

		/// <summary>
		/// バインド処理
		/// </summary>
		public override void OnBind() {
			base.OnBind();
			// Fresh two-slot array on every bind, so banner targets from an earlier result are
			// never reused.
			m_BannerJumpProductID = new int[2];
			m_BattleResultBannerJump = false;
		}

		/// <summary>
		/// セパレート処理
		/// </summary>
		public override void OnSeparate() {
			base.OnSeparate();
			m_isStart = false;
			Ord.Client.Sound.CSoundMan.Play( "SE_c_0002" );
		}

		/// <summary>
		/// タイトルの取得
		/// </summary>
		public override string Caption() {
			return CTrs.T( string.Empty );
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public override void Update() {
			base.Update();
			// Runs once per bind, after the screen reports it is ready; m_isStart is cleared again
			// on separate.
			if( m_isStart == false && IsReadyUpdate() ) {
				m_isStart = true;
				// With skip set, no scores, achievements or sharing data are sent for this battle.
				if( m_isSkipResult == true ) {
					ChangeNextSect();
				} else {
					SetScoreData();

					// Achievement取得チェック
					CCLConnect.Instance.DoAchievementProcess();

					// The result presentation starts only when the first party's side is known.
					if( CRenderData.PartyStatus[ 0 ].m_eBelongParty != eBELONGPARTY.UNKNOWN && m_isSkipResult == false ) {
						CBattleResultManager.Instance.StartResult( CRenderManager.UIBattlePanelManager.ScoreBoard.RankingData, CCLConnect.Listener.GameResult.prizewinner_pid );
					}
					SetSNSData();
					// A positive debug time starts a countdown that moves on without input; zero
					// or less keeps auto skip off.
					if( CDebugParam.Instance.ResultAutoSkipTime > 0.0f ) {
						m_NextTime = CDebugParam.Instance.ResultAutoSkipTime;
						m_isAutoSkip = true;
					}
				}
			} else if( m_isAutoSkip == true ) {
				m_NextTime -= Time.deltaTime;
				if( m_NextTime <= 0.0f ) {
					ChangeNextSect();
				}
			}
		}

		/// <summary>
		/// スキップボタンクリック
		/// </summary>
		public override void OnClickSkipButton() {
			if( CBattleResultManager.Instance.PushSkipButton() == true ) {
				ChangeNextSect();
			}
		}

		/// <summary>
		/// 次のシーンへ遷移
		/// </summary>
		public void ChangeNextSect() {
			OnClickJumpSect("CSect_BattleResult_MyPerformance");
		}

		/// <summary>
		/// リザルトスキップを設定
		/// </summary>
		public void OnSetResultSkip( bool isSkip ) {
			m_isSkipResult = isSkip;
		}

		/// <summary>
		/// プレイヤーページを開く
		/// </summary>
		public void OpenPlayerPage( int userId ) {
			CPlayerPage.PopupOpen( userId, CloseOpenPage );
		}

		/// <summary>
		/// ページを閉じる
		/// </summary>
		public void CloseOpenPage() { 
			CBattleResultManager.Instance.ClosePlayerPage();
		}

		/// <summary>
		/// リザルトのデータを送信 
		/// </summary>
		private void SetScoreData() {
			if( CMenuMan.Instance.BattleMode != eBATTLEMODE.TRAINING ) {
				switch( CCLConnect.Listener.FieldMode ) {
				case FieldMode.GodRank:
					int RankP = CCLConnect.Listener.GameResult.RankPoint;
					// Negative rank points are clamped to 0, so a loss never lowers the stored
					// total; for example -5 adds 0 and 12 adds 12.
					RankP = RankP > 0 ? RankP : 0;
					int RankPoint = CCLConnect.Instance.ScoreData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 36 );
					CCLConnect.Instance.ScoreData.SetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 36, RankP + RankPoint );
					break;
				case FieldMode.BestPoint3:
				case FieldMode.BestPoint5:
					break;
				case FieldMode.GodLevel:
				default:

					int GodLevel = CCLConnect.Instance.ScoreData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 41 );
					// The stored level only ever rises, so the best level is kept.
					if( GodLevel < CCLConnect.Listener.GameResult.Level ) {
						CCLConnect.Instance.ScoreData.SetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 41, CCLConnect.Listener.GameResult.Level );
					}

					CCLConnect.Instance.ScoreData.SetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 75, CCLConnect.Listener.GameResult.Exp );

					int BattleCount = CCLConnect.Instance.ScoreData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 34 );
					// The stored battle count only rises; a lower count after a return home does
					// not overwrite it.
					if( m_NextBattleCount > BattleCount ) {
						CCLConnect.Instance.ScoreData.SetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 34, m_NextBattleCount );
					}

					m_WinningStreakCount = CCLConnect.Instance.ScoreData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 8 );
					int VictDefeatCount = CCLConnect.Instance.ScoreData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 86 );
					// A history of wins and losses as bits: shift left, then set the low bit on a
					// win. For example 0b101 then a win gives 0b1011, a loss gives 0b1010. Old
					// bits fall off the top of the int.
					VictDefeatCount <<= 1;
					if( CCLConnect.Listener.JoinTeamID == CCLConnect.Listener.GameResult.VictoryTeam ) {
						m_WinningStreakCount++;
						VictDefeatCount += 1;
					} else {
						m_WinningStreakCount = 0;
					}
					CCLConnect.Instance.ScoreData.SetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 86, VictDefeatCount );
					CCLConnect.Instance.ScoreData.SetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 8, m_WinningStreakCount );

					BattleCount = CCLConnect.Instance.ScoreData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 35 );
					// Keeps the best streak; it is updated after the current streak has been
					// written.
					if( m_WinningStreakCount > BattleCount ) {
						CCLConnect.Instance.ScoreData.SetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 35, m_WinningStreakCount );
					}

					break;
				}
				// Counted for every non-training battle whatever the field mode, including events.
				CCLConnect.Instance.ScoreData.AddScore( eREFER_CATEGORY.COUNT_ALL_SUM, 77, 1 );
			}
		}

		/// <summary>
		/// SNSの送信データのセット
		/// </summary>
		private void SetSNSData() {
			if( CMenuMan.Instance.BattleMode != eBATTLEMODE.TRAINING ) {
				switch( CCLConnect.Listener.FieldMode ) {
				case FieldMode.GodRank:
				case FieldMode.BestPoint5:
					break;
				case FieldMode.BestPoint3:
					// Event battles report points and result but no rank and make no social post.
					CLobiRecController.Instance.Meta.SetBattlePoint( CCLConnect.Listener.GameResult.BattlePoint );

					if( CCLConnect.Listener.JoinTeamID == CCLConnect.Listener.GameResult.VictoryTeam ) {
						if( CCLConnect.Listener.GameResult.VictoryType == eVICTORY_TYPE.PERFECT ) {
							CLobiRecController.Instance.Meta.SetBattleResult( eBattleResult.PERFECT );
						} else {
							CLobiRecController.Instance.Meta.SetBattleResult( eBattleResult.VICTORY );
						}
					} else {
						CLobiRecController.Instance.Meta.SetBattleResult( eBattleResult.DEFEAT );
					}
					break;
				case FieldMode.GodLevel:
				default:
					CLobiRecController.Instance.Meta.SetBattlePoint( CCLConnect.Listener.GameResult.BattlePoint );
					CLobiRecController.Instance.Meta.SetResultRank( CBattleResultManager.Instance.m_PlayerRank );

					if( CCLConnect.Listener.JoinTeamID == CCLConnect.Listener.GameResult.VictoryTeam ) {
						if( CCLConnect.Listener.GameResult.VictoryType == eVICTORY_TYPE.PERFECT ) {
							CLobiRecController.Instance.Meta.SetBattleResult( eBattleResult.PERFECT );
						} else {
							CLobiRecController.Instance.Meta.SetBattleResult( eBattleResult.VICTORY );
						}
					} else {
						CLobiRecController.Instance.Meta.SetBattleResult( eBattleResult.DEFEAT );
					}

					Ord.Common.CSNS.Instance.OnBattleResult( CBattleResultManager.Instance.m_PlayerRank, CCLConnect.Listener.GameResult.BattlePoint );
					break;
				}
			}
		}

		/// <summary>
		/// 時間経過ボーナス
		/// </summary>
		public void GetBonusTimeReward() {
			// A null material list means no time bonus, so no window opens.
			if( CCLConnect.Listener.GameResult.material_num == null ) {
				return;
			}
			Ord.Client.Render.UI.MenuParts.CUIMaterialGetWindow.Instance.Open( CCLConnect.Listener.GameResult.material_num_mine, CCLConnect.Listener.GameResult.material_num, true );
		}
	}
}
