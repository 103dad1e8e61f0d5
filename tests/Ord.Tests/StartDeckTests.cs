using System;
using Ord.Client.Menu;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.PlayerData;
using Ord.Server;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The deck and craft menus played through the start from the home town, each job checked on the account the
	/// player-data server keeps (made anew from its data file for each start).
	/// </summary>
	public class StartDeckTests
	{
		const string TOWN = "Hometown Root/3DUI_Hometown/";
		const string CRAFT = "UI Root/MenuPanel/Craft/";

		/// <summary>The player data the servers keep for the signed-in player.</summary>
		private static PlayerDataSet Account()
		{
			return COrdServer.Instance.Accounts.PlayerData.GetPlayerData(CCLConnect.Listener.PlayerData.user_id ?? 0);
		}

		/// <summary>The account's counts of the items.</summary>
		private static int[] Items(params eITEM[] aeItem)
		{
			return Array.ConvertAll(aeItem, e => Account().m_item.GetValue((int)e));
		}

		/// <summary>From the home town's temple to the craft mode's menu, its desks sorted by acquisition.</summary>
		private static void ToTheCraft(StartPlay cPlay, string sMode, string sHeader)
		{
			cPlay.ToTheHomeTown();
			cPlay.Tap(TOWN + "UI_NamePlate_Temple/Sprite");
			cPlay.Click(CRAFT + "UI_CraftMode/" + sMode);
			cPlay.Click(sHeader + "Craft_Header/Sort_Button");
			cPlay.Click(CRAFT + "UI_" + sMode + "/UI_sort_mode/Acquisition_button");
		}

		/// <summary>
		/// The troops' facility opens deck organize; the unit lying on the table, dragged into the full deck,
		/// takes the place of the nearest deck unit, and the saved deck comes back with it when the facility
		/// opens again.
		/// </summary>
		[Fact]
		public void DeckOrganizeSavesTheChangedDeck()
		{
			const string DECK = "UI Root/MenuPanel/DeckEdit/";
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				cPlay.Tap(TOWN + "UI_NamePlate_Facility/Sprite");
				cPlay.Drag(DECK + "DeckArea/Obj_TableRoot/UI_DeckEdit_Support_Unit006", DECK + "DeckArea/Obj_DeckContainer/Obj_ScrollView/Obj_UnitGrid");
				cPlay.Click(DECK + "UI_DeckEdit/UI_Edit/UI_Graph/Save_Change/Label");
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_HomeTown") && StartPlay.Idle()));
				Assert.Contains(16, Account().m_troops.aryTroopsUnitID[0]);

				// Opened again, the deck the server sends back holds the unit that was on the table.
				cPlay.Tap(TOWN + "UI_NamePlate_Facility/Sprite");
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_DeckOrganize") && StartPlay.Idle()));
				int[] aiDeck = CCLConnect.Listener.TroopsData.aryTroopsUnitID[0];
				Assert.Equal(15, aiDeck.Length);
				Assert.Contains(16, aiDeck);
			}
		}

		/// <summary>The tank gives the materials its god level fills it with: 30 in three equal shares.</summary>
		[Fact]
		public void TankGivesItsMaterials()
		{
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				cPlay.Tap(TOWN + "UI_NamePlate_Tank/Sprite");
				cPlay.Click("UI Root/MenuPanel/Tank/UI_Hometown_Tank/GetButton/Label");
				Assert.True(StartPlay.Until(() => CCLConnect.Listener.ResultOfTakeMaterial != null && StartPlay.Idle()));
				Assert.Equal(new[] { 60, 60, 60 }, Items(eITEM.CRAFT_MATERIAL_FIRE, eITEM.CRAFT_MATERIAL_WATER, eITEM.CRAFT_MATERIAL_WIND));
			}
		}

		/// <summary>
		/// In the temple's unit growth the first unit grows a level for one growth material, its first potential
		/// chosen.
		/// </summary>
		[Fact]
		public void GrowthSpendsAGrowthMaterial()
		{
			const string GROWTH = CRAFT + "UI_UnitGrowth/";
			using (StartPlay cPlay = new StartPlay())
			{
				ToTheCraft(cPlay, "UnitGrowth", GROWTH);
				cPlay.Drag(GROWTH + "NoSelectArea/NoSelectScrollView/TableSprite/UI_Craft_Unit(Clone)0", GROWTH + "SelectArea");
				cPlay.Click(GROWTH + "PotentialChoose/PotentialLineup/MenuLv1/A_Potential");
				cPlay.Click(GROWTH + "PotentialChoose/PotentialDetail/Dismantling");
				Assert.True(StartPlay.Until(() => CCLConnect.Listener.ResultOfGrowUnit != null && StartPlay.Idle()));
				PlayerDataSet cAccount = Account();
				Assert.Equal(9, cAccount.m_item.GetValue((int)eITEM.GROW_MATZ1));
				Assert.Equal(1, cAccount.m_units.aryGrowth[0]);
				Assert.Equal(2, cAccount.m_units.aryPotential[0][0]);
			}
		}

		/// <summary>The unit off the deck (serial 16), disassembled, is gone for its 10 extra potential points.</summary>
		[Fact]
		public void DisassemblyGivesExtraPotentialPoints()
		{
			const string DISASSEMBLY = CRAFT + "UI_UnitDisassembly/";
			using (StartPlay cPlay = new StartPlay())
			{
				ToTheCraft(cPlay, "UnitDisassembly", DISASSEMBLY + "UI_Edit/");
				// Two swipes turn the desk to its last unit.
				cPlay.Drag(DISASSEMBLY + "NoSelectArea", DISASSEMBLY + "GridArea");
				cPlay.Drag(DISASSEMBLY + "NoSelectArea", DISASSEMBLY + "GridArea");
				cPlay.Drag(DISASSEMBLY + "NoSelectArea/NoSelectScrollView/TableSprite/UI_Craft_Unit(Clone)15", DISASSEMBLY + "SelectArea");
				cPlay.Click(DISASSEMBLY + "UI_Edit/Material/Dismantling");
				cPlay.Click("UI Root/SharePartsPanel/MessageWindow/UI_YesNoOkWindow/SimpleYesNoOk/Buttons/Select_Yes");
				Assert.True(StartPlay.Until(() => CCLConnect.Listener.ResultOfDestroyUnit != null && StartPlay.Idle()));
				Assert.DoesNotContain(16, Account().m_units.aryUnitID);
				Assert.Equal(10, Account().m_player.pt_ex_potential);
			}
		}

		/// <summary>The craft tree makes its unit 2 (the newest serial, 17) for 10 of each craft material.</summary>
		[Fact]
		public void CraftMakesTheTreesUnit()
		{
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				cPlay.Tap(TOWN + "UI_NamePlate_Temple/Sprite");
				cPlay.Click(CRAFT + "UI_CraftMode/UnitCraft");
				Assert.True(StartPlay.Until(() => StartPlay.Shows(CRAFT + "UI_UnitCraft/Change_Tree/Button/0") && !StartPlay.Shows(CRAFT + "UI_UnitCraft/Craft_Header")));
				cPlay.Click(CRAFT + "UI_UnitCraft/Change_Tree/Button/0");
				cPlay.Click(CRAFT + "UI_UnitCraft/TreeArea/TreeObj/UI_Craft_Unit(Clone)");
				cPlay.Click(CRAFT + "UI_UnitCraft/UI_Unit_details2/Material/Dismantling");
				Assert.True(StartPlay.Until(() => CCLConnect.Listener.ResultOfCraftUnit != null && StartPlay.Idle()));
				PlayerDataTroopsOrganized cUnits = Account().m_units;
				Assert.Equal(new[] { 40, 40, 40 }, Items(eITEM.CRAFT_MATERIAL_FIRE, eITEM.CRAFT_MATERIAL_WATER, eITEM.CRAFT_MATERIAL_WIND));
				Assert.Equal(17, cUnits.aryUnitID[cUnits.aryUnitID.Length - 1]);
				Assert.Equal(2, cUnits.aryCollectNo[cUnits.aryCollectNo.Length - 1]);
			}
		}

		/// <summary>
		/// In the library's unit training the first mission of unit 4 (150 of its 100 points) gives its reward,
		/// one tank growth material; a unit without training missions has no title.
		/// </summary>
		[Fact]
		public void TrainingMissionGivesItsReward()
		{
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				cPlay.Tap(TOWN + "UI_NamePlate_Library/Sprite");
				cPlay.Click("UI Root/MenuPanel/CollectionMenu/UI_CollectionMenu/Scroll/08_UnitTraining_Sprite");
				cPlay.Click("UI Root/MenuPanel/UnitHonour/UI_Honour/ScrollView/Scroll/ScrollViewTank/10000/GetButton/BG");
				Assert.True(StartPlay.Until(() => Account().m_achievement.m_hash.Contains(5001) && StartPlay.Idle()));
				Assert.Equal(1, Account().m_item.GetValue((int)eITEM.GROW_MATZ_TANK_R));
				// The next level's reward, two more, shows with the tank material's icon.
				const string REWARD = "UI Root/MenuPanel/UnitHonour/UI_Honour/ScrollView/Scroll/ScrollViewTank/10000/Reward/Icons/";
				Assert.Equal("×2", StartPlay.Label(REWARD + "TankR/Label"));
				Assert.False(StartPlay.Shows(REWARD + "StrikeR"));
				// A unit with no training missions has no title.
				Assert.Equal(string.Empty, new CUnitTrainingData.UnitData().GetTitle());
			}
		}
	}
}
