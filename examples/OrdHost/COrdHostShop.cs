// The shop's and the support menus' part of the main scene the start makes: blank placeholders of what
// their prefabs hold (the item store, its pack list, pack and gacha detail, the emotion store, the god
// power window, the staff roll, the support contact forms), with the references their scripts have set
// in the editor.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Render.UI.ShareParts;

namespace OrdHost
{
	public static partial class COrdHost
	{
		/// <summary>The terms of use page the config opens (a page of this machine, like the notices).</summary>
		public const string POLICYURL = "http://127.0.0.1/policy/";

		/// <summary>Prefabs the shop's lists clone: blank objects kept inactive, as assets are out of the scene.</summary>
		private static GameObject s_oShopPrefabs;

		/// <summary>
		/// The shop's and the support menus' panels, hidden until their sections show them.
		/// </summary>
		private static void MakeShop( GameObject oGUI )
		{
			CWebViewController.s_sPolicyURL = POLICYURL;
			s_oShopPrefabs = Make( null, "ShopPrefabs" );
			MakeGodPowerWindow( oGUI );
			MakeItemStore( oGUI );
			// The buy option window (quantity and price), which the prize house closes as it leaves.
			GameObject oOption = Hidden( oGUI, "MenuPanel/MenuParts/BuyOption" );
			MakeAll( oOption, "UI_BuyOption/Title: UILabel", "UI_BuyOption/Price/Label: UILabel", "UI_BuyOption/Num/Label: UILabel", "UI_BuyOption/Illust: UISprite",
				"UI_BuyOption/GPIcon/Cost: UILabel", "UI_BuyOption/EnergyIcon/Cost: UILabel", "UI_BuyOption/Confirm_GreatEnergy/Label: UILabel",
				"UI_BuyOption/Buttons/CancelButton: UIButton", "UI_BuyOption/Buttons/BuyButton: UIButton", "UI_BuyOption/Buttons/MinusButton: UIButton", "UI_BuyOption/Buttons/PlusButton: UIButton" );
			oOption.AddComponent<Ord.Client.Render.UI.MenuParts.CUIBuyOption>();
			// The castle's and the prize house's name plates, which the player taps to enter them (each clear
			// of the others).
			Plate( "Castle", new Vector3( -60, 0, 0 ) );
			Plate( "Prize", new Vector3( 60, 0, 0 ) );
			// The information banner's scroll view, whose centring gives each slot its product.
			MakeAll( oGUI, "MenuPanel/MenuParts/InformationBanner/Banner/ScrollRoot/ScrollView: UIPanel UIScrollView" );
			MakeSupport( oGUI );
			MakePrize( oGUI );
			Hidden( oGUI, "MenuPanel/StaffRoll" );
		}

		/// <summary>
		/// The god power window (hidden until opened): six product slots, the age and agreement popups.
		/// </summary>
		private static void MakeGodPowerWindow( GameObject oGUI )
		{
			GameObject oWindow = Hidden( oGUI, "SharePartsPanel/PurchaseGodPowerWindow" );
			for( int i = 0; i < 6; i++ )
			{
				string sItem = "UI_PurchaseGodPowerWindow/Frame/GodPowerItems/Item" + i;
				MakeAll( oWindow, sItem + ": UIButton", sItem + "/NumLabel: UILabel", sItem + "/PriceLabel: UILabel" );
			}
			foreach( string sPopup in new string[]{ "AgeVerification", "AgreementConfirmation" } )
			{
				string sPath = "UI_PurchaseGodPowerWindow/PopupWindows/" + sPopup;
				MakeAll( oWindow, sPath + "/Buttons/Select_Yes: UIButton", sPath + "/Buttons/Select_No: UIButton" );
				oWindow.transform.Find( sPath ).gameObject.SetActive( false );
			}
			MakeAll( oWindow,
				"UI_PurchaseGodPowerWindow/PopupWindows/AgeVerification/Buttons/CastRec/Off: UIToggle",
				"UI_PurchaseGodPowerWindow/Frame/CloseButton: UIButton" );
			oWindow.AddComponent<CUIPurchaseGodPowerWindow>();
		}

		/// <summary>
		/// The item store (its buttons and the two capacity counts), the pack list, the pack and gacha
		/// detail pages, the emotion store.
		/// </summary>
		private static void MakeItemStore( GameObject oGUI )
		{
			GameObject oPurchase = Hidden( oGUI, "MenuPanel/Purchase" );
			GameObject oStore = Make( oPurchase, "UI_PurchaseItemStore" );
			foreach( string sButton in new string[]{ "BuyPack", "Inventory", "Trooper", "Emotion", "GodPower", "EnergyBottle" } )
			{
				MakeAll( oStore, "Buttons/" + sButton + "/Label: UILabel", "Buttons/" + sButton + ": UIButton" );
			}
			foreach( string sButton in new string[]{ "Inventory", "Trooper" } )
			{
				MakeAll( oStore, "Buttons/" + sButton + "/NumLabel: UILabel", "Buttons/" + sButton + "/PurchaseMAX" );
			}
			oStore.AddComponent<CUIPurchaseItemStore>();
			oStore.SetActive( false );

			// The pack list: a table of name bars and groups of two packs, cloned from their prefabs.
			GameObject oList = Make( oPurchase, "UI_PurchaseItemStorePackList" );
			MakeAll( oList, "ScrollView: UIPanel UIScrollView", "ScrollView/Table: UITable" );
			GameObject oPack = Make( s_oShopPrefabs, "PackItem" );
			MakeAll( oPack, "Image: UITexture", "New", "Name: UILabel", "Price/Label: UILabel", "CampaignPrice/Label: UILabel", "CampaignPrice/OrgLabel: UILabel", "TicketPrice/Label: UILabel" );
			Attach( oPack.AddComponent<CUIPurchaseItemStorePackListItem>(), new CUIPurchaseItemStorePackListItem.CAttachObject
			{
				ProductImage = Find<UITexture>( oPack, "Image" ), NewObj = Find( oPack, "New" ), ProductName = Find<UILabel>( oPack, "Name" ),
				PriceRoot = Find( oPack, "Price" ), PriceLabel = Find<UILabel>( oPack, "Price/Label" ),
				CampaignPriceRoot = Find( oPack, "CampaignPrice" ), CampaignPriceLabel = Find<UILabel>( oPack, "CampaignPrice/Label" ), CampaignPriceOrgLabel = Find<UILabel>( oPack, "CampaignPrice/OrgLabel" ),
				TicketPriceRoot = Find( oPack, "TicketPrice" ), TicketPriceLabel = Find<UILabel>( oPack, "TicketPrice/Label" ),
			} );
			oPack.SetActive( false );
			GameObject oGroup = Make( s_oShopPrefabs, "PackGroup" );
			MakeAll( oGroup, "Grid: UIGrid" );
			Attach( oGroup.AddComponent<CUIPurchaseItemStorePackListItemGroup>(), new CUIPurchaseItemStorePackListItemGroup.CAttachObject { ItemRoot = Find<UIGrid>( oGroup, "Grid" ), itemPrefab = oPack } );
			GameObject oNameBar = Make( s_oShopPrefabs, "PackNameBar" );
			MakeAll( oNameBar, "Title: UILabel", "PackBG: UISprite", "GachaBG: UISprite" );
			Attach( oNameBar.AddComponent<CUIPurchaseItemStorePackListNameItem>(), new CUIPurchaseItemStorePackListNameItem.CAttachObject { TitleLabel = Find<UILabel>( oNameBar, "Title" ), PackBG = Find<UISprite>( oNameBar, "PackBG" ), GachaBG = Find<UISprite>( oNameBar, "GachaBG" ) } );
			Attach( oList.AddComponent<CUIPurchaseItemStorePackList>(), new CUIPurchaseItemStorePackList.CAttachObject
			{
				itemRoot = Find<UITable>( oList, "ScrollView/Table" ), itemGroupObj = oGroup, nameBarObj = oNameBar, scView = Find<UIScrollView>( oList, "ScrollView" ),
			} );
			oList.SetActive( false );

			// The pack detail: title, price, text and the pack's contents in groups of four. It is shown with
			// the purchase panel, as its section rents its back and buy buttons before it shows the page.
			GameObject oDetail = Make( oPurchase, "UI_PurchaseItemStorePackListItemDetail" );
			MakeAll( oDetail, "Title: UILabel", "Description: UILabel", "Price: UILabel", "ScrollView: UIPanel UIScrollView", "ScrollView/Table: UITable", "Button_Back: UIButton", "Button_Buy: UIButton" );
			GameObject oContent = Make( s_oShopPrefabs, "PackContent" );
			MakeAll( oContent, "Count: UILabel", "Stars: UIGrid", "Stars/Star1", "Stars/Star2", "Stars/Star3" );
			Attach( oContent.AddComponent<CUIPurchaseItemStorePackDetailItem>(), new CUIPurchaseItemStorePackDetailItem.CAttachObject { countLabel = Find<UILabel>( oContent, "Count" ), starRoot = Find<UIGrid>( oContent, "Stars" ) } );
			oContent.SetActive( false );
			GameObject oContents = Make( s_oShopPrefabs, "PackContentGroup" );
			MakeAll( oContents, "Grid: UIGrid" );
			Attach( oContents.AddComponent<CUIPurchaseItemStorePackDetailItemGroup>(), new CUIPurchaseItemStorePackDetailItemGroup.CAttachObject { itemRoot = Find<UIGrid>( oContents, "Grid" ), itemPrefab = oContent } );
			Attach( oDetail.AddComponent<CUIPurchaseItemStorePackDetail>(), new CUIPurchaseItemStorePackDetail.CAttachObject
			{
				titleLabel = Find<UILabel>( oDetail, "Title" ), descriptionLabel = Find<UILabel>( oDetail, "Description" ), priceLabel = Find<UILabel>( oDetail, "Price" ),
				itemRoot = Find<UITable>( oDetail, "ScrollView/Table" ), scView = Find<UIScrollView>( oDetail, "ScrollView" ), groupObj = oContents,
			} );
			MakeGachaDetail( oPurchase, oContents );
			Make( oPurchase, "UI_PurchaseEmotion" ).SetActive( false );
		}

		/// <summary>
		/// The gacha detail: its image, its contents (a pack detail of its own), the buttons of its draw
		/// settings (normal and ticket, cloned from their prefabs), the single and multi result windows.
		/// </summary>
		private static void MakeGachaDetail( GameObject oPurchase, GameObject oContents )
		{
			GameObject oGacha = Make( oPurchase, "UI_PurchaseItemStoreGachaDetail" );
			MakeAll( oGacha, "Image: UITexture", "Buttons: UIGrid", "TicketButtons: UIGrid", "ExSuccession: UILabel",
				"Contents/ScrollView: UIPanel UIScrollView", "Contents/ScrollView/Table: UITable",
				"Result/UnitName: UILabel", "Result/Items", "Result/OK: UIButton", "Result/OK/Label: UILabel", "Result/Skip: UIButton",
				"MultiResult/ScrollView: UIPanel UIScrollView", "MultiResult/ScrollView/Grid: UIGrid", "MultiResult/OK: UIButton" );
			GameObject oPackDetail = Find( oGacha, "Contents" );
			Attach( oPackDetail.AddComponent<CUIPurchaseItemStorePackDetail>(), new CUIPurchaseItemStorePackDetail.CAttachObject
			{
				itemRoot = Find<UITable>( oPackDetail, "ScrollView/Table" ), scView = Find<UIScrollView>( oPackDetail, "ScrollView" ), groupObj = oContents,
			} );
			GameObject oResult = Find( oGacha, "Result" );
			CUIPurchaseGachaResult cResult = oResult.AddComponent<CUIPurchaseGachaResult>();
			SetField( cResult, "attach", new CUIPurchaseGachaResult.AttachObject
			{
				UnitNameLabel = Find<UILabel>( oResult, "UnitName" ), CloseButtonLabel = Find<UILabel>( oResult, "OK/Label" ), ItemRoot = Find( oResult, "Items" ),
				OKButton = Find<UIButton>( oResult, "OK" ), SkipButton = Find<UIButton>( oResult, "Skip" ), IgnoreStopTweeneerAry = new UITweener[0],
			} );
			Find<UIButton>( oResult, "OK" ).onClick.Add( new EventDelegate( cResult, "OnClose" ) );
			Find<UIButton>( oResult, "Skip" ).onClick.Add( new EventDelegate( cResult, "OnClickSkipButton" ) );
			oResult.SetActive( false );
			GameObject oMulti = Find( oGacha, "MultiResult" );
			CUIPurchaseGachaMultiResult cMulti = oMulti.AddComponent<CUIPurchaseGachaMultiResult>();
			SetField( cMulti, "attach", new CUIPurchaseGachaMultiResult.AttachObject
			{
				ItemRoot = Find<UIGrid>( oMulti, "ScrollView/Grid" ), OKButton = Find<UIButton>( oMulti, "OK" ), ItemScrollView = Find<UIScrollView>( oMulti, "ScrollView" ),
			} );
			Find<UIButton>( oMulti, "OK" ).onClick.Add( new EventDelegate( cMulti, "OnClickOK" ) );
			oMulti.SetActive( false );
			GameObject[] aoButton = new GameObject[2];
			for( int i = 0; i < 2; i++ )
			{
				GameObject oButton = Make( s_oShopPrefabs, ( i == 0 ) ? "GachaButton" : "TicketGachaButton" );
				MakeAll( oButton, "Label: UILabel", "Price: UILabel" );
				UIButton cButton = oButton.AddComponent<UIButton>();
				SetField( oButton.AddComponent<CUIPurchaseGachaButton>(), "attach", new CUIPurchaseGachaButton.AttachObject { Button = cButton, ButtonLabel = Find<UILabel>( oButton, "Label" ), PriceLabel = Find<UILabel>( oButton, "Price" ) } );
				aoButton[i] = oButton;
			}
			SetField( oGacha.AddComponent<CUIPurchaseItemStoreGachaDetail>(), "attach", new CUIPurchaseItemStoreGachaDetail.AttachObject
			{
				GachaImage = Find<UITexture>( oGacha, "Image" ), PackDetail = oPackDetail.GetComponent<CUIPurchaseItemStorePackDetail>(), GachaResult = cResult, GachaMultiResult = cMulti,
				GachaButtonRoot = Find<UIGrid>( oGacha, "Buttons" ), TicketGachaButtonRoot = Find<UIGrid>( oGacha, "TicketButtons" ),
				NormalGachaButtonPrefab = aoButton[0], TicketGachaButtonPrefab = aoButton[1], ExSuccessionLabel = Find<UILabel>( oGacha, "ExSuccession" ),
			} );
			oGacha.SetActive( false );
		}

		/// <summary>
		/// The prize house: its script on the town's facility (with the names its inspector gives the
		/// panel's parts) and the prize panel (hidden until its sections show it): the collection and
		/// premium gacha buttons, the lineups, the results, the growth material window, the gacha
		/// selection and the growth unit list.
		/// </summary>
		private static void MakePrize( GameObject oGUI )
		{
			GameObject oPanel = Hidden( oGUI, "MenuPanel/Prize" );
			GameObject oUI = Make( oPanel, "UI_Item_Exchange" );
			foreach( string sButton in new string[]{ "OneCollectionButton", "TenCollectionButton", "OnePremiumGachaButton", "TenPremiumGachaButton" } )
			{
				MakeAll( oUI, sButton + ": UISprite UIButton", sButton + "/Label: UILabel", sButton + "/ArcBerryIcon: UISprite", sButton + "/ArcBerryIcon/Label: UILabel",
					sButton + "/CautionLabel/Label: UILabel", sButton + "/UI_FingerTap" );
			}
			MakeAll( oUI,
				"OnePremiumGachaButton/ArcBerryIcon/Label: CEnumLabel",
				"TenPremiumGachaButton/ArcBerryIcon/Label: CEnumLabel",
				"PayButton/Label: UIButton",
				"LineupButtons/OpenButton: UIButton",
				"LineupButtons/Timer: UILabel",
				"ArcBerryNum/Label: UILabel",
				"CautionStatement",
				"GachaSelectDisplay/base: UITexture CLoadTexture",
				"GachaSelectDisplay/Label: UILabel",
				"GrowthMaterialButton/Label: UIButton",
				"NextCollider: UIButton",
				"OneVersionProduction: UITexture CLoadTexture",
				"OneVersionProduction/Item",
				"TenVersionProduction: UITexture CLoadTexture",
				"TenVersionProduction/Item" );
			foreach( string sResult in new string[]{ "GetItem_One", "GetItem_Ten" } )
			{
				MakeAll( oUI, sResult + "/BlackPlate: UIEventTrigger", sResult + "/OKButton: UIButton", sResult + "/Lineup/Item_List" );
				Find( oUI, sResult ).SetActive( false );
			}
			// The lineups: three rare items and the common list.
			MakeAll( oUI, "Item_LineupMini: TweenScale", "Item_LineupMini/BlackPlate: UIButton", "Item_LineupMini/Lineup/CloseButton/Label: UIButton" );
			for( int i = 0; i < 12; i++ )
			{
				string sItem = ( i < 3 ) ? "Item_LineupMini/Lineup/All_List/Rea/Item" + ( i + 1 ) : "Item_LineupMini/Lineup/All_List/common/ItemList/Item" + ( i - 3 ).ToString( "D2" );
				MakeAll( oUI, sItem + ": UISprite UITexture CLoadTexture", sItem + "/Frame: UISprite", sItem + "/SetNumber: UILabel", sItem + "/Remaining: UILabel" );
			}
			string sMaterial = "GrowthMaterialWindow/Lineup/UI_ScrollView_Template";
			MakeAll( oUI, "GrowthMaterialWindow: TweenScale", "GrowthMaterialWindow/BlackPlate: UIButton", sMaterial + ": UISprite", sMaterial + "/ScrollView/Items: UIGrid",
				sMaterial + "/ScrollView/Items/Item00/Frame: UISprite", sMaterial + "/ScrollBar", "GrowthMaterialWindow/Lineup/BG", "GrowthMaterialWindow/Lineup/TitleLabel", "GrowthMaterialWindow/Lineup/LongTapLabel" );
			Find( oUI, "GrowthMaterialWindow" ).SetActive( false );
			// The gacha selection and the growth unit list, each a scroll view of items.
			MakeAll( oUI,
				"GachaSelect/Gasha_Lineup: BoxCollider", "GachaSelect/Gasha_Lineup/ScrollBar", "GachaSelect/Gasha_Lineup/ScrollView: UIPanel UIScrollView",
				"GachaSelect/Gasha_Lineup/ScrollView/Items: UIGrid", "GachaSelect/Gasha_Lineup/ScrollView/Items/Item00: UIButton UIDragScrollView",
				"GachaSelect/Gasha_Lineup/ScrollView/Items/Item00/base: UITexture", "GachaSelect/Gasha_Lineup/ScrollView/Items/Item00/IconTexture: UITexture",
				"GachaSelect/Gasha_Lineup/ScrollView/Items/Item00/RegionLabel: UILabel", "GachaSelect/Gasha_Lineup/ScrollView/Items/Item00/GashaLineupButton",
				"GachaSelect/Gasha_Lineup/ScrollView/Items/Item00/UI_FingerTap", "GachaSelect/Gasha_Lineup: CNGUIScrollViewController",
				"GrowthUnitList/UnitMaterial", "GrowthUnitList/ScrollBar", "GrowthUnitList/ScrollView: UIPanel UIScrollView", "GrowthUnitList/ScrollView/Items: UIGrid",
				"GrowthUnitList/ScrollView/Items/Item00", "GrowthUnitList: BoxCollider CNGUIScrollViewController" );
			Find( oUI, "GachaSelect" ).SetActive( false );
			Find( oUI, "GrowthUnitList" ).SetActive( false );
			foreach( string sTexture in new string[]{ "OneVersionProduction", "TenVersionProduction", "GachaSelectDisplay/base" } )
			{
				Find<CLoadTexture>( oUI, sTexture ).targetTexture = Find<UITexture>( oUI, sTexture );
			}
			// The premium gachas' prices, in their texts.
			foreach( string sButton in new string[]{ "OnePremiumGachaButton", "TenPremiumGachaButton" } )
			{
				Ord.Common.Enum.CEnumLabel cPrice = Find<Ord.Common.Enum.CEnumLabel>( oUI, sButton + "/ArcBerryIcon/Label" );
				cPrice.enumText = ( sButton == "OnePremiumGachaButton" ) ? "GACHA_100_GP" : "GACHA_1000_GP";
				cPrice.NumberUse = true;
			}
			oUI.AddComponent<CHomeTown_PrizeUI>();

			// The facility's script, with the names of the panel's parts and of its exchange effects.
			GameObject oPrize = GameObject.Find( "Hometown Root/HometownFacility/Hometown_Prize" );
			oPrize.SetActive( false );
			MakeAll( oPrize, "PrizeExchangeEffect", "PrizeExchangeEffect_One", "PrizeExchangeEffect_Ten" );
			CHomeTown_Prize cPrize = oPrize.AddComponent<CHomeTown_Prize>();
			cPrize.m_sUI_Linup_ButtonGroup_Name = "LineupButtons";
			cPrize.m_sButton_Lineup_Open_Name = "LineupButtons/OpenButton";
			cPrize.m_sLabel_Lineup_Timer_Name = "LineupButtons/Timer";
			cPrize.m_sButton_ExchangeOne_Name = "OneCollectionButton";
			cPrize.m_sButton_ExchangeTen_Name = "TenCollectionButton";
			cPrize.m_sUI_ArcBerryNum_Name = "ArcBerryNum";
			cPrize.m_sLabel_ArcBerryNum_Name = "ArcBerryNum/Label";
			cPrize.m_sButton_OK_SingleGacha_Name = "GetItem_One/OKButton";
			cPrize.m_sButton_OK_ContinuousGacha_Name = "GetItem_Ten/OKButton";
			cPrize.m_sUI_SingleGachaResult_Name = "GetItem_One";
			cPrize.m_sUI_ContinuousGachaResult_Name = "GetItem_Ten";
			cPrize.m_sUI_Lineup_Name = "Item_LineupMini";
			cPrize.m_sUI_GetOneStartEffect = "OneVersionProduction";
			cPrize.m_sUI_GetTenStartEffect = "TenVersionProduction";
			cPrize.m_sPrizeExchangeEffect_Name = "PrizeExchangeEffect";
			cPrize.m_sPrizeExchangeEffect_One_Name = "PrizeExchangeEffect_One";
			cPrize.m_sPrizeExchangeEffect_Ten_Name = "PrizeExchangeEffect_Ten";
			oPrize.SetActive( true );
		}

		/// <summary>
		/// The support contact (under the config panel): its four categories and the three forms they
		/// open (purchase, defect, demand and other), each with its mail address field and send button.
		/// </summary>
		private static void MakeSupport( GameObject oGUI )
		{
			GameObject oSupport = Hidden( oGUI, "MenuPanel/Config/UI_SupportContact" );
			foreach( string sItem in new string[]{ "01_ShopGP", "02_Opinion", "03_Bugs", "04_Etc" } )
			{
				MakeAll( oSupport, "Menu/Scroll/" + sItem + ": UIButton", "Menu/Scroll/" + sItem + "/Label: UILabel" );
			}
			GameObject oRoot = Make( oSupport, "UI_RegistContactRoot" );
			List<CUIRegistContact> lcForm = new List<CUIRegistContact>();
			foreach( string sForm in new string[]{ "Purchase", "Defect", "DemandAndOther" } )
			{
				GameObject oForm = Make( oRoot, sForm );
				MakeAll( oForm, "MailAddress: UIInput", "MailAddress/Label: UILabel", "SendButton: UIButton" );
				CUIRegistContact cForm = oForm.AddComponent<CUIRegistContact>();
				SetField( cForm, "mailAddressInput", Find<UIInput>( oForm, "MailAddress" ) );
				SetField( cForm, "otherInputList", new List<CUIRegistContact.InputNameSet>() );
				Find<UIButton>( oForm, "SendButton" ).onClick.Add( new EventDelegate( cForm, "OnClickSend" ) );
				oForm.SetActive( false );
				lcForm.Add( cForm );
			}
			CUIRegistContactSwitch cSwitch = oRoot.AddComponent<CUIRegistContactSwitch>();
			SetField( cSwitch, "purcahseMenu", lcForm[0] );
			SetField( cSwitch, "defectMenu", lcForm[1] );
			SetField( cSwitch, "demandAndOtherMenu", lcForm[2] );
		}

		/// <summary>The town's name plate of the facility, at vPosition, with the box the player's tap hits.</summary>
		private static void Plate( string sFacility, Vector3 vPosition )
		{
			GameObject oPlate = GameObject.Find( "Hometown Root" ).transform.Find( "3DUI_Hometown/UI_NamePlate_" + sFacility ).gameObject;
			oPlate.transform.localPosition = vPosition;
			Make( oPlate, "Sprite", typeof( BoxCollider ) ).GetComponent<BoxCollider>().size = new Vector3( 40, 20, 40 );
		}

		/// <summary>The object at sPath under oParent, made and hidden (its scripts wake when it is shown).</summary>
		private static GameObject Hidden( GameObject oParent, string sPath )
		{
			GameObject oObj = Make( oParent, sPath );
			oObj.SetActive( false );
			return oObj;
		}

		private static GameObject Find( GameObject oParent, string sPath )
		{
			return oParent.transform.Find( sPath ).gameObject;
		}

		private static T Find<T>( GameObject oParent, string sPath ) where T : Component
		{
			return oParent.transform.Find( sPath ).GetComponent<T>();
		}

		/// <summary>The references a script's inspector holds (its serialized "_attach" object).</summary>
		private static void Attach( Component cScript, object oAttach )
		{
			SetField( cScript, "_attach", oAttach );
		}

		/// <summary>A serialized field of a script, as the editor sets it.</summary>
		private static void SetField( Component cScript, string sField, object oValue )
		{
			cScript.GetType().GetField( sField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic ).SetValue( cScript, oValue );
		}
	}
}
