using System.Collections;
using System.Reflection;
using Ord.Client;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Render;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The debug console: a line typed into it runs the console command registered under its name.
	/// </summary>
	public class ClientConsoleTests
	{
		/// <summary>
		/// The console window and its input line, as the main scene holds them; the debug settings let
		/// the console write (a size limit above zero).
		/// </summary>
		static ConsoleInput Console()
		{
			ClientScene.Reset();
			// Commands stay registered for the whole process; a new one has none.
			((IDictionary)typeof(ConCommand).GetField("s_dtCommand", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			ClientScene.Make<CDebugParam>(d => d.WriteConsoleSize = 100);
			var window = new GameObject("ConsoleWindow");
			window.AddComponent<UISprite>();
			var input = new GameObject("ConsoleInput");
			input.SetActive(false);
			new GameObject("Label").transform.parent = input.transform;
			input.transform.Find("Label").gameObject.AddComponent<UILabel>();
			ConsoleInput console = input.AddComponent<ConsoleInput>();
			console.textList = window.AddComponent<UITextList>();
			input.SetActive(true);
			return console;
		}

		/// <summary>
		/// Types the line and submits it, as the input's Return does; gives the console's lines.
		/// </summary>
		static string[] Type(ConsoleInput console, string sLine)
		{
			console.GetComponent<UIInput>().value = sLine;
			console.OnSubmit();
			Assert.Equal(string.Empty, console.GetComponent<UIInput>().value);
			return console.textList.FinalText().Split('\n');
		}

		/// <summary>
		/// A command is found by its value name or its short name; a switch is on only for 1, a number
		/// needs its value; an unknown name is reported; "c" clears the console.
		/// </summary>
		[Fact]
		public void CommandLineIsReadByItsRules()
		{
			ConsoleInput console = Console();
			CRenderSetting render = ClientScene.Make<CRenderSetting>();
			CQuestMan quest = ClientScene.Make<CQuestMan>();

			Type(console, "OnlyCommonSprite 1");
			Assert.True(render.OnlyCommonSprite);
			Assert.Equal("change onlycommon = False", Type(console, "onlycommon 2")[^2]);
			Assert.False(render.OnlyCommonSprite);

			Assert.Equal("no param.", Type(console, "qpi")[^1]);
			Assert.Equal(2, quest.QuestPlayID);
			Assert.Equal("CC_QuestPlayID = 5", Type(console, "QuestPlayID 5")[^1]);
			Assert.Equal(5, quest.QuestPlayID);

			Assert.Equal("cmd [nogimick 1] is not found.", Type(console, "nogimick 1")[^1]);
			Assert.Equal(new[] { string.Empty }, Type(console, "c"));
		}
	}
}
