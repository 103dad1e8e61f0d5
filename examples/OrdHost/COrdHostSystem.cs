// The main scene's objects of the system menus: the options the config menu opens (graphics, sounds,
// camera, Lobi recording), the language page, the debug console and debug text, the debug menus' button and
// the test sections' panels.
using System.Collections.Generic;
using UnityEngine;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Common;

namespace OrdHost
{
	public static partial class COrdHost
	{
		/// <summary>
		/// The system menus' placeholders under the menu's GUI, hidden until their section shows them; the
		/// debug console and debug text of a debug start.
		/// </summary>
		private static void MakeSystem( GameObject oGUI )
		{
			// The option menu and its pages (COption finds its bars, pieces and the config menu beside it).
			string sMenu = "MenuPanel/Option/UI_OptionMenu/";
			foreach( string sButton in new string[]{ "GraphicsButton_Sprite", "SoundsButton_Sprite", "CameraButton_Sprite", "DefultButton_Sprite", "FacebookButton_Sprite", "LobiRecButton_Sprite" } )
			{
				MakeAll( oGUI, sMenu + sButton + ": UIButton" );
			}
			MakeAll( oGUI, sMenu + "FacebookButton_Sprite/Lock", sMenu + "LobiRecButton_Sprite/Lock" );
			string sSetting = "MenuPanel/Option/UI_OptionSetting/";
			MakeAll( oGUI,
				sSetting + "UI_GraphicsSetting/Spec/Spec_Selection: UISprite",
				sSetting + "UI_GraphicsSetting/Spec/Button_Right: UIButton",
				sSetting + "UI_GraphicsSetting/Spec/Button_Left: UIButton" );
			foreach( string sPart in new string[]{ "Filter", "Effect", "Unit", "Resolution" } )
			{
				foreach( string sLevel in new string[]{ "Low", "Middle", "High" } )
				{
					// The level's name is its button; its mark (blank) shows the chosen level.
					MakeAll( oGUI, sSetting + "UI_GraphicsSetting/" + sPart + "/Name_" + sLevel + ": UIButton", sSetting + "UI_GraphicsSetting/" + sPart + "/Piece_" + sLevel + ": UILabel" );
				}
			}
			foreach( string sBar in new string[]{ "UI_SoundsSetting/BGMVolume", "UI_SoundsSetting/SEVolume", "UI_SoundsSetting/VoiceVolume", "UI_CameraSetting/CameraSpeed", "UI_CameraSetting/PinchIneria", "UI_CameraSetting/SwipeIneria" } )
			{
				MakeAll( oGUI, sSetting + sBar + "/Bar_Sprite: UIScrollBar" );
			}
			MakeAll( oGUI,
				sSetting + "UI_SoundsSetting/Default/Label_base: UIButton",
				sSetting + "UI_CameraSetting/Default/Label_base: UIButton",
				sSetting + "UI_LobiRecSetting/Default/Label_base: UIButton",
				sSetting + "UI_LobiRecSetting/UIViewButton/Name_On: UIButton",
				sSetting + "UI_LobiRecSetting/UIViewButton/Name_Off: UIButton",
				sSetting + "UI_LobiRecSetting/UIViewButton/Piece_On",
				sSetting + "UI_LobiRecSetting/UIViewButton/Piece_Off" );
			foreach( string sButton in new string[]{ "UIPostingButton", "UIRequestButton" } )
			{
				MakeAll( oGUI, sSetting + "UI_FacebookSetting/" + sButton + "/Piece_On", sSetting + "UI_FacebookSetting/" + sButton + "/Piece_Off" );
			}
			MakeAll( oGUI, "MenuPanel/Option/Black_base", "MenuPanel/Option: COption" );
			// The language page beside the config menu.
			MakeAll( oGUI,
				"MenuPanel/Config/UI_LanguageChange/Japanese: UIButton",
				"MenuPanel/Config/UI_LanguageChange/English: UIButton",
				"MenuPanel/Config/UI_LanguageChange/Chinese_Traditional: UIButton",
				"MenuPanel/Config/UI_Option/Black_base" );
			// The sound test's rows: a button with its label, and the bar that picks the cue.
			foreach( string sRow in new string[]{ "00BGM", "01SE", "02Ambient", "03Jingle", "04Voice1", "05Voice2", "06Voice3", "07Voice4" } )
			{
				MakeAll( oGUI, "WorkPanel/SoundTest/UI_SoundTest/" + sRow + "/Button/Label: UILabel", "WorkPanel/SoundTest/UI_SoundTest/" + sRow + "/Button: UIButton", "WorkPanel/SoundTest/UI_SoundTest/" + sRow + "/Bar: UIScrollBar" );
			}
			// The deck edit test's panels, by the names it shows them with (its header, the edit's buttons, the deck
			// area): blank, as the deck edit itself is the deck organize's (MenuPanel/DeckEdit).
			MakeAll( oGUI, "Prefabs/UI_test_Header", "Prefabs/UI_DeckEdit/UI_Edit", "MenuSections/DeckArea" );
			foreach( string sPanel in new string[]{ "MenuPanel/Option", "MenuPanel/Option/UI_OptionMenu", "MenuPanel/Option/UI_OptionSetting", "MenuPanel/Config/UI_LanguageChange", "WorkPanel/SoundTest/UI_SoundTest", "Prefabs/UI_test_Header", "Prefabs/UI_DeckEdit/UI_Edit", "MenuSections/DeckArea" } )
			{
				oGUI.transform.Find( sPanel ).gameObject.SetActive( false );
			}

			// The debug menus' button (the common pool's prefab, kept out of the scene), the quest test's scenario
			// holder (its quests' scenarios are scene content), and the development map chooser (no maps).
			GameObject oButton = Make( Make( null, "Prefabs" ), "SimpleButton", typeof( UIButton ), typeof( BoxCollider ) );
			Make( oButton, "Label", typeof( UILabel ) );
			GameObject.Find( "PoolObjects/CommonPool" ).GetComponent<PathologicalGames.SpawnPool>().CreatePrefabPool( new PathologicalGames.PrefabPool( oButton.transform ) );
			Make( oGUI, "SharePartsPanel/Theater/Scenarios" );
			// The development map chooser is in the scene of a development start only (a test section first): its
			// presence turns the battles' map loads to the development scenes. It chooses from the map master's
			// maps that have scenes, the first chosen, whose scenes the development scene holds merged in.
			if( StartUpSect.Length > 0 )
			{
				CSceneMerger cMerger = Make( null, "SceneMerger", typeof( CSceneMerger ) ).GetComponent<CSceneMerger>();
				List<CSceneMerger.CMapData> lcMap = new List<CSceneMerger.CMapData>();
				foreach( MMapMasterData cMap in MMapMaster.Instance )
				{
					if( cMap.Id_map.Length > 0 )
					{
						lcMap.Add( new CSceneMerger.CMapData{ m_iMapID = cMap.ID, m_iQuestId = cMap.Quest_id, m_iGimmickSetId = cMap.Gimmickinfo_set_id,
							m_BGMCueName = cMap.Map_bgm_id, m_AmbCueName = cMap.Map_amb_id, m_sFacilityScene = LastPathName( cMap.Id_facility ), m_sMapScene = LastPathName( cMap.Id_map ) } );
					}
				}
				cMerger.MapDatas = lcMap.ToArray();
				cMerger.CurrentMapID = cMerger.MapDatas[0].m_iMapID;
				OnBattleSceneLoaded( cMerger.MapDatas[0].m_sFacilityScene );
				OnBattleSceneLoaded( cMerger.MapDatas[0].m_sMapScene );
				Activate( cMerger.gameObject );
			}

			// The debug console (its window lists the lines; its input line submits to it) and the debug text.
			GameObject oWindow = Make( oGUI, "ConsoleWindow", typeof( UISprite ), typeof( UILabel ), typeof( UITextList ) );
			GameObject oInput = Make( oWindow, "ConsoleInput/Label", typeof( UILabel ) ).transform.parent.gameObject;
			UIInput cInput = oInput.AddComponent<UIInput>();
			ConsoleInput cConsole = oInput.AddComponent<ConsoleInput>();
			cConsole.textList = oWindow.GetComponent<UITextList>();
			cInput.onSubmit.Add( new EventDelegate( cConsole, "OnSubmit" ) );
			Make( oGUI, "DebugText", typeof( UILabel ), typeof( CDebugText ) );
		}
	}
}
