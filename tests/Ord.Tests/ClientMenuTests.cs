using System.Linq;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.PlayerData;
using Ord.Common;
using Ord.Common.PlayerData;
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

		/// <summary>
		/// A quest marker "0" of the quest map under the story base: its clear icons, new mark, label and icon.
		/// </summary>
		static GameObject QuestMarker(GameObject story)
		{
			GameObject quest = Child(story, "0");
			foreach (string sChild in new[] { "Clear_Icon_S", "Clear_Icon_A", "Clear_Icon_B", "Clear_Icon_C", "Clear_Icon_D", "New" })
				Child(quest, sChild);
			Child(quest, "Story_Label").AddComponent<UILabel>();
			Child(quest, "Story_Icon").AddComponent<UISprite>();
			return quest;
		}

		/// <summary>
		/// A chapter of the quest map picked by its object: its quests hang under its story base, which stays in
		/// place and shown; the cleared quest (2500 points) shows its rank A icon, the other quest no icon of the
		/// template it is cloned from; a clear turns the quest's own marker.
		/// </summary>
		[Fact]
		public void QuestMapChapterPickedByItsObjectShowsItsQuests()
		{
			ClientScene.Reset();
			string sColumns = string.Concat(Enumerable.Repeat(",0", 34)) + ",4000,3000,2000,1000,500,3,0,0,0";
			Masters.Load(MQuestMaster.Instance, "1,1,1,5" + sColumns, "2,1,2,5" + sColumns);
			CQuest.s_cQuestData = new CQuestData();
			CQuest.s_cQuestData.SetPacket(new PlayerDataQuest { ary_mid = new[] { 1 }, ary_value = new[] { 2500 } });

			var root = new GameObject("WorldMap");
			root.SetActive(false);
			Child(Child(root, "WorldMapLine"), "LineTemp").AddComponent<LineRenderer>();
			GameObject temp = Child(root, "ChapterTemp");
			Child(temp, "UI_QuestPoint_Chapter");
			GameObject template = QuestMarker(Child(temp, "Story"));
			template.transform.Find("Clear_Icon_S").gameObject.SetActive(true);
			GameObject chapter = Child(root, "Chapter1");
			GameObject story = Child(root, "Story1");
			GameObject first = QuestMarker(story);
			var info = new CQuestMap.cChapterInfo { ChapterName = "Chapter1", oChapter = chapter, oStory = story, QuestInfo = new[] {
				new CQuestMap.cQuestInfo { ID = 1 }, new CQuestMap.cQuestInfo { ID = 2, Pos = new Vector3(40, 0, 0) } } };
			CQuestMap map = root.AddComponent<CQuestMap>();
			map.m_oChapterTemp = temp;
			map.m_oStoryUI = template;
			map.m_ChapterInfo = new[] { info };
			root.SetActive(true);
			FrameLoop.Step();

			map.StorySetting(chapter);
			Assert.True(story.activeSelf);
			Assert.Equal(Vector3.zero, story.transform.localPosition);
			Assert.Same(first, info.QuestInfo[0].oStory);
			Assert.Same(story.transform, info.QuestInfo[1].oStory.transform.parent);
			Assert.Equal(new Vector3(40, 0, 0), info.QuestInfo[1].oStory.transform.localPosition);
			Assert.True(info.QuestInfo[0].oClearIcon_A.activeSelf);
			Assert.False(info.QuestInfo[0].oNew.activeSelf);
			Assert.False(info.QuestInfo[1].oClearIcon_S.activeSelf);
			Assert.True(info.QuestInfo[1].oNew.activeSelf);

			// A clear of the picked chapter's quest turns its own marker's icon.
			map.SetClearQuest(1, default);
			Assert.Equal("Button30", first.transform.Find("Story_Icon").GetComponent<UISprite>().spriteName);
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
