// The deck's part of the main scene the start makes: blank placeholders of what the art of the deck
// organize panel would hold (its table, deck row, graphs, sort, team change and training windows) and
// the unit cards the deck edit spawns from the common pool.
using UnityEngine;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Render.UI.SharePanel;
using Ord.Common.CraftTree;
using PathologicalGames;

namespace OrdHost
{
	public static partial class COrdHost
	{
		/// <summary>
		/// The deck's panels under the menu's GUI (hidden until their sections show them) and its prefabs.
		/// Each panel is hidden as it is made, so its scripts wake when their section shows it.
		/// </summary>
		private static void MakeDeck( GameObject oGUI )
		{
			// The plates of the troops' facility, the temple and the tank are tapped, each at its own place
			// beside the gate.
			GameObject oTown = GameObject.Find( "Hometown Root" );
			foreach( string sFacility in new string[]{ "Facility", "Temple", "Tank" } )
			{
				Transform tPlate = oTown.transform.Find( "3DUI_Hometown/UI_NamePlate_" + sFacility );
				tPlate.localPosition = new Vector3( ( sFacility == "Tank" ) ? 100 : ( sFacility == "Temple" ) ? -100 : 200, 0, 0 );
				tPlate.Find( "Sprite" ).gameObject.AddComponent<BoxCollider>().size = new Vector3( 40, 20, 40 );
			}
			foreach( string sPanel in new string[]{ "MenuPanel/DeckEdit", "MenuPanel/Craft", "MenuPanel/MenuParts/CraftMaterial" } )
			{
				Make( oGUI, sPanel ).SetActive( false );
			}
			MakeDeckMessageWindow( oGUI );
			MakeUnitDetails( oGUI );
			MakeDeckOrganize( oGUI );
			MakeCraft( oGUI );
			MakeTank( oGUI );
			MakeUnitTraining( oGUI );
		}

		/// <summary>
		/// Unit training (the library's favourite members; hidden until its section shows it): the type tabs,
		/// the lists of each type with the unit entry they copy (its unit stone, name, title, progress, reward,
		/// stars and take button), and the window the reward taken shows in.
		/// </summary>
		private static void MakeUnitTraining( GameObject oGUI )
		{
			Make( oGUI, "MenuPanel/UnitHonour" ).SetActive( false );
			string sRoot = "MenuPanel/UnitHonour/UI_Honour/";
			foreach( string sType in new string[]{ "Tank", "Assist", "Strike" } )
			{
				MakeAll( oGUI, sRoot + "TypeButtons/" + sType + "Button: UIButton", sRoot + "TypeButtons/" + sType + "Button/BlackPlate", sRoot + "TypeButtons/" + sType + "Button/NoticeIcon" );
				MakeAll( oGUI, sRoot + "ScrollView/Scroll/ScrollView" + sType + ": UIGrid" );
			}
			MakeAll( oGUI,
				sRoot + "ScrollView/ScrollBarHeight_Base: UIScrollBar",
				sRoot + "ScrollView/Scroll: UIPanel UIScrollView",
				sRoot + "ScrollView/Scroll/ScrollView: UIGrid",
				sRoot + "RemunerationWindow/Window: TweenScale",
				sRoot + "RemunerationWindow/Window/SecondName/Name: UILabel",
				sRoot + "RemunerationWindow/Window/UnitAura" );
			string[] asIcons = { "TankR", "TankSR", "StrikeR", "StrikeSR", "AssistR", "AssistSR" };
			foreach( string sIcon in asIcons )
			{
				MakeAll( oGUI, sRoot + "RemunerationWindow/Window/" + sIcon + "/Name", sRoot + "RemunerationWindow/Window/" + sIcon + "/Number: UILabel" );
			}
			oGUI.transform.Find( sRoot + "RemunerationWindow" ).gameObject.SetActive( false );
			// The unit entry the lists copy.
			GameObject oUnit = Make( oGUI, sRoot + "ScrollView/MissionUnit" );
			MakeAll( oUnit,
				"Title/Label: UILabel", "Title: CLabelSprite",
				"Objective/Label: UILabel", "Objective/Sprite: UIButton", "Objective: CLabelSprite",
				"ProgressBar/Progress: UISprite", "ProgressBar/Label: UILabel", "ProgressBar: CProgressBar",
				"Reward/Label: UILabel", "Reward: CLabelSprite",
				"Detail/BG: UIButton", "GetButton/BG: UIButton", "CompleteLabel", "Name/Label: UILabel", "NoUnit",
				"UI_UnitStone_Template/Unit_Illust: UITexture", "UI_UnitStone_Template/Unit_Frame: UISprite",
				"UI_UnitStone_Template/Button: UIButton BoxCollider", "UI_UnitStone_Template: CUIUnitDisp" );
			foreach( string sIcon in new string[]{ "GP", "Mat1", "Mat2", "Mat3", "TankR", "TankSR", "StrikeR", "StrikeSR", "AssistR", "AssistSR" } )
			{
				Make( oUnit, "Reward/Icons/" + sIcon + "/Label", typeof( UILabel ) );
			}
			for( int i = 1; i <= 5; i++ )
			{
				for( int j = 1; j <= i; j++ )
				{
					Make( oUnit, "Stars/" + i + "/Icon " + j, typeof( UISprite ) );
				}
			}
			MakeAll( oUnit, "Stars: CStarsControll" );
			CUIUnitDisp cStone = oUnit.transform.Find( "UI_UnitStone_Template" ).GetComponent<CUIUnitDisp>();
			cStone.m_spFrame = cStone.transform.Find( "Unit_Frame" ).GetComponent<UISprite>();
			cStone.m_texUnit = cStone.transform.Find( "Unit_Illust" ).GetComponent<UITexture>();
			cStone.m_Button = cStone.transform.Find( "Button" ).GetComponent<UIButton>();
			oUnit.AddComponent<CMissionView>();
			MakeAll( oGUI, "MenuPanel/UnitHonour: CUnitTraining" );
		}

		/// <summary>
		/// The rest of the material tank's page (the home town made its head): the take effect, the window
		/// the materials taken show in, the tap hint, and the reward list window of the god levels.
		/// </summary>
		private static void MakeTank( GameObject oGUI )
		{
			string sTank = "MenuPanel/Tank/UI_Hometown_Tank/";
			MakeAll( oGUI,
				sTank + "AcquisitionEffect/FlashLeft", sTank + "AcquisitionEffect/LeftBall",
				sTank + "AcquisitionEffect/FlashCenter", sTank + "AcquisitionEffect/CenterBall",
				sTank + "AcquisitionEffect/FlashRight", sTank + "AcquisitionEffect/RightBall",
				sTank + "Tank_Acquisition: TweenScale",
				sTank + "Tank_Acquisition/MaterialDetail/CloseButton/Label: UIButton",
				sTank + "UI_FingerTap" );
			for( int i = 1; i <= 3; i++ )
			{
				Make( oGUI, sTank + "Tank_Acquisition/MaterialDetail/Icon" + i + "/Number" + i, typeof( UILabel ) );
			}
			Make( oGUI, "SharePartsPanel/TankRewardListWindow" ).SetActive( false );
			string sList = "SharePartsPanel/TankRewardListWindow/UI_TankRewardListWindow/";
			MakeAll( oGUI,
				sList + "List: TweenScale",
				sList + "List/UI_ScrollView_Template/ScrollView: UIPanel UIScrollView",
				sList + "List/UI_ScrollView_Template/ScrollView/Items: UIGrid",
				sList + "List/UI_ScrollView_Template/ScrollView/Items/Item00/Level: UILabel",
				sList + "List/UI_ScrollView_Template/ScrollView/Items/Item00/Exp: UILabel",
				sList + "List/UI_ScrollView_Template/ScrollBar: UIScrollBar",
				sList + "List/UI_ScrollView_Template/ScrollBar/Bar_Foreground: UISprite",
				sList + "BlackPlate: UIButton",
				"SharePartsPanel/TankRewardListWindow: CTankRewardListWindow" );
		}

		/// <summary>
		/// The temple's craft panel (hidden until its sections show it): the mode choice (craft,
		/// disassembly, growth), the craft tree with its unit stone, the disassembly and growth desks, and
		/// the material counts the menu shows above them.
		/// </summary>
		private static void MakeCraft( GameObject oGUI )
		{
			string sCraft = "MenuPanel/Craft/";
			MakeAll( oGUI,
				sCraft + "UI_CraftMode/UnitCraft: UIButton UISprite",
				sCraft + "UI_CraftMode/UnitCraft/New",
				sCraft + "UI_CraftMode/UnitDisassembly: UIButton UISprite",
				sCraft + "UI_CraftMode/UnitDisassembly/Label: UILabel",
				sCraft + "UI_CraftMode/UnitDisassembly/RetryLabel: UILabel",
				sCraft + "UI_CraftMode/UnitDisassembly/Parts1: UISprite",
				sCraft + "UI_CraftMode/UnitDisassembly/Parts2: UISprite",
				sCraft + "UI_CraftMode/UnitDisassembly/NotOpenLabel/Label: UILabel",
				sCraft + "UI_CraftMode/UnitDisassembly/CampaignLabel/Label: UILabel",
				sCraft + "UI_CraftMode/UnitDisassembly/New",
				sCraft + "UI_CraftMode/UnitGrowth: UIButton UISprite",
				sCraft + "UI_CraftMode/UnitGrowth/NotOpenLabel/Label: UILabel",
				sCraft + "UI_CraftMode/UnitGrowth/New",
				sCraft + "UI_UnitCraft/UI_Unit_details2/Details/Potential/Potential_Title: UILabel",
				sCraft + "UI_UnitCraft/UI_Unit_details2/Material/Dismantling/Label: UILabel",
				sCraft + "UI_UnitDisassembly/UI_Edit/Material/Dismantling/Label: UILabel",
				sCraft + "UI_UnitGrowth/PotentialChoose/Title/Label: UILabel",
				sCraft + "UI_UnitGrowth/PotentialChoose/PotentialChange/Cancel/Label: UILabel",
				sCraft + "UI_UnitGrowth/PotentialChoose/PotentialChange/Dismantling/Label: UILabel",
				sCraft + "UI_UnitGrowth/PotentialChoose/PotentialDetail/Cancel/Label: UILabel",
				sCraft + "UI_UnitGrowth/PotentialChoose/PotentialDetail/Dismantling/Label: UILabel",
				"MenuPanel/MenuParts/CraftMaterial/Material/Number1: UILabel",
				"MenuPanel/MenuParts/CraftMaterial/Material/Number2: UILabel",
				"MenuPanel/MenuParts/CraftMaterial/Material/Number3: UILabel",
				"MenuPanel/MenuParts/CraftMaterial/EXCraftMaterial/Number1: UILabel",
				"MenuPanel/MenuParts/CraftMaterial/UI_GodPowerCount",
				"MenuPanel/MenuParts/CraftMaterial: CUICraftMaterial" );
			foreach( string sMode in new string[]{ "UI_UnitDisassembly", "UI_UnitGrowth" } )
			{
				foreach( string sSort in new string[]{ "Acquisition", "Type", "Upbringing", "Rare", "High_cost", "Low_cost", "Attack_point", "HP", "Return" } )
				{
					MakeAll( oGUI, sCraft + sMode + "/UI_sort_mode/" + sSort + "_button: UIButton", sCraft + sMode + "/UI_sort_mode/" + sSort + "_button/Label: UILabel" );
				}
				MakeAll( oGUI, sCraft + sMode + "/UI_sort_mode/BG: UIButton" );
			}
			// The disassembly desk: the player's units on the table below, the ones chosen in the select area
			// above (a card dropped on its box is chosen), the material they give and the button.
			string sDisassembly = sCraft + "UI_UnitDisassembly/";
			MakeAll( oGUI,
				sDisassembly + "NoSelectArea: UIDragScrollView CCraftDeskArea",
				sDisassembly + "NoSelectArea/NoSelectScrollView: UIPanel UIScrollView",
				sDisassembly + "NoSelectArea/NoSelectScrollView/TableSprite: UISprite",
				sDisassembly + "NoSelectArea/ScrollBar/ScrollBarHeight_Base: UIScrollBar BoxCollider",
				sDisassembly + "SelectArea/SelectScrollView: UIPanel UIScrollView UIGrid",
				sDisassembly + "SelectArea/Caveat: UIPanel",
				sDisassembly + "SelectArea/Caveat/Label: UILabel",
				sDisassembly + "GridArea",
				sDisassembly + "Craft_Header/UnitNum/Num: UILabel",
				sDisassembly + "UI_Edit/Craft_Header/Zoom_Button: UIButton",
				sDisassembly + "UI_Edit/Craft_Header/Sort_Button: UIButton",
				sDisassembly + "UI_Edit/Material/Number1: UILabel",
				sDisassembly + "UI_Edit/Material/Dismantling: UIButton BoxCollider",
				sDisassembly + "UI_Edit/UI_Edit_base/num_base: UILabel",
				sDisassembly + "UI_Edit/UI_Edit_base/Discard_Effeft: ParticleSystem" );
			MakeBox( Make( oGUI, sDisassembly + "NoSelectArea" ), new Vector3( 0, -400, 0 ), new Vector3( 1000, 600, 1000 ) );
			// Dragging the desk scrolls its view up and down.
			UIScrollView cDeskView = oGUI.transform.Find( sDisassembly + "NoSelectArea/NoSelectScrollView" ).GetComponent<UIScrollView>();
			cDeskView.movement = UIScrollView.Movement.Vertical;
			oGUI.transform.Find( sDisassembly + "NoSelectArea" ).GetComponent<UIDragScrollView>().scrollView = cDeskView;
			oGUI.transform.Find( sDisassembly + "SelectArea/SelectScrollView" ).GetComponent<UIScrollView>().horizontalScrollBar = Make( oGUI, sDisassembly + "SelectArea/ScrollBar", typeof( UIScrollBar ) ).GetComponent<UIScrollBar>();
			MakeBox( Make( oGUI, sDisassembly + "SelectArea" ), new Vector3( 0, 200, 0 ), new Vector3( 1000, 200, 1000 ) );
			MakeCraftGrowth( oGUI );
			MakeCraftTree( oGUI );
			MakeAll( oGUI, "MenuPanel/Craft: CCraft" );
			// The unit card the craft desks and tree lay out.
			GameObject oCraftUnit = Make( Make( null, "CraftPrefabs" ), "UI_Craft_Unit", typeof( UIWidget ), typeof( UIDragScrollView ), typeof( Rigidbody ) );
			MakeBox( oCraftUnit, Vector3.zero, new Vector3( 80, 110, 1000 ) );
			MakeAll( oCraftUnit, "Frame: UISprite", "Sprite: UISprite", "Unit_Illust: UITexture", "CrafFrame: UISprite", "GrowthOK", "SpecialArt",
				"Status/Cost/Cost1: UISprite", "Status/Cost/Cost10_1: UISprite", "Status/Cost/Cost10_10: UISprite", "Status/Rock: UISprite",
				"Status/GodLV: TweenScale", "Status/GodLV/Label: UILabel", "Status/Potential/Label: UILabel", "Status/TroopsLabelS" );
			oCraftUnit.AddComponent<CCraftUnit>();
			CCraft cCraft = oGUI.transform.Find( "MenuPanel/Craft" ).GetComponent<CCraft>();
			cCraft.m_oCraftUnitPrefabs = oCraftUnit;
			// Unity's loading gives a serialized field of a [Serializable] class a new instance, never null.
			cCraft.m_cCraftTree = new CCraftTree();
			// The tree's markers (a warp the player taps) and the lines between its nodes.
			cCraft.m_oCraftObjPrefabs = Make( Make( null, "CraftPrefabs" ), "UI_Craft_TreeObj", typeof( CCraftWarp ) );
			cCraft.m_oCraftLinePrefabs = Make( Make( null, "CraftPrefabs" ), "UI_Craft_Line", typeof( UISprite ), typeof( TweenColor ), typeof( CCraftLineAction ) );
		}

		/// <summary>
		/// The shared message window (hidden until a dialog opens): its plain, black, value-up and
		/// spend-resource dialogs, each with its text, OK, Yes and No buttons, and the panel the craft menu sorts it
		/// with. The shop, the battle and the other menus open it too.
		/// </summary>
		private static void MakeDeckMessageWindow( GameObject oGUI )
		{
			Make( oGUI, "SharePartsPanel/MessageWindow" ).SetActive( false );
			string sWindow = "SharePartsPanel/MessageWindow/UI_YesNoOkWindow/";
			foreach( string sDialog in new string[]{ "SimpleYesNoOk", "SimpleYesNoOkBlack", "ValueUp", "ResourceSpend", "GachaTicketSpend" } )
			{
				Make( oGUI, sWindow + sDialog ).SetActive( false );
				MakeAll( oGUI,
					sWindow + sDialog + "/Window/TextLabel: UILabel",
					sWindow + sDialog + "/Window/BG: UIButton",
					sWindow + sDialog + "/Buttons/OK: UIButton",
					sWindow + sDialog + "/Buttons/OK/Label: UILabel",
					sWindow + sDialog + "/Buttons/Select_Yes: UIButton",
					sWindow + sDialog + "/Buttons/Select_Yes/Label: UILabel",
					sWindow + sDialog + "/Buttons/Select_No: UIButton",
					sWindow + sDialog + "/Buttons/Select_No/Label: UILabel",
					sWindow + sDialog + "/Labels/Title: UILabel" );
			}
			MakeAll( oGUI,
				sWindow + "ValueUp/Labels/Before: UILabel",
				sWindow + "ValueUp/Labels/After: UILabel",
				sWindow + "ResourceSpend/Labels/Cost: UILabel",
				sWindow + "GachaTicketSpend/Labels/Cost: UILabel",
				sWindow + "SimpleYesNoOk: CUIYesNoSelect",
				sWindow + "SimpleYesNoOkBlack: CUIYesNoSelect",
				sWindow + "ValueUp: CUIValueUpYesNoSelect",
				sWindow + "ResourceSpend: CUIResourceSpendWindow",
				sWindow + "GachaTicketSpend: CUIResourceSpendWindow",
				"SharePartsPanel/MessageWindow: CUIYesNoOkWindow UIPanel" );
		}

		/// <summary>
		/// The unit details window a unit opens when tapped (hidden until then): the unit's name, type,
		/// family, status, skill, potentials, frames by type, the arrows to the next unit and its lock.
		/// </summary>
		private static void MakeUnitDetails( GameObject oGUI )
		{
			Make( oGUI, "SharePartsPanel/UnitDetails" ).SetActive( false );
			string sDetails = "SharePartsPanel/UnitDetails/UI_Unit_details/Details/";
			string sStatus = sDetails + "BaseStatus/";
			MakeAll( oGUI,
				"SharePartsPanel/UnitDetails/UI_Unit_details/gray: UIButton BoxCollider",
				"SharePartsPanel/UnitDetails/UI_Unit_details/Effect: CUIEffectAssetBundle",
				"SharePartsPanel/UnitDetails/UI_Unit_details/RecommendUnit: TweenScale",
				sDetails + "Family/Label: UILabel",
				sDetails + "Potential/Potential_Details: UILabel",
				sDetails + "Potential2/Potential/Potential_Details: UILabel",
				sDetails + "Potential2/ExPotential/Potential_Details: UILabel",
				sDetails + "IllustTexture: UITexture",
				sDetails + "Cost/Cost1: UISprite",
				sDetails + "Cost/Cost10: UISprite",
				sDetails + "TypeLabel/Label: UILabel",
				sStatus + "Lock: UIButton",
				sStatus + "num_Attack/Label: UILabel",
				sStatus + "num_Attack/BonusLabel: UILabel",
				sStatus + "num_HP/Label: UILabel",
				sStatus + "num_HP/BonusLabel: UILabel",
				sStatus + "num_Potential/Label: UILabel",
				sStatus + "num_Potential/NumberLabel: UILabel",
				sStatus + "UnitName: UISprite",
				sStatus + "UnitName/Label: UILabel",
				sStatus + "SkillExplanation/Frame/Unit_CoolTimeLabel: UILabel",
				sStatus + "SkillExplanation/Explanation/SkillName: UILabel",
				sStatus + "SkillExplanation/Explanation/SkillExplanation: UILabel",
				sStatus + "SkillExplanation/Explanation/SkillIcon: UITexture",
				sStatus + "GodLV/Label: UILabel" );
			for( int i = 1; i <= 12; i++ )
			{
				string sTexture = sDetails + "Potential/Texture_" + i.ToString( "00" );
				MakeAll( oGUI, sTexture + "/Initial", sTexture + "/Ex", sTexture + "/Lv/Label: UILabel", sTexture + "/Detail_" + i.ToString( "00" ) );
			}
			for( int i = 1; i <= 8; i++ )
			{
				string sGroup = sDetails + "Potential2/" + ( ( i <= 3 ) ? "Potential" : "ExPotential" );
				MakeAll( oGUI, sGroup + "/Texture_0" + i, sGroup + "/Detail_0" + i + ": UISprite" );
			}
			foreach( string sFrame in new string[]{ "AttackFrame", "RangeFrame", "SupportFrame" } )
			{
				MeshRenderer cRenderer = Make( oGUI, sDetails + sFrame, typeof( MeshRenderer ) ).GetComponent<MeshRenderer>();
				cRenderer.sharedMaterials = new Material[]{ new Material( (Shader)null ) };
			}
			foreach( string sArrow in new string[]{ "Up", "Below", "Left", "Right" } )
			{
				MakeAll( oGUI, sDetails + "MoveArrow/" + sArrow + ": UIButton UISprite" );
			}
			MakeAll( oGUI,
				"SharePartsPanel/UnitDetails/UI_Unit_details/Details: UIButton SpringPosition CUnitDetailsFlic",
				"SharePartsPanel/UnitDetails: UIPanel CUIUnitDetails" );
		}

		/// <summary>
		/// The deck organize panel: the table the player's units lie on and the deck row (DeckArea, with
		/// the deck edit), the buttons, graphs and windows around them (UI_DeckEdit), and the unit cards.
		/// </summary>
		private static void MakeDeckOrganize( GameObject oGUI )
		{
			string sArea = "MenuPanel/DeckEdit/DeckArea/";
			MakeAll( oGUI,
				sArea + "Obj_DeckContainer: UIDragScrollView",
				sArea + "Obj_DeckContainer/Obj_ScrollView: UIPanel UIScrollView",
				sArea + "Obj_DeckContainer/Obj_ScrollView/Obj_UnitGrid: CDeckEditGrid UIDragDropContainer BoxCollider",
				sArea + "Obj_DeckContainer/Obj_ScrollView/Obj_StartingMemberFrame",
				sArea + "Obj_TableAreaLeftUp",
				sArea + "Obj_TableView: UIPanel",
				sArea + "Obj_TableRoot: CTableMoveLimit CDeckEditDragDropSurface",
				sArea + "Obj_DispTableArea/ScrollBarHeight_Base: UIScrollBar" );
			string sEdit = "MenuPanel/DeckEdit/UI_DeckEdit/";
			MakeAll( oGUI,
				sEdit + "UI_Edit/UI_Edit_base: UISprite",
				sEdit + "UI_Edit/UI_Edit_base/scroll_bar_base: UIScrollBar BoxCollider",
				sEdit + "UI_Edit/UI_Edit_base/Card_20base: UISprite",
				sEdit + "UI_Edit/UI_Edit_base/num_base: UILabel",
				sEdit + "UI_Edit/UI_Edit_base/unit_name: UILabel",
				sEdit + "UI_Edit/BoxArea_Sprite/Zoom_Button: UIButton",
				sEdit + "UI_Edit/BoxArea_Sprite/Sort_Button: UIButton",
				sEdit + "UI_Edit/BoxArea_Sprite/ALL_Display: UIButton",
				sEdit + "UI_Edit/UI_Graph: UISprite",
				sEdit + "UI_Edit/UI_Graph/Graph_1: UIButton",
				sEdit + "UI_Edit/UI_Graph/Graph_2: UIButton",
				sEdit + "UI_Edit/UI_Graph/Graph_3: UIButton",
				sEdit + "UI_Edit/UI_Graph/Graph_Effect/Graph_water1",
				sEdit + "UI_Edit/UI_Graph/Graph_Effect/Graph_water2",
				sEdit + "UI_Edit/UI_Graph/Auto_Sprite/Label: UILabel",
				sEdit + "UI_Edit/UI_Graph/Reset_Sprite/Label: UILabel UIButton",
				sEdit + "UI_Edit/UI_Graph/Team_Change/Label: UILabel UIButton",
				sEdit + "UI_Edit/UI_Graph/Save_Change: UISprite",
				sEdit + "UI_Edit/UI_Graph/Save_Change/Label: UILabel UIButton BoxCollider",
				sEdit + "UI_Edit/UI_Graph/ManaBoost: TweenScale",
				sEdit + "UI_Edit/UI_Graph/ManaBoost/BoostLevel: UILabel",
				sEdit + "UI_Edit/UI_Graph/Training_Sprite: UISprite",
				sEdit + "UI_Edit/UI_Graph/Training_Sprite/Label: UILabel UIButton",
				sEdit + "UI_Unit_error/Label: UILabel",
				sEdit + "UI_TeamChangeMode/Title/Label: UILabel",
				sEdit + "UI_TeamChangeMode/Return_button: UIButton",
				sEdit + "UI_TeamChangeMode/Return_button/Label: UILabel",
				sEdit + "UI_UnitAllList: UIButton",
				sEdit + "UI_UnitAllList/Return_button: UIButton",
				sEdit + "UI_UnitAllList/Return_button/Label: UILabel",
				sEdit + "UI_Training/Return_button: UIButton",
				sEdit + "UI_Training/GoBattle: UIButton",
				sEdit + "UI_Return/BG: UIButton" );
			foreach( string sRipple in new string[]{ "graph_ripple1", "graph_ripple2" } )
			{
				MeshRenderer cRenderer = Make( oGUI, sEdit + "UI_Edit/UI_Graph/Graph_Effect/" + sRipple, typeof( MeshRenderer ) ).GetComponent<MeshRenderer>();
				cRenderer.sharedMaterials = new Material[]{ new Material( (Shader)null ) };
			}
			foreach( string sArrow in new string[]{ "ArrowRight", "ArrowLeft", "ArrowUp", "ArrowBelow" } )
			{
				Make( oGUI, sEdit + "UI_Edit/BoxArea_Sprite/MoveArrow/" + sArrow, typeof( UISprite ), typeof( BoxCollider ) );
			}
			foreach( string sSort in new string[]{ "Acquisition", "Type", "Upbringing", "Rare", "High_cost", "Low_cost", "Attack_point", "HP", "Return" } )
			{
				MakeAll( oGUI, sEdit + "UI_sort_mode/" + sSort + "_button: UIButton", sEdit + "UI_sort_mode/" + sSort + "_button/Label: UILabel" );
			}
			Make( oGUI, sEdit + "UI_sort_mode", typeof( UIPanel ) );
			foreach( string sTeam in new string[]{ "A", "B", "C", "D", "E" } )
			{
				MakeAll( oGUI, sEdit + "UI_TeamChangeMode/Team" + sTeam + "_button: UIButton", sEdit + "UI_TeamChangeMode/Team" + sTeam + "_button/Icon", sEdit + "UI_TeamChangeMode/Team" + sTeam + "_button/Label: UILabel" );
			}
			foreach( string sTraining in new string[]{ "NPCLevel1", "NPCLevel2", "NPCLevel3", "ManaDefault", "ManaLimitless" } )
			{
				Make( oGUI, sEdit + "UI_Training/" + sTraining, typeof( UIButton ) );
			}
			MakeAll( oGUI, "MenuPanel/DeckEdit/DeckArea: CDeckEdit CDeckEditUnitDebug" );
			// The windows open only when their buttons are pressed; the panel when its section shows it.
			foreach( string sPanel in new string[]{ sEdit + "UI_sort_mode", sEdit + "UI_Unit_error", sEdit + "UI_TeamChangeMode", sEdit + "UI_UnitAllList", sEdit + "UI_Training", sEdit + "UI_Return" } )
			{
				oGUI.transform.Find( sPanel ).gameObject.SetActive( false );
			}

			// The unit cards the deck edit spawns by type, kept in the common pool.
			SpawnPool cPool = GameObject.Find( "PoolObjects" ).transform.Find( "CommonPool" ).GetComponent<SpawnPool>();
			GameObject oPrefabs = Make( null, "DeckPrefabs" );
			foreach( string sType in new string[]{ "Attack", "Range", "Support" } )
			{
				GameObject oCard = Make( oPrefabs, "UI_DeckEdit_" + sType + "_Unit" );
				MakeUnitCard( oCard );
				foreach( System.Type t in new System.Type[]{ typeof( CUIEffectAssetBundle ), typeof( CUnitStatusData ), typeof( BoxCollider ), typeof( CDeckEditDragDropItem ) } )
				{
					oCard.AddComponent( t );
				}
				cPool.CreatePrefabPool( new PrefabPool( oCard.transform ) );
			}
		}

		/// <summary>
		/// The growth desk: the player's units on the table, the box a unit is set on to grow, the potential
		/// lineup of its five levels (A and B at each), the chosen potential's detail with its materials and
		/// decision button, the mode choice (growth or EX potentials) and the EX menu.
		/// </summary>
		private static void MakeCraftGrowth( GameObject oGUI )
		{
			string sGrowth = "MenuPanel/Craft/UI_UnitGrowth/";
			string sChoose = sGrowth + "PotentialChoose/";
			MakeAll( oGUI,
				sGrowth + "NoSelectArea: UIDragScrollView CCraftDeskArea",
				sGrowth + "NoSelectArea/NoSelectScrollView: UIPanel UIScrollView",
				sGrowth + "NoSelectArea/NoSelectScrollView/TableSprite: UISprite",
				sGrowth + "NoSelectArea/ScrollBarHeight_Base: UIScrollBar BoxCollider",
				sGrowth + "GridArea",
				sGrowth + "Craft_Header/Zoom_Button: UIButton",
				sGrowth + "Craft_Header/Sort_Button: UIButton",
				sGrowth + "Craft_Header/UnitSetBG/Light",
				sGrowth + "Craft_Header/UnitSetBG/Growth_Performance/Label: UILabel",
				sGrowth + "Craft_Header/UnitSetBG/Ex_Performance/Label: UILabel",
				sGrowth + "Craft_Header/UnitSetBG/InstallationFlashAttack",
				sGrowth + "Craft_Header/UnitSetBG/InstallationFlashRange",
				sGrowth + "Craft_Header/UnitSetBG/InstallationFlashSupport" );
			MakeBox( Make( oGUI, sGrowth + "NoSelectArea" ), new Vector3( 0, -400, 0 ), new Vector3( 1000, 600, 1000 ) );
			MakeBox( Make( oGUI, sGrowth + "SelectArea", typeof( UIGrid ) ), new Vector3( 0, 200, 0 ), new Vector3( 200, 200, 1000 ) );
			UIScrollView cDeskView = oGUI.transform.Find( sGrowth + "NoSelectArea/NoSelectScrollView" ).GetComponent<UIScrollView>();
			cDeskView.movement = UIScrollView.Movement.Vertical;
			oGUI.transform.Find( sGrowth + "NoSelectArea" ).GetComponent<UIDragScrollView>().scrollView = cDeskView;
			for( int i = 1; i <= 5; i++ )
			{
				foreach( string sSide in new string[]{ "A_Potential", "B_Potential" } )
				{
					MakeAll( oGUI, sChoose + "PotentialLineup/MenuLv" + i + "/" + sSide + ": UIButton", sChoose + "PotentialLineup/MenuLv" + i + "/" + sSide + "/Frame: UITexture", sChoose + "PotentialLineup/MenuLv" + i + "/" + sSide + "/Frame/Light: UISprite" );
				}
				if( i >= 3 )
				{
					Make( oGUI, sChoose + "PotentialLineup/MenuLv" + i + "/NotOpenLabel" );
				}
			}
			foreach( string sPage in new string[]{ "PotentialDetail", "PotentialChange" } )
			{
				MakeAll( oGUI,
					sChoose + sPage + "/PotentialDescription/Name: UILabel",
					sChoose + sPage + "/PotentialDescription/Explanation: UILabel",
					sChoose + sPage + "/Dismantling: UISprite UIButton BoxCollider",
					sChoose + sPage + "/Dismantling/UI_FingerTap",
					sChoose + sPage + "/Cancel: UIButton",
					sChoose + sPage + "/Cancel_2: UIButton" );
				for( int i = 1; i <= 3; i++ )
				{
					MakeAll( oGUI, sChoose + sPage + "/Material/Icon" + i + ": UISprite", sChoose + sPage + "/Material/Number" + i + ": UILabel" );
				}
			}
			MakeAll( oGUI, sChoose + "PotentialChange/RewardViewButton: UIButton", sChoose + "PotentialChange/RewardViewButton/Label: UILabel" );
			// The mode choice and the EX menu, their parts set as the prefab holds them.
			MakeAll( oGUI,
				sChoose + "CraftGrowthModeSelect/GrowthButton: UIButton BoxCollider",
				sChoose + "CraftGrowthModeSelect/ExButton: UIButton BoxCollider",
				sChoose + "CraftGrowthModeSelect/GrowthTitle",
				sChoose + "CraftGrowthModeSelect/ExTitle",
				sChoose + "CraftGrowthModeSelect/GrowthLight",
				sChoose + "CraftGrowthModeSelect/ExLight",
				sChoose + "CraftGrowthExMenu/ExPoint: UILabel",
				sChoose + "CraftGrowthExMenu/Items: UIGrid",
				sChoose + "CraftGrowthExMenu/Detail/Name: UILabel",
				sChoose + "CraftGrowthExMenu/Detail/Description: UILabel",
				sChoose + "CraftGrowthExMenu/Detail/NeedExp: UILabel",
				sChoose + "CraftGrowthExMenu/Detail/OK: UIButton BoxCollider",
				sChoose + "CraftGrowthExMenu/Detail/OK/Label: UILabel" );
			Transform tChoose = oGUI.transform.Find( sChoose );
			CCraftGrowthPotentialModeSelect cModeSelect = Make( oGUI, sChoose + "CraftGrowthModeSelect", typeof( CCraftGrowthPotentialModeSelect ) ).GetComponent<CCraftGrowthPotentialModeSelect>();
			SetAttach( cModeSelect, new CCraftGrowthPotentialModeSelect.AttachObject {
				GrowthPotentialMenu = tChoose.Find( "PotentialLineup" ).gameObject,
				GrowthPotentialTitleLabel = tChoose.Find( "CraftGrowthModeSelect/GrowthTitle" ).gameObject,
				GrowthButton = tChoose.Find( "CraftGrowthModeSelect/GrowthButton" ).GetComponent<UIButton>(),
				GrowthLight = tChoose.Find( "CraftGrowthModeSelect/GrowthLight" ).gameObject,
				ExMenu = tChoose.Find( "CraftGrowthExMenu/Items" ).gameObject,
				ExTitleLabel = tChoose.Find( "CraftGrowthModeSelect/ExTitle" ).gameObject,
				ExButton = tChoose.Find( "CraftGrowthModeSelect/ExButton" ).GetComponent<UIButton>(),
				ExLight = tChoose.Find( "CraftGrowthModeSelect/ExLight" ).gameObject } );
			CCraftGrowthExDetail cExDetail = Make( oGUI, sChoose + "CraftGrowthExMenu/Detail", typeof( CCraftGrowthExDetail ) ).GetComponent<CCraftGrowthExDetail>();
			SetAttach( cExDetail, new CCraftGrowthExDetail.AttachObject {
				PotentialNameLabel = tChoose.Find( "CraftGrowthExMenu/Detail/Name" ).GetComponent<UILabel>(),
				PotentialDescLabel = tChoose.Find( "CraftGrowthExMenu/Detail/Description" ).GetComponent<UILabel>(),
				NeedExpLabel = tChoose.Find( "CraftGrowthExMenu/Detail/NeedExp" ).GetComponent<UILabel>(),
				OKButton = tChoose.Find( "CraftGrowthExMenu/Detail/OK" ).GetComponent<UIButton>(),
				OKButtonLabel = tChoose.Find( "CraftGrowthExMenu/Detail/OK/Label" ).GetComponent<UILabel>() } );
			// An EX potential of the menu, made from a blank item.
			GameObject oExItem = Make( Make( null, "CraftPrefabs" ), "CraftGrowthExMenuItem" );
			MakeAll( oExItem, "Icon: UITexture", "NeedExp: UILabel", "ExNo: UILabel", "Ex: UILabel", "GrayOut: UISprite", "Release" );
			SetAttach( oExItem.AddComponent<CCraftGrowthExMenuItem>(), new CCraftGrowthExMenuItem.AttachObject {
				IconTex = oExItem.transform.Find( "Icon" ).GetComponent<UITexture>(),
				NeedExpLabel = oExItem.transform.Find( "NeedExp" ).GetComponent<UILabel>(),
				ExNoLabel = oExItem.transform.Find( "ExNo" ).GetComponent<UILabel>(),
				ExLabel = oExItem.transform.Find( "Ex" ).GetComponent<UILabel>(),
				GrayOutSprite = oExItem.transform.Find( "GrayOut" ).GetComponent<UISprite>(),
				ReleaseObject = oExItem.transform.Find( "Release" ).gameObject } );
			SetAttach( Make( oGUI, sChoose + "CraftGrowthExMenu", typeof( CCraftGrowthExMenu ) ).GetComponent<CCraftGrowthExMenu>(), new CCraftGrowthExMenu.AttachObject {
				ModeSelect = cModeSelect,
				DetailMenu = cExDetail,
				ExPointLabel = tChoose.Find( "CraftGrowthExMenu/ExPoint" ).GetComponent<UILabel>(),
				ItemRoot = tChoose.Find( "CraftGrowthExMenu/Items" ).GetComponent<UIGrid>(),
				ItemPrefab = oExItem } );
		}

		/// <summary>
		/// The craft tree: the choice of trees (a button made from a template per tree), the tree page with
		/// its scroll view and the sprites its markers show, and the unit stone a tapped unit opens, with its
		/// status, potentials, the materials a craft takes and the craft button.
		/// </summary>
		private static void MakeCraftTree( GameObject oGUI )
		{
			string sTree = "MenuPanel/Craft/UI_UnitCraft/";
			string sStone = sTree + "UI_Unit_details2/";
			MakeAll( oGUI,
				sTree + "Change_Tree/ScrollView: UIPanel UIScrollView",
				sTree + "Change_Tree/ScrollBar: UIScrollBar",
				sTree + "Change_Tree/Button",
				sTree + "Craft_Header/UnitNum/Num: UILabel",
				sTree + "TreeArea/TreeObj: UIPanel UIScrollView",
				sTree + "TreeArea/ScrollBarHeight_Base: UIScrollBar",
				sStone + "gray: UIButton",
				sStone + "BaseStatus/UnitName: UISprite",
				sStone + "BaseStatus/UnitName/Label: UILabel",
				sStone + "BaseStatus/num_Attack/Label: UILabel",
				sStone + "BaseStatus/num_HP/Label: UILabel",
				sStone + "BaseStatus/TypeLabel/Label: UILabel",
				sStone + "BaseStatus/SpecialArt",
				sStone + "BaseStatus/SpecialArtDescription",
				sStone + "BaseStatus/SkillExplanation/Frame/Unit_CoolTimeLabel: UILabel",
				sStone + "BaseStatus/SkillExplanation/Explanation/SkillName: UILabel",
				sStone + "BaseStatus/SkillExplanation/Explanation/SkillExplanation: UILabel",
				sStone + "BaseStatus/SkillExplanation/Explanation/SkillIcon: UITexture",
				sStone + "Material/GP/GP_point: UILabel",
				sStone + "Material/Material/Number1: UILabel",
				sStone + "Material/Material/Number2: UILabel",
				sStone + "Material/Material/Number3: UILabel",
				sStone + "Material/Dismantling: UIButton BoxCollider",
				sStone + "Material/Energy_Bottle: UIButton",
				sStone + "Details/Potential/Potential_Details: UILabel",
				sStone + "Details/ExPotential/Potential_Details: UILabel",
				sStone + "Details/Cost/Cost1: UISprite",
				sStone + "Details/Cost/Cost10: UISprite",
				sStone + "Details/Family/Label: UILabel",
				sStone + "Details/UnitStone/IllustTexture: UITexture" );
			for( int i = 1; i <= 3; i++ )
			{
				MakeAll( oGUI, sStone + "Material/CompatibilityUnit/Unit" + i + ": UIButton", sStone + "Material/CompatibilityUnit/Unit" + i + "/Unit_Illust: UITexture", sStone + "Material/CompatibilityUnit/Unit" + i + "/Frame: UISprite" );
			}
			for( int i = 1; i <= 8; i++ )
			{
				string sGroup = sStone + "Details/" + ( ( i <= 3 ) ? "Potential" : "ExPotential" ) + "/";
				MakeAll( oGUI, sGroup + "Texture_0" + i, sGroup + "Detail_0" + i + ": UISprite" );
			}
			foreach( string sFrame in new string[]{ "AttackFrame", "RangeFrame", "SupportFrame" } )
			{
				MeshRenderer cRenderer = Make( oGUI, sStone + "Details/UnitStone/" + sFrame, typeof( MeshRenderer ) ).GetComponent<MeshRenderer>();
				cRenderer.sharedMaterial = new Material( (Shader)null );
				cRenderer.sharedMaterials = new Material[]{ cRenderer.sharedMaterial };
			}
			MakeAll( oGUI,
				sStone + "Details/UnitStone: CCraftUnitStone",
				sStone + "Details: UIButton SpringPosition CCraftUnitStoneMain",
				sStone + ": CUIEffectAssetBundle" );
			// The making of a unit: its effect, the unit shown in its frame with the frame's flash, and the EX
			// potential it got (one for each kind of skin).
			foreach( string sPerformance in new string[]{ "UI_UnitCraft_Performance", "UI_UnitCraft_PerformanceSA" } )
			{
				string sMade = "MenuPanel/Craft/" + sPerformance + "/";
				MakeAll( oGUI,
					sMade + "First_Effect",
					sMade + "Potential_Production/BG 2/Potential_Name: UILabel",
					sMade + "Potential_Production/BG 2/Description: UILabel",
					sMade + "Potential_Production/BG 2/Icon: UITexture",
					sMade + "Craft_Production_Unit/UI_Unit_details/Details/IllustTexture: UITexture" );
				for( int i = 1; i <= 4; i++ )
				{
					Make( oGUI, sMade + "Craft_Production_Unit/UI_Unit_details/UnitFlash/Sprite " + i, typeof( UISprite ) );
					Make( oGUI, sMade + "EX_Effect/Potential_" + i );
				}
				foreach( string sFrame in new string[]{ "AttackFrame", "RangeFrame", "SupportFrame" } )
				{
					MeshRenderer cRenderer = Make( oGUI, sMade + "Craft_Production_Unit/UI_Unit_details/Details/" + sFrame, typeof( MeshRenderer ) ).GetComponent<MeshRenderer>();
					cRenderer.sharedMaterial = new Material( (Shader)null );
					cRenderer.sharedMaterials = new Material[]{ cRenderer.sharedMaterial };
				}
			}
			// A tree's button (its picture, title, note, opening condition and new mark), and a blank row
			// between buttons; the mask its picture is drawn with.
			GameObject oPrefabs = Make( null, "CraftPrefabs" );
			GameObject oSelect = Make( oPrefabs, "TreeSelect", typeof( UIButton ), typeof( CCrafttreeSelectObj ) );
			MakeAll( oSelect, "base: UITexture", "TitleLabel: UILabel", "Label: UILabel", "OpenCondition/Label: UILabel", "New" );
			oGUI.transform.Find( sTree + "Change_Tree/ScrollView" ).GetComponent<UIScrollView>().verticalScrollBar = oGUI.transform.Find( sTree + "Change_Tree/ScrollBar" ).GetComponent<UIScrollBar>();
			CCraftTreeSelect cSelect = Make( oGUI, sTree + "Change_Tree", typeof( CCraftTreeSelect ) ).GetComponent<CCraftTreeSelect>();
			cSelect.m_oSelectTemplate = oSelect;
			cSelect.m_oDummy = Make( oPrefabs, "dummy" );
			cSelect.m_matMaskMaterial = new Material[]{ new Material( (Shader)null ) { name = "IllustMask_Craft_Center" } };
			CCraftTreeObj cTreeObj = Make( oGUI, sTree + "TreeArea", typeof( CCraftTreeObj ) ).GetComponent<CCraftTreeObj>();
			cTreeObj.m_TreeObject = new GameObject[]{ Make( oPrefabs, "Start", typeof( UISprite ) ) };
		}

		/// <summary>The parts a script's prefab sets on it (its private serialized field attach).</summary>
		private static void SetAttach( Component cScript, object oAttach )
		{
			cScript.GetType().GetField( "attach", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance ).SetValue( cScript, oAttach );
		}

		/// <summary>A box collider on the object: its centre (in the object's space) and size.</summary>
		private static void MakeBox( GameObject oObj, Vector3 vCenter, Vector3 vSize )
		{
			BoxCollider cBox = oObj.AddComponent<BoxCollider>();
			cBox.center = vCenter;
			cBox.size = vSize;
		}

		/// <summary>A unit card: its art, frame, glow, favourite mark and status numbers.</summary>
		private static void MakeUnitCard( GameObject oCard )
		{
			MakeAll( oCard, "Rock", "Unit_Illust: UITexture", "Frame: UISprite", "Sprite: UISprite", "Status/GodLV/Label: UILabel", "Status/Potential/Label: UILabel" );
			foreach( string sNumber in new string[]{ "Attack/num1", "Attack/num10", "Attack/num100", "Cost/Cost1", "Cost/Cost10_1", "Cost/Cost10_10", "HP/num1", "HP/num10", "HP/num100" } )
			{
				Make( oCard, "Status/" + sNumber, typeof( UISprite ) );
			}
		}
	}
}
