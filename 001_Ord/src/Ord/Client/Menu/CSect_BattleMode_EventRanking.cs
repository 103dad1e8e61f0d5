/*
 * Shows the event ranking on the event battle prefab shared with CSect_BattleMode_Event, caching
 * its CEventBattleMode component on the first Update. Leaving always closes the ranking. Only when
 * the home button set m_bHome does OnSeparate also call base.OnSeparate and remove the event
 * buttons; going back keeps them for the previous section.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
	/// <summary>
	/// イベントランキング
	/// </summary>
	[OrdMenuResist( "CSect_BattleMode_EventRanking" )]
	public class CSect_BattleMode_EventRanking : CSect_Base {
		private CEventBattleMode			m_cEventBattle = null;
		/// <summary>
		/// Cleared on each bind and set only by the home button. OnSeparate reads it to decide
		/// whether the shared prefab is torn down.
		/// </summary>
		private bool						m_bHome = false;

		/// <summary>
		/// GUIテーブル
		/// </summary>
		protected override void GUITable(){

			m_pData = new CUIPartsData[]{
				new CUIPartsData( CTrs.T("戻る"), "BackButton", "OnClickJumpSectEventMode"),
				new CUIPartsData( CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBackHome")
			};
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public override void Update() {
			base.Update();
			if( m_cEventBattle == null ) {
				m_cEventBattle = m_oMyPrefabs[ 1 ].GetComponent<CEventBattleMode>();
			}
		}

		/// <summary>
		/// バインド処理
		/// </summary>
		public override void OnBind() {
			CMenuMan.BackBlack = true;
			base.OnBind();
			CMenuMan.Header.HelpButton.SetActive( false );
			m_bHome = false;
		}

		/// <summary>
		/// セパレート処理
		/// </summary>
		public override void OnSeparate() {
			CMenuMan.BackBlack = false;
			if( m_cEventBattle != null ) {
				m_cEventBattle.RankingClose();
			}
			if( m_bHome == true ) {
				base.OnSeparate();
				if( m_cEventBattle != null ) {
					m_cEventBattle.DeleteEventButton();
					m_cEventBattle = null;
				}
			}
		}

		/// <summary>
		/// イベントモード画面へ遷移
		/// </summary>
		public void OnClickJumpSectEventMode(){
			// m_bRankingBack on the shared component works as a one-shot guard, so repeated back
			// presses request only one jump to the previous section.
			if( m_cEventBattle.m_bRankingBack == false ) {
				m_cEventBattle.m_bRankingBack = true;
				OnClickJumpPrev();
			}
		}

		/// <summary>
		/// ホームへ遷移
		/// </summary>
		public void OnClickJumpSectBackHome(){
			m_bHome = true;
			OnClickJumpSect( Sect_MainMenu );
		}

		/// <summary>
		/// タイトルの取得
		/// </summary>
		public override string Caption() {
			string msg = Ord.Common.TextManager.Instance.GetText( Ord.Common.eTEXT.HOMETOWN, 45 );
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
