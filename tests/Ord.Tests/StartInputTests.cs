using System;
using System.IO;
using Ord.Client;
using Ord.Client.Menu;
using OrdHost;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The start played as a player plays it: commands on its input after the title.
	/// </summary>
	public class StartInputTests
	{
		/// <summary>
		/// The player taps the title: the title logs in, opens the notices, which the player closes, and a
		/// second tap goes to the home town.
		/// </summary>
		[Fact]
		public void TapAfterTheTitleReachesTheHomeTown()
		{
			ClientScene.Reset();
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.SETTING;
			CStartUp_AssetBundle.s_bLoadVersion = false;
			COrdHost.Start(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), ClientScene.SaveFolder);
			Assert.True(ClientScene.RunUntil(() => CMenuMan.Instance != null && CMenuMan.Instance.GetGUIParts("MenuPanel/Title").activeSelf, 2000));
			FrameLoop.RunFrames(60);
			StringWriter cOut = new StringWriter();
			COrdHostCommand.Run(new StringReader("tap\nframes 120\nclick UI Root/SharePartsPanel/WebView/WebViewController/CloseButton\ntap\nframes 120\nscreen\n"), cOut);

			Assert.Equal("CSect_HomeTown", CMenuMan.Instance.NowSect);
			Assert.Contains("section CSect_HomeTown", cOut.ToString());
		}
	}
}
