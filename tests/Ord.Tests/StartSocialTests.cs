using Ord.Client.Menu;
using Ord.Server;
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
			const string PAGE = "UI Root/MenuPanel/PlayerPage/UI_Hometown_PlayerPage/";
			const string SEARCH = "UI Root/MenuPanel/Rival_PlayerSearch/UI_RivalPlayerSearch/";
			using (StartPlay cPlay = new StartPlay())
			{
				string sSessionKey;
				string sRival = COrdFriendServer.PlayerID(COrdServer.Instance.Accounts.Login("another player", out sSessionKey));
				System.Func<Ord.Common.PlayerData.PlayerDataPlayer> fPlayer = () => COrdServer.Instance.Accounts.PlayerData.GetPlayerData(CCLConnect.Listener.PlayerData.user_id ?? 0).m_player;
				cPlay.ToTheHomeTown();
				cPlay.Click("UI Root/MenuPanel/HomeTown/UI_Hometown_head/FaceIcon");
				cPlay.Click(PAGE + "MainPage/Word/Change_Button");
				cPlay.Type(PAGE + "WordChange/Word/Sentence", "Hello rivals");
				cPlay.Click(PAGE + "WordChange/DecisionButton");
				// The message and the fourth icon of the list (the account's fifth unit) are the player's now.
				Assert.True(StartPlay.Until(() => fPlayer().message == "Hello rivals"));
				cPlay.Click(PAGE + "MainPage/Profile/FaceIcon/Change_Button");
				cPlay.Click("UI Root/MenuPanel/HomeTown/UI_Hometown_IconChange/Scroll/Scroll View/FaceIconGrid/FaceIcon_003");
				Assert.True(StartPlay.Until(() => fPlayer().uid_face == 5 && StartPlay.In("CSect_MyPage")));
				cPlay.Click(StartPlay.BACK);
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_HomeTown")));
				cPlay.Click("UI Root/MenuPanel/HomeTown/UI_RivalIcon/Sprite");
				cPlay.Click("UI Root/MenuPanel/Rival/UI_RivalMenu/PlayerSearch_Sprite");
				cPlay.Type(SEARCH + "IDInput/Label", sRival);
				cPlay.Click(SEARCH + "DecisionButton");
				cPlay.Click(PAGE + "MainPage/Follow/FollowButton");
				cPlay.Click(StartPlay.BACK);
				cPlay.Click(StartPlay.BACK);
				cPlay.Click("UI Root/MenuPanel/Rival/UI_RivalMenu/FollowList_Sprite");
				// The player found and followed is listed.
				Assert.True(StartPlay.Until(() => StartPlay.Label("UI Root/MenuPanel/Rival_FollowList/Following_Followers_List/Login/Num") == "1/10"));
				cPlay.Do("screen");
				Assert.Equal("CSect_RivalFollow", CMenuMan.Instance.NowSect);
				Assert.Contains("/Event_ID | " + sRival, cPlay.Out.ToString());
			}
		}
	}
}
