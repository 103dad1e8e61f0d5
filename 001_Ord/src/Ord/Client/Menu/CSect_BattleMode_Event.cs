/*
 * Runs the event battle menu section: on the first Update after binding it takes the
 * CEventBattleMode component from its second prefab and sets up the event buttons. After that it
 * polls that component's flags each frame to decide where to jump. The back button goes to the
 * event selection section and the home button goes to the main menu. On separation it hides the
 * prefab and removes the event buttons, except when the ranking screen is opening, which binds the
 * same prefab.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
	/// <summary>
	/// イベントモード
	/// </summary>
	[OrdMenuResist( "CSect_BattleMode_Event" )]
	public class CSect_BattleMode_Event : CSect_Base {
		private CEventBattleMode			m_cEventBattle = null;

		/// <summary>
		/// GUIテーブル
		/// </summary>
		protected override void GUITable(){

			m_pData = new CUIPartsData[]{
				new CUIPartsData( CTrs.T("戻る"), "BackButton", "OnClickJumpSectBattleMode"),
				new CUIPartsData( CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBackHome")
			};
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public override void Update() {
			base.Update();
			if( m_cEventBattle == null ) {
				// The component is fetched here rather than in OnBind. A null field marks the
				// first frame after binding, and OnSeparate resets it to null so the next bind
				// repeats this setup.
				m_cEventBattle = m_oMyPrefabs[ 1 ].GetComponent<CEventBattleMode>();
				m_cEventBattle.InitEventButton();
				CMenuMan.Instance.GetGUIParts( "MenuPanel/BattleMode/UI_Home_EventBattleMode/Rematch" ).SetActive( false );
			} else {
				// At most one flag is acted on per frame, checked in the order battle, group,
				// ranking. Each branch returns after requesting its jump.
				if( m_cEventBattle.m_bGoEventBattle == true ) {
					OnClickJumpSect( "CSect_BattleWorld" );
					return;
				}
				if( m_cEventBattle.m_bGoGroupSect == true ) {
					CCLConnect.Instance.ScoreData.SetScore( Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 109, 1 );
					OnClickJumpSect( "CSect_GroupMenu" );
					return;
				}
				if( m_cEventBattle.m_bRankingDisp == true ) {
					OnClickJumpSect( "CSect_BattleMode_EventRanking" );
					return;
				}
			}
		}

		/// <summary>
		/// バインド処理
		/// </summary>
		public override void OnBind() {
			CMenuMan.BackBlack = true;
			base.OnBind();
			CMenuMan.Header.HelpButton.SetActive( false );
		}

		/// <summary>
		/// セパレート処理
		/// </summary>
		public override void OnSeparate() {
			CMenuMan.BackBlack = false;
			if( m_cEventBattle != null ) {
				// When leaving for the ranking screen, the prefab stays active and its event
				// buttons are kept, since CSect_BattleMode_EventRanking uses the same prefab path.
				if( m_cEventBattle.m_bRankingDisp == false ) {
					if( m_oMyPrefabs[ 1 ] != null ) {
						m_oMyPrefabs[ 1 ].SetActive( false );
					}
					if( m_cEventBattle.m_bGoEventBattle == true ) {
						CMenuMan.Instance.SetHomeTown( false );
					}
					m_cEventBattle.DeleteEventButton();
				}
				m_cEventBattle = null;
			}
		}

		/// <summary>
		/// バトルイベント選択画面へ遷移
		/// </summary>
		public void OnClickJumpSectBattleMode(){
			OnClickJumpSect( "CSect_BattleMode_EventSelect" );
		}

		/// <summary>
		/// ホームへ遷移
		/// </summary>
		public void OnClickJumpSectBackHome(){
			OnClickJumpSect( Sect_MainMenu );
		}

		/// <summary>
		/// タイトルの取得
		/// </summary>
		public override string Caption() {
			string msg = Ord.Common.TextManager.Instance.GetText( Ord.Common.eTEXT.HOMETOWN, 65 );
			return CTrs.T( msg );
		}

		/// <summary>
		/// プレハブ名
		/// </summary>
		public override string[] MyPrefabName(){
			return new string[] { "MenuPanel/BattleMode", "MenuPanel/BattleMode/UI_Home_EventBattleMode" };
		}
	}
}
