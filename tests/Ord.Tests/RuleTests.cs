using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Ord.Common;
using Ord.Common.CraftTree;
using Ord.Common.Enum;
using Ord.Common.PlayerData;
using Ord.Common.Rule;
using Ord.Component.GameSystem;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The rules the offline server and the client rest on.
	/// </summary>
	public class RuleTests
	{
		private static PlayerDataBattleMember Deck(params short[] units)
		{
			int n = units.Length;
			return new PlayerDataBattleMember
			{
				aryCollectNo = units, arySkin = new byte[n], aryUnitAura = new bool[n], aryGrowth = new byte[n],
				aryPotential = new short[n][], aryExPotential0 = new short[n], aryExPotential1 = new short[n],
				aryExPotential2 = new short[n], aryExPotential3 = new short[n],
			};
		}

		[Fact]
		public void DeckRulePutsItsUnitsIntoTheDeck()
		{
			Masters.LoadUnits();
			// Unit list 101 grown A then B, an empty entry, unit list 103 (unit 20 in skin 1).
			var rule = new DeckRule("101_ab,0,103");
			Assert.True(rule.IsAvailable());
			Assert.False(new DeckRule("").IsAvailable());

			// By position: entry i replaces slot i; the empty entry leaves its slot.
			PlayerDataBattleMember deck = Deck(5, 6, 7);
			deck.aryExPotential0[0] = 901;
			rule.Convert2(ref deck);
			Assert.Equal(new short[] { 10, 6, 20 }, deck.aryCollectNo);
			Assert.Equal(new byte[] { 0, 0, 1 }, deck.arySkin);
			Assert.Equal(new byte[] { 2, 0, 0 }, deck.aryGrowth);
			Assert.Equal(new short[] { 11, 22, 0, 0, 0 }, deck.aryPotential[0]);
			Assert.Equal(0, deck.aryExPotential0[0]);

			// By unit: a rule unit takes the slot holding the same unit, the others the first free slots.
			deck = Deck(5, 10, 7);
			rule.Convert(ref deck);
			Assert.Equal(new short[] { 20, 10, 7 }, deck.aryCollectNo);
			Assert.Equal(new byte[] { 0, 2, 0 }, deck.aryGrowth);

			// Two rule units of unit 20 while the deck holds it only in its last slot: the second takes the first free slot.
			deck = Deck(5, 6, 20);
			new DeckRule("102,103").Convert(ref deck);
			Assert.Equal(new short[] { 20, 6, 20 }, deck.aryCollectNo);
			Assert.Equal(new byte[] { 1, 0, 0 }, deck.arySkin);
		}

		[Fact]
		public void NameEntryDropsAnEmojiOutsideTheBasicPlane()
		{
			// As the name entry trims the typed name: the emoji is one code point in two chars.
			Assert.Equal("ab", CUserCharacterLimit.EmojiTrim("a\U0001F004b"));
		}

		[Fact]
		public void GodLevelExperienceAndLevels()
		{
			Masters.Load(MGodLevelMaster.Instance,
				"1,100,1,0,40,30,-20,-30,10,20,1000,1,0,0,icon1,0",
				"2,250,1,-5,40,30,-20,-30,10,20,1000,2,0,0,icon2,0",
				"3,500,2,0,40,30,-20,-30,10,20,1000,2,0,0,icon3,0");
			eTEAMID west = eTEAMID.WEST_TEAM, east = eTEAMID.EAST_TEAM;
			// Win points + rank share (10 * 2 / 2) + battle share (20 * 500 / 1000) + level revise.
			Assert.Equal(60, PointCalculator.CalcGodLevelExp(1, 500, west, west, eVICTORY_TYPE.PERFECT, 1, 2));
			Assert.Equal(50, PointCalculator.CalcGodLevelExp(1, 500, west, west, eVICTORY_TYPE.VICTORY, 1, 2));
			Assert.Equal(45, PointCalculator.CalcGodLevelExp(1, 500, west, west, eVICTORY_TYPE.VICTORY, 2, 2));
			// A heavy defeat does not take experience below 0.
			Assert.Equal(0, PointCalculator.CalcGodLevelExp(2, 0, west, east, eVICTORY_TYPE.PERFECT, 1, 2));
			Assert.Equal(0, PointCalculator.CalcGodLevelExp(1, 500, west, west, eVICTORY_TYPE.VICTORY, 9, 2));

			Assert.Equal(1, PointCalculator.CalcGodLevel(1, 99));
			Assert.Equal(3, PointCalculator.CalcGodLevel(1, 260));
			// The level stops at the last level the master holds.
			Assert.Equal(4, PointCalculator.CalcGodLevel(1, 9999));
		}

		[Fact]
		public void GodRankMovesOneStepAtATimeWithinItsBounds()
		{
			Masters.Load(MGodRankMaster.Instance,
				"1,100,0,0,0,0,40,30,-20,-30,10,20,1000,i,0,0,-10",
				"2,100,10,0,0,0,40,30,-20,-30,10,20,1000,i,0,0,-10",
				"3,200,0,0,0,0,40,30,-20,-30,10,20,1000,i,0,0,-10",
				"4,300,150,0,0,0,40,30,-20,-30,10,20,1000,i,0,0,-10");
			Assert.Equal(4, PointCalculator.CalcGodRank(2, 250));
			Assert.Equal(4, PointCalculator.CalcGodRank(2, 9999));
			Assert.Equal(3, PointCalculator.CalcGodRank(4, 120));
			// A rank without a rank-down point is kept, and rank 2 is the floor.
			Assert.Equal(3, PointCalculator.CalcGodRank(3, -500));
			Assert.Equal(2, PointCalculator.CalcGodRank(2, -500));
		}

		[Fact]
		public void CraftTreeOpensAUnitNextToAnOwnedOne()
		{
			var tree = new CCraftTree();
			tree.m_dicUnitNode.Add(101, new CCraftTreeUnitNode { m_ID = 101, m_AdjacentUnitID = { -1 } });
			tree.m_dicUnitNode.Add(102, new CCraftTreeUnitNode { m_ID = 102, m_AdjacentUnitID = { 101 } });
			string path = Path.GetTempFileName();
			try
			{
				using (FileStream fs = File.Create(path))
				{
#pragma warning disable SYSLIB0011
					new BinaryFormatter().Serialize(fs, tree);
#pragma warning restore SYSLIB0011
				}
				var craft = new rdCraft();
				craft.LoadCraftTree(path);

				var collection = new Dictionary<int, int>();
				Assert.True(craft.CheckCraftTree(101, ref collection));
				Assert.False(craft.CheckCraftTree(102, ref collection));
				Assert.False(craft.CheckCraftTree(999, ref collection));
				collection[101] = 0;
				Assert.False(craft.CheckCraftTree(102, ref collection));
				collection[101] = 1;
				Assert.True(craft.CheckCraftTree(102, ref collection));
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void CraftAndDestroyUpdateThePlayerData()
		{
			Masters.LoadUnits();
			// Unit list 101 needs 30, 20 and 10 of items 1, 2 and 3, half for the first one.
			Masters.Load(MCraftMaterialMaster.Instance, "101,1,30,2,20,3,10,50,0,0,0,0,0,0,0,0", "102,1,30,2,20,3,10,50,0,0,0,0,0,0,0,0");
			var tree = new CCraftTree();
			tree.m_dicUnitNode.Add(101, new CCraftTreeUnitNode { m_ID = 101, m_AdjacentUnitID = { -1 } });
			tree.m_dicUnitNode.Add(102, new CCraftTreeUnitNode { m_ID = 102, m_AdjacentUnitID = { 101 } });
			RuleManager.Instance.RdCraft.m_craftTree = tree;

			var owned = new PlayerDataTroopsOrganized();
			owned.AddUnit(20, 0, 0, 0, 0, 0, default);
			var pds = new PlayerDataSet
			{
				m_player = new PlayerDataPlayer { user_id = 7, cnt_maxunit = 10, pt_ex_potential = 0, set_corps_no = 0 },
				m_units = new PlayerDataTroopsOrganized(owned.GetPacket()),
				m_troops = new PlayerDataTroops { aryTroopsUnitID = new[] { new int[3] } },
			};
			// As read for a player (the next serial is 2): one unit (20, serial 1), items 1 to 3 held 15, 10 and 5, no unit list collected yet.
			pds.m_item.SetData(new PlayerDataItem { ary_mid = new[] { 1, 2, 3 }, ary_value = new[] { 15, 10, 5 } });
			pds.m_unit_collection.SetData();

			Assert.Equal(eRESULT_CRAFT_UNIT.FAILED_UNIT_TREE, pds.CraftUnit(102, 0).craft_result);
			Assert.Equal(eRESULT_CRAFT_UNIT.SUCCEEDED, pds.CraftUnit(101, 0).craft_result);
			Assert.Equal(new[] { 0, 0, 0 }, new[] { pds.m_item.GetValue(1), pds.m_item.GetValue(2), pds.m_item.GetValue(3) });
			Assert.Equal(1, pds.m_unit_collection.GetValue(101));
			Assert.Equal(new[] { 1, 2 }, pds.m_units.aryUnitID);
			Assert.Equal(new short[] { 20, 10 }, pds.m_units.aryCollectNo);
			// The second one costs the full price.
			pds.m_item.Update(1, 15);
			pds.m_item.Update(2, 10);
			pds.m_item.Update(3, 5);
			Assert.Equal(eRESULT_CRAFT_UNIT.FAILED_LACK_OF_MATERIAL_AND_GP, pds.CraftUnit(101, 0).craft_result);

			// A unit in a troop is kept; once the troop is changed it can be destroyed for its extra potential points.
			pds.UpdateTroops(new PlayerDataTroops { aryTroopsNo = new byte[] { 0 }, aryTroopsUnitID = new[] { new[] { 2, 0, 0 } } });
			Assert.Equal(eRESULT_DESTROY_UNIT.FAILED_UNIT_IN_TROOP, pds.DestroyUnit(new[] { 2 }).destroy_result);
			pds.UpdateTroops(new PlayerDataTroops { aryTroopsNo = new byte[] { 0 }, aryTroopsUnitID = new[] { new[] { 0, 0, 0 } } });
			Assert.Equal(eRESULT_DESTROY_UNIT.SUCCEEDED, pds.DestroyUnit(new[] { 2 }).destroy_result);
			Assert.Equal(new[] { 1 }, pds.m_units.aryUnitID);
			Assert.Equal(new short[] { 20 }, pds.m_units.aryCollectNo);
			Assert.Equal(10, pds.m_player.pt_ex_potential);
			Assert.Equal(eRESULT_DESTROY_UNIT.FAILED, pds.DestroyUnit(new[] { 2 }).destroy_result);
		}

		[Fact]
		public void SupporterRelationSendsOneEntryPerSupporterInEachList()
		{
			// Read with two supporters, then one left in the dictionary: each list sent holds one entry.
			var relation = new PlayerDataFbSupportRelation { list_mid_nickname = new[] { 3, 4 }, list_uid_face = new[] { 5, 6 } };
			relation.dicSupportUser.Add("fb1", new clsSupportUser { user_id = 1001, name = "a", acttime = System.DateTime.Now });
			relation.SetData();
			var sent = new PlayerDataFbSupportRelation(relation.GetPacket());
			Assert.Equal(new[] { 1001 }, sent.list_user_id);
			Assert.Single(sent.list_mid_nickname);
			Assert.Single(sent.list_uid_face);
		}
	}
}
