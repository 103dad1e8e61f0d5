using System;
using System.IO;
using Ord.Client.Menu;
using OrdHost;
using UnityEngine;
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
		public void StartReadsTheVersionFileSignsInThenLogsIn()
		{
			ClientScene.Reset();
			COrdHost.Start(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), ClientScene.SaveFolder);
			FrameLoop.RunFrames(120);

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
			Assert.True(CStartUp.s_bFirstTitle);
		}

		[Fact]
		public void StartLogsInDownloadsAndShowsTheTitle()
		{
			ClientScene.Reset();
			COrdHost.Start(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), ClientScene.SaveFolder);
			FrameLoop.RunFrames(600);

			// Logged in with the account's player data (past the tutorial), downloaded, and the main scene's
			// menu booted the title section, which took the start's settings.
			Assert.Equal(100, CCLConnect.Listener.PlayerData.st_tutorial_complete);
			Assert.True(CStartUp_AssetBundle.s_bInitComp);
			Assert.IsType<CSect_GameMain>(CMenuMan.Instance.CurrentSect);
			Assert.True(CMenuMan.Instance.GetGUIParts("MenuPanel/Title").activeSelf);
			Assert.True(Ord.Client.CDebugParam.Instance.Tutorial.TutorialOn);
		}
	}
}
