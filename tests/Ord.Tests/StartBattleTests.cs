using System;
using System.IO;
using Ord.Client;
using Ord.Client.Battle;
using Ord.Client.Menu;
using Ord.Client.PlayerData;
using Ord.Common;
using OrdHost;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// Battles through the start: entered the way the client enters them, run frame by frame on the
	/// offline field or the game server's stand-in, to their result screens.
	/// </summary>
	public class StartBattleTests
	{
		private static void Start()
		{
			ClientScene.Reset();
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.SETTING;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OTHER);
			CStartUp_AssetBundle.s_bLoadVersion = false;
			COrdHost.Start(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), ClientScene.SaveFolder);
			FrameLoop.RunFrames(600);
		}

		/// <summary>The commands' output, printed.</summary>
		private static string Play(string sCommands)
		{
			StringWriter cOut = new StringWriter();
			COrdHostCommand.Run(new StringReader(sCommands.Replace(";", "\n")), cOut);
			System.Console.WriteLine(cOut.ToString());
			return cOut.ToString();
		}

		[Fact]
		public void QuestFromTheHomeTown()
		{
			Start();
			Play("tap;frames 200;click UI Root/SharePartsPanel/WebView/WebViewController/CloseButton;tap;frames 300;click UI Root/SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/BG;frames 60");
			Play("tap Hometown Root/3DUI_Hometown/UI_NamePlate_Gate/Sprite;frames 200;screen;click UI Root/MenuPanel/BattleMode/UI_Home_BattlemodeSelect/Quest_Sprite;frames 30;click UI Root/MenuPanel/BattleMode/UI_Home_BattlemodeCommentary/CloseButton;frames 30;click UI Root/MenuPanel/BattleMode/UI_Home_BattlemodeSelect/Quest_Sprite;frames 200");
			Play("click UI Root/MenuPanel/Quest/UI_QuestChoice/Change_Tree/ScrollView/ChapterChoice/1;frames 100");
			{ var cam = Camera.main; var g = GameObject.Find("WorldMap Root/ChapterTemp/Story/0"); var v = cam.WorldToScreenPoint(g.transform.position); RaycastHit h; bool b = Physics.Raycast(cam.ScreenPointToRay(v - new Vector3(0, 10, 0)), out h);
			  var q = CMenuMan.Instance.GetGUIParts("MenuPanel/Quest").GetComponent<CQuest>();
			  System.Console.WriteLine("DBG cam=" + cam.name + " v=" + v + " hit=" + b + " " + (b ? h.collider.name + "/" + h.collider.transform.parent.name : "") + " state=" + q.m_eQuestState + " jump=" + q.m_bJumpSect + " act=" + q.m_bButtonAct + " sect=" + CMenuMan.Instance.NowSect); }
			Play("tap WorldMap Root/ChapterTemp/Story/0;frames 100;screen;click UI Root/MenuPanel/Quest/UI_QuestDetail/SortieSprite;frames 300;screen");
			Assert.True(ClientScene.RunUntil(() => CMenuMan.Instance.NowSect == "CSect_QuestResult2", 40000));
			Play("frames 400;screen;tap;frames 60;screen;tap;frames 60;screen;tap;frames 100;screen");
		}

		[Fact]
		public void QuestBattleRunsToItsResult()
		{
			Start();
			const int iQuest = 1;
			CCLConnect.Instance.ConnectGoQuest(iQuest);
			Assert.True(ClientScene.RunUntil(() => !CCLConnect.Instance.IsOnline));
			CQuest.s_cQuestData = new CQuestData();
			CQuest.s_cQuestData.SetPacket(CCLConnect.Listener.QuestData);
			CQuest.s_ChallengeQuestID = iQuest;
			CMenuMan.Instance.BattleMode = eBATTLEMODE.SINGLE;
			MQuestMasterData cQuest;
			Assert.True(MQuestMaster.Instance.TryGetMasterData(iQuest, out cQuest));
			Assert.NotNull(CMapInfo.Instance);
			MMapMaster.Instance.TryGetMasterData(cQuest.Id_map, out CMapInfo.Instance.m_MapData);
			bool bLoaded = false;
			CAssetBundleManager.Instance.AssetBundleBattleSceneLoad(CMapInfo.Instance.m_MapData.Id_facility, CMapInfo.Instance.m_MapData.Id_map, b => bLoaded = b);
			Assert.True(ClientScene.RunUntil(() => bLoaded));
			CMenuMan.Instance.ChangeSect("CSect_BattleQuest4");
			Assert.True(ClientScene.RunUntil(() => CMenuMan.Instance.NowSect == "CSect_QuestResult2", 40000));
			System.Console.WriteLine("DBG AT=" + CFixTime.AbsTime + " frame=" + Time.frameCount + " W=" + CMapMan.Instance.GetFightGauge(eTEAMID.WEST_TEAM) + " E=" + CMapMan.Instance.GetFightGauge(eTEAMID.EAST_TEAM) + " win=" + CMapMan.Instance.WinLocalTeam);
		}
	}
}
