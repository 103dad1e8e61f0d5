// The main scene's blank objects for the home town's social menus: collection, my page, face icon,
// item box, messages, player page and search, rivals (what only their art would hold).
using UnityEngine;

namespace OrdHost
{
	public static partial class COrdHost
	{
		/// <summary>
		/// The panels of the social menus under the menu's GUI root, hidden until their sections show them.
		/// </summary>
		private static void MakeSocial( GameObject oGUI )
		{
			MakeTroopsUnitStones( oGUI );
			MakeAnotherName( oGUI );
			// The town's camera is the main camera while the town shows (the name plates are tapped through it).
			GameObject.Find( "Hometown Root/TownCamera" ).tag = "MainCamera";
			// The library's name plate, which the player taps to enter the library (clear of the others).
			GameObject oLibrary = GameObject.Find( "Hometown Root" ).transform.Find( "3DUI_Hometown/UI_NamePlate_Library" ).gameObject;
			oLibrary.transform.localPosition = new Vector3( 0, 60, 0 );
			Make( oLibrary, "Sprite", typeof( BoxCollider ) ).GetComponent<BoxCollider>().size = new Vector3( 40, 20, 40 );
			MakeCollectionMenu( oGUI );
			MakeUnitCollection( oGUI );
			MakeMissionAndBattleRecord( oGUI );
			MakeItemBox( oGUI );
			MakeRivals( oGUI );
			MakeEmotion( oGUI );
			// The player's face icon in the town's head holds the blank base card until the icon's art loads.
			oGUI.transform.Find( "MenuPanel/HomeTown/UI_Hometown_head/FaceIcon/Texture" ).GetComponent<UITexture>().mainTexture = new Texture2D() { name = "crd_base" };
			foreach( string sPanel in new string[]{ "MenuPanel/AnotherName", "SharePartsPanel/ExplanationWindow", "MenuPanel/CollectionMenu", "MenuPanel/UnitCollection", "MenuPanel/MenuParts/EraButton", "MenuPanel/Achievement", "MenuPanel/BattleRecord", "MenuPanel/ItemBox", "MenuPanel/Rival_FollowList", "MenuPanel/Rival_PlayerSearch", "MenuPanel/Emotion" } )
			{
				oGUI.transform.Find( sPanel ).gameObject.SetActive( false );
			}
		}

		/// <summary>
		/// The another-name (title) collection: the count, the current title, the table with its template
		/// entry and scroll bar; and the explanation window a long press opens.
		/// </summary>
		private static void MakeAnotherName( GameObject oGUI )
		{
			string sRoot = "MenuPanel/AnotherName/UI_Hometown_SecondName/";
			MakeAll( oGUI,
				sRoot + "GetNum/Label: UILabel",
				sRoot + "GetNum: CLabelSprite",
				sRoot + "NowName/Label: UILabel",
				sRoot + "Table/ScrollBarHeight_Base: UIScrollBar",
				sRoot + "Table/ScrollView/Scroll/ScrollView: UISprite UIDragScrollView",
				sRoot + "Table/ScrollView/Scroll: UIPanel UIScrollView",
				sRoot + "Table/ScrollView/AnotherName/Label: UILabel",
				sRoot + "Table/ScrollView/AnotherName/Base: UIButton CLongPressFunction UIDragScrollView",
				sRoot + "Table/ScrollView/AnotherName: CLabelSprite CCollectionAnotherNameIcon",
				sRoot + "Table/ScrollView: UISprite CCollectionAnotherNameTable",
				"MenuPanel/AnotherName: CCollectionAnotherName",
				"SharePartsPanel/ExplanationWindow/UI_ExplanationWindow/Frame/Explanation: UILabel",
				"SharePartsPanel/ExplanationWindow/UI_ExplanationWindow/Frame/Title: UILabel",
				"SharePartsPanel/ExplanationWindow: CUIExplanationWindow" );
			// The entry the table copies for each title.
			oGUI.transform.Find( sRoot + "Table/ScrollView/AnotherName" ).gameObject.SetActive( false );
		}

		/// <summary>The fifteen unit stones of the troop panel the player page shows.</summary>
		private static void MakeTroopsUnitStones( GameObject oGUI )
		{
			for( int i = 0; i < 15; i++ )
			{
				string sStone = "SharePartsPanel/TroopsUnit/UI_TroopsUnit/UnitStone/" + i;
				MakeAll( oGUI,
					sStone + "/Unit_CostLabel: UILabel",
					sStone + "/Unit_Illust: UITexture",
					sStone + "/Unit_Frame: UISprite",
					sStone + "/GodLV/Label: UILabel",
					sStone + "/Potential/Label: UILabel",
					sStone + ": CTroopsUnitDispStone CUIEffectAssetBundle" );
			}
		}

		/// <summary>
		/// The collection menu (the library): its scroll of menu items, each a button, and the scroll bar.
		/// </summary>
		private static void MakeCollectionMenu( GameObject oGUI )
		{
			string sRoot = "MenuPanel/CollectionMenu/UI_CollectionMenu/";
			foreach( string sItem in new string[]{ "01_UnitCollection", "02_Achievement", "03_BattleRecord", "06_StaffRole", "07_Stamp", "08_UnitTraining" } )
			{
				MakeAll( oGUI, sRoot + "Scroll/" + sItem + "_Sprite: UIButton", sRoot + "Scroll/" + sItem + "_Sprite/Label: UILabel" );
			}
			MakeAll( oGUI,
				sRoot + "Scroll/08_UnitTraining_Sprite/NoticeIcon",
				sRoot + "Scroll/ScrollView: BoxCollider",
				sRoot + "Scroll: UIPanel UIScrollView",
				sRoot + "ScrollBarHeight_Base: UIScrollBar",
				"MenuPanel/CollectionMenu: CCollectionMenu" );
		}

		/// <summary>
		/// The unit collection: the world map's country markers (under the world map's root), the list of
		/// unit stones with its three stone templates, the detail page, and the era button it shows.
		/// </summary>
		private static void MakeUnitCollection( GameObject oGUI )
		{
			// The world map's camera is the main camera while the map shows, and moves as the town's does.
			GameObject oWorldMapCamera = GameObject.Find( "WorldMapCamera" );
			oWorldMapCamera.tag = "MainCamera";
			oWorldMapCamera.AddComponent<CViewerCameraCore>();
			GameObject oWorldMap = GameObject.Find( "WorldMap Root" );
			for( int i = (int)Ord.Common.Enum.eCOUNTRY.THE_ETAL; i < (int)Ord.Common.Enum.eCOUNTRY.MAX; i++ )
			{
				string sLocation = "3DUI_Collection_Unit/Locations/" + (Ord.Common.Enum.eCOUNTRY)i;
				MakeAll( oWorldMap, sLocation + "/namelabel: UILabel", sLocation + "/achievelabel: UILabel", sLocation + "/decorate", sLocation + "/namebase", sLocation + "/new", sLocation + ": CCollectionUnitLocation CBillboard" );
			}
			MakeAll( oWorldMap, "3DUI_Collection_Unit: CUnitCollection_3DUI" );
			string sRoot = "MenuPanel/UnitCollection/";
			MakeAll( oGUI,
				sRoot + "UI_CollectionUnit/Achievement/Label: UILabel",
				sRoot + "UI_CollectionUnit/Achievement: CLabelSprite",
				sRoot + "UI_CollectionUnit/FullSort/Base: UIButton",
				sRoot + "UI_CollectionUnit/FullSort/Label: UILabel",
				sRoot + "UI_CollectionUnit/FullSort: CLabelSprite",
				sRoot + "UI_CollectionUnit/Search/Label: UILabel",
				sRoot + "UI_CollectionUnit/Search: CLabelSprite",
				sRoot + "UI_CollectionUnit/BGPanel/Picture: UISprite",
				sRoot + "UI_CollectionUnit/BGBlack" );
			foreach( string sSort in new string[]{ "NumberSort", "GetSort", "NameSort" } )
			{
				MakeAll( oGUI, sRoot + "UI_CollectionUnit/SortMenu/" + sSort + "/Label: UILabel", sRoot + "UI_CollectionUnit/SortMenu/" + sSort + "/Base: UIButton", sRoot + "UI_CollectionUnit/SortMenu/" + sSort + ": CLabelSprite" );
			}
			string sTable = sRoot + "UI_CollectionUnit_List/Table/";
			MakeAll( oGUI,
				sRoot + "UI_CollectionUnit_List/Location_Guide/Label: UILabel",
				sRoot + "UI_CollectionUnit_List/Location_Guide: CLabelSprite",
				sTable + "ScrollBarHeight_Base: UIScrollBar",
				sTable + "Base/Stones/ScrollViewControll: UISprite UIDragScrollView",
				sTable + "Base/Stones: UIPanel UIScrollView",
				sTable + "Base: CCollectionUnitTable" );
			foreach( string sType in new string[]{ "Attack", "Range", "Support" } )
			{
				string sStone = sTable + "Base/CollectionUnit_Stone_" + sType;
				MakeAll( oGUI, sStone + "/New: TweenScale", sStone + "/Frame: UISprite", sStone + "/Illust: UITexture UIButton UIDragScrollView", sStone + ": CCollectionUnitStone" );
				oGUI.transform.Find( sStone ).gameObject.SetActive( false );
			}
			string sDetail = sRoot + "UI_CollectionUnit_Detail/";
			MakeAll( oGUI,
				sDetail + "StoreID: UILabel",
				sDetail + "UnitName: UILabel",
				sDetail + "AuthorLabel: UILabel",
				sDetail + "BackButton: UIButton",
				sDetail + "CancelCollider: UIButton",
				sDetail + "Illust/Texture: UITexture",
				sDetail + "Filter_Detail/EpisodeButton: UIButton UISprite",
				sDetail + "Filter_Detail/EpisodeButton/Label: UILabel",
				sDetail + "Filter_Detail/Speech/Label: UILabel",
				sDetail + "Filter_Detail/SkinSelectButton: UIButton UISprite",
				sDetail + "Filter_Detail/SkinSelectButton/Label: UILabel",
				sDetail + "Filter_Detail/SkinSelectButton/Particle System",
				sDetail + "Filter_Detail/SkinSelectButton/Effect1",
				sDetail + "Filter_Detail/SkinSelectButton/Effect2",
				sDetail + "Filter_Detail/VoiceButton: UIButton",
				sDetail + "Filter_Detail/ClearButton: UIButton",
				sDetail + "Filter_Detail/SwitchingButton/Right: UIButton",
				sDetail + "Filter_Detail/SwitchingButton/Left: UIButton",
				sDetail + "Filter_Detail/SwitchingButton/FlickCollider: CDragFunc",
				sDetail + "Filter_Episode/BlackBoard/ScrollBar: UIScrollBar",
				sDetail + "Filter_Episode/BlackBoard/ScrollView: UIPanel UIScrollView SpringPanel",
				sDetail + "Filter_Episode/BlackBoard/ScrollView/Scroll/BodyLabel: UILabel",
				sDetail + "Filter_Episode/BlackBoard/ScrollView/Scroll/TitleLabel: UILabel",
				sDetail + "Filter_Episode/BlackBoard/ScrollView/Scroll/Container",
				sDetail + "Filter_Episode/Profile/Label: UILabel",
				sDetail + "Filter_Episode/CloseEpisodeButton: UIButton" );
			MakeAll( oGUI,
				sRoot + "UI_CollectionUnit_Detail: CCollectionUnitDetail",
				sRoot + ": CCollectionUnit" );
			// The list the prefab serializes (empty until the section fills it).
			oGUI.transform.Find( "MenuPanel/UnitCollection" ).GetComponent<Ord.Client.Menu.CCollectionUnit>().BaseUnitIDList = new System.Collections.Generic.List<int>();
			oGUI.transform.Find( sRoot + "UI_CollectionUnit_List" ).gameObject.SetActive( false );
			oGUI.transform.Find( sRoot + "UI_CollectionUnit_Detail" ).gameObject.SetActive( false );
			MakeAll( oGUI,
				"MenuPanel/MenuParts/EraButton/UI_QuestEraButton/SortieSprite: UIButton BoxCollider",
				"MenuPanel/MenuParts/EraButton/UI_QuestEraButton/SortieSprite/SortieLabel: UILabel",
				"MenuPanel/MenuParts/EraButton/UI_QuestEraButton/Quest_score: UILabel",
				"MenuPanel/MenuParts/EraButton: CUIEraButton" );
		}

		/// <summary>
		/// The missions (battle missions, achievements and the daily kinds' tab) and the battle record (three
		/// tabs of records), each with its scroll and the entries it copies.
		/// </summary>
		private static void MakeMissionAndBattleRecord( GameObject oGUI )
		{
			string sRoot = "MenuPanel/Achievement/UI_CollectionMission/";
			foreach( string sButton in new string[]{ "BattleMissionButton", "AchievementButton" } )
			{
				MakeAll( oGUI, sRoot + sButton + ": UIButton", sRoot + sButton + "/AchievementLabel: UILabel", sRoot + sButton + "/BlackPlate", sRoot + sButton + "/NoticeIcon" );
			}
			MakeAll( oGUI,
				sRoot + "TypeButton: UIButton",
				sRoot + "TypeButton/BlackPlate",
				sRoot + "TypeButton/NoticeIcon",
				sRoot + "Whole/AchievementLabel: UILabel",
				sRoot + "ScrollView/ScrollBarHeight_Base: UIScrollBar",
				sRoot + "ScrollView/Scroll: UIPanel UIScrollView",
				sRoot + "ScrollView/Scroll/ScrollView: UISprite",
				sRoot + "ScrollView/Mission: CMissionView",
				"MenuPanel/Achievement: CCollectionMission" );
			sRoot = "MenuPanel/BattleRecord/UI_CollectionBattleRecord/";
			for( int i = 1; i <= 3; i++ )
			{
				MakeAll( oGUI, sRoot + "Header/" + i + ": UIButton", sRoot + "Header/" + i + "/SelectionLight" );
			}
			MakeAll( oGUI,
				sRoot + "ScrollBarHeight_Base: UIScrollBar",
				sRoot + "ScrollBack/ScrollView: UIPanel UIScrollView",
				sRoot + "ScrollBack/ScrollView/Scroll: UISprite",
				sRoot + "ScrollBack/ScrollView/Scroll/Container" );
			foreach( string sEntry in new string[]{ "Header", "Item", "ItemBig", "ItemVictoryDefeat", "ItemGodRank" } )
			{
				string sPath = sRoot + "ScrollBack/ScrollView/Scroll/" + sEntry;
				MakeAll( oGUI, sPath + "/Title: UILabel", sPath + "/Back: UISprite" );
				if( sEntry != "Header" )
				{
					MakeAll( oGUI, sPath + "/Value: UILabel" );
				}
				oGUI.transform.Find( sPath ).gameObject.SetActive( false );
			}
			MakeAll( oGUI, sRoot + "ScrollBack/ScrollView/Scroll/ItemVictoryDefeat/Value2: UILabel" );
			MakeGodRankIcon( oGUI, sRoot + "ScrollBack/ScrollView/Scroll/ItemGodRank/UI_GodRankIcon" );
			MakeAll( oGUI, "MenuPanel/BattleRecord: CCollectionBattleRecord" );
		}

		/// <summary>
		/// The item box: its page buttons, the list the entries are laid out in, the button that takes a whole
		/// page, and the entry button it copies (which the panel's inspector names).
		/// </summary>
		private static void MakeItemBox( GameObject oGUI )
		{
			string sRoot = "MenuPanel/ItemBox/UI_Itembox/";
			MakeAll( oGUI,
				sRoot + "Page/LeftButton: UIButton",
				sRoot + "Page/RightButton: UIButton",
				sRoot + "Page/PageLabel: UILabel",
				sRoot + "ItemList: UIGrid",
				sRoot + "PageAllGetButton: UIButton",
				sRoot + "PageAllGetButton/Label: UILabel",
				sRoot + "ItemButton/DetailLabel: UILabel",
				sRoot + "ItemButton/ItemLabel: UILabel",
				sRoot + "ItemButton/NumberLabel: UILabel",
				sRoot + "ItemButton: UIButton CItemboxButton" );
			GameObject oItemButton = oGUI.transform.Find( sRoot + "ItemButton" ).gameObject;
			oItemButton.SetActive( false );
			Make( oGUI, "MenuPanel/ItemBox/UI_Itembox", typeof( Ord.Client.Menu.CItembox ) ).GetComponent<Ord.Client.Menu.CItembox>().m_oItemButtonTemp = oItemButton;
		}

		/// <summary>
		/// The rivals: the menu's three items, the follow/follower/block list with the row it copies, its
		/// notice and question windows, and the player search with its id field and error window.
		/// </summary>
		private static void MakeRivals( GameObject oGUI )
		{
			foreach( string sItem in new string[]{ "FollowList", "FollowerList", "PlayerSearch" } )
			{
				MakeAll( oGUI, "MenuPanel/Rival/UI_RivalMenu/" + sItem + "_Sprite: UIButton", "MenuPanel/Rival/UI_RivalMenu/" + sItem + "_Sprite/Label: UILabel" );
			}
			string sList = "MenuPanel/Rival_FollowList/Following_Followers_List/";
			string sRow = sList + "List/Rival/";
			MakeAll( oGUI,
				sList + "PopupPanel/Popup/Label: UILabel",
				sList + "PopupPanel: CPopupPanel",
				sList + "ScrollControll: BoxCollider",
				sList + "List: UIPanel UIScrollView",
				sList + "Question/Panel/YES: UIButton",
				sList + "Question/Panel/NO: UIButton",
				sList + "Sort",
				sList + "Login/Num: UILabel",
				sRow + "NameFrame/UserName: UILabel",
				sRow + "NameFrame/SecondName: UILabel",
				sRow + "Event_ID: UILabel",
				sRow + "Online: UISprite",
				sRow + "BattleState: UILabel",
				sRow + "FollowButton: UIButton",
				sRow + "Face: UIButton",
				sRow + "Face/FaceSprite: UITexture CTextureChange",
				sRow + "Face/FaceSprite/UnitAura/Effect",
				sRow + "Face/FaceSprite/UnitAura: CUnitAura",
				sList + "List/Rival: CRivalFollower",
				"MenuPanel/Rival_FollowList: CRivalFollowList" );
			oGUI.transform.Find( sList + "List/Rival" ).gameObject.SetActive( false );
			oGUI.transform.Find( sList + "Question" ).gameObject.SetActive( false );
			string sSearch = "MenuPanel/Rival_PlayerSearch/UI_RivalPlayerSearch/";
			MakeAll( oGUI,
				sSearch + "IDInput/Label: UILabel UIInput",
				sSearch + "MyID/Label: UILabel",
				sSearch + "DecisionButton: UIButton",
				sSearch + "Error/message/Label: UILabel",
				sSearch + "Error/Back: UIButton",
				"MenuPanel/Rival_PlayerSearch: CRivalPlayerSearch" );
			oGUI.transform.Find( sSearch + "Error" ).gameObject.SetActive( false );
		}

		/// <summary>
		/// The stamp settings: the three slots, and the list of stamps with the entry it copies.
		/// </summary>
		private static void MakeEmotion( GameObject oGUI )
		{
			string sRoot = "MenuPanel/Emotion/UI_Emotion/";
			for( int i = 0; i < 3; i++ )
			{
				MakeAll( oGUI, sRoot + "EmotionSlot/" + i + ": UIButton", sRoot + "EmotionSlot/" + i + "/SelectionFrame" );
			}
			MakeAll( oGUI,
				sRoot + "ScrollBack/BG: UIDragScrollView",
				sRoot + "ScrollBack/ScrollView: UIPanel UIScrollView",
				sRoot + "ScrollBack/ScrollView/Scroll/Container",
				sRoot + "ScrollBack/ScrollView/Scroll/Emotion/SelectionFrame",
				sRoot + "ScrollBack/ScrollView/Scroll/Emotion: UIButton UISprite UIDragScrollView CEmotion",
				sRoot + "ScrollBarHeight_Base: UIScrollBar",
				"MenuPanel/Emotion: CCollectionEmotion" );
			oGUI.transform.Find( sRoot + "ScrollBack/ScrollView/Scroll/Emotion" ).gameObject.SetActive( false );
		}
	}
}
