using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Ord.Client;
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
		/// <summary>From the title to the home town, whose daily challenges window is closed.</summary>
		const string HomeTown = "tap\nframes 120\nclick UI Root/SharePartsPanel/WebView/WebViewController/CloseButton\ntap\nframes 120\n"
			+ "click UI Root/SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/BG\nframes 10\n";

		/// <summary>From the home town's config icon to the graphics options.</summary>
		const string Graphics = "click UI Root/MenuPanel/HomeTown/UI_ConfigIcon/Sprite\nframes 10\nclick UI Root/MenuPanel/Config/UI_Config/Scroll/02_Option_Sprite\nframes 10\n"
			+ "click UI Root/MenuPanel/Option/UI_OptionMenu/GraphicsButton_Sprite\nframes 10\n";

		/// <summary>
		/// The start as the README runs it (in the save folder an earlier start left), with its first section,
		/// then the commands; gives all it printed.
		/// </summary>
		static string Run(string sCommands, string sStartUpSect = "")
		{
			ClientScene.Reset();
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.SETTING;
			CStartUp_AssetBundle.s_bLoadVersion = false;
			COrdHost.StartUpSect = sStartUpSect;
			StringWriter cOut = new StringWriter();
			TextWriter cConsole = Console.Out;
			Console.SetOut(cOut);
			try
			{
				COrdHost.Start(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), ClientScene.SaveFolder);
				Assert.True(Until(() => CMenuMan.BootSection()));
				FrameLoop.RunFrames(60);
				COrdHostCommand.Run(new StringReader(sCommands), cOut);
			}
			finally
			{
				Console.SetOut(cConsole);
				COrdHost.StartUpSect = string.Empty;
			}
			return cOut.ToString();
		}

		/// <summary>
		/// A graphics level chosen in the home town's options is saved in the save folder and shown again by
		/// the next start (whose process holds only the defaults).
		/// </summary>
		[Fact]
		public void OptionChosenInTheHomeTownIsReadBackByTheNextStart()
		{
			Run(HomeTown + Graphics + "click UI Root/MenuPanel/Option/UI_OptionSetting/UI_GraphicsSetting/Filter/Name_Low\n"
				+ "click UI Root/SharePartsPanel/Header/BackButton\nframes 5\nclick UI Root/SharePartsPanel/Header/BackButton\nframes 5\nclick UI Root/SharePartsPanel/Header/BackButton\nframes 5\n");
			CLocalSaveData.m_SaveData.Option.Filter = COption.eLEVEL.MIDLEVEL;
			CLocalSaveData.m_SaveData.Option.SpecType = COption.eSPECTYPE.MIDSPEC;

			string sOut = Run(HomeTown + Graphics + "screen\n");
			Assert.Contains("section CSect_OptionGraphics", sOut);
			Assert.Contains("UI_GraphicsSetting/Filter/Piece_Low | ", sOut);
			Assert.DoesNotContain("UI_GraphicsSetting/Filter/Piece_Middle | ", sOut);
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
			Assert.True(Until(() => CStartUp.s_bFirstTitle));
			File.WriteAllText(Path.Combine(sData, "version.xml"), sVersion.Replace("127.0.0.1:4530", "127.0.0.1:4599"));
			Assert.True(Until(() => CMenuMan.BootSection()));
			FrameLoop.RunFrames(60);
			CMenuMan.Instance.BattleMode = eBATTLEMODE.WORLD;
			CCLConnect.Instance.ConnectEntryBattle();

			StringWriter cOut = new StringWriter();
			Assert.True(Until(() => CErrorDisplay.IsDisplay()));
			COrdHostCommand.Run(new StringReader("screen\n"), cOut);
			Assert.Contains("section CSect_ErrorDisplay", cOut.ToString());
			Assert.Contains("error_window_Sprite/CommunicationError | Connection error", cOut.ToString());
			File.WriteAllText(Path.Combine(sData, "version.xml"), sVersion);
			CMenuMan cFailed = CMenuMan.Instance;
			COrdHostCommand.Run(new StringReader("frames 150\ntap\nframes 5\n"), cOut);
			Assert.True(Until(() => CMenuMan.Instance != null && CMenuMan.Instance != cFailed && CMenuMan.Instance.CurrentSect is CSect_GameMain));
			Assert.Equal("127.0.0.1:4530", CStartUp.sControlCenterAddress);
		}

		/// <summary>
		/// Runs frames until the condition holds (true), or a minute has passed (false): what the start waits
		/// for may come from another thread (the web API's answers).
		/// </summary>
		static bool Until(Func<bool> fDone)
		{
			Stopwatch cClock = Stopwatch.StartNew();
			while (!fDone() && cClock.ElapsedMilliseconds < 60000)
			{
				FrameLoop.Step();
				Thread.Sleep(1);
			}
			return fDone();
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
			string sOut = Run(HomeTown);

			Assert.Contains("CRI: cue sheet BGM_hometown_01 (Cue_BGM_hometown_01.acb)", sOut);
			Assert.Contains("CRI: BGM_title_01 starts at volume 0.5", sOut);
			Assert.Contains("CRI: BGM_hometown_01 starts at volume 0.5", sOut);
			Assert.Contains("WebView: http://127.0.0.1/information/", sOut.Substring(sOut.IndexOf("> tap")));
		}

		/// <summary>
		/// The debug console lists the debug settings, is cleared, and changes one by its short name; a test section the
		/// start opens first runs (the sound test plays the cue its row shows).
		/// </summary>
		[Fact]
		public void ConsoleChangesADebugSettingAndATestSectionRuns()
		{
			string sOut = Run("type UI Root/ConsoleWindow/ConsoleInput | d\nscreen\ntype UI Root/ConsoleWindow/ConsoleInput | c\ntype UI Root/ConsoleWindow/ConsoleInput | nodispping 1\nscreen\n"
				+ "click UI Root/WorkPanel/SoundTest/UI_SoundTest/00BGM/Button\nframes 2\nscreen\n", "CSect_SoundTest");

			Assert.Contains("\\nNoDispPing = False\\n", sOut);
			Assert.Contains("change nodispping = True", sOut);
			Assert.True(CDebugParam.Instance.NoDispPing);
			Assert.Contains("CRI: BGM_title_01 starts at volume 1", sOut);
			Assert.Contains("UI_SoundTest/00BGM/Button/Label | BGM (1/2)[BGM_title_01] Playing", sOut);
		}
	}
}
