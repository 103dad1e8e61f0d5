using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Common;
using Ord.Common.Enum;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The shop's and the support menus, opened from the home town through the start's commands.
	/// </summary>
	public class StartShopTests
	{
		const string WINDOW = "UI Root/SharePartsPanel/MessageWindow/UI_YesNoOkWindow/";

		/// <summary>
		/// The town's banner opens its gacha, the back button the pack list (from the web API), then the item
		/// store; its storage expansion asks the web API, which answers not enough GP: the client says so.
		/// </summary>
		[Fact]
		public void StoreListsFromTheWebAPIAndAPurchaseEndsWithNotEnoughGP()
		{
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				cPlay.Click("UI Root/MenuPanel/MenuParts/InformationBanner/Banner/ScrollRoot/ScrollView/Items/Item00/Illust");
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_PurchaseItemStorePackDetail")));
				cPlay.Click(StartPlay.BACK);
				Assert.True(StartPlay.Until(() => StartPlay.Label("UI Root/MenuPanel/Purchase/UI_PurchaseItemStorePackList/ScrollView/Table/Item_1/Grid/PackItem/Name") == "Pack"));
				cPlay.Click(StartPlay.BACK);
				cPlay.Click("UI Root/MenuPanel/Purchase/UI_PurchaseItemStore/Buttons/Inventory");
				cPlay.Click(WINDOW + "ResourceSpend/Buttons/Select_Yes");

				string sShortOfGP = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCOMMON_WINDOW.SHORT_OF_GP);
				Assert.True(StartPlay.Until(() => StartPlay.Label(WINDOW + "SimpleYesNoOkBlack/Labels/Title") == sShortOfGP));
				Assert.Equal("CSect_PurchaseItemStore", CMenuMan.Instance.NowSect);
				Assert.Equal(0, CWebAPIAccess.Instance.m_iPossessionGodPower);
				Assert.Equal(100, CCLConnect.Listener.ShopInfo.current_unit_cap);
			}
		}

		/// <summary>
		/// The town's config opens the notices and the terms in the web view, and the support: a contact sent
		/// to the web API gets the client's sent message.
		/// </summary>
		[Fact]
		public void ConfigOpensNoticesTermsAndSupportWhoseContactIsSent()
		{
			const string CONTACT = "UI Root/MenuPanel/Config/UI_SupportContact/";
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				cPlay.Click("UI Root/MenuPanel/HomeTown/UI_ConfigIcon/Sprite");
				cPlay.Click("UI Root/MenuPanel/Config/UI_Config/Scroll/03_CopyLight_Sprite");
				cPlay.Click("UI Root/SharePartsPanel/WebView/WebViewController/CloseButton");
				cPlay.Click("UI Root/MenuPanel/Config/UI_Config/Scroll/05_Support_Sprite");
				cPlay.Click(CONTACT + "Menu/Scroll/01_ShopGP");
				cPlay.Type(CONTACT + "UI_RegistContactRoot/Purchase/MailAddress", "player@example.com");
				cPlay.Click(CONTACT + "UI_RegistContactRoot/Purchase/SendButton");

				string sSent = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCOMMON_WINDOW.SUCCESS_SEND_FORM);
				Assert.True(StartPlay.Until(() => StartPlay.Label(WINDOW + "SimpleYesNoOk/Window/TextLabel") == sSent));
				Assert.Contains("WebView: http://127.0.0.1/policy/", cPlay.Out.ToString());
				Assert.Equal("CSect_Support", CMenuMan.Instance.NowSect);
				Assert.Equal(string.Empty, GameObject.Find("/" + CONTACT + "UI_RegistContactRoot/Purchase/MailAddress").GetComponent<UIInput>().value);
			}
		}
	}
}
