using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Ord.Client;
using Ord.Client.Common;
using Ord.Client.Menu;
using OrdHost;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The start played as a player plays it: the start as the README runs it (in the save folder an earlier
	/// start left), then the player's commands; what the start prints and the commands' echo go to Out. Waits
	/// run frames until what the player waits for has come, rather than a count of frames in real time.
	/// </summary>
	public sealed class StartPlay : IDisposable
	{
		/// <summary>The header's back button, which every menu shows.</summary>
		public const string BACK = "UI Root/SharePartsPanel/Header/BackButton";

		/// <summary>What the start printed, and each command with its output.</summary>
		public readonly StringWriter Out = new StringWriter();

		private readonly TextWriter m_cConsole = Console.Out;

		/// <summary>
		/// Starts on the device's language (the data ships the English bundles) with the first section, until the
		/// menu has booted it.
		/// </summary>
		public StartPlay(string sFirstSection = "")
		{
			ClientScene.Reset();
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.SETTING;
			CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OTHER);
			CStartUp_AssetBundle.s_bLoadVersion = false;
			COrdHost.StartUpSect = sFirstSection;
			Console.SetOut(Out);
			COrdHost.Start(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), ClientScene.SaveFolder);
			Assert.True(Until(() => CMenuMan.BootSection()));
			FrameLoop.RunFrames(60);
		}

		/// <summary>Runs the commands, one a line.</summary>
		public void Do(params string[] asCommand)
		{
			COrdHostCommand.Run(new StringReader(string.Join("\n", asCommand)), Out);
		}

		/// <summary>
		/// The player's click on the object at the full path, once it shows, no request is out, and what moves
		/// on the screen has had half a second.
		/// </summary>
		public void Click(string sPath)
		{
			Assert.True(Until(() => Shows(sPath) && Idle()), "never shown: " + sPath);
			FrameLoop.RunFrames(30);
			Do("click " + sPath);
		}

		/// <summary>
		/// The player's tap on the object at the full path (a name plate of the town), once it shows, no request is
		/// out, and what moves on the screen has had half a second.
		/// </summary>
		public void Tap(string sPath)
		{
			Assert.True(Until(() => Shows(sPath) && Idle()), "never shown: " + sPath);
			FrameLoop.RunFrames(30);
			Do("tap " + sPath);
		}

		/// <summary>The player's drag of the object at the full path onto the one at the second, once both show and no request is out.</summary>
		public void Drag(string sPath, string sOnto)
		{
			Assert.True(Until(() => Shows(sPath) && Shows(sOnto) && Idle()), "never shown: " + sPath);
			FrameLoop.RunFrames(30);
			Do("drag " + sPath + " | " + sOnto);
		}

		/// <summary>The text typed into the field at the full path, once it shows and no request is out, and a few frames.</summary>
		public void Type(string sPath, string sText)
		{
			Assert.True(Until(() => Shows(sPath) && Idle()), "never shown: " + sPath);
			Do("type " + sPath + " | " + sText);
			// The fields that copy the text read it in the frames the keyboard shows.
			FrameLoop.RunFrames(5);
		}

		/// <summary>
		/// Runs frames until the condition holds (true), or a minute has passed (false): what the client waits
		/// for may come from another thread (the web API's answers), so each frame takes a little real time.
		/// </summary>
		public static bool Until(Func<bool> fDone)
		{
			Stopwatch cClock = Stopwatch.StartNew();
			while (!fDone() && cClock.ElapsedMilliseconds < 60000)
			{
				FrameLoop.Step();
				Thread.Sleep(1);
			}
			return fDone();
		}

		/// <summary>Whether no request to the servers or the web API is out.</summary>
		public static bool Idle()
		{
			return !CCLConnect.Instance.IsOnline && (CWebAPIAccess.Instance == null || !CWebAPIAccess.Instance.bConnecting);
		}

		/// <summary>Whether the object at the full path is active.</summary>
		public static bool Shows(string sPath)
		{
			return GameObject.Find("/" + sPath) != null;
		}

		/// <summary>The text of the active label at the full path, or null.</summary>
		public static string Label(string sPath)
		{
			GameObject oLabel = GameObject.Find("/" + sPath);
			return (oLabel != null) ? oLabel.GetComponent<UILabel>().text : null;
		}

		/// <summary>Whether the menu's section is sSection.</summary>
		public static bool In(string sSection)
		{
			return CMenuMan.Instance != null && CMenuMan.Instance.NowSect == sSection;
		}

		/// <summary>
		/// A returning player's way from the title into the home town on the day's first visit: a tap opens
		/// the notices, which the player closes, and a second tap zooms into the town, which shows its daily
		/// challenges; a click on their background closes them once they take one.
		/// </summary>
		public void ToTheHomeTown()
		{
			const string CHALLENGES = "UI Root/SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/BG";
			CLocalSaveData.m_SaveData.Other.LastLoginDay = string.Empty;
			int iPrinted = Out.ToString().Length;
			Do("tap");
			Assert.True(Until(() => Out.ToString().IndexOf("WebView: ", iPrinted) >= 0));
			Click("UI Root/SharePartsPanel/WebView/WebViewController/CloseButton");
			Do("tap");
			Assert.True(Until(() => Shows(CHALLENGES)));
			Assert.True(In("CSect_HomeTown"));
			FrameLoop.RunFrames(100);
			Do("click " + CHALLENGES);
			Assert.True(Until(() => !Shows(CHALLENGES)));
			FrameLoop.RunFrames(30);
		}

		public void Dispose()
		{
			Console.SetOut(m_cConsole);
			COrdHost.StartUpSect = string.Empty;
		}
	}
}
