using System;
using System.IO;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Common.Enum;
using Ord.Component;
using Ord.Component.GameSystem;
using OrdHost;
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
		/// <summary>The home town, as the README's run reaches it (the day's challenges closed).</summary>
		private static void ToTheHomeTown()
		{
			ClientScene.Reset();
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.SETTING;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OTHER);
			CStartUp_AssetBundle.s_bLoadVersion = false;
			COrdHost.Start(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), ClientScene.SaveFolder);
			FrameLoop.RunFrames(600);
			// A new process holds no game-server data: a battle an earlier test left open (the start's world
			// battle stops in its field) is left as the field's leave does.
			int iUserID = CCLConnect.Listener.PlayerData.user_id ?? 0;
			if (ServerData.Instance.m_GameParamMgr.TryGetFieldNo(iUserID, out int iFieldNo))
			{
				ServerData.Instance.RemoveUserData(iUserID);
				FieldCtrl.Instance.RemoveOfflienField(iFieldNo);
				typeof(CCLConnect).Assembly.GetType("Ord.Client.Network.COfflineField").GetMethod("DestroyObject").Invoke(null, null);
			}
			Play("tap\nframes 200\nclick UI Root/SharePartsPanel/WebView/WebViewController/CloseButton\ntap\nframes 300\n" +
				"click UI Root/SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/BG\nframes 60\n");
		}

		private static string Play(string sCommands)
		{
			StringWriter cOut = new StringWriter();
			COrdHostCommand.Run(new StringReader(sCommands), cOut);
			return cOut.ToString();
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
		/// which runs to its end; the result shows the score and the quest's rewards (craft materials, stored by
		/// the player-data server), then the quest map, and home.
		/// </summary>
		[Fact]
		public void QuestFromTheHomeTownToItsResultAndBack()
		{
			ToTheHomeTown();
			int iFire = FireMaterials();
			Play("tap Hometown Root/3DUI_Hometown/UI_NamePlate_Gate/Sprite\nframes 200\n" +
				"click UI Root/MenuPanel/BattleMode/UI_Home_BattlemodeSelect/Quest_Sprite\nframes 30\n" +
				"click UI Root/MenuPanel/BattleMode/UI_Home_BattlemodeCommentary/CloseButton\nframes 30\n" +
				"click UI Root/MenuPanel/BattleMode/UI_Home_BattlemodeSelect/Quest_Sprite\nframes 200\n" +
				"click UI Root/MenuPanel/Quest/UI_QuestChoice/Change_Tree/ScrollView/ChapterChoice/1\nframes 100\n" +
				"tap WorldMap Root/ChapterTemp/Story/0\nframes 100\n" +
				"click UI Root/MenuPanel/Quest/UI_QuestDetail/SortieSprite\nframes 300\n");
			Assert.Equal("CSect_BattleQuest4", CMenuMan.Instance.NowSect);
			Assert.True(ClientScene.RunUntil(() => CMenuMan.Instance.NowSect == "CSect_QuestResult2", 40000));
			string sResult = Play("frames 400\nscreen\ntap\nframes 60\nscreen\ntap\nframes 60\ntap\nframes 500\nclick UI Root/SharePartsPanel/Header/HomeButton\nframes 200\n");

			Assert.Contains("UI_quest_result02/Result/WL/Value | Victory", sResult);
			Assert.Contains("MaterialGetWindow/Window/Material1/Number | 10", sResult);
			Assert.Equal(iFire + 10, FireMaterials());
			Assert.Equal("CSect_HomeTown", CMenuMan.Instance.NowSect);
		}

		/// <summary>
		/// A training battle from the deck organize's training window: the battle on the offline field against
		/// the NPCs, the battle result's screens, back to the deck.
		/// </summary>
		[Fact]
		public void TrainingBattleFromTheDeckToItsResultAndBack()
		{
			ToTheHomeTown();
			// TEMP until h-deck's plates are in main
			Transform tPlate = GameObject.Find("Hometown Root").transform.Find("3DUI_Hometown/UI_NamePlate_Facility");
			if (tPlate.Find("Sprite").GetComponent<BoxCollider>() == null) { tPlate.localPosition = new Vector3(200, 0, 0); tPlate.Find("Sprite").gameObject.AddComponent<BoxCollider>().size = new Vector3(40, 20, 40); }
			Play("tap Hometown Root/3DUI_Hometown/UI_NamePlate_Facility/Sprite\nframes 200\n" +
				"click UI Root/MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Graph/Training_Sprite/Label\nframes 30\n" +
				"click UI Root/MenuPanel/DeckEdit/UI_DeckEdit/UI_Training/GoBattle\nframes 300\n");
			Assert.Equal("CSect_BattleWorld", CMenuMan.Instance.NowSect);
			Assert.True(ClientScene.RunUntil(() => CMenuMan.Instance.NowSect == "CSect_BattleResult1", 40000));
			string sSkip = "click UI Root/MenuPanel/BattleResult/Header/SkipButton\nframes 100\n";
			string sResult = Play("frames 400\nscreen\n" + sSkip + "frames 300\nscreen\n" + sSkip + sSkip + "frames 300\nscreen\n");
			Assert.Contains("BattleResult/Ranking/Item00/RankBoard/Frame/Default/Name/UserName | Player", sResult);
			Assert.Contains("BattleResult/Ranking/Item01/RankBoard/Frame/Default/Name/UserName | NPC 1", sResult);
			Assert.Contains("BattleResult/Performance/PlayerName/UserName | Player", sResult);
			Assert.Equal("CSect_DeckOrganize", CMenuMan.Instance.NowSect);
		}
	}
}
