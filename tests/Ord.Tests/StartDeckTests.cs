using System;
using System.IO;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.PlayerData;
using Ord.Server;
using OrdHost;
using UnityEngine;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The deck and craft menus played through the start from the home town; the servers then make the
	/// account anew from their data file, so what a test changes stays out of the other tests.
	/// </summary>
	public class StartDeckTests
	{
		/// <summary>The commands from the title to the home town, the day's challenges closed.</summary>
		private const string TO_HOME_TOWN = "tap;frames 200;click UI Root/SharePartsPanel/WebView/WebViewController/CloseButton;tap;frames 300;click UI Root/SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/BG;frames 60";

		/// <summary>Starts, plays the commands from the home town, and gives the account back as it was made.</summary>
		private static string Play(string sCommands)
		{
			ClientScene.Reset();
			CLocalSaveData.m_SaveData.Other.UseLanguage = eLANGUAGE.SETTING;
			CStartUp_AssetBundle.s_bLoadVersion = false;
			COrdHost.Start(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), ClientScene.SaveFolder);
			Assert.True(ClientScene.RunUntil(() => CMenuMan.Instance != null && CMenuMan.Instance.GetGUIParts("MenuPanel/Title").activeSelf, 2000));
			FrameLoop.RunFrames(60);
			StringWriter cOut = new StringWriter();
			COrdHostCommand.Run(new StringReader((TO_HOME_TOWN + ";" + sCommands).Replace(";", "\n")), cOut);
			return cOut.ToString();
		}

		/// <summary>The servers' account of the signed-in player made anew from their data file.</summary>
		private static void RemakeAccount()
		{
			PlayerDataSet cAccount = Account();
			int iUserID = cAccount.m_player.user_id ?? 0;
			PlayerDataSet cNew = (PlayerDataSet)typeof(COrdAccountStore).GetMethod("CreatePlayerData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { iUserID, cAccount.m_GarnorexId });
			COrdServer.Instance.Accounts.PlayerData.RemovePlayerData(iUserID);
			COrdServer.Instance.Accounts.PlayerData.AddPlayerData(iUserID, cNew);
		}

		/// <summary>The player data the servers keep for the signed-in player.</summary>
		private static PlayerDataSet Account()
		{
			return COrdServer.Instance.Accounts.PlayerData.GetPlayerData(CCLConnect.Listener.PlayerData.user_id ?? 0);
		}

		/// <summary>
		/// The troops' facility opens deck organize; the unit lying on the table, dragged into the full deck,
		/// takes the place of the nearest deck unit, and the saved deck comes back with it when the facility
		/// opens again.
		/// </summary>
		[Fact]
		public void DeckOrganizeSavesTheChangedDeck()
		{
			string sOut;
			try
			{
				sOut = Play("tap Hometown Root/3DUI_Hometown/UI_NamePlate_Facility/Sprite;frames 200"
					+ ";drag UI Root/MenuPanel/DeckEdit/DeckArea/Obj_TableRoot/UI_DeckEdit_Support_Unit006 | UI Root/MenuPanel/DeckEdit/DeckArea/Obj_DeckContainer/Obj_ScrollView/Obj_UnitGrid;frames 30"
					+ ";click UI Root/MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Graph/Save_Change/Label;frames 200"
					+ ";tap Hometown Root/3DUI_Hometown/UI_NamePlate_Facility/Sprite;frames 200;screen");
				Assert.Contains(16, Account().m_troops.aryTroopsUnitID[0]);
			}
			finally
			{
				RemakeAccount();
			}

			// Opened again, the deck shows the unit that was on the table.
			Assert.Contains("section CSect_DeckOrganize", sOut);
			int[] aiDeck = CCLConnect.Listener.TroopsData.aryTroopsUnitID[0];
			Assert.Equal(15, aiDeck.Length);
			Assert.Contains(16, aiDeck);
		}

		/// <summary>
		/// The tank gives the materials its god level fills it with; in the temple (the desks sorted by
		/// acquisition, as the sort a save keeps is shared with the deck) a unit grows a level for its growth
		/// material, the unit off the deck is disassembled for its extra potential points, and the craft tree
		/// makes a unit for its craft materials; in the library's unit training the trained unit's first
		/// mission gives its reward.
		/// </summary>
		[Fact]
		public void TankTempleAndTrainingChangeTheAccount()
		{
			PlayerDataSet cAccount;
			try
			{
				Play("tap Hometown Root/3DUI_Hometown/UI_NamePlate_Tank/Sprite;frames 200"
					+ ";click UI Root/MenuPanel/Tank/UI_Hometown_Tank/GetButton/Label;frames 200"
					+ ";click UI Root/MenuPanel/Tank/UI_Hometown_Tank/Tank_Acquisition/MaterialDetail/CloseButton/Label;click UI Root/SharePartsPanel/Header/BackButton;frames 200"
					+ ";tap Hometown Root/3DUI_Hometown/UI_NamePlate_Temple/Sprite;frames 200"
					+ ";click UI Root/MenuPanel/Craft/UI_CraftMode/UnitGrowth;frames 200"
					+ ";click UI Root/MenuPanel/Craft/UI_UnitGrowth/Craft_Header/Sort_Button;frames 30;click UI Root/MenuPanel/Craft/UI_UnitGrowth/UI_sort_mode/Acquisition_button;frames 60"
					+ ";drag UI Root/MenuPanel/Craft/UI_UnitGrowth/NoSelectArea/NoSelectScrollView/TableSprite/UI_Craft_Unit(Clone)0 | UI Root/MenuPanel/Craft/UI_UnitGrowth/SelectArea;frames 30"
					+ ";click UI Root/MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialLineup/MenuLv1/A_Potential;frames 30"
					+ ";click UI Root/MenuPanel/Craft/UI_UnitGrowth/PotentialChoose/PotentialDetail/Dismantling;frames 200"
					+ ";click UI Root/SharePartsPanel/Header/BackButton;frames 60"
					+ ";click UI Root/MenuPanel/Craft/UI_CraftMode/UnitDisassembly;frames 200"
					+ ";click UI Root/MenuPanel/Craft/UI_UnitDisassembly/UI_Edit/Craft_Header/Sort_Button;frames 30;click UI Root/MenuPanel/Craft/UI_UnitDisassembly/UI_sort_mode/Acquisition_button;frames 60"
					+ ";drag UI Root/MenuPanel/Craft/UI_UnitDisassembly/NoSelectArea | UI Root/MenuPanel/Craft/UI_UnitDisassembly/GridArea"
					+ ";drag UI Root/MenuPanel/Craft/UI_UnitDisassembly/NoSelectArea | UI Root/MenuPanel/Craft/UI_UnitDisassembly/GridArea;frames 10"
					+ ";drag UI Root/MenuPanel/Craft/UI_UnitDisassembly/NoSelectArea/NoSelectScrollView/TableSprite/UI_Craft_Unit(Clone)15 | UI Root/MenuPanel/Craft/UI_UnitDisassembly/SelectArea;frames 30"
					+ ";click UI Root/MenuPanel/Craft/UI_UnitDisassembly/UI_Edit/Material/Dismantling;frames 10"
					+ ";click UI Root/SharePartsPanel/MessageWindow/UI_YesNoOkWindow/SimpleYesNoOk/Buttons/Select_Yes;frames 600"
					+ ";click UI Root/SharePartsPanel/Header/BackButton;frames 100;click UI Root/MenuPanel/Craft/UI_CraftMode/UnitCraft;frames 200"
					+ ";click UI Root/MenuPanel/Craft/UI_UnitCraft/Change_Tree/Button/0;frames 60"
					+ ";click UI Root/MenuPanel/Craft/UI_UnitCraft/TreeArea/TreeObj/UI_Craft_Unit(Clone);frames 60"
					+ ";click UI Root/MenuPanel/Craft/UI_UnitCraft/UI_Unit_details2/Material/Dismantling;frames 300;tap;frames 60"
					+ ";click UI Root/SharePartsPanel/Header/HomeButton;frames 200;tap Hometown Root/3DUI_Hometown/UI_NamePlate_Library/Sprite;frames 120"
					+ ";click UI Root/MenuPanel/CollectionMenu/UI_CollectionMenu/Scroll/08_UnitTraining_Sprite;frames 120"
					+ ";click UI Root/MenuPanel/UnitHonour/UI_Honour/ScrollView/Scroll/ScrollViewTank/10000/GetButton/BG;frames 120");
				cAccount = Account();
			}
			finally
			{
				RemakeAccount();
			}

			// 30 from the tank in three equal shares on 50 of each craft material, 10 of each spent on the craft;
			// one growth material spent.
			Assert.Equal(new[] { 50, 50, 50, 9 }, new[] { cAccount.m_item.GetValue((int)eITEM.CRAFT_MATERIAL_FIRE), cAccount.m_item.GetValue((int)eITEM.CRAFT_MATERIAL_WATER), cAccount.m_item.GetValue((int)eITEM.CRAFT_MATERIAL_WIND), cAccount.m_item.GetValue((int)eITEM.GROW_MATZ1) });
			Assert.Equal(1, cAccount.m_units.aryGrowth[0]);
			Assert.Equal(2, cAccount.m_units.aryPotential[0][0]);
			// The unit off the deck (serial 16) is gone for its 10 extra potential points.
			Assert.DoesNotContain(16, cAccount.m_units.aryUnitID);
			Assert.Equal(10, cAccount.m_player.pt_ex_potential);
			// The crafted unit (unit 2 of the tree) is the newest.
			Assert.Equal(17, cAccount.m_units.aryUnitID[cAccount.m_units.aryUnitID.Length - 1]);
			Assert.Equal(2, cAccount.m_units.aryCollectNo[cAccount.m_units.aryCollectNo.Length - 1]);
			// Unit 4's first training mission (150 of its 100 points) is done for one tank growth material.
			Assert.Contains(5001, cAccount.m_achievement.m_hash);
			Assert.Equal(1, cAccount.m_item.GetValue((int)eITEM.GROW_MATZ_TANK_R));
		}
	}
}
