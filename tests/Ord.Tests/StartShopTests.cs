using System;
using System.IO;
using Ord.Client;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Common;
using OrdHost;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The shop's and the support menus, opened from the home town through the start's commands.
	/// </summary>
	public class StartShopTests
	{
		/// <summary>
		/// Starts, taps the title (closing the notices it opens) and into the home town (closing the daily
		/// challenges it shows), then runs the commands.
		/// </summary>
		private static string FromTheHomeTown(string sCommands)
		{
			ClientScene.Reset();
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.SETTING;
			CStartUp_AssetBundle.s_bLoadVersion = false;
			COrdHost.Start(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), ClientScene.SaveFolder);
			FrameLoop.RunFrames(600);
			StringWriter cOut = new StringWriter();
			COrdHostCommand.Run(new StringReader("tap\nframes 200\nclick UI Root/SharePartsPanel/WebView/WebViewController/CloseButton\ntap\nframes 300\n" +
				"click UI Root/SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/BG\nframes 30\n" + sCommands), cOut);
			return cOut.ToString();
		}

		private static T Find<T>(string sPath) where T : UnityEngine.Component
		{
			return GameObject.Find("/" + sPath).GetComponent<T>();
		}

		/// <summary>
		/// The town's banner opens its gacha, the back button the pack list (from the web API), then the item
		/// store; its storage expansion asks the web API, which answers not enough GP: the client says so.
		/// </summary>
		[Fact]
		public void StoreListsFromTheWebAPIAndAPurchaseEndsWithNotEnoughGP()
		{
			string sOut = FromTheHomeTown(
				"click UI Root/MenuPanel/MenuParts/InformationBanner/Banner/ScrollRoot/ScrollView/Items/Item00/Illust\nframes 100\n" +
				"click UI Root/SharePartsPanel/Header/BackButton\nframes 100\nscreen\n" +
				"click UI Root/SharePartsPanel/Header/BackButton\nframes 100\n" +
				"click UI Root/MenuPanel/Purchase/UI_PurchaseItemStore/Buttons/Inventory\nframes 10\n" +
				"click UI Root/SharePartsPanel/MessageWindow/UI_YesNoOkWindow/ResourceSpend/Buttons/Select_Yes\nframes 100\n");

			Assert.Contains("UI_PurchaseItemStorePackList/ScrollView/Table/Item_1/Grid/PackItem/Name | Pack", sOut);
			Assert.Equal("CSect_PurchaseItemStore", CMenuMan.Instance.NowSect);
			Assert.Equal(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)Ord.Common.Enum.eCOMMON_WINDOW.SHORT_OF_GP), Find<UILabel>("UI Root/SharePartsPanel/MessageWindow/UI_YesNoOkWindow/SimpleYesNoOkBlack/Labels/Title").text);
			Assert.Equal(0, CWebAPIAccess.Instance.m_iPossessionGodPower);
			Assert.Equal(100, CCLConnect.Listener.ShopInfo.current_unit_cap);
		}

		/// <summary>
		/// The town's config opens the notices and the terms in the web view, and the support: a contact sent
		/// to the web API gets the client's sent message.
		/// </summary>
		[Fact]
		public void ConfigOpensNoticesTermsAndSupportWhoseContactIsSent()
		{
			FromTheHomeTown(
				"click UI Root/MenuPanel/HomeTown/UI_ConfigIcon/Sprite\nframes 60\n" +
				"click UI Root/MenuPanel/Config/UI_Config/Scroll/03_CopyLight_Sprite\n" +
				"click UI Root/SharePartsPanel/WebView/WebViewController/CloseButton\n" +
				"click UI Root/MenuPanel/Config/UI_Config/Scroll/05_Support_Sprite\nframes 30\n" +
				"click UI Root/MenuPanel/Config/UI_SupportContact/Menu/Scroll/01_ShopGP\nframes 10\n" +
				"type UI Root/MenuPanel/Config/UI_SupportContact/UI_RegistContactRoot/Purchase/MailAddress | player@example.com\n" +
				"click UI Root/MenuPanel/Config/UI_SupportContact/UI_RegistContactRoot/Purchase/SendButton\nframes 100\n");

			Assert.Equal("CSect_Support", CMenuMan.Instance.NowSect);
			Assert.Equal(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)Ord.Common.Enum.eCOMMON_WINDOW.SUCCESS_SEND_FORM), Find<UILabel>("UI Root/SharePartsPanel/MessageWindow/UI_YesNoOkWindow/SimpleYesNoOk/Window/TextLabel").text);
			Assert.Equal(string.Empty, Find<UIInput>("UI Root/MenuPanel/Config/UI_SupportContact/UI_RegistContactRoot/Purchase/MailAddress").value);
		}
	}
}
