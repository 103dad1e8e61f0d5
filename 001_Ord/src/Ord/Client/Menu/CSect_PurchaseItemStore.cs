/*
 * Runs the item store menu, whose buttons each start a purchase flow. Every handler returns early
 * while help is running or before the shop info request has completed. OnBind asks CCLConnect for
 * purchase info. Its callback marks the request complete, copies the current unit and deck
 * capacities into the statics from CSect_PurchaseBase, and refreshes the capacity labels.
 * Inventory and trooper purchases ask for confirmation and then call CWebAPIAccess. On success
 * they raise the local capacity and refresh the labels and button states again.
 */
using UnityEngine;

using Ord.Common;
using Ord.Client.Common;
using Ord.Client.Render;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI.ShareParts;

namespace Ord.Client.Menu
{
	[OrdMenuResist("CSect_PurchaseItemStore")]
	public class CSect_PurchaseItemStore : CSect_PurchaseBase
	{
		/// <summary>
		/// Blocks every store button while the help sequence runs; only HelpModeEnd clears it.
		/// </summary>
		private bool							m_bHelpMode				= false;
		/// <summary>
		/// False until the purchase-info callback runs. Until then the handlers and
		/// UpdatePurchaseItemData do nothing.
		/// </summary>
		private bool							m_ServerRequestComp		= false;

		private bool isStart;

		public CSect_PurchaseItemStore() : base() {}

		/// <summary>
		/// Entry order matters: UpdatePurchaseItemData reads m_pData[3] as the inventory button and
		/// m_pData[4] as the trooper button.
		/// </summary>
		protected override void GUITable()
		{
			//必要なパーツと関数等を登録テーブルを作る
			m_pData = new CUIPartsData[] {
				new CUIPartsData( CTrs.T("戻る"),		"BackButton",	"OnClickJumpSect",	Sect_MainMenu ),
				new CUIPartsData( CTrs.T("ヘルプ"),	"HelpButton",	"OnHelpButton",		null ),
				
				new CUIPartsData( CTrs.T("パック購入"),		"MenuPanel/Purchase/UI_PurchaseItemStore/Buttons/BuyPack",		"OnClickBuyPackButton",	null ),
				new CUIPartsData( CTrs.T("倉庫拡張"),		"MenuPanel/Purchase/UI_PurchaseItemStore/Buttons/Inventory",	"OnClickInventoryButton",null ),
				new CUIPartsData( CTrs.T("部隊拡張"),		"MenuPanel/Purchase/UI_PurchaseItemStore/Buttons/Trooper",	"OnClickTrooperButton",	null ),
				new CUIPartsData( CTrs.T("エモーション"),	"MenuPanel/Purchase/UI_PurchaseItemStore/Buttons/Emotion",	"OnClickEmotionButton",	null ),
				new CUIPartsData( CTrs.T("GP購入"),	"MenuPanel/Purchase/UI_PurchaseItemStore/Buttons/GodPower",	"OnClickGPPurchaseButton",	null ),
				new CUIPartsData( CTrs.T("エナジーボトル購入"),	"MenuPanel/Purchase/UI_PurchaseItemStore/Buttons/EnergyBottle",	"OnClickEnergyBottleButton",	null ),
			};
		}

		public override string[] MyPrefabName()
		{
			return new string[]{
				"MenuPanel/Purchase",
				"MenuPanel/Purchase/UI_PurchaseItemStore",
			};
		}
		
		public override void OnBind()
		{
			base.OnBind();
			
			CMenuMan.Header.ButtonEnable = true;
			CMenuMan.Header.RootObj.SetActive( true );
			CMenuMan.Header.HelpButton.SetActive( true );
			CMenuMan.Header.HomeButton.SetActive( false );
			CMenuMan.BackBlack	= true;

			// The GP button is hidden only when GPPurchase has a JA key whose value is the text
			// false. A missing key or any other value shows it.
			if ( CStartUp_AssetBundle.s_cVerAdreInfo.GPPurchase.ContainsKey("JA") && CStartUp_AssetBundle.s_cVerAdreInfo.GPPurchase["JA"] == "false" )
			{
				CMenuMan.Instance.GetGUIParts("MenuPanel/Purchase/UI_PurchaseItemStore/Buttons/GodPower").SetActive(false);
			}else
			{
				CMenuMan.Instance.GetGUIParts("MenuPanel/Purchase/UI_PurchaseItemStore/Buttons/GodPower").SetActive(true);
			}

			// The callback sets the completion flag before copying the capacities, because
			// UpdatePurchaseItemData returns at once without it.
			CCLConnect.Instance.ConnectPurchaseInfoUpdate(
				delegate(){
					m_ServerRequestComp	= true;

					m_CurrentUnitCap		= CCLConnect.Listener.ShopInfo.current_unit_cap;
					m_CurrentDeckCap		= CCLConnect.Listener.ShopInfo.current_deck_cap;

					this.UpdatePurchaseItemData();
				}
			);

			isStart = false;

			m_bHelpMode			= false;
		}
		
		public override void OnSeparate()
		{
			base.OnSeparate();
			
			CMenuMan.Header.HelpButton.SetActive( false );
			CMenuMan.BackBlack	= false;
		}

		public override string Caption()
		{
			return CTrs.T( TextManager.Instance.GetText( eTEXT.HOMETOWN, 58 /*アイテムショップ*/ ) );
		}
		
		public override void Update()
		{
			base.Update();
			
			if( IsReadyUpdate() && !isStart ){
				isStart = true;
			}
		}
		
		public void OnClickBuyPackButton()
		{
			if ( m_bHelpMode || !m_ServerRequestComp )	return;

			// Opens the pack list section and passes a delegate that changes back to
			// CSect_PurchaseItemStore.
			CSect_PurchaseItemStorePackList.ChangeSection( true , delegate(){ CMenuMan.Instance.ChangeSect("CSect_PurchaseItemStore"); } , true );
		}

		
		public void OnClickInventoryButton()
		{
			if ( m_bHelpMode || !m_ServerRequestComp )	return;
			MetapsAnalyticsScript.TrackEvent("UnitExtension","Open");
			// The confirmation shows inventoryPrice from m_SingleItem, and only a yes answer sends
			// PurchaseUnitExtension.
			CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo
			( 
				TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 416 ),
				TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 422 ),
				CWebAPIAccess.Instance.m_SingleItem.inventoryPrice,
				delegate( bool isYes )
				{
					if ( isYes )
					{
						CWebAPIAccess.Instance.PurchaseUnitExtension( OnReceiveInventoryUpgrade );
					}
				},
				TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 433 )
			);
		}

		public void OnReceiveInventoryUpgrade( CWebAPIAccess.ePURCHASERESULT result )
		{
			switch( result )
			{
				case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
				// Old and new capacity are shown before the field is raised. For example, a cap of
				// 100 with an inventoryStack of 10 shows 100 to 110, and m_CurrentUnitCap then
				// becomes 110 before the labels refresh.
				CUIYesNoOkWindow.Instance.OpenValueUpOk( 
					TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 416 ),
					TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 423),
					m_CurrentUnitCap,
					m_CurrentUnitCap + CWebAPIAccess.Instance.m_SingleItem.inventoryStack,
					null,
					string.Empty
					);
				m_CurrentUnitCap += CWebAPIAccess.Instance.m_SingleItem.inventoryStack;
				UpdatePurchaseItemData();
				break;
				case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
				CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
				break;
				// OVER_LIMIT falls through to default, so it and any unlisted result share one
				// message.
				case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:
				default:
				CUIYesNoOkWindow.Instance.OpenOk( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 416 ) , TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 428) );
				break;
			}
		}
		
		public void OnClickTrooperButton()
		{
			if ( m_bHelpMode || !m_ServerRequestComp )	return;
            MetapsAnalyticsScript.TrackEvent("TroopsExtension","Open");
			CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo
			( 
				TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 417 ),
				TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 424 ),
				CWebAPIAccess.Instance.m_SingleItem.troopsPrice,
				delegate( bool isYes )
				{
					if ( isYes )
					{
						CWebAPIAccess.Instance.PurchaseUnitTroopers( OnReceiveTrooperUpgrade );
					}
				},
				TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 433 )
			);
		}

		public void OnReceiveTrooperUpgrade( CWebAPIAccess.ePURCHASERESULT result )
		{
			switch( result )
			{
				case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
				// Deck capacity rises by exactly one per purchase: with 5 the window shows 5 to 6
				// and the field becomes 6.
				CUIYesNoOkWindow.Instance.OpenValueUpOk( 
					TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 417 ),
					TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 425),
					m_CurrentDeckCap,
					m_CurrentDeckCap + 1,
					null,
					string.Empty
					);
				m_CurrentDeckCap++;
				UpdatePurchaseItemData();
				break;
				case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
				CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
				break;
				case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:
				default:
				CUIYesNoOkWindow.Instance.OpenOk( TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 417 ) , TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 428) );
				break;
			}
		}

		public void OnClickEmotionButton()
		{
			if ( m_bHelpMode || !m_ServerRequestComp )	return;
			
			OnClickJumpSect("CSect_PurchaseEmotionStore");
		}

		/// <summary>
		/// ヘルプボタンを押した
		/// </summary>
		public void OnHelpButton()
		{
			if ( m_bHelpMode || !m_ServerRequestComp )	return;
			// HelpModeEnd is passed as the callback. The flag is set right after the FSM starts
			// and stays true until that callback runs.
			CTutorial.Instance.StartPlaymakerFSM("ItemShopHelp", HelpModeEnd);
			m_bHelpMode		= true;
		}
		public void HelpModeEnd()
		{
			m_bHelpMode			= false;
		}

		/// <summary>
		/// 購入ボタンの数値を更新する
		/// </summary>
		private void UpdatePurchaseItemData()
		{
			if ( !m_ServerRequestComp )
			{
				return;
			}

			// The unit label pads to three digits, so 80 of 200 reads (080/200). The deck label is
			// unpadded, for example (3/5).
			m_pData[ 3 ].m_oObject.transform.FindChild("NumLabel").GetComponent<UILabel>().text = string.Format( "({0:D3}/{1:D3})", m_CurrentUnitCap, CCLConnect.Listener.ShopInfo.max_unit_cap );
			m_pData[ 4 ].m_oObject.transform.FindChild("NumLabel").GetComponent<UILabel>().text = string.Format( "({0}/{1})", m_CurrentDeckCap, CCLConnect.Listener.ShopInfo.max_deck_cap );

			// At or above the server maximum the button is disabled and its PurchaseMAX marker
			// shown; below it, both are reversed. A refresh after a purchase can therefore lock a
			// button, for example once 190 plus 10 reaches a maximum of 200.
			if ( m_CurrentUnitCap >= CCLConnect.Listener.ShopInfo.max_unit_cap )
			{
				m_pData[ 3 ].m_cButton.isEnabled = false;
				m_pData[ 3 ].m_oObject.transform.FindChild("PurchaseMAX").gameObject.SetActive( true );
			}
			else
			{
				m_pData[ 3 ].m_cButton.isEnabled = true;
				m_pData[ 3 ].m_oObject.transform.FindChild("PurchaseMAX").gameObject.SetActive( false );
			}

			if ( m_CurrentDeckCap >= CCLConnect.Listener.ShopInfo.max_deck_cap )
			{
				m_pData[ 4 ].m_cButton.isEnabled = false;
				m_pData[ 4 ].m_oObject.transform.FindChild("PurchaseMAX").gameObject.SetActive( true );
			}
			else
			{
				m_pData[ 4 ].m_cButton.isEnabled = true;
				m_pData[ 4 ].m_oObject.transform.FindChild("PurchaseMAX").gameObject.SetActive( false );
			}

			
		}

		public void OnClickGPPurchaseButton()
		{
			if ( m_bHelpMode || !m_ServerRequestComp )	return;

			CUIPurchaseGodPowerWindow.Instance.Open();
		}

		public void OnClickEnergyBottleButton()
		{
			if ( m_bHelpMode || !m_ServerRequestComp )	return;

			CBuyOptionEnergyBottle.Instance.Open( null, null );
		}
	}
}
