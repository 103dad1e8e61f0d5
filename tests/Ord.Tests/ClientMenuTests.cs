using Ord.Client;
using Ord.Client.Menu;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The menu's sections: the header's buttons are rented by the shown section and their clicks
	/// switch sections through the menu manager.
	/// </summary>
	public class ClientMenuTests
	{
		static GameObject Child(GameObject parent, string name)
		{
			var obj = new GameObject(name);
			obj.transform.parent = parent.transform;
			return obj;
		}

		/// <summary>
		/// The menu's GUI root with the header (back, help and home buttons and the caption).
		/// </summary>
		static GameObject Header()
		{
			var root = new GameObject("UI Root");
			root.SetActive(false);
			GameObject header = Child(Child(root, "SharePartsPanel"), "Header");
			foreach (string button in new[] { "BackButton", "HelpButton", "HomeButton" })
				Child(header, button).AddComponent<UIButton>();
			Child(header, "Caption").AddComponent<UILabel>();
			root.SetActive(true);
			return header;
		}

		[Fact]
		public void HeaderButtonJumpsToItsSectionAndBack()
		{
			ClientScene.Reset();
			// The text main menu stands for the home town, whose section needs its 3D town.
			ClientScene.Make<CDebugParam>(d => d.HomeTownText = true);
			GameObject header = Header();
			GameObject help = header.transform.Find("HelpButton").gameObject;
			UILabel caption = header.GetComponentInChildren<UILabel>();
			CMenuMan menu = ClientScene.Make<CMenuMan>();

			// The menu starts from the section of highest priority in the start list (a debug entry here).
			var start = new CStartUpList("CSect_Policy", int.MaxValue);
			OrdStartUpResist.s_Names.Add(start);
			FrameLoop.Step();
			OrdStartUpResist.s_Names.Remove(start);
			Assert.Equal("CSect_Policy", menu.NowSect);
			Assert.Equal("利用規約", caption.text);
			Assert.False(help.activeSelf);

			header.transform.Find("HomeButton").gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
			Assert.Equal("CSect_MainMenu", menu.NowSect);
			Assert.Equal("CSect_Policy", menu.LastSect);
			Assert.True(help.activeSelf);
			Assert.False(header.activeSelf);
			Assert.Equal("メインメニュー", caption.text);

			menu.CurrentSect.OnClickJumpPrev();
			Assert.Equal("CSect_Policy", menu.NowSect);
			Assert.Equal("CSect_MainMenu", menu.LastSect);
			Assert.True(header.activeSelf);
			Assert.False(help.activeSelf);
		}
	}
}
