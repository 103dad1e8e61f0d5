/*
 * Shows token details on the battle event menu prefab; the back button jumps to
 * CSect_BattleMode_TokenShop and the home button to the main menu. The CBattleMode component of
 * the first prefab is cached on the first Update after each separation, and that same Update
 * clears m_bBackHome. Only a jump home makes OnSeparate call base.OnSeparate. In every case the
 * cached component is dropped and the black backdrop is turned off.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
	/// <summary>
	/// トークン詳細画面
	/// </summary>
	[OrdMenuResist( "CSect_BattleMode_TokenShopDetails" )]
	public class CSect_BattleMode_TokenShopDetails : CSect_Base {
		private	CBattleMode					m_cBattelMode = null;
		private	bool						m_bBackHome = false;

		/// <summary>
		/// GUIテーブル
		/// </summary>
		protected override void GUITable(){

			m_pData = new CUIPartsData[]{
				new CUIPartsData( CTrs.T("戻る"), "BackButton", "OnClickJumpSectEventShop"),
				new CUIPartsData( CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBackHome")
			};
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public override void Update() {
			base.Update();
			if( m_cBattelMode == null ) {
				// The home flag is cleared on the frame the component is looked up rather than in
				// OnBind. Because OnSeparate always nulls the field, this reset happens once per
				// visit.
				m_bBackHome = false;
				m_cBattelMode = m_oMyPrefabs[ 0 ].GetComponent<CBattleMode>();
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
			if( m_bBackHome == true ) {
				base.OnSeparate();
			}
			m_cBattelMode = null;
			CMenuMan.BackBlack = false;
		}

		/// <summary>
		/// 次のシーンへ遷移
		/// </summary>
		public void OnClickJumpSectBackHome(){
			m_bBackHome = true;
			OnClickJumpSect( Sect_MainMenu );
		}

		/// <summary>
		/// 次のシーンへ遷移
		/// </summary>
		public void OnClickJumpSectEventShop(){
			OnClickJumpSect( "CSect_BattleMode_TokenShop" );
		}

		/// <summary>
		/// タイトルの取得
		/// </summary>
		public override string Caption() {
			string msg = Ord.Common.TextManager.Instance.GetText( Ord.Common.eTEXT.HOMETOWN, 14 );
			return CTrs.T( msg );
		}

		/// <summary>
		/// プレハブ名
		/// </summary>
		public override string[] MyPrefabName(){
			return new string[] { "MenuPanel/BattleMode", "MenuPanel/BattleMode/UI_Home_BattleEventMenu" };
		}
	}
}
