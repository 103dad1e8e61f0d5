/*
 * Shows event score details on the shared event battle prefab, caching its CEventBattleMode
 * component on the first Update. The back button returns to the previous section. Only the home
 * button, through m_bHome, lets OnSeparate call base.OnSeparate, so going back leaves the shared
 * prefab in place.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
	/// <summary>
	/// イベント得点の詳細画面
	/// </summary>
	[OrdMenuResist( "CSect_BattleMode_ScoreDetails" )]
	public class CSect_BattleMode_ScoreDetails : CSect_Base {
		private CEventBattleMode			m_cEventBattle	= null;
		/// <summary>
		/// Cleared in OnBind and set just before the jump home is requested. OnSeparate reads it to
		/// choose whether to run base.OnSeparate.
		/// </summary>
		private	bool						m_bHome			= false;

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
			if( m_bHome == true ) {
				base.OnSeparate();
			}
		}

		/// <summary>
		/// イベントモードへ遷移
		/// </summary>
		public void OnClickJumpSectEventMode() {
			OnClickJumpPrev();
		}

		/// <summary>
		/// ホームへ遷移
		/// </summary>
		public void OnClickJumpSectBackHome() {
			m_bHome = true;
			OnClickJumpSect( Sect_MainMenu );
		}

		/// <summary>
		/// タイトルの取得
		/// </summary>
		public override string Caption() {
			string msg = Ord.Common.TextManager.Instance.GetText( Ord.Common.eTEXT.HOMETOWN, 64 );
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
