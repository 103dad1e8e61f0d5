using System;
using System.IO;
using Ord.Client;
using Ord.Client.Common;
using Ord.Client.Menu;
using OrdHost;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The system menus played through the start: options, debug console and test sections, error screen,
	/// sound, the plug-in bridge, the local save.
	/// </summary>
	public class StartSystemTests
	{
		const string FILTER = "UI Root/MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Filter/";

		/// <summary>From the home town's config icon to the graphics options.</summary>
		static void ToTheGraphics(StartPlay cPlay)
		{
			cPlay.Click("UI Root/MenuPanel/HomeTown/UI_ConfigIcon/Sprite");
			cPlay.Click("UI Root/MenuPanel/Config/UI_Config/Scroll/02_Option_Sprite");
			cPlay.Click("UI Root/MenuPanel/Option/UI_OptionMenu/GraphicsButton_Sprite");
			Assert.True(StartPlay.Until(() => StartPlay.In("CSect_OptionGraphics") && StartPlay.Shows(FILTER + "Name_Low")));
		}

		/// <summary>
		/// A graphics level chosen in the home town's options is saved in the save folder and shown again by
		/// the next start (whose process holds only the defaults).
		/// </summary>
		[Fact]
		public void OptionChosenInTheHomeTownIsReadBackByTheNextStart()
		{
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				ToTheGraphics(cPlay);
				cPlay.Click(FILTER + "Name_Low");
				cPlay.Click(StartPlay.BACK);
				cPlay.Click(StartPlay.BACK);
				cPlay.Click(StartPlay.BACK);
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_HomeTown")));
			}
			CLocalSaveData.m_SaveData.Option.Filter = COption.eLEVEL.MIDLEVEL;
			CLocalSaveData.m_SaveData.Option.SpecType = COption.eSPECTYPE.MIDSPEC;

			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				ToTheGraphics(cPlay);
				cPlay.Do("screen");
				Assert.Contains("UI_GraphicsSetting/Filter/Piece_Low | ", cPlay.Out.ToString());
				Assert.DoesNotContain("UI_GraphicsSetting/Filter/Piece_Middle | ", cPlay.Out.ToString());
			}
		}

		/// <summary>
		/// The control center the version file names stops answering (a port of this machine where nothing
		/// listens) after the start's login: the title reads it, and a world battle's entry fails on the client's
		/// error screen, whose tap (the servers back) restarts: the start logs in again and reaches the title.
		/// </summary>
		[Fact]
		public void UnreachableServerShowsTheErrorScreenWhoseTapRestarts()
		{
			string sData = Path.Combine(ClientScene.SaveFolder, "StreamingAssets");
			CopyFolder(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), sData);
			string sVersion = File.ReadAllText(Path.Combine(sData, "version.xml"));
			ClientScene.Reset();
			CStartUp_AssetBundle.s_bLoadVersion = false;
			CStartUp.s_bFirstTitle = false;
			COrdHost.Start(sData, ClientScene.SaveFolder);
			Assert.True(StartPlay.Until(() => CStartUp.s_bFirstTitle));
			File.WriteAllText(Path.Combine(sData, "version.xml"), sVersion.Replace("127.0.0.1:4530", "127.0.0.1:4599"));
			Assert.True(StartPlay.Until(() => CMenuMan.BootSection()));
			FrameLoop.RunFrames(60);
			CMenuMan.Instance.BattleMode = eBATTLEMODE.WORLD;
			CCLConnect.Instance.ConnectEntryBattle();

			StringWriter cOut = new StringWriter();
			Assert.True(StartPlay.Until(() => CErrorDisplay.IsDisplay()));
			COrdHostCommand.Run(new StringReader("screen\n"), cOut);
			Assert.Contains("section CSect_ErrorDisplay", cOut.ToString());
			Assert.Contains("error_window_Sprite/CommunicationError | Connection error", cOut.ToString());
			File.WriteAllText(Path.Combine(sData, "version.xml"), sVersion);
			CMenuMan cFailed = CMenuMan.Instance;
			FrameLoop.RunFrames(150);
			COrdHostCommand.Run(new StringReader("tap\n"), cOut);
			Assert.True(StartPlay.Until(() => CMenuMan.Instance != null && CMenuMan.Instance != cFailed && CMenuMan.Instance.CurrentSect is CSect_GameMain));
			Assert.Equal("127.0.0.1:4530", CStartUp.sControlCenterAddress);
		}

		/// <summary>
		/// The web API stops answering (a port of this machine where nothing listens) as the player zooms into the
		/// home town: its login shows the error screen, closes the player-data server's connection and has no
		/// request out; the screen's tap (the web API back) restarts to the title.
		/// </summary>
		[Fact]
		public void WebApiFailureOnTheHomeTownsLoginShowsTheErrorScreenAndGoesOffline()
		{
			using (StartPlay cPlay = new StartPlay())
			{
				int iPrinted = cPlay.Out.ToString().Length;
				cPlay.Do("tap");
				Assert.True(StartPlay.Until(() => cPlay.Out.ToString().IndexOf("WebView: ", iPrinted) >= 0));
				cPlay.Click("UI Root/SharePartsPanel/WebView/WebViewController/CloseButton");
				string[] psDomain = (string[])CWebAPIAccess.s_psReleaseDomain.Clone();
				Array.Fill(CWebAPIAccess.s_psReleaseDomain, "http://127.0.0.1:4599/");
				cPlay.Do("tap");
				Assert.True(StartPlay.Until(() => CErrorDisplay.IsDisplay()));
				Assert.True(StartPlay.Until(() => !CCLConnect.Instance.IsOnline));
				Assert.False(CCLConnect.Listener.Connected);

				psDomain.CopyTo(CWebAPIAccess.s_psReleaseDomain, 0);
				CMenuMan cFailed = CMenuMan.Instance;
				FrameLoop.RunFrames(150);
				cPlay.Do("tap");
				Assert.True(StartPlay.Until(() => CMenuMan.Instance != null && CMenuMan.Instance != cFailed && CMenuMan.Instance.CurrentSect is CSect_GameMain));
			}
		}

		static void CopyFolder(string sFrom, string sTo)
		{
			foreach (string sFile in Directory.GetFiles(sFrom, "*", SearchOption.AllDirectories))
			{
				string sCopy = Path.Combine(sTo, Path.GetRelativePath(sFrom, sFile));
				Directory.CreateDirectory(Path.GetDirectoryName(sCopy));
				File.Copy(sFile, sCopy, true);
			}
		}

		/// <summary>
		/// The start's cue sheets load; the title and then the home town play their music at the saved volume.
		/// The title's notices open in the device's web view through the plug-in bridge (002).
		/// </summary>
		[Fact]
		public void TitleAndHomeTownPlayTheirMusicAtTheSavedVolume()
		{
			CLocalSaveData.m_SaveData.Option.BGMVolume = 0.5f;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OPTION);
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				string sOut = cPlay.Out.ToString();
				Assert.Contains("CRI: cue sheet BGM_hometown_01 (Cue_BGM_hometown_01.acb)", sOut);
				Assert.Contains("CRI: BGM_title_01 starts at volume 0.5", sOut);
				Assert.Contains("CRI: BGM_hometown_01 starts at volume 0.5", sOut);
				Assert.Contains("WebView: http://127.0.0.1/information/", sOut.Substring(sOut.IndexOf("> tap")));
			}
		}

		/// <summary>
		/// The debug console lists the debug settings, is cleared, and changes one by its short name; a test section the
		/// start opens first runs (the sound test plays the cue its row shows).
		/// </summary>
		[Fact]
		public void ConsoleChangesADebugSettingAndATestSectionRuns()
		{
			using (StartPlay cPlay = new StartPlay("CSect_SoundTest"))
			{
				cPlay.Do("type UI Root/ConsoleWindow/ConsoleInput | d", "screen", "type UI Root/ConsoleWindow/ConsoleInput | c", "type UI Root/ConsoleWindow/ConsoleInput | nodispping 1", "screen",
					"click UI Root/WorkPanel/SoundTest/UI_SoundTest/00BGM/Button", "frames 2", "screen");
				string sOut = cPlay.Out.ToString();
				Assert.Contains("\\nNoDispPing = False\\n", sOut);
				Assert.Contains("change nodispping = True", sOut);
				Assert.True(CDebugParam.Instance.NoDispPing);
				Assert.Contains("CRI: BGM_title_01 starts at volume 1", sOut);
				Assert.Contains("UI_SoundTest/00BGM/Button/Label | BGM (1/2)[BGM_title_01] Playing", sOut);
			}
		}

		/// <summary>
		/// The network test a development start opens first (the scene merger's first map merged into its scene):
		/// its five-second connect joins a world battle on the game servers' stand-in, on that map loaded through the
		/// merger, ends it by itself and waits for the next game.
		/// </summary>
		[Fact]
		public void NetworkTestConnectsAndEndsItsBattle()
		{
			using (StartPlay cPlay = new StartPlay("CSect_NetTest"))
			{
				cPlay.Type("UI Root/ConsoleWindow/ConsoleInput", "dispdebugtext 1");
				cPlay.Click("UI Root/" + CMenuMan.Instance.CurrentSect.PartsArray()[1].m_oObject.name);
				Assert.True(StartPlay.Until(() => CCLConnect.Listener.Connected && CCLConnect.Listener.FieldState == Ord.Common.FieldState.GAME));
				Assert.True(StartPlay.Until(() => StartPlay.Label("UI Root/DebugText").EndsWith("select next game.")));
				Assert.Equal(2, CMenuMan.Instance.LoadedMapID());
			}
		}
	}
}
