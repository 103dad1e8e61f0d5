// The main scene's objects of the event and group battles the battle gate's mode select opens: the event
// menu's buttons and token shop (its list row and the exchange's detail), and the group play panel (room
// selection, the waiting room with its members, the room search, the group battle room).
using UnityEngine;
using Ord.Client.Menu;

namespace OrdHost
{
	public static partial class COrdHost
	{
		/// <summary>The event and group battles' placeholders, hidden until their section shows them.</summary>
		private static void MakeEvent( GameObject oGUI )
		{
			MakeEventMenu( oGUI );
			MakeGroupPlay( oGUI );
		}

		/// <summary>
		/// The event menu (under the battle mode's panel, made with it): the event list's button and the token
		/// shop's, the shop's row (the template the master's entries are cloned from) and the exchange's detail.
		/// </summary>
		private static void MakeEventMenu( GameObject oGUI )
		{
			GameObject oMenu = Find( oGUI, "MenuPanel/BattleMode/UI_Home_BattleEventMenu" );
			string sRow = "TokenExchangeItem/Gasha_Lineup/ScrollView/Items/Item00/";
			string sDetail = "TokenExchangeItem/ItemDetail/ScrollView/";
			// The event list's cover while no event is open (a blank label, so the screen shows it).
			MakeAll( oMenu, "Event/Preparation: UILabel", "Event: UIButton BoxCollider", "TokenShop/ShopButton: UIButton BoxCollider",
				sRow + "ItemLabel: UILabel", sRow + "Token/Number1: UILabel", sRow + "Token/ShortageLabel: UILabel",
				sRow + "ExchangeButton: UISprite", sRow + "ExchangeButton/Label: UILabel UIButton BoxCollider", sRow + "TokenItem: CNGUIButtonLongPressedChecker BoxCollider",
				sDetail + "Window/ItemLabel: UILabel", sDetail + "Window/Label: UILabel" );
			foreach( string sItem in new string[]{ sRow, sDetail } )
			{
				MakeAll( oMenu, sItem + "TokenItem/UI_DeckEdit_Attack_Unit", sItem + "TokenItem/UI_DeckEdit_Range_Unit", sItem + "TokenItem/UI_DeckEdit_Support_Unit",
					sItem + "TokenItem/IconAtlas: UISprite", sItem + "TokenItem/IconTexture: UITexture" );
			}
			Find( oMenu, "TokenExchangeItem/Gasha_Lineup/ScrollView/Items/Item00" ).AddComponent<CTokenShopItemButton>();
			FlatColliders( oMenu );
			// A row's item is held (a long press) for its details: the touch on the screen's middle reaches the list's row.
			Find( oMenu, sRow + "TokenItem" ).GetComponent<BoxCollider>().size = new Vector3( Screen.width, Screen.height, 0 );
		}

		/// <summary>
		/// The group play panel: the room selection (create, search), the waiting room (group id, members,
		/// capacity, sortie), the search's id input, the group battle room (teams, standby, join buttons, start)
		/// and the error text; each room hidden until its section shows it.
		/// </summary>
		private static void MakeGroupPlay( GameObject oGUI )
		{
			GameObject oPanel = Make( oGUI, "MenuPanel/GroupPlayMode" );
			oPanel.SetActive( false );
			GameObject oRoot = Make( oPanel, "UI_GroupPlayMode" );
			MakeAll( oRoot, "RoomSelection/Creating: UIButton BoxCollider", "RoomSelection/Participation: UIButton BoxCollider",
				"RoomParticipation/Decision: UIButton BoxCollider", "RoomParticipation/GroupID_Input/Label: UILabel UIInput",
				"RoomCreating/GroupID/ID: UILabel", "RoomCreating/Capacity/Current: UILabel", "RoomCreating/SortieArea/WaitingMessage: UILabel",
				"RoomCreating/SortieArea/Sortie: UIButton BoxCollider", "ErrorText/Yes: UIButton BoxCollider",
				"RoomGroupBattle/GroupID/ID: UILabel", "RoomGroupBattle/BattleStartButton: UIButton BoxCollider", "RoomGroupBattle/StanbyMember/CountLabel: UILabel",
				"RoomGroupBattle/JoinButton/BlueJoinButton: UIButton BoxCollider", "RoomGroupBattle/JoinButton/RedJoinButton: UIButton BoxCollider",
				"RoomGroupBattle/JoinButton/StandbyJoinButton: UIButton BoxCollider" );
			for( int i = 1; i <= 10; i++ )
			{
				string sPlayer = "RoomCreating/Player" + i.ToString( "D2" ) + "/";
				MakeAll( oRoot, sPlayer + "GodLv: UILabel", sPlayer + "Name: UILabel", sPlayer + "FaceIcon/Texture: UITexture" );
				MakeGodRankIcon( oRoot, sPlayer + "GodRankIcon" );
			}
			foreach( string sList in new string[]{ "WestName", "EastName", "AllName" } )
			{
				for( int i = 0; i < ( ( sList == "AllName" ) ? 30 : 15 ); i++ )
				{
					string sName = "RoomGroupBattle/Names/" + sList + "/Name" + i.ToString( "D2" ) + "/";
					MakeAll( oRoot, sName + "Name: UILabel", sName + "Level: UILabel" );
					MakeGodRankIcon( oRoot, sName + "UI_GodRankIcon" );
				}
			}
			foreach( string sRoom in new string[]{ "RoomSelection", "RoomParticipation", "RoomCreating", "RoomGroupBattle", "ErrorText" } )
			{
				Find( oRoot, sRoom ).SetActive( false );
			}
			oPanel.AddComponent<CGroupPlayMode>();
			FlatColliders( oPanel );
		}
	}
}
