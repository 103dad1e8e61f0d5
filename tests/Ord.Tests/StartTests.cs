using System;
using System.IO;
using Ord.Client;
using Ord.Client.Menu;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The start as the host runs it: the first scene's objects, the version file and asset host of this
	/// machine, then the frame loop.
	/// </summary>
	public class StartTests
	{
		[Fact]
		public void StartSignsInLogsInDownloadsAndShowsTheTitle()
		{
			using (StartPlay cPlay = new StartPlay())
			{
				// The version file names the control center, and the start's own asset-host setting the
				// data folder of this machine.
				Assert.True(CStartUp_AssetBundle.s_bXMLComp);
				Assert.Equal("127.0.0.1:4530", CStartUp.sControlCenterAddress);
				Assert.Equal(new Uri(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "assets", "android") + Path.DirectorySeparatorChar).AbsoluteUri, CAssetBundleManager.sHOSTURL);

				// The sign-in plug-in signs in a mobile account: the client keeps its id and token and logs in
				// at the control center with them.
				Assert.NotEqual(string.Empty, CGarnorexIDAuthentication.Instance.GetGarnorexID());
				Assert.Equal(com.garnorex.auth.AuthenticationFrom.Mobile, CGarnorexIDAuthentication.Instance.m_cAuth.authFrom);
				Assert.False(string.IsNullOrEmpty(CStartUp.sGarnorexToken));

				// Logged in with the account's player data (past the tutorial), downloaded, and the main scene's
				// menu booted the title section, which took the start's settings.
				Assert.Equal(100, CCLConnect.Listener.PlayerData.st_tutorial_complete);
				Assert.True(CStartUp_AssetBundle.s_bInitComp);
				Assert.IsType<CSect_GameMain>(CMenuMan.Instance.CurrentSect);
				Assert.True(CMenuMan.Instance.GetGUIParts("MenuPanel/Title").activeSelf);
				Assert.True(CDebugParam.Instance.Tutorial.TutorialOn);

				// The account icon opens the plug-in's account menu, which the player closes: the title takes taps again.
				cPlay.Click("Title Root/UI Root_Title/Camera/UI_Title/GarnorexAccountIcon");
				Assert.True(CGarnorexIDAuthentication.Instance.m_cAuth.m_bAccountWindowOpen);
				Assert.True(StartPlay.Until(() => !CGarnorexIDAuthentication.Instance.m_cAuth.m_bAccountWindowOpen));

				// A Google sign-in that the plug-in reports failed (its id not found) sets the error the title waits on.
				CGarnorexIDAuthentication.Instance.AuthenticateGoogleID();
				CGarnorexIDAuthentication.Instance.GetComponentInChildren<PluginController>().gameObject.SendMessage("AuthInfoReceiver",
					"{\"state\":110,\"authID\":\"\",\"garnorexToken\":\"\",\"garnorexID\":\"\"}");
				Assert.True(CGarnorexIDAuthentication.Instance.m_bError);

				// The theater's system window entered twice with a common window text: each time it shows the text.
				var cSystem = new HutongGames.PlayMaker.Actions.CActSetSystem { m_sText = "YES", m_bEnum = true, m_bCSV = false, m_bViewWindow = true };
				cSystem.OnEnter();
				cSystem.OnEnter();
				Assert.Equal(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, (int)Ord.Common.Enum.eCOMMON_WINDOW.YES),
					CMenuMan.Instance.GetGUIParts("SharePartsPanel/Theater/UI_QuestTheater/SystemWindow/Text").GetComponent<UILabel>().text);
			}
		}

		/// <summary>
		/// The asset host lacks the sound use list: the start reports the failed download rather than waiting for it.
		/// </summary>
		[Fact]
		public void MissingSoundListFailsTheDownload()
		{
			string sFrom = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
			string sData = Path.Combine(ClientScene.SaveFolder, "StreamingAssetsNoSoundList");
			foreach (string sFile in Directory.GetFiles(sFrom, "*", SearchOption.AllDirectories))
			{
				string sCopy = Path.Combine(sData, Path.GetRelativePath(sFrom, sFile));
				Directory.CreateDirectory(Path.GetDirectoryName(sCopy));
				File.Copy(sFile, sCopy, true);
			}
			File.Delete(Path.Combine(sData, "assets", "sound", "usesoundlist.txt"));
			ClientScene.Reset();
			OrdHost.COrdHost.Start(sData, ClientScene.SaveFolder);

			Assert.True(StartPlay.Until(() => CStartUp_AssetBundle.s_bVersionFailure));
			Assert.False(CStartUp_AssetBundle.s_bLoadVersion);
		}

		/// <summary>
		/// A world battle from the title: the control center matches the player into a field of the game
		/// server (005's), whose anteroom hands back the account's own troops. (The battle map the client
		/// loads next is scene content, not part of this.)
		/// </summary>
		[Fact]
		public void WorldBattleJoinsTheGameServersFieldWithTheAccountsTroops()
		{
			using (new StartPlay())
			{
				CMenuMan.Instance.BattleMode = eBATTLEMODE.WORLD;
				CCLConnect.Instance.ConnectEntryBattle();

				Assert.True(ClientScene.RunUntil(() => CCLConnect.Listener.BattleTroops != null));
				Assert.True(CCLConnect.Listener.IsOnLine);
				Assert.True(CCLConnect.Listener.MatchingComplete);
				Assert.NotNull(Ord.Component.GameSystem.FieldCtrl.Instance.GetField(CCLConnect.Listener.JoinFieldNo));
				Assert.Equal(new short[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 }, CCLConnect.Listener.BattleTroops[0].aryCollectNo);
			}
		}
	}
}
