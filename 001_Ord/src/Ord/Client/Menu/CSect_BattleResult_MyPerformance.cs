using UnityEngine;
using Ord.Client.Render;
using FieldMode = Ord.Common.FieldMode;

namespace Ord.Client.Menu {
	/// <summary>
	/// 個人リザルト
	/// </summary>
	[OrdMenuResist( "CSect_BattleResult_MyPerformance" )]
	public class CSect_BattleResult_MyPerformance : CSect_BattleResultBase {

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
		/// 更新処理
		/// </summary>
		public override void Update() {
			base.Update();
			if( m_isStart == false && IsReadyUpdate() ) {
				m_isStart = true;
				if( m_isSkipResult == true ) {
					ChangeNextSect();
				} else {
					CBattleResultManager.Instance.SetMyPerformanceResultData( CRenderManager.UIBattlePanelManager.ScoreBoard.RankingData );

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
		/// タイトルの取得
		/// </summary>
		public override string Caption() {
			return CTrs.T( "個人リザルト" );
		}

		/// <summary>
		/// リザルトスキップ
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
			switch( CMenuMan.Instance.BattleMode ) {
			case eBATTLEMODE.TRAINING:
				// Training goes to its own screen whatever the field mode.
				CMenuMan.Instance.ChangeSect( "CSect_BattleResult_TrainingPersonal" );
				break;
			case eBATTLEMODE.WORLD:
			case eBATTLEMODE.SINGLE:
			default:
				// Field mode picks the personal result screen; unknown modes fall back to the
				// common one.
				switch( CCLConnect.Listener.FieldMode ) {
				case FieldMode.BestPoint3:
				case FieldMode.BestPoint5:
					CMenuMan.Instance.ChangeSect( "CSect_BattleResult_EventPersonal" );
					break;
				case FieldMode.GodRank:
					CMenuMan.Instance.ChangeSect( "CSect_BattleResult_WorldPersonal_GodRank" );
					break;
				case FieldMode.GodLevel:
				default:
					CMenuMan.Instance.ChangeSect( "CSect_BattleResult_WorldPersonal_GodLevel" );
					break;
				}
				break;
			}
		}
		
		/// <summary>
		/// リザルトスキップを設定
		/// </summary>
		public void OnSetResultSkip( bool isSkip ) {
			m_isSkipResult = isSkip;
		}
	}
}
