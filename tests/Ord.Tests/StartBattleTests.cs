using System;
using System.Text.RegularExpressions;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Common.Enum;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// Battles through the start, played as a player plays them from the home town: the battle runs frame by
	/// frame on the offline field or the game server's stand-in, to its result screens and back.
	/// </summary>
	public class StartBattleTests
	{
		private const string MODE = "UI Root/MenuPanel/BattleMode/";
		private const string RESULT = "UI Root/MenuPanel/BattleResult/";
		private const string SKIP = "click " + RESULT + "Header/SkipButton";

		/// <summary>The battle mode's button; on the mode's first choice its commentary shows first, closed.</summary>
		private static void ChooseMode(StartPlay cPlay, string sButton)
		{
			cPlay.Tap("Hometown Root/3DUI_Hometown/UI_NamePlate_Gate/Sprite");
			Assert.True(StartPlay.Until(() => StartPlay.In("CSect_BattleMode")));
			cPlay.Click(MODE + "UI_Home_BattlemodeSelect/" + sButton);
			if (StartPlay.Shows(MODE + "UI_Home_BattlemodeCommentary"))
			{
				cPlay.Click(MODE + "UI_Home_BattlemodeCommentary/CloseButton");
				cPlay.Click(MODE + "UI_Home_BattlemodeSelect/" + sButton);
			}
		}

		/// <summary>The battle's frames (its clock) until it ends, then the result's section.</summary>
		private static void FightTo(string sBattle, string sResult)
		{
			Assert.True(StartPlay.Until(() => StartPlay.In(sBattle)));
			Assert.True(ClientScene.RunUntil(() => !StartPlay.In(sBattle), 40000));
			Assert.True(StartPlay.Until(() => StartPlay.In(sResult)), "not " + sResult + ": " + CMenuMan.Instance.NowSect);
		}

		/// <summary>
		/// A click on a battle's button once it shows: the connection to the field stays open through the battle,
		/// so no wait for it.
		/// </summary>
		private static void Press(StartPlay cPlay, string sPath)
		{
			Assert.True(StartPlay.Until(() => StartPlay.Shows(sPath)), "never shown: " + sPath);
			cPlay.Do("click " + sPath);
		}

		/// <summary>
		/// The player's push (a click or a tap) again, two seconds apart, until it is done: a result's first pushes
		/// end its counts, the next one leaves it.
		/// </summary>
		private static void PushUntil(StartPlay cPlay, string sCommand, Func<bool> fDone)
		{
			Assert.True(StartPlay.Until(() =>
			{
				if (!fDone())
				{
					cPlay.Do(sCommand);
					ClientScene.RunUntil(fDone, 120);
				}
				return fDone();
			}), sCommand + ": not done in " + CMenuMan.Instance.NowSect);
		}

		/// <summary>The player's fire craft materials, as the player-data server last sent them.</summary>
		private static int FireMaterials()
		{
			Ord.Common.PlayerData.PlayerDataItem cItems = CCLConnect.Listener.ItemData;
			int i = Array.IndexOf(cItems.ary_mid, (int)eITEM.CRAFT_MATERIAL_FIRE);
			return (i < 0) ? 0 : cItems.ary_value[i];
		}

		/// <summary>
		/// The gate's quest map lists the quests; the first one's sortie starts its battle on the offline field,
		/// which the pause menu stops and its back-to-battle runs on, to its end; the result shows the score and
		/// the quest's rewards (craft materials, stored by the player-data server), then the quest map, and home.
		/// </summary>
		[Fact]
		public void QuestFromTheHomeTownToItsResultAndBack()
		{
			const string PAUSE = "UI Root/SharePartsPanel/Theater/UI_QuestTheater/PauseMenu/";
			const string MATERIALS = "UI Root/MenuPanel/MenuParts/MaterialGetWindow/";
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				int iFire = FireMaterials();
				ChooseMode(cPlay, "Quest_Sprite");
				cPlay.Click("UI Root/MenuPanel/Quest/UI_QuestChoice/Change_Tree/ScrollView/ChapterChoice/1");
				Assert.True(StartPlay.Until(() => StartPlay.Shows("WorldMap Root/ChapterTemp/Story/0") && StartPlay.Idle()));
				FrameLoop.RunFrames(60);
				cPlay.Do("tap WorldMap Root/ChapterTemp/Story/0");
				cPlay.Click("UI Root/MenuPanel/Quest/UI_QuestDetail/SortieSprite");
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_BattleQuest4") && StartPlay.Shows("OfflineField")));
				Press(cPlay, PAUSE + "MenuButton");
				FrameLoop.RunFrames(30);
				Assert.False(StartPlay.Shows("OfflineField"));
				Press(cPlay, PAUSE + "MenuWindow/Select0");
				Assert.True(StartPlay.Shows("OfflineField") && StartPlay.In("CSect_BattleQuest4"));

				FightTo("CSect_BattleQuest4", "CSect_QuestResult2");
				Assert.True(StartPlay.Until(() => StartPlay.Label("UI Root/MenuPanel/QuestResult/UI_quest_result02/Result/WL/Value") == "Victory"));
				PushUntil(cPlay, "tap", () => StartPlay.Shows(MATERIALS));
				Assert.Equal("10", StartPlay.Label(MATERIALS + "Window/Material1/Number"));
				Assert.Equal(iFire + 10, FireMaterials());
				PushUntil(cPlay, "tap", () => StartPlay.In("CSect_BattleQuest2"));
				PushUntil(cPlay, "click UI Root/SharePartsPanel/Header/HomeButton", () => StartPlay.In("CSect_HomeTown"));
			}
		}

		/// <summary>
		/// A training battle from the deck organize's training window: the battle on the offline field against
		/// the NPCs, the battle result's screens, back to the deck.
		/// </summary>
		[Fact]
		public void TrainingBattleFromTheDeckToItsResultAndBack()
		{
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				cPlay.Tap("Hometown Root/3DUI_Hometown/UI_NamePlate_Facility/Sprite");
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_DeckOrganize")));
				cPlay.Click("UI Root/MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Graph/Training_Sprite/Label");
				cPlay.Click("UI Root/MenuPanel/DeckEdit/UI_DeckEdit/UI_Training/GoBattle");
				FightTo("CSect_BattleWorld", "CSect_BattleResult1");
				const string ROWS = RESULT + "Ranking/Item0{0}/RankBoard/Frame/Default/Name/UserName";
				Assert.True(StartPlay.Until(() => StartPlay.Label(string.Format(ROWS, 0)) == "Player" && StartPlay.Label(string.Format(ROWS, 1)) == "NPC 1"));
				PushUntil(cPlay, SKIP, () => StartPlay.In("CSect_BattleResult_MyPerformance"));
				Assert.True(StartPlay.Until(() => StartPlay.Label(RESULT + "Performance/PlayerName/UserName") == "Player"));
				PushUntil(cPlay, SKIP, () => StartPlay.In("CSect_DeckOrganize"));
			}
		}

		/// <summary>
		/// A world battle from the battle gate: matched by the control center's stand-in, fought on the game
		/// server's stand-in (005's handlers) with the NPCs its assignor gives, the battle result's screens, home.
		/// </summary>
		[Fact]
		public void WorldBattleFromTheHomeTownToItsResultAndBack()
		{
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				ChooseMode(cPlay, "WorldBattle_Sprite");
				cPlay.Click("UI Root/SharePartsPanel/GuideWorldBattleWindow/UI_GuideWorldBattleWindow/List/Buttons/Select_Yes");
				FightTo("CSect_BattleWorld", "CSect_BattleResult1");
				Assert.True(StartPlay.Until(() => StartPlay.Label(RESULT + "Ranking/Item00/RankBoard/Frame/Default/Name/UserName") == "Player"));
				PushUntil(cPlay, SKIP, () => StartPlay.In("CSect_BattleResult_MyPerformance"));
				PushUntil(cPlay, SKIP, () => StartPlay.In("CSect_BattleResult_WorldPersonal_GodLevel"));
				Regex cWinOrLoss = new Regex("^(Victory|Perfect|Defeat)$");
				Assert.True(StartPlay.Until(() => cWinOrLoss.IsMatch(StartPlay.Label(RESULT + "Personal/GodLevelResult_New/Evaluate base/WL/Value") ?? "")));
				PushUntil(cPlay, SKIP, () => StartPlay.Shows(RESULT + "Personal/Rematch/ReturnButton"));
				PushUntil(cPlay, "click " + RESULT + "Personal/Rematch/ReturnButton", () => StartPlay.In("CSect_HomeTown"));
				// The god level's experience the game server's result gives (for the win or loss and the place), stored
				// on the account, as the home town's player data brings it.
				Assert.True(StartPlay.Until(() => CCLConnect.Listener.PlayerData.pt_godlevel_exp > 0));
			}
		}
	}
}
