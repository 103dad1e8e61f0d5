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
