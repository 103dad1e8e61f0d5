/*
 * Sets up the emotion purchase screen on top of the shared purchase panel. OnBind shows the header
 * with help and home buttons and a black background, and OnSeparate hides the help button and
 * background again. A yes answer buys the m_PurchaseEmotionList entry at m_ReadyPurchaseId through
 * CWebAPIAccess. OnReceiveEmotionPurchase then turns the purchase result into a message window.
 */
using UnityEngine;
using System.Collections.Generic;

using Ord.Common;
using Ord.Client.Common;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI.ShareParts;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_PurchaseEmotionStore")]
    public class CSect_PurchaseEmotionStore : CSect_Base
    {
		private bool	isStart;
		private List<CWebAPIAccess.CEmotionData> m_PurchaseEmotionList;
		/// <summary>
		/// Index into m_PurchaseEmotionList that picks the product id OnSelectEmotionPurchase
		/// sends.
		/// </summary>
		private int m_ReadyPurchaseId;

		#region メソッド

		/// <summary>
		/// Back goes to the item store and home to the main menu. Both use OnClickJumpSect with the
		/// section name as the argument.
		/// </summary>
		protected override void GUITable()
		{
			//必要なパーツと関数等を登録テーブルを作る
			m_pData = new CUIPartsData[] {
				new CUIPartsData( CTrs.T("戻る"),		"BackButton",	"OnClickJumpSect",	"CSect_PurchaseItemStore" ),
				new CUIPartsData( CTrs.T("ヘルプ"),	"HelpButton",	"OnHelpButton",		null ),
				new CUIPartsData( CTrs.T("ホーム"),	"HomeButton",	"OnClickJumpSect",	Sect_MainMenu ),
			};
		}

		public override string[] MyPrefabName()
		{
			// Both the shared purchase panel and the emotion sub-panel are loaded as prefabs.
			return new string[]{
                "MenuPanel/Purchase",
                "MenuPanel/Purchase/UI_PurchaseEmotion",
			};
		}

		public override void OnBind()
		{
			base.OnBind();

			CMenuMan.Header.ButtonEnable = true;
			CMenuMan.Header.RootObj.SetActive( true );
			CMenuMan.Header.HelpButton.SetActive( true );
			CMenuMan.Header.HomeButton.SetActive( true );
			CMenuMan.BackBlack			= true;

			isStart = false;

		}

		public override void OnSeparate()
		{
			base.OnSeparate();
			
			CMenuMan.Header.HelpButton.SetActive( false );
			CMenuMan.BackBlack	= false;
		}

		public override string Caption()
		{
			return CTrs.T( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 418 ) );
		}

		protected override void InitStartUpdate()
		{
			base.InitStartUpdate();
		}

        public void CallbackEmotionData(List<Ord.Client.Common.CWebAPIAccess.CEmotionData> emoList)
        {
        }

        #region UI操作

		public void OnClickArticleEmotion( int id )
		{
        }

		public void OnSelectEmotionPurchase( bool isYes )
		{
			if ( isYes ) {
				// Buys a quantity of 1. A no answer sends nothing.
				CWebAPIAccess.Instance.PurchaseItem( m_PurchaseEmotionList[ m_ReadyPurchaseId ].productID, OnReceiveEmotionPurchase, 1 );
			}
		}

		public void OnReceiveEmotionPurchase( CWebAPIAccess.ePURCHASERESULT result )
		{
			// Success shows a completion text and NOT_ENOUGH_MONEY opens the GP shortage window.
			// OVER_LIMIT falls through to default, so it and any unlisted result share one
			// message.
			switch ( result ) {
			case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
				CUIYesNoOkWindow.Instance.OpenOk( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 418 ) , TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 426) );
				break;
			case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
				CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
				break;
			case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:
			default:
				CUIYesNoOkWindow.Instance.OpenOk( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 418 ) , TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 428) );
				break;
			}
		}
        #endregion

		public override void Update()
		{
			base.Update();

			if( IsReadyUpdate() && isStart ){
				isStart = false;
			}
		}


        #endregion
    }
}
