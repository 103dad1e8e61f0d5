using System;
using System.IO;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Common.Enum;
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
	}
}
