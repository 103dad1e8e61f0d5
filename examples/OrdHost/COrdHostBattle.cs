// The battle's part of the scenes the start makes: the main scene's battle objects (map manager, game
// camera and root, battle panel, result screens, quest map) and, when the client loads a battle map, the
// facility and map scenes it names (blank ground, portals, towers, quest setting).
using System;
using System.Collections.Generic;
using UnityEngine;
using Ord.Client;
using Ord.Client.Battle;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Client.Render.Character;
using Ord.Client.Render.UI;
using Ord.Common;
using Ord.Common.Enum;

namespace OrdHost
{
	public static partial class COrdHost
	{
		/// <summary>The battle's prefabs: blank objects kept inactive, as assets are out of the scene.</summary>
		private static GameObject s_oBattlePrefabs;

		/// <summary>
		/// The main scene's battle objects (the quest map's art set on the scene's loader); the battle scenes are made as the
		/// client loads them.
		/// </summary>
		private static void MakeBattle( CStartUpLoad cStartUpLoad )
		{
			FrameLoop.SceneLoaded -= OnBattleSceneLoaded;
			FrameLoop.SceneLoaded += OnBattleSceneLoaded;
			// A deck of the world and training battles is its 15 cards, the first (the leader) kept out of the shuffle,
			// as a quest's unfixed deck.
			CDebugParam.Instance.DeckSheets = 15;
			CDebugParam.Instance.DeckShuffleStart = 1;
			// An NPC party of a world battle that is no ghost fights with the NPC deck: the CPU deck's units.
			CDebugParam.Instance.DefaultNPCDeck = new eUNIT_NAME[15];
			for( int i = 0; i < 15; i++ )
			{
				CDebugParam.Instance.DefaultNPCDeck[i] = (eUNIT_NAME)( i + 2 );
			}

			// The town's camera is the main camera while the town shows; the battle gate's plate is tapped.
			GameObject.Find( "Hometown Root/TownCamera" ).tag = "MainCamera";
			BoxCollider cGate = Make( GameObject.Find( "Hometown Root" ), "3DUI_Hometown/UI_NamePlate_Gate/Sprite", typeof( BoxCollider ) ).GetComponent<BoxCollider>();
			cGate.size = new Vector3( 40, 20, 40 );
			Activate( Make( null, "MapInfo", typeof( CMapInfo ) ) );
			// The world battle's guide for beginners (its scenario blank): the menu keeps it as it wakes, it is
			// hidden when a battle's scenes load and shown by the guide's start.
			Activate( Make( null, "BattleGuide" ) );
			Activate( Make( null, "GameRoot" ) );
			Activate( Make( null, "RootNavi" ) );
			GameObject oGameCamera = Make( null, "GameCamera", typeof( Camera ), typeof( CViewerCameraCore ) );
			oGameCamera.tag = "MainCamera";
			Activate( oGameCamera );
			GameObject oGameParam = Make( null, "GameParam" );
			CGameParam cGameParam = oGameParam.AddComponent<CGameParam>();
			cGameParam.Time = new CTimeParam();
			cGameParam.Mana = new CManaParam();
			cGameParam.Battle = new CBattleParam();
			cGameParam.Party = new CPartyParam();
			cGameParam.Unit = new CUnitParam();
			cGameParam.Tower = new CTowerParam();
			cGameParam.Gauge = new CGaugeParam();
			cGameParam.Stamp = new CStampParam();
			cGameParam.Emotion = new CEmotionParam();
			cGameParam.Narration = new CNarrationParam();
			cGameParam.BP = new CBPParam();
			cGameParam.Hate = new CHateParam();
			Activate( oGameParam );
			Activate( Make( null, "MapMan", typeof( CMapMan ) ) );
			MakeFieldRender();
			MakeBattlePanel();
			MakePools();
			MakeBattleModePanel();
			MakeQuestMap( cStartUpLoad );
		}

		/// <summary>
		/// The quest map: on the world map the chapters' quests (from the quest and chapter master rows: a
		/// chapter's quests are its episode's, in order), each a blank marker the player taps; the quest
		/// panel with its chapter list, quest details and sortie, era button, clear and unlock telops.
		/// </summary>
		private static void MakeQuestMap( CStartUpLoad cStartUpLoad )
		{
			// The world map's art the quest map downloads as it opens: a blank model in its bundle.
			cStartUpLoad.QuestPrefabName = new string[]{ "3DUI_WorldMap" };
			AssetBundle.Add( "3dui_worldmap.unity3d", Make( s_oBattlePrefabs, "3DUI_WorldMap" ) );
			GameObject oWorldMap = GameObject.Find( "WorldMap Root" );
			// The world map's camera is the main camera while the map shows.
			GameObject.Find( "WorldMapCamera" ).tag = "MainCamera";
			MakeAll( oWorldMap, "3DUI_Collection_Unit", "WorldMapLine/LineTemp: LineRenderer", "ChapterTemp/UI_QuestPoint_Chapter" );
			GameObject oStory = Make( oWorldMap, "ChapterTemp/Story/0", typeof( BoxCollider ) );
			oStory.GetComponent<BoxCollider>().size = new Vector3( 20, 20, 20 );
			MakeAll( oStory, "Clear_Icon_S", "Clear_Icon_A", "Clear_Icon_B", "Clear_Icon_C", "Clear_Icon_D", "Story_Icon: UISprite", "New", "Story_Label: UILabel" );
			CQuestMap cMap = oWorldMap.AddComponent<CQuestMap>();
			cMap.m_oChapterTemp = Find( oWorldMap, "ChapterTemp" );
			cMap.m_oStoryUI = oStory;
			List<CQuestMap.cChapterInfo> lcChapter = new List<CQuestMap.cChapterInfo>();
			foreach( MQuestChapterMasterData cChapter in MQuestChapterMaster.Instance )
			{
				List<CQuestMap.cQuestInfo> lcQuest = new List<CQuestMap.cQuestInfo>();
				foreach( MQuestMasterData cQuest in MQuestMaster.Instance )
				{
					if( cQuest.Episode_id == cChapter.Chapter_no )
					{
						lcQuest.Add( new CQuestMap.cQuestInfo{ ID = cQuest.ID, Pos = new Vector3( lcQuest.Count * 40, 0, 0 ) } );
					}
				}
				// In front of the world map's camera as it starts.
				lcChapter.Add( new CQuestMap.cChapterInfo{ ID = cChapter.Chapter_no, CamDistance = 200, Pos = new Vector3( 0, 0, 300 ), QuestInfo = lcQuest.ToArray() } );
			}
			cMap.m_ChapterInfo = lcChapter.ToArray();

			GameObject oGUI = GameObject.Find( "UI Root" );
			GameObject oQuest = Make( oGUI, "MenuPanel/Quest" );
			oQuest.SetActive( false );
			string sChapter = "UI_QuestChoice/Change_Tree/ScrollView/ChapterChoice/Chapter/";
			// The new stage's telop hides itself after a while.
			Make( oQuest, "UI_Quest_UNLOCK_NEW_STAGE/UNLOCK_NEW_STAGE", typeof( CAutoActiveController ) ).GetComponent<CAutoActiveController>().m_FalseTime = 3.0f;
			MakeAll( oQuest, "UI_Quest_AllClear_Telop/Story_Clear: CAutoActiveController",
				"UI_Quest_UNLOCK_NEW_STAGE: CQuestTelopWait", "UI_QuestChoice: CUIQuestChoiceColor", "SelectChapter", "UI_QuestRetry",
				sChapter + "KindLabel/BG: UISprite", sChapter + "KindLabel: UILabel", sChapter + "TitleLabel: UILabel", sChapter + "Story: UILabel",
				sChapter + "Difficulty/Star/Star01", sChapter + "Display/New", sChapter + "Display/ALLCLEAR", sChapter + "Display/ALLS",
				sChapter + "BGIllust: CLoadTexture", "UI_QuestChoice/Change_Tree/ScrollView/ChapterChoice/Chapter: UIButton",
				"UI_QuestChoice/Change_Tree/ScrollView/ChapterChoice: UIGrid", "UI_QuestChoice/Change_Tree/ScrollView: UIPanel UIScrollView" );
			foreach( string sDetail in new string[]{ "UI_QuestDetail/", "UI_QuestDetail02/" } )
			{
				MakeAll( oQuest, sDetail + "TitleLabel: UILabel", sDetail + "StoryNoLabel: UILabel", sDetail + "ScoreSprite/ScoreLabel: UILabel",
					sDetail + "ScoreSprite/ScoreRankSprite: UISprite", sDetail + "RewardClear", sDetail + "DeckConfirm: UIButton", sDetail + "MissionConfirm: UIButton",
					sDetail + "SortieSprite: UIButton", sDetail + "OtherHit: UIButton" );
			}
			MakeAll( oQuest, "UI_QuestDetail/Reward/Material1/Number: UILabel", "UI_QuestDetail/Reward/Material2/Number: UILabel", "UI_QuestDetail/Reward/Material3/Number: UILabel",
				"UI_QuestDetail02/Reward/Unit/Label_Name: UILabel", "UI_QuestDetail02/Reward/Unit/Frame: UISprite", "UI_QuestDetail02/Reward/Unit/Texture: UITexture",
				"UI_QuestDetail02/Material/Material/Number1: UILabel", "UI_QuestDetail02/Material/Material/Number2: UILabel", "UI_QuestDetail02/Material/Material/Number3: UILabel",
				"UI_QuestDetail02/Material/Energy_Bottle: UIButton", "UI_QuestDetail02/Material/Dismantling: UIButton", "UI_QuestDetail02/GP/GP/PointLabel: UILabel",
				"UI_QuestDetail02/GP/Dismantling: UIButton" );
			CUIUnitDisp cReward = Find( oQuest, "UI_QuestDetail02/Reward/Unit" ).AddComponent<CUIUnitDisp>();
			cReward.m_spFrame = Find( oQuest, "UI_QuestDetail02/Reward/Unit/Frame" ).GetComponent<UISprite>();
			cReward.m_texUnit = Find( oQuest, "UI_QuestDetail02/Reward/Unit/Texture" ).GetComponent<UITexture>();
			oQuest.AddComponent<CQuest>();
			// The quest battle's pause menu in the theater: its button, the window (back to the battle, quit) and the
			// quit's yes-no window.
			string sPause = "SharePartsPanel/Theater/UI_QuestTheater/PauseMenu/";
			MakeAll( oGUI, sPause + "MenuButton: UIButton BoxCollider", sPause + "MenuWindow/Select0: UIButton BoxCollider", sPause + "MenuWindow/Select1: UIButton BoxCollider",
				sPause + "MenuWindow/GameQuitSelectWindow/WindowFrame/Yes: UIButton BoxCollider", sPause + "MenuWindow/GameQuitSelectWindow/WindowFrame/No: UIButton BoxCollider" );
			Find( oGUI, sPause + "MenuWindow/GameQuitSelectWindow" ).SetActive( false );
			Find( oGUI, sPause + "MenuWindow" ).SetActive( false );
			oQuest.AddComponent<CQuestPauseMenu>();
			MakeQuestResult( oGUI );
			MakeBattleResult( oGUI );
		}

		/// <summary>
		/// The quest's result panel (hidden until its section shows it): story, win, battle points, missions,
		/// total score, rank and gauge; the windows that show the rewards (unit, materials).
		/// </summary>
		private static void MakeQuestResult( GameObject oGUI )
		{
			GameObject oResult = Make( oGUI, "MenuPanel/QuestResult" );
			oResult.SetActive( false );
			string sResult = "UI_quest_result02/Result/";
			MakeAll( oResult, sResult + "Name/Frame/wa/wa: UILabel", sResult + "Name/Frame/wa: UILabel", sResult + "WL/Value: UILabel", sResult + "WL/Score: UILabel",
				sResult + "BP/Score: UILabel", sResult + "BP/UI_DetailPoint", sResult + "TotalRank/Rank_Character: UISprite", sResult + "TotalScore/Value: UILabel",
				sResult + "TotalScore/NewRecord", sResult + "Mission/MissionMain/NoneMissionLabel", sResult + "Mission/MissionBonus/NoneMissionLabel",
				sResult + "RankGauge/GuageFrame/GuageSprite: UISprite", sResult + "RankGauge/RankA", sResult + "RankGauge/RankB", sResult + "RankGauge/RankC", sResult + "RankGauge/RankS" );
			for( int i = 0; i < 3; i++ )
			{
				foreach( string sKind in new string[]{ "MissionMain", "MissionBonus" } )
				{
					MakeAll( oResult, sResult + "Mission/" + sKind + "/Mission_" + i + "/MissionLabel: UILabel", sResult + "Mission/" + sKind + "/Mission_" + i + "/Score: UILabel" );
				}
			}
			GameObject oUnit = Make( oGUI, "MenuPanel/MenuParts/UnitGetWindow" );
			oUnit.SetActive( false );
			MakeAll( oUnit, "Window/Unit/Unit_Illust: UITexture", "Window/Unit/Frame: UISprite", "Window/Unit/Label_Name: UILabel", "BackBlack: UIButton" );
			GameObject oMaterial = Make( oGUI, "MenuPanel/MenuParts/MaterialGetWindow" );
			oMaterial.SetActive( false );
			for( int i = 1; i <= 3; i++ )
			{
				MakeAll( oMaterial, "Header/Material" + i + "/Number: UILabel", "Window/Material" + i + "/Number: UILabel" );
			}
			oMaterial.AddComponent<Ord.Client.Render.UI.MenuParts.CUIMaterialGetWindow>();
			oResult.AddComponent<CQuestResult>();
		}

		/// <summary>
		/// The battle result (hidden until its sections show it; the result manager's root): the ranking's rows,
		/// the player's performance (kills, kill log, battle points, the four point gauges), the personal result
		/// (rematch and return, missions) and the skip button.
		/// </summary>
		private static void MakeBattleResult( GameObject oGUI )
		{
			GameObject oResult = Make( oGUI, "MenuPanel/BattleResult" );
			oResult.SetActive( false );
			CBattleResultManager.Instance.ResultRootObj = oResult;
			MakeAll( oResult, "Header/SkipButton: UIButton BoxCollider", "Personal/Rematch/RematchButton: UIButton BoxCollider", "Personal/Rematch/RematchButton/Label: UILabel",
				"Personal/Rematch/ReturnButton: UIButton BoxCollider", "Personal/Rematch/ReturnButton/UI_FingerTap" );
			// The buttons call the shown result section, as the prefab wires them (no section binds them).
			Make( oResult, "Header/SkipButton", typeof( COrdHostSectButton ) ).GetComponent<COrdHostSectButton>().m_sMethod = "OnClickSkipButton";
			Make( oResult, "Personal/Rematch/RematchButton", typeof( COrdHostSectButton ) ).GetComponent<COrdHostSectButton>().m_sMethod = "OnClickRematchButton";
			Make( oResult, "Personal/Rematch/ReturnButton", typeof( COrdHostSectButton ) ).GetComponent<COrdHostSectButton>().m_sMethod = "OnClickHomeTown";
			Find( oResult, "Personal" ).SetActive( false );
			CAchievementText cMission = Make( oResult, "Personal/Achievement" ).AddComponent<CAchievementText>();
			cMission.m_tItems = Make( oResult, "Personal/Achievement/Items", typeof( UIGrid ) ).transform;
			cMission.m_UIGrid = cMission.m_tItems.GetComponent<UIGrid>();
			cMission.m_ItemTemp = Make( oResult, "Personal/Achievement/ItemTemp" );
			MakeAll( cMission.m_ItemTemp, "NameLabel: UILabel", "CompLabel", "IncompLabel", "Flash" );
			cMission.m_ItemTemp.SetActive( false );
			cMission.m_RewardTemp = Make( oResult, "Personal/Achievement/RewardTemp" );
			cMission.m_RewardTemp.SetActive( false );

			// The world battle's god level result (a god rank icon on the level gauge), its level-up window and
			// telop, the bonus reward and its get telop, the epic unlock and type challenge windows.
			string sLevel = "Personal/GodLevelResult_New/Evaluate base/";
			MakeAll( oResult, sLevel + "WL/Value: UILabel", sLevel + "Buttlerank/Value: UILabel", sLevel + "BP/Value: UILabel",
				sLevel + "GetExpPoints/Value/Point_Thousand: UISprite", sLevel + "GetExpPoints/Value/Point_Hundred: UISprite", sLevel + "GetExpPoints/Value/Point_Ten: UISprite",
				sLevel + "GetExpPoints/Value/Point_One: UISprite", sLevel + "GodLevelGuage/GuageSprite: UISprite", sLevel + "GodLevelGuage/GuageSprite/PositionParticle",
				sLevel + "GodLevelGuage/NextExpLabel: UILabel", sLevel + "GodLevelGuage/RankUpEffect", "Personal/RankPopUpWindow/BG: UIButton BoxCollider",
				"Personal/RankPopUpWindow/Base/EnergyTank/Before: UILabel", "Personal/RankPopUpWindow/Base/EnergyTank/After: UILabel",
				"Personal/RankPopUpWindow/Base/EnergyTank/BeforeTankIllust: UITexture", "Personal/RankPopUpWindow/Base/EnergyTank/AfterTankIllust: UITexture",
				"Personal/Rank_Up: CAutoActiveController", "Personal/ArcBerryGet: CUIBonusRewardGetAnim", "Personal/EpicReleaseWindow/Base/OpenConditionLabel: UILabel",
				"Personal/EpicReleaseWindow/Base/Epic/TitleLabel: UILabel", "Personal/EpicReleaseWindow/Base/CloseButton: UIButton BoxCollider",
				"Personal/Type_ClearWindow/Base/TypeClear/Label: UILabel", "Personal/Type_ClearWindow/Base/CloseButton: UIButton BoxCollider" );
			MakeGodRankIcon( oResult, sLevel + "GodLevelGuage/UI_GodRankIcon" );
			MakeGodRankIcon( oResult, "Personal/RankPopUpWindow/Base/Level/BeforeRankIcon" );
			MakeGodRankIcon( oResult, "Personal/RankPopUpWindow/Base/Level/AfterRankIcon" );
			MakeBonusReward( oResult, "Personal/BonusReward" );
			foreach( string sHidden in new string[]{ "Personal/RankPopUpWindow", "Personal/Rank_Up", "Personal/ArcBerryGet", "Personal/Type_ClearWindow" } )
			{
				Find( oResult, sHidden ).SetActive( false );
			}
			CUIBonusRewardGetAnim cGet = Find( oResult, "Personal/ArcBerryGet" ).GetComponent<CUIBonusRewardGetAnim>();
			SetField( cGet, "m_ItemNumLabel", Make( oResult, "Personal/ArcBerryGet/ItemNum", typeof( UILabel ) ).GetComponent<UILabel>() );
			SetField( cGet, "m_GetNumLabel", Make( oResult, "Personal/ArcBerryGet/GetNum", typeof( UILabel ) ).GetComponent<UILabel>() );
			Make( oResult, "Personal/GodLevelResult_New", typeof( CBattleResultPersonalGodRank ) );

			// The ranking: a row a party, each with its rank, face, name, points and crowns.
			for( int i = 0; i < 20; i++ )
			{
				GameObject oRow = Make( oResult, "Ranking/Item" + i.ToString( "D2" ) );
				string sFrame = "RankBoard/Frame/";
				MakeAll( oRow, sFrame + "RankOneOnly: UISprite", sFrame + "RankOne: UISprite", sFrame + "RankTen: UISprite", sFrame + "Selection",
					sFrame + "Default/Face/FaceSprite: UITexture", sFrame + "Default/Face/FaceSprite/UnitAura/Effect", sFrame + "Default/Face/GodLevelLabel: UILabel",
					sFrame + "Default/Face/GodLevelLabel/GodRankIcon: UISprite", sFrame + "Default/Name: UISprite", sFrame + "Default/Name/UserName: UILabel",
					sFrame + "Default/Name/SecondName: UILabel", sFrame + "Default/PlayerPageButton: UISprite UIButton", sFrame + "Default/TotalPt/Label: UILabel",
					sFrame + "Default/Crown/Capture: UISprite", sFrame + "Default/Crown/Battle: UISprite", sFrame + "Default/Crown/Skill: UISprite",
					sFrame + "Default/Crown/Etc: UISprite", sFrame + "Default/BonusGet" );
				foreach( string sPoint in new string[]{ "CapturePt", "BattlePt", "SkillPt", "EtcPt" } )
				{
					MakeAll( oRow, sFrame + "Detail/" + sPoint + "/Crown: UISprite", sFrame + "Detail/" + sPoint + "/Label: UILabel" );
				}
				Find( oRow, sFrame + "Default/Face/FaceSprite/UnitAura" ).AddComponent<CUnitAura>();
				oRow.AddComponent<CBattleResutItem>();
			}

			// The player's performance.
			GameObject oPerformance = Make( oResult, "Performance" );
			oPerformance.SetActive( false );
			string sBP = "BPDetail/ScrollRoot/ScrollView/Items";
			string sKill = "KillListWindow/KillListWindow/ScrollRoot/ScrollView/Items";
			MakeAll( oPerformance, "PlayerName/UserName: UILabel", "Face/FaceTexture: UITexture", "KillDetail/LastKillLabel/CountLabel: UILabel",
				"KillDetail/LastKillLabel/ListButton: UIButton BoxCollider", "KillDetail/UnitDefeated/CountLabel: UILabel", "KillDetail/PartyDead/CountLabel: UILabel",
				sKill + ": UIGrid", sKill + "/Item00/NameLabel: UILabel", sKill + "/Item00/NoLabel: UILabel", "KillListWindow/BackBlack: UIButton BoxCollider",
				sBP + ": UIGrid", sBP + "/Item00/InfoIcon: UIEventTrigger", sBP + "/Item00/BPIcon: UISprite", sBP + "/Item00/NameLabel: UILabel",
				sBP + "/Item00/CountLabel: UILabel", sBP + "/Item00/TotalPointLabel: UILabel" );
			Find( oPerformance, "KillListWindow" ).SetActive( false );
			foreach( string sPoint in new string[]{ "CapturePt", "BattlePt", "SkillPt", "EtcPt" } )
			{
				MakeAll( oPerformance, "BPGraph/" + sPoint + "/GetPointLabel: UILabel", "BPGraph/" + sPoint + "/Guage/Point: UISprite CUIGuageBarFillController",
					"BPGraph/" + sPoint + "/Guage/Average/AverageIcon/AveragePointLabel: UILabel", "BPGraph/" + sPoint + "/Guage/Average/AverageSprite: UISprite" );
			}
			oPerformance.AddComponent<CBattleResultPerformance>();
		}

		/// <summary>
		/// The battle mode menu the town's gate opens (hidden until its section shows it): world, quest,
		/// group and event buttons, bonus time and reward, god rank, the commentary and event menu.
		/// </summary>
		private static void MakeBattleModePanel()
		{
			GameObject oGUI = GameObject.Find( "UI Root" );
			GameObject oMode = Make( oGUI, "MenuPanel/BattleMode" );
			oMode.SetActive( false );
			string sSelect = "UI_Home_BattlemodeSelect/";
			foreach( string sButton in new string[]{ "WorldBattle_Sprite", "Quest_Sprite", "GroupBattle_Sprite", "Challenge_Sprite" } )
			{
				MakeAll( oMode, sSelect + sButton + ": UIButton BoxCollider", sSelect + sButton + "/ModeName", sSelect + sButton + "/Framelight/light",
					sSelect + sButton + "/New", sSelect + sButton + "/CMText: UILabel" );
			}
			Find( oMode, sSelect + "WorldBattle_Sprite" ).AddComponent<UITexture>();
			Find( oMode, sSelect + "GroupBattle_Sprite" ).AddComponent<UISprite>();
			Find( oMode, sSelect + "Challenge_Sprite" ).AddComponent<UISprite>();
			MakeAll( oMode, sSelect + "Quest_Sprite/QuestLid",
				sSelect + "Challenge_Sprite/Event_Sprite/Framelight/light", sSelect + "Challenge_Sprite/Event_Sprite/ModeName", sSelect + "Challenge_Sprite/Event_Sprite/CMText: UILabel",
				sSelect + "WorldBattle_Sprite/BONUS_TIME/Base: UIButton BoxCollider", sSelect + "WorldBattle_Sprite/BONUS_TIME/Bonus_Clock: UILabel",
				sSelect + "WorldBattle_Sprite/BONUS_TIME/CloseBlack", sSelect + "WorldBattle_Sprite/BONUS_TIME/Flash",
				sSelect + "WorldBattle_Sprite/DailyChallengeOpen/Button: UIButton BoxCollider", sSelect + "WorldBattle_Sprite/GodRank/BG: UIButton BoxCollider" );
			MakeBonusReward( oMode, sSelect + "WorldBattle_Sprite/BonusReward" );
			MakeGodRankIcon( oMode, sSelect + "WorldBattle_Sprite/GodRank/UI_GodRankIconBefore" );
			MakeAll( oMode, "UI_Home_BattlemodeCommentary/CloseButton: UIButton BoxCollider", "UI_Home_BattlemodeCommentary/WorldBattle_Sprite",
				"UI_Home_BattlemodeCommentary/Quest_Sprite", "UI_Home_BattlemodeCommentary/CommentaryTitle: UILabel", "UI_Home_BattlemodeCommentary/CommentaryText: UILabel",
				"UI_Home_BattleEventMenu/Event/Preparation", "UI_Home_BattleEventMenu/Token/Number1: UILabel",
				"UI_Home_BattleEventMenu/TokenExchangeItem/Gasha_Lineup/ScrollView/Items/Item00", "UI_Home_BattleEventMenu/TokenExchangeItem/Gasha_Lineup/ScrollView: UIPanel UIScrollView",
				"UI_Home_BattleEventMenu/TokenExchangeItem/Gasha_Lineup/ScrollView/Items: UIGrid", "UI_Home_BattleEventMenu/TokenExchangeItem/Gasha_Lineup/ScrollBar: UIScrollBar",
				"UI_Home_BattleEventMenu/TokenExchangeItem/ItemDetail/ScrollView/Buttons/Select_No: UIButton", "UI_Home_BattleEventMenu/TokenExchangeItem/ItemDetail/ScrollView/Buttons/Select_Yes: UIButton",
				"UI_Home_BattleEventMenu/TokenExchangeItem/ItemDetail/ScrollView/BlackPlate: UIButton", "UI_Home_BattleEventMenu: CBattleEventMenu" );
			// The commentary opens at the first choice of a mode.
			Find( oMode, "UI_Home_BattlemodeCommentary" ).SetActive( false );
			oMode.AddComponent<CBattleMode>();
			FlatColliders( oMode );
			// The world battle's guide: the god ranks, the player's row and next exp, the bonus reward, ok / yes / no.
			GameObject oGuide = Make( oGUI, "SharePartsPanel/GuideWorldBattleWindow" );
			oGuide.SetActive( false );
			string sList = "UI_GuideWorldBattleWindow/List/";
			MakeAll( oGuide, sList + "UI_ScrollView_Template/ScrollView/Items/Item00/Level: UILabel", sList + "UI_ScrollView_Template/ScrollView/Items/Item00/Exp: UILabel",
				sList + "UI_ScrollView_Template/ScrollView/Items: UIGrid", sList + "UI_ScrollView_Template/ScrollView: UIPanel UIScrollView",
				sList + "UI_ScrollView_Template/ScrollBar/Bar_Foreground: UISprite", sList + "UI_ScrollView_Template/ScrollBar: UIScrollBar",
				sList + "Buttons/OK: UIButton", sList + "Buttons/Select_Yes: UIButton", sList + "Buttons/Select_No: UIButton", "UI_GuideWorldBattleWindow/BlackPlate: UIButton",
				"UI_GuideWorldBattleWindow/List: TweenScale" );
			foreach( string sPoint in new string[]{ "One", "Ten", "Hundred", "Thousand", "TenThousand", "HundredThousand" } )
			{
				MakeAll( oGuide, sList + "TotalExpPoints/Value/Point_" + sPoint + ": UISprite" );
			}
			MakeBonusReward( oGuide, sList + "BonusReward" );
			MakeRankingItem( oGuide, sList + "Item" );
			oGuide.AddComponent<Ord.Client.Render.UI.SharePanel.CUIGuideWorldBattleWindow>();
			// The header's buttons are switched with their colliders.
			foreach( string sButton in new string[]{ "BackButton", "HelpButton", "HomeButton" } )
			{
				FlatColliders( Make( oGUI, "SharePartsPanel/Header/" + sButton, typeof( BoxCollider ) ) );
			}
		}

		/// <summary>The bonus reward of the world battle: its counts, lock, next reward and purchase.</summary>
		private static void MakeBonusReward( GameObject oParent, string sPath )
		{
			MakeAll( oParent, sPath + "/Main/Frame: UISprite UIEventTrigger", sPath + "/Main/Lock/NextLabel: UILabel", sPath + "/Main/Lock/GPIcon",
				sPath + "/Main/Reward/NextReward: UISprite", sPath + "/Main/Reward/NumberLabel: UILabel", sPath + "/PurchaseStart/Flash01" );
			for( int i = 0; i < 10; i++ )
			{
				MakeAll( oParent, sPath + "/Main/CountIcon" + i + "/Getlight", sPath + "/Main/CountIcon" + i + ": UISprite" );
			}
			MakeAll( oParent, sPath + ": CUIBonusReward" );
		}

		/// <summary>A row of the god rank ranking: rank, name, exp, title, face, god rank icon, rank backgrounds.</summary>
		private static void MakeRankingItem( GameObject oParent, string sPath )
		{
			MakeAll( oParent, sPath + "/Label_Rank: UILabel", sPath + "/Label_Name: UILabel", sPath + "/Label_Exp: UILabel", sPath + "/Label_Title: UILabel",
				sPath + "/Player: UISprite", sPath + "/FaceIcon: UITexture", sPath + "/PlayerPageButton", sPath + "/BG: UISprite" );
			MakeGodRankIcon( oParent, sPath + "/UI_GodRankIcon" );
			GameObject oItem = Find( oParent, sPath );
			CUIGodRankRankingItem.CAttachObject cAttach = new CUIGodRankRankingItem.CAttachObject();
			cAttach.rankLabel = Find( oItem, "Label_Rank" ).GetComponent<UILabel>();
			cAttach.nameLabel = Find( oItem, "Label_Name" ).GetComponent<UILabel>();
			cAttach.expLabel = Find( oItem, "Label_Exp" ).GetComponent<UILabel>();
			cAttach.playerTitleLabel = Find( oItem, "Label_Title" ).GetComponent<UILabel>();
			cAttach.playerSprite = Find( oItem, "Player" ).GetComponent<UISprite>();
			cAttach.faceIcon = Find( oItem, "FaceIcon" ).GetComponent<UITexture>();
			cAttach.godRankIcon = Find( oItem, "UI_GodRankIcon" ).GetComponent<CUIGodRankIcon>();
			cAttach.playerPageButton = Find( oItem, "PlayerPageButton" );
			cAttach.RankBGAry = new CUIGodRankRankingItem.RankBG[]{ new CUIGodRankRankingItem.RankBG{ Rank = CUIGodRankRankingItem.RankingRank.Other, bgSprite = Find( oItem, "BG" ).GetComponent<UISprite>() } };
			Serialize( oItem.AddComponent<CUIGodRankRankingItem>(), "m_cAttach", cAttach );
		}

		/// <summary>
		/// The boxes of a panel's buttons are flat, as NGUI sizes them: they take clicks, not touches or rays.
		/// </summary>
		private static void FlatColliders( GameObject oRoot )
		{
			foreach( BoxCollider cBox in oRoot.GetComponentsInChildren<BoxCollider>( true ) )
			{
				cBox.size = Vector3.zero;
			}
		}

		/// <summary>
		/// The pools the battle spawns from: the common pool's prefabs (party, unit, path agent, text
		/// markers) and the field objects' pool.
		/// </summary>
		private static void MakePools()
		{
			PathologicalGames.SpawnPool cCommon = PathologicalGames.PoolManager.Pools["CommonPool"];
			// A party: its units stand on its first child.
			GameObject oParty = Make( s_oBattlePrefabs, "NPC_Party_Frame" );
			Make( oParty, "UnitCoodinate" );
			oParty.AddComponent<CPartyAgent>();
			cCommon.CreatePrefabPool( new PathologicalGames.PrefabPool( oParty.transform ) );
			cCommon.CreatePrefabPool( new PathologicalGames.PrefabPool( Make( s_oBattlePrefabs, "Unit_Frame", typeof( CUnitBase ) ).transform ) );
			cCommon.CreatePrefabPool( new PathologicalGames.PrefabPool( Make( s_oBattlePrefabs, "PartyNavi", typeof( NavMeshAgent ) ).transform ) );
			GameObject oMarker = Make( s_oBattlePrefabs, "TextMarker" );
			MakeAll( oMarker, "Label: UILabel" );
			oMarker.AddComponent<CTextMarker>();
			cCommon.CreatePrefabPool( new PathologicalGames.PrefabPool( oMarker.transform ) );
			GameObject oText = Make( s_oBattlePrefabs, "OneShotText" );
			MakeAll( oText, "Label: UILabel" );
			oText.AddComponent<CTextMarker>();
			oText.AddComponent<COneShotText>();
			cCommon.CreatePrefabPool( new PathologicalGames.PrefabPool( oText.transform ) );
			Make( GameObject.Find( "PoolObjects" ), "FieldObjectPool", typeof( PathologicalGames.SpawnPool ) );
		}

		/// <summary>
		/// The battle's UI panel (under the menu's GUI): unit stones, cost, minimap, gauges, telops, score
		/// board, stamps, emotions, battle log, the pause menu; the battle HUD (CGUIMan) on its objects' root.
		/// </summary>
		private static void MakeBattlePanel()
		{
			GameObject oPrefabs = s_oBattlePrefabs;
			GameObject oPanel = Make( GameObject.Find( "UI Root" ), "BattlePanel" );
			oPanel.SetActive( false );
			GameObject oUI = Make( oPanel, "BattleUIObjects" );
			// The unit stones: a stone (cloned into each of the four slots) and its slots.
			GameObject oStone = Make( oPrefabs, "UnitStone" );
			MakeAll( oStone,
				"UnitStoneMain/Unit_Illust: UITexture", "UnitStoneMain/CostNum: UILabel", "UnitStoneMain/Frame: UISprite",
				"UnitStoneMain/SkillGuage: UISprite", "UnitStoneMain/SkillCoolTime: UILabel", "UnitStoneMain/HP: UILabel",
				"UnitStoneMain/Atk: UILabel", "UnitStoneMain/Lv: UILabel", "UnitStoneMain/EscapeBar: UISlider",
				"UnitStoneMain/HPBar/UnitCard_Bar/UnitCard_BarFront: UISprite", "UnitStoneMain/HPBar/UnitCard_Bar/UnitCard_BarBack: UISprite",
				"UnitStoneMain/HPBar: CUICardHPBarController", "UnitStoneMain/StatusIcon: UISprite TweenAlpha CAbnormalStatusIcon",
				"UnitStoneMain/StateSelect", "UnitStoneMain/StateSortieReady", "UnitStoneMain/StateSkillShotOK" );
			MakeOneShotActions( oStone );
			Serialize( oStone.AddComponent<CUIUnitStone>(),
				"m_UnitStoneMainObject", "UnitStoneMain", "m_CostNumLabel", "UnitStoneMain/CostNum", "m_HpBarController", "UnitStoneMain/HPBar",
				"m_StatusIcon", "UnitStoneMain/StatusIcon", "m_UnitIllustTexture", "UnitStoneMain/Unit_Illust", "m_SkillGuageSprite", "UnitStoneMain/SkillGuage",
				"m_Frame", "UnitStoneMain/Frame", "m_SkillCoolTimeLabel", "UnitStoneMain/SkillCoolTime", "m_HPLabel", "UnitStoneMain/HP",
				"m_AtkLabel", "UnitStoneMain/Atk", "m_LvLabel", "UnitStoneMain/Lv", "m_EscapeBarSlider", "UnitStoneMain/EscapeBar",
				"m_StateSelect", "UnitStoneMain/StateSelect", "m_StateSortieReady", "UnitStoneMain/StateSortieReady", "m_StateSkillShotOK", "UnitStoneMain/StateSkillShotOK",
				"m_ChangeLightFrameSprite", new UISprite[0], "m_AttackMaskMaterial", new Material( Shader.Find( "UnitMask" ) ),
				"m_RangeMaskMaterial", new Material( Shader.Find( "UnitMask" ) ), "m_SupportMaskMaterial", new Material( Shader.Find( "UnitMask" ) ) );
			GameObject oSlot = Make( oUI, "Anchor_Bottom/UI_UnitSlot" );
			MakeAll( oSlot, "UI_UnitStone01", "UI_UnitStone02", "UI_UnitStone03", "UI_UnitStone04", "AttackTotal: UILabel", "HPTotal: UILabel" );
			CUIUnitSlotManager cSlot = oSlot.AddComponent<CUIUnitSlotManager>();
			Serialize( cSlot, "m_UnitStonePrefab", oStone, "m_UnitStoneObject", new GameObject[]{ Find( oSlot, "UI_UnitStone01" ), Find( oSlot, "UI_UnitStone02" ), Find( oSlot, "UI_UnitStone03" ), Find( oSlot, "UI_UnitStone04" ) },
				"m_AttackTotalLabel", "AttackTotal", "m_HPTotalLabel", "HPTotal" );
			MakeAll( oUI,
				"Anchor_Bottom/UI_Cost/CostEffectPool: SpawnPool", "Anchor_Bottom/UI_Cost/Cost_Ring: UISprite", "Anchor_Bottom/UI_Cost/Value: TweenScale",
				"Anchor_Bottom/UI_Cost/Value/One: UISprite TweenColor", "Anchor_Bottom/UI_Cost/Value/Ten: UISprite TweenColor", "Anchor_Bottom/UI_Cost: CUICost" );
			GameObject oCostEffect = Make( s_oBattlePrefabs, "CostEffect" );
			MakeAll( oCostEffect, "Anime/PointLabel: UILabel" );
			Find( oUI, "Anchor_Bottom/UI_Cost/CostEffectPool" ).GetComponent<PathologicalGames.SpawnPool>().CreatePrefabPool( new PathologicalGames.PrefabPool( oCostEffect.transform ) );
			for( int i = 0; i < 7; i++ )
			{
				MakeAll( oUI, string.Format( "Anchor_Center/UI_TowerStatus/Tower_{0:D2}/Tower_BG: UISprite", i ), string.Format( "Anchor_Center/UI_TowerStatus/Tower_{0:D2}: CUITowerStatus", i ) );
			}
			MakeAll( oUI, "Anchor_Center/UI_TowerStatus: CUITowerInformation",
				"Anchor_Left/UI_DetailPoint/BattlePt/Label: UILabel", "Anchor_Left/UI_DetailPoint/CapturePt/Label: UILabel",
				"Anchor_Left/UI_DetailPoint/SkillPt/Label: UILabel", "Anchor_Left/UI_DetailPoint/EtcPt/Label: UILabel", "Anchor_Left/UI_DetailPoint: CUIPlayerDetailPoint",
				"Anchor_Left/UI_LockOnUnitInfo/EnemyName: UILabel" );
			for( int i = 0; i < 4; i++ )
			{
				string sUnit = "Anchor_Left/UI_LockOnUnitInfo/Unit_" + i;
				MakeAll( oUI, sUnit + ": UITexture", sUnit + "/HPBar/UnitCard_Bar/UnitCard_BarFront: UISprite", sUnit + "/HPBar/UnitCard_Bar/UnitCard_BarBack: UISprite", sUnit + "/HPBar: CUICardHPBarController" );
			}
			MakeAll( oUI, "Anchor_Left/UI_LockOnUnitInfo: CUILockOnUnitInfo",
				"Anchor_Left/UI_BattleLog/ItemRoot", "Anchor_Left/UI_BattleLog/DispButton/On: UISprite", "Anchor_Left/UI_BattleLog/DispButton/Off: UISprite",
				"Anchor_Left/UI_BattleLog/DispButton: UIButton" );
			GameObject oLog = Find( oUI, "Anchor_Left/UI_BattleLog" );
			CUIBattleLog.CAttachObject cLogAttach = new CUIBattleLog.CAttachObject();
			cLogAttach.itemRoot = Find( oLog, "ItemRoot" ).transform;
			cLogAttach.itemObject = Make( oPrefabs, "BattleLogItem" );
			cLogAttach.dispButton = Find( oLog, "DispButton" ).GetComponent<UIButton>();
			cLogAttach.buttonSpriteON = Find( oLog, "DispButton/On" ).GetComponent<UISprite>();
			cLogAttach.buttonSpriteOFF = Find( oLog, "DispButton/Off" ).GetComponent<UISprite>();
			CUIBattleLog.CSettingParam cLogSetting = new CUIBattleLog.CSettingParam();
			cLogSetting.miniIconNames = new string[0];
			Serialize( oLog.AddComponent<CUIBattleLog>(), "_cAttach", cLogAttach, "_cSettingParam", cLogSetting );
			for( int i = 0; i < 4; i++ )
			{
				MakeAll( oUI, string.Format( "Anchor_Right/UI_EmotionButton/Emotions/Emo_{0:D2}/Icon: UISprite", i ) );
			}
			MakeAll( oUI, "Anchor_Right/UI_EmotionButton/Emotions: TweenPosition", "Anchor_Right/UI_EmotionButton: CUIEmotionButton",
				"Anchor_Right/UI_CameraModeButton/Button/Icon: UISprite", "Anchor_Right/UI_CameraModeButton: CUICameraControllButton" );
			MakeMinimap( oPrefabs, Make( oUI, "Anchor_Top/UI_Minimap" ) );
			MakeAll( oUI,
				"Anchor_Top/UI_VictoryGuage/TeamBattlePoint/BluePoint: UILabel", "Anchor_Top/UI_VictoryGuage/TeamBattlePoint/RedPoint: UILabel",
				"Anchor_Top/UI_VictoryGuage/TeamBattlePoint/RedTeamLock", "Anchor_Top/UI_VictoryGuage/TeamBattlePoint/StartEffect" );
			CUITeamBattlePoint cTeamPoint = Find( oUI, "Anchor_Top/UI_VictoryGuage/TeamBattlePoint" ).AddComponent<CUITeamBattlePoint>();
			Serialize( cTeamPoint, "m_lBluePoint", "BluePoint", "m_lRedPoint", "RedPoint", "m_goRedTeamLock", "RedTeamLock", "m_goStartEffect", "StartEffect" );
			foreach( string sSide in new string[]{ "Friend", "Enemy" } )
			{
				string sGuage = "Anchor_Top/UI_VictoryGuage/ForceGuage/" + sSide + "Guage";
				MakeAll( oUI, sGuage + ": UISprite", sGuage + "/" + sSide + "Guage_Front: UISprite CUIGuageBarController", sGuage + "/GetTowerEffect", sGuage + "/EndEffect" );
			}
			MakeAll( oUI, "Anchor_Top/UI_VictoryGuage/ForceGuage/Frame/centerlight", "Anchor_Top/UI_VictoryGuage/ForceGuage: CUIForceGuage",
				"Anchor_Top/UI_VictoryGuage/BossGuage/HPGuage_Back/HPGuage_Front: UISprite", "Anchor_Top/UI_VictoryGuage/BossGuage/Frame/GuageFrame/NameFrame/Unit_Illust: UITexture",
				"Anchor_Top/UI_VictoryGuage/BossGuage: CUIBossGuage", "Anchor_Top/UI_VictoryGuage/SubjugationGuage: CUISubjugationGauge",
				"Anchor_Top/UI_VictoryGuage/VictoryConditionLabel: UILabel" );
			// The gauges a battle mode shows are hidden in the scene; the manager wakes them as it starts.
			foreach( string sGuage in new string[]{ "ForceGuage", "BossGuage", "SubjugationGuage" } )
			{
				Find( oUI, "Anchor_Top/UI_VictoryGuage/" + sGuage ).SetActive( false );
			}
			MakeAll( oUI, "Anchor_Top/UI_VictoryGuage: CUIVictoryGuageManager" );
			MakeTelop( oUI );
			for( int i = 1; i <= 3; i++ )
			{
				MakeAll( oUI, string.Format( "UI_Battle_Stamp/base{0:D2}: UISprite", i ), string.Format( "UI_Battle_Stamp/base{0:D2}/Tap: UISprite", i ), string.Format( "UI_Battle_Stamp/base{0:D2}/Image: UISprite", i ) );
			}
			MakeAll( oUI, "UI_Battle_Stamp: CUIStampSelect" );
			MakeScoreBoard( oUI );
			MakePauseMenu( oUI );
			oUI.AddComponent<CGUIMan>();
			// Kept hidden in the scene: the panel wakes its objects as it starts.
			oUI.SetActive( false );
			oPanel.AddComponent<UIPanel>();
			oPanel.AddComponent<CUIBattlePanelManager>();
			oPanel.SetActive( true );
		}

		/// <summary>A unit stone's one-shot actions (sortie, skill and death effects).</summary>
		private static void MakeOneShotActions( GameObject oParent )
		{
			GameObject oActions = Make( oParent, "OneShotActions" );
			CUIUnitStoneOneShotActions cActions = oActions.AddComponent<CUIUnitStoneOneShotActions>();
			Blank( cActions, "m_OneShotGoSortieReady", "m_OneShotGoSortieSuccess", "m_OneShotGoSortieFailed", "m_OneShotSkillShotReady",
				"m_OneShotSkillShotSuccess", "m_OneShotSkillShotFailed", "m_OneShotSkillAutoShot", "m_OneShotSkillShotStoneTween", "m_OneShotDeathSlash",
				"m_OneShotDeathShot", "m_OneShotDeathStrike", "m_OneShotDeathMagic", "m_OneShotDeathBreath", "m_OneShotReloadUnit",
				"m_SlashTopSprite", "m_SlashBottomSprite", "m_spReloadUnitFrame", "m_ChangeFrameSprite" );
			MakeAll( oActions, "SortieAction/Frame: UISprite", "SortieAction/UnitIllust: UITexture" );
		}

		/// <summary>The minimap: small and big maps with their markers, the destination line, weapon timer.</summary>
		private static void MakeMinimap( GameObject oPrefabs, GameObject oMap )
		{
			MakeAll( oMap,
				"MarkerUI/WipedOutMarker", "MarkerUI/Stamp", "WeaponTimeLimit/Label: UILabel",
				"MinimapSmall/Frame/Map: UITexture", "MinimapSmall/Frame/MapRing: UISprite", "MinimapSmall/UI_MinimapCameraFree: UISprite",
				"MinimapSmall/Time/TimeGuage/LimitArrow", "MinimapSmall/Time/TimeGuage: UISprite", "MinimapSmall/Portal",
				"MinimapSmall/CameraUI", "MinimapSmall/PlayerUI", "MinimapSmall/GimmickUI", "MinimapSmall/Target_Blue", "MinimapSmall/Target_Red",
				"MinimapBig/MinimapBigBase/UI_MinimapWeaponRange: UISprite", "MinimapBig/MinimapBigBase: UITexture", "MinimapBig/UI_MinimapCameraFreeBig: UISprite",
				"MinimapBig/WeaponElectionLight", "MinimapBig/Portal", "MinimapBig/CameraUI", "MinimapBig/PlayerUI", "MinimapBig/GimmickUI",
				"Destination/DestinationPoint", "Destination/DestinationLine: LineRenderer" );
			GameObject oSmall = Find( oMap, "MinimapSmall" );
			oSmall.AddComponent<BoxCollider>();
			oSmall.AddComponent<UIButton>();
			CUIMinimapSmall cSmall = oSmall.AddComponent<CUIMinimapSmall>();
			MinimapMarkers( cSmall, oPrefabs, "Small" );
			cSmall.m_StampUIPrefab = Make( oPrefabs, "MinimapSmallStamp", typeof( UISprite ), typeof( CTimeAlphaZero ) );
			cSmall.m_PartyUIPrefab = Make( oPrefabs, "MinimapSmallParty", typeof( UISprite ) );
			cSmall.m_Target_BluePrefabs = Find( oSmall, "Target_Blue" );
			cSmall.m_Target_RedPrefabs = Find( oSmall, "Target_Red" );
			CUIMinimapBig cBig = Find( oMap, "MinimapBig" ).AddComponent<CUIMinimapBig>();
			MinimapMarkers( cBig, oPrefabs, "Big" );
			cBig.m_StampUIPrefab = Make( oPrefabs, "MinimapBigStamp", typeof( UISprite ), typeof( CTimeAlphaZero ) );
			cBig.m_PartyUIPrefab = Make( oPrefabs, "MinimapBigParty", typeof( UISprite ) );
			cBig.m_WipedOutUIPrefab = Make( oPrefabs, "MinimapWipedOut", typeof( UISprite ) );
			cBig.m_WipedOutMarkerTrans = Find( oMap, "MarkerUI/WipedOutMarker" ).transform;
			cBig.m_StampTrans = Find( oMap, "MarkerUI/Stamp" ).transform;
			CUIMinimapDestLineManager cDest = Find( oMap, "Destination" ).AddComponent<CUIMinimapDestLineManager>();
			cDest.m_DestinationPointPrefab = Make( Find( oMap, "Destination" ), "DestinationPointUI", typeof( UISprite ) );
			oMap.AddComponent<CUIMinimapManager>();
			// The big map is opened by a tap.
			cBig.gameObject.SetActive( false );
		}

		/// <summary>The markers a minimap shows: camera, player, gimmicks and portals.</summary>
		private static void MinimapMarkers( CUIMinimapBase cMap, GameObject oPrefabs, string sName )
		{
			cMap.m_CameraUIPrefab = Find( cMap.gameObject, "CameraUI" );
			cMap.m_PlayerUIPrefab = Find( cMap.gameObject, "PlayerUI" );
			cMap.m_GimmickUIPrefab = Find( cMap.gameObject, "GimmickUI" );
			cMap.m_PortalUIPrefab = Make( oPrefabs, "Minimap" + sName + "Portal", typeof( UISprite ) );
		}

		/// <summary>The battle's telops: time count, results, narrations, awards, missions, warnings.</summary>
		private static void MakeTelop( GameObject oUI )
		{
			GameObject oTelop = Make( oUI, "UI_Telop" );
			MakeAll( oTelop, "TelopPool: SpawnPool", "Bottom/Attacking", "Left", "Right",
				"Center/TimeSprite/TimeTen: UISprite TweenScale", "Center/TimeSprite/TimeOne: UISprite TweenScale", "Center/TimeSprite/TimeOneOnly: UISprite TweenScale",
				"Center/TimeSprite/TimesUp: TweenScale", "Center/TimeSprite/TimeFlash", "Center/TimeSprite: CUITelopTimeCount",
				"Center/ResultEffect/Victory", "Center/ResultEffect/Defeat", "Center/ResultEffect/Perfect", "Center/ResultEffect/GetTicket", "Center/GameStart",
				"Center/CautionMessage/Message: UILabel TweenAlpha", "Center/CautionMessage/Background: TweenAlpha",
				"ScreenEffect/Dying", "ScreenEffect/Pinch", "ScreenEffect/Attack", "Center/RespawnYourUnits/Narration",
				"Center/Mission/MissionFailure", "Center/Mission/MissionSuccess", "Center/Mission/MissionOccurrence",
				"Center/BattleAward/UI_BattlePointTicker/Dummy/FameLabel: UILabel", "Center/BattleAward/UI_BattlePointTicker/Dummy/PointLabel: UILabel",
				"Center/BattleAward/UI_BattlePointTicker/Dummy/Emblem: UISprite", "Center/BattleAward/UI_BattlePointTicker/Dummy/PlayerKillName: UILabel",
				"Center/BattleAward/UI_BattlePointTicker/Dummy/PlayerKillName/KillLabel: UILabel", "Center/BattleAward/UI_BattlePointTicker/Dummy/Explanation: UILabel",
				"Center/Narration/Dummy/NarrationLabel: UILabel", "Center/Narration/Dummy/NarrationLabel/UnitIllust: UITexture",
				"Center/Narration/Dummy/KilledLabel: UILabel", "Center/Narration/Dummy/KilledLabel/UnitIllust: UITexture",
				"NarrationPop/Left/West", "NarrationPop/Right/East", "Center/Warning", "Center/Aggregate", "Center/Last60Second",
				"Center/UseSkillAction/Dummy/UnitIllust: UITexture", "Center/UseSkillAction/Dummy/NameLabel: UILabel", "PointGetAnim/UI_BattlePoint",
				"EnemyCrushing/Object/DeathPartyname: UILabel", "Center/Narration/Dummy/KilledLabel/NameLabel: UILabel",
				"Center/Narration/Effect/Friendly", "Center/Narration/Effect/Enemy", "Center/Narration/Effect/Other",
				"Center/PointExceed/Blue/telop_gauge/BPLabel: UILabel", "Center/PointExceed/Red/telop_gauge/BPLabel: UILabel",
				"NarrationPop/Left/West/Main/Label: UILabel", "NarrationPop/Left/West/Main/GimmickIcon: UISprite",
				"NarrationPop/Right/East/Main/Label: UILabel", "NarrationPop/Right/East/Main/GimmickIcon: UISprite", "Center/Aggregate/FameLabel: UILabel" );
			GameObject oIllust = Make( oTelop, "EnemyCrushing/Object/UI_UnitFrameIllust" );
			MakeAll( oIllust, "Unit_Illust: UITexture", "Frame: UISprite", "SkillGuage: UISprite" );
			Serialize( oIllust.AddComponent<CUIUnitStoneIllust>(), "m_UnitIllustTexture", "Unit_Illust", "m_Frame", "Frame", "m_SkillGuageSprite", "SkillGuage",
				"m_AttackMaskMaterial", new Material( Shader.Find( "UnitMask" ) ), "m_RangeMaskMaterial", new Material( Shader.Find( "UnitMask" ) ), "m_SupportMaskMaterial", new Material( Shader.Find( "UnitMask" ) ) );
			MakeOneShotActions( Find( oTelop, "EnemyCrushing/Object" ) );
			MakeAll( oTelop, "EnemyCrushing: CUICrushingTelop" );
			oTelop.AddComponent<CUITelop>();
		}

		/// <summary>The score board: both teams' rows and its frames.</summary>
		private static void MakeScoreBoard( GameObject oUI )
		{
			GameObject oBoard = Make( oUI, "UI_ScoreBoard" );
			MakeAll( oBoard, "Anchor_Center/BoardMain/Frame/Frame10", "Anchor_Center/BoardMain/Frame/Frame20", "Anchor_Center/BoardMain/Frame/Frame30", "Anchor_Center/BoardMain/Frame/AceCrown" );
			for( int i = 0; i < 15; i++ )
			{
				foreach( string sTeam in new string[]{ "West", "East" } )
				{
					string sItem = string.Format( "Anchor_Center/BoardMain/BoardItemsArea/{0}ItemList/{0}_{1:D2}", sTeam, i );
					MakeAll( oBoard, sItem + "/Name: UILabel", sItem + "/TotalPt: UILabel", sItem + ": CUIScoreBoardItem" );
				}
			}
			MakeAll( oBoard, "Anchor_Left/ScoreBoardOpen", "Anchor_Left/MyDetailPoint",
				"Anchor_Center/BoardMain/UI_DetailPoint/BattlePt/Label: UILabel", "Anchor_Center/BoardMain/UI_DetailPoint/CapturePt/Label: UILabel",
				"Anchor_Center/BoardMain/UI_DetailPoint/SkillPt/Label: UILabel", "Anchor_Center/BoardMain/UI_DetailPoint/EtcPt/Label: UILabel",
				"Anchor_Center/BoardMain/UI_DetailPoint: CUIPlayerDetailPoint" );
			oBoard.AddComponent<CUIScoreBoard>();
		}

		/// <summary>The pause menu: its open button and windows (main, operation, gimmick, mission, retire).</summary>
		private static void MakePauseMenu( GameObject oUI )
		{
			GameObject oMenu = Make( oUI, "UI_PauseMenu" );
			MakeAll( oMenu, "Anchor_Right/MenuButton: UIEventTrigger", "Anchor_Right/CloseInvisibleButton: UIButton",
				"Anchor_Center/MenuWindow/MainMenuWindow/Button0: UIButton", "Anchor_Center/MenuWindow/MainMenuWindow/Button1: UIButton",
				"Anchor_Center/MenuWindow/MainMenuWindow/Button2: UIButton", "Anchor_Center/MenuWindow/MainMenuWindow/Button3: UIButton",
				"Anchor_Center/MenuWindow/MainMenuWindow/BackButton: UIButton", "Anchor_Center/MenuWindow/OperationWindow",
				"Anchor_Center/MenuWindow/GimmickWindow", "Anchor_Center/MenuWindow/MissionWindow", "Anchor_Center/MenuWindow/RetireWindow",
				"Anchor_Center/MenuWindow/CommonParts/BackButton: UIButton", "Anchor_Center/MenuWindow/CommonParts/Title/Label: UILabel" );
			oMenu.AddComponent<CUIPauseMenu>();
		}

		/// <summary>
		/// What draws the field: the fog of war, the common field objects (hp bars, names, icons, the
		/// destination flag, target lines), the parties' and units' sprites, stamps and map gimmicks, each
		/// cloned from its blank prefab kept under an inactive holder.
		/// </summary>
		private static void MakeFieldRender()
		{
			GameObject oPrefabs = s_oBattlePrefabs = Make( null, "BattlePrefabs" );
			GameObject oFog = Make( null, "OrdFogOfWar" );
			MakeAll( oFog, "FogMain: COrdFogOfWarFogLight", "FogArea: COrdFogOfWarFogArea" );
			oFog.AddComponent<COrdFogOfWarController>();
			Activate( oFog );

			Activate( Make( null, "RenderParam", typeof( CRenderParam ) ) );
			GameObject oRender = GameObject.Find( "RenderManager" );
			oRender.AddComponent<CStampManager>();
			oRender.AddComponent<CMapGimmickManager>();

			GameObject oField = Make( oRender, "RM_CommonFieldObject" );
			oField.SetActive( false );
			MakeAll( oField,
				"2DObject/CommonFieldObjectPool", "2DObject/PartyHpBar", "2DObject/PartyName", "2DObject/AbnormalStatusIcon",
				"2DObject/EmotionIcon", "2DObject/GimmickIcon", "2DObject/SortieManaValue", "2DObject/Stamp",
				"2DObject/AceCrown/FriendCrown", "2DObject/AceCrown/EnemyCrown", "2DObject/PartyPosIcon/BossPosIcon",
				"2DObject/AttackArrow/MyPlayerPosition", "2DObject/AttackArrow/EnemyPosition",
				"3DObject/TargetLine", "3DObject/EnemySkillRange",
				"3DObject/PlayerAttackRangeCircle/UI_PlayerAttackRangeCircle/RangeSprite: tk2dSprite",
				"3DObject/PlayerAttackRangeCircle/UI_PlayerAttackRangeCircle: CPlayerAttackRangeRender" );
			CTargetLineController cTargetLine = oField.transform.Find( "3DObject/TargetLine" ).gameObject.AddComponent<CTargetLineController>();
			cTargetLine.MaterialPlayerLine = new Material( Shader.Find( "TargetLine" ) );
			cTargetLine.MaterialEnemyLine = new Material( Shader.Find( "TargetLine" ) );
			CBattleField2DObjectsManager c2D = oField.AddComponent<CBattleField2DObjectsManager>();
			c2D.m_PartyHpBar = Make( oPrefabs, "PartyHpBar" );
			MakeAll( c2D.m_PartyHpBar, "Object/Bar: UISprite", "Object/BackGround01: UISprite", "Object/BackGround02: UISprite", "Object/BackGround03: UISprite", "Object/BackGround04: UISprite",
				"Object/BackGround01/Bar: UISprite", "Object/BackGround02/Bar: UISprite", "Object/BackGround03/Bar: UISprite", "Object/BackGround04/Bar: UISprite" );
			c2D.m_PartyHpBar.AddComponent<CPartyHpBar>();
			c2D.m_tmpPartynameObject = Make( oPrefabs, "PartyName" );
			MakeAll( c2D.m_tmpPartynameObject, "Label: UILabel" );
			c2D.m_AbnormalStatusIcon = Make( oPrefabs, "AbnormalStatusIcon" );
			MakeAll( c2D.m_AbnormalStatusIcon, "StatusIcon: UISprite TweenAlpha CAbnormalStatusIcon" );
			c2D.m_tmpPartyEmotionIconObject = Make( oPrefabs, "PartyEmotionIcon", typeof( CSetPartyPos ) );
			MakeAll( c2D.m_tmpPartyEmotionIconObject, "Icon: UISprite" );
			c2D.m_tmpGimmickIcon = Make( oPrefabs, "GimmickIcon" );
			MakeAll( c2D.m_tmpGimmickIcon, "Sprite: UISprite" );
			c2D.m_tmpSortieManaValue = Make( oPrefabs, "SortieManaValue" );
			MakeAll( c2D.m_tmpSortieManaValue, "Label: UILabel", "AtkLabel: UILabel" );
			c2D.m_GimmickInfo = Make( oPrefabs, "GimmickInfo" );
			c2D.m_goBattlePoint = Make( oPrefabs, "BattlePoint" );
			c2D.m_goDamageValueLabel = Make( oPrefabs, "DamageValueLabel" );
			CBattleField3DObjectsManager c3D = oField.AddComponent<CBattleField3DObjectsManager>();
			c3D.m_DestinationPointFlag = Make( oPrefabs, "DestinationPoint" );
			MakeAll( c3D.m_DestinationPointFlag, "DestinationPointFlag", "DestinationTrail: CRenderMarchLine", "SubMarchLine: CRenderMarchLine" );
			c3D.m_DestinationPointFlag.AddComponent<CDestinationPointController>();
			c3D.m_goMoveTarget = Make( oPrefabs, "MoveTarget" );
			c3D.m_goEnemySkillRange = Make( oPrefabs, "EnemySkillRange" );
			oField.AddComponent<CCommonFieldObject>();
			oField.SetActive( true );

			GameObject oCharacter = Make( oRender, "RM_Character" );
			oCharacter.SetActive( false );
			MakeAll( oCharacter, "SkillRange/SkillMesh: CSkillRangeMeshRenderer", "SkillRange: MeshFilter MeshRenderer CSkillRangeRender" );
			CCharacterManager cCharacter = oCharacter.AddComponent<CCharacterManager>();
			cCharacter.m_goPartyTemplate = Make( oPrefabs, "Party" );
			MakeAll( cCharacter.m_goPartyTemplate, "PartyCircle: tk2dSprite", "UnitArea: tk2dSprite", "PartyPoint: tk2dSprite" );
			Serialize( cCharacter.m_goPartyTemplate.AddComponent<CPartyData>(), "m_spPartyCircle", "PartyCircle", "m_spUnitArea", "UnitArea", "m_spPartyPoint", "PartyPoint" );
			cCharacter.m_SpriteTemplatePrefab = Make( oPrefabs, "Character" );
			MakeAll( cCharacter.m_SpriteTemplatePrefab, "Sprite: tk2dSprite CSpriteData" );
			cCharacter.m_SpriteTemplatePrefab.AddComponent<CCharacterController>();
			oCharacter.SetActive( true );
		}

		/// <summary>
		/// A battle map's scenes: the facility scene (portals, towers, the quest setting) and the map scene
		/// (the ground), each a root named after its scene, as the client finds them.
		/// </summary>
		private static void OnBattleSceneLoaded( string sScene )
		{
			if( CMenuMan.Instance != null && CMenuMan.Instance.BattleGuide != null )
			{
				CMenuMan.Instance.BattleGuide.SetActive( false );
			}
			foreach( MMapMasterData cMap in MMapMaster.Instance )
			{
				if( sScene == LastPathName( cMap.Id_facility ) )
				{
					MakeFacilityScene( sScene, cMap );
					return;
				}
				if( sScene == LastPathName( cMap.Id_map ) )
				{
					MakeMapScene( sScene );
					return;
				}
			}
		}

		/// <summary>
		/// The facility scene: the two teams' portals, each with its fifteen gates, and for a quest's map the
		/// quest setting (one party a team, the enemy's deck from the master data, the missions the quest's
		/// master row names).
		/// </summary>
		private static void MakeFacilityScene( string sScene, MMapMasterData cMap )
		{
			GameObject oRoot = Make( null, sScene );
			MakePortal( oRoot, "Portal_West", eTEAMID.WEST_TEAM, new Vector3( -60, 0, 0 ) );
			MakePortal( oRoot, "Portal_East", eTEAMID.EAST_TEAM, new Vector3( 60, 0, 0 ) );
			if( cMap.Quest_id > 0 )
			{
				// Made in the editor, which fills the towers and portals (Reset).
				GameObject oQuest = Make( oRoot, "QuestSetting" );
				oQuest.SetActive( false );
				CQuestSetting cQuest = oQuest.AddComponent<CQuestSetting>();
				cQuest.Reset();
				cQuest.m_iMaxTower = 0;
				for( int i = 0; i < cQuest.m_peParties.Length; i++ )
				{
					cQuest.m_peParties[i] = new CPartySetting();
					cQuest.m_peParties[i].m_iPartyID = i;
					cQuest.m_peParties[i].m_eTeam = ( i < 15 ) ? eTEAMID.WEST_TEAM : eTEAMID.EAST_TEAM;
					cQuest.m_peParties[i].m_bUseMasterDataDeck = true;
					cQuest.m_peParties[i].m_bBirthPortal = true;
				}
				for( int i = 0; i < cQuest.m_peMissions.Length; i++ )
				{
					cQuest.m_peMissions[i] = new CMissionSetting();
					cQuest.m_peSubMissions[i] = new CMissionSetting();
				}
				oQuest.SetActive( true );
			}
			Activate( oRoot );
		}

		/// <summary>A team's portal: its centre (with a blank model) and the gates G00-G14 its parties leave from.</summary>
		private static void MakePortal( GameObject oRoot, string sName, eTEAMID eTeam, Vector3 vPos )
		{
			GameObject oPortal = Make( oRoot, sName );
			oPortal.SetActive( false );
			oPortal.transform.localPosition = vPos;
			Make( oPortal, "Center/Model", typeof( Ord.Client.Render.CPortalController ) );
			for( int i = 0; i < 15; i++ )
			{
				float fAngle = i * Mathf.PI * 2 / 15;
				Make( oPortal, string.Format( "G{0:00}", i ) ).transform.localPosition = new Vector3( Mathf.Cos( fAngle ) * 8, 0, Mathf.Sin( fAngle ) * 8 );
			}
			oPortal.AddComponent<CObjPortal>().m_eTeam = eTeam;
			oPortal.SetActive( true );
		}

		/// <summary>The map scene: flat ground to stand on, and the map setting.</summary>
		private static void MakeMapScene( string sScene )
		{
			GameObject oRoot = Make( null, sScene, typeof( CMapSetting ), typeof( CUIMinimapSetting ) );
			BoxCollider cGround = Make( oRoot, "Collision/Ground", typeof( BoxCollider ) ).GetComponent<BoxCollider>();
			cGround.size = new Vector3( 400, 1, 400 );
			cGround.center = new Vector3( 0, -0.5f, 0 );
			Activate( oRoot );
		}

		/// <summary>The last part of a scene path.</summary>
		private static string LastPathName( string sPath )
		{
			int iEnd = sPath.LastIndexOf( "/" );
			return ( iEnd != -1 ) ? sPath.Remove( 0, iEnd + 1 ) : sPath;
		}

		/// <summary>
		/// Sets serialized fields of the component as its prefab's data does: each name is followed by its
		/// value, or by the path of the child whose object (or component of the field's type) it references.
		/// </summary>
		private static void Serialize( Component cComponent, params object[] aoFieldAndValue )
		{
			for( int i = 0; i < aoFieldAndValue.Length; i += 2 )
			{
				System.Reflection.FieldInfo fi = cComponent.GetType().GetField( (string)aoFieldAndValue[i], System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic );
				object oValue = aoFieldAndValue[i + 1];
				if( oValue is string && fi.FieldType != typeof( string ) )
				{
					Transform tChild = cComponent.transform.Find( (string)oValue );
					oValue = ( fi.FieldType == typeof( GameObject ) ) ? (object)tChild.gameObject : tChild.GetComponent( fi.FieldType );
				}
				fi.SetValue( cComponent, oValue );
			}
		}

		/// <summary>
		/// Sets the named serialized fields of the component to blank art, as its prefab holds them: an
		/// object (or a component of the field's type) on a child named after the field, an empty array.
		/// </summary>
		private static void Blank( Component cComponent, params string[] asField )
		{
			foreach( string sField in asField )
			{
				System.Reflection.FieldInfo fi = cComponent.GetType().GetField( sField, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic );
				object oValue;
				if( fi.FieldType.IsArray )
				{
					oValue = Array.CreateInstance( fi.FieldType.GetElementType(), 0 );
				}
				else
				{
					GameObject oChild = Make( cComponent.gameObject, sField.Substring( sField.IndexOf( '_' ) + 1 ) );
					oValue = ( fi.FieldType == typeof( GameObject ) ) ? (object)oChild : ( oChild.GetComponent( fi.FieldType ) ?? oChild.AddComponent( fi.FieldType ) );
				}
				fi.SetValue( cComponent, oValue );
			}
		}
	}

	/// <summary>
	/// A button of a section's prefab wired to the section: a click calls the shown section's method of that
	/// name (CSect_Base.CallMethod, as the prefab's other scripts call the sections).
	/// </summary>
	public class COrdHostSectButton : MonoBehaviour
	{
		public string m_sMethod;

		public void OnClick()
		{
			CMenuMan.Instance.CurrentSect.CallMethod( m_sMethod );
		}
	}
}
