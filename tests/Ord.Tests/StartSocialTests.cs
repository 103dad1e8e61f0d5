using System;
using System.IO;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Server;
using OrdHost;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The home town's social menus played through the start: my page, face icon, player search and page, rivals.
	/// </summary>
	public class StartSocialTests
	{
		/// <summary>
		/// From the home town the player changes the message and the face icon on my page, which the player-data
		/// server stores; then finds another player of the servers by its player id, follows it from its page,
		/// and sees it in the follow list.
		/// </summary>
		[Fact]
		public void MyPageChangesAreStoredAndAFoundPlayerIsFollowed()
		{
			ClientScene.Reset();
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.SETTING;
			CStartUp_AssetBundle.s_bLoadVersion = false;
			COrdHost.Start(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), ClientScene.SaveFolder);
			Assert.True(ClientScene.RunUntil(() => CMenuMan.Instance != null && CMenuMan.Instance.GetGUIParts("MenuPanel/Title").activeSelf, 2000));
			FrameLoop.RunFrames(60);
			string sSessionKey;
			string sRival = COrdFriendServer.PlayerID(COrdServer.Instance.Accounts.Login("another player", out sSessionKey));
			const string PAGE = "UI Root/MenuPanel/PlayerPage/UI_Hometown_PlayerPage/";
			const string SEARCH = "UI Root/MenuPanel/Rival_PlayerSearch/UI_RivalPlayerSearch/";
			StringWriter cOut = new StringWriter();
			COrdHostCommand.Run(new StringReader(string.Join("\n",
				"tap", "frames 120", "click UI Root/SharePartsPanel/WebView/WebViewController/CloseButton", "tap", "frames 300",
				"click UI Root/SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/BG", "frames 30",
				"click UI Root/MenuPanel/HomeTown/UI_Hometown_head/FaceIcon", "frames 40",
				"click " + PAGE + "MainPage/Word/Change_Button", "frames 5",
				"type " + PAGE + "WordChange/Word/Sentence | Hello rivals", "frames 5",
				"click " + PAGE + "WordChange/DecisionButton", "frames 40",
				"click " + PAGE + "MainPage/Profile/FaceIcon/Change_Button", "frames 40",
				"click UI Root/MenuPanel/HomeTown/UI_Hometown_IconChange/Scroll/Scroll View/FaceIconGrid/FaceIcon_003", "frames 40",
				"click UI Root/SharePartsPanel/Header/BackButton", "frames 60",
				"click UI Root/MenuPanel/HomeTown/UI_RivalIcon/Sprite", "frames 20",
				"click UI Root/MenuPanel/Rival/UI_RivalMenu/PlayerSearch_Sprite", "frames 20",
				"type " + SEARCH + "IDInput/Label | " + sRival, "click " + SEARCH + "DecisionButton", "frames 60",
				"click " + PAGE + "MainPage/Follow/FollowButton", "frames 40",
				"click UI Root/SharePartsPanel/Header/BackButton", "frames 20",
				"click UI Root/SharePartsPanel/Header/BackButton", "frames 20",
				"click UI Root/MenuPanel/Rival/UI_RivalMenu/FollowList_Sprite", "frames 40",
				"screen")), cOut);

			// The message and the fourth icon of the list (the account's fifth unit) are the player's now.
			Ord.Common.PlayerData.PlayerDataPlayer cPlayer = COrdServer.Instance.Accounts.PlayerData.GetPlayerData(CCLConnect.Listener.PlayerData.user_id ?? 0).m_player;
			Assert.Equal("Hello rivals", cPlayer.message);
			Assert.Equal(5, cPlayer.uid_face);
			// The player found and followed is listed.
			Assert.Equal("CSect_RivalFollow", CMenuMan.Instance.NowSect);
			Assert.Contains("Following_Followers_List/Login/Num | 1/10", cOut.ToString());
			Assert.Contains("/Event_ID | " + sRival, cOut.ToString());
		}
	}
}
