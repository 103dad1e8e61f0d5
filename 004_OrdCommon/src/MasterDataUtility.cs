using System;
using System.Collections.Generic;
using Ord.Common.Enum;

namespace Ord.Common
{
	/// <summary>
	/// Look-ups and lots that join several master tables.
	/// </summary>
	public static class MasterDataUtility
	{
		private static readonly Random s_random = new Random();

		// Look-ups built from the masters on first use; Reset drops them after the masters are (re)loaded.
		private static Dictionary<int, int> s_dicUnitList;
		private static Dictionary<int, int> s_dicReferStatus;
		private static Dictionary<int, List<int>> s_dicAchievement;

		/// <summary>
		/// Drops the look-ups built from the masters, so that they are built again from the loaded ones.
		/// </summary>
		public static void Reset()
		{
			lock (s_random)
			{
				s_dicUnitList = null;
				s_dicReferStatus = null;
				s_dicAchievement = null;
			}
		}

		/// <summary>
		/// The ID of the unit list row of the unit in the skin, or 0 when the master has none.
		/// </summary>
		public static int GetIDFromUnitAndSkin(MUnitListMaster master, short unit_id, byte skin)
		{
			foreach (MUnitListMasterData data in master.FindData(x => x.Id_from_unit_status == unit_id && x.Id_skin == skin))
				return data.ID;
			return 0;
		}

		/// <summary>
		/// The unit list ID of the unit in the skin (0 when there is none).
		/// </summary>
		public static int GetUnitListIDFromUnitAndSkin(int unit_id, int skin)
		{
			lock (s_random)
			{
				if (s_dicUnitList == null)
				{
					s_dicUnitList = new Dictionary<int, int>();
					foreach (MUnitListMasterData data in MUnitListMaster.Instance)
						s_dicUnitList[data.Id_from_unit_status * 256 + data.Id_skin] = data.ID;
				}
				int id;
				return s_dicUnitList.TryGetValue(unit_id * 256 + skin, out id) ? id : 0;
			}
		}

		/// <summary>
		/// The refer status (score) ID of the category's id, or 0 when there is none.
		/// </summary>
		public static int GetReferStatusID(eREFER_CATEGORY category, int id)
		{
			lock (s_random)
			{
				if (s_dicReferStatus == null)
				{
					s_dicReferStatus = new Dictionary<int, int>();
					foreach (MReferStatusMasterData data in MReferStatusMaster.Instance)
						s_dicReferStatus[data.Refer_category * 256 + data.Refer_category_id] = data.ID;
				}
				int refer;
				return s_dicReferStatus.TryGetValue((int)category * 256 + id, out refer) ? refer : 0;
			}
		}

		/// <summary>
		/// The achievements (missions) counted on the refer status.
		/// </summary>
		public static IEnumerable<int> GetRelativeAchievements(int refer_status_id)
		{
			lock (s_random)
			{
				if (s_dicAchievement == null)
				{
					s_dicAchievement = new Dictionary<int, List<int>>();
					foreach (MMissionMasterData data in MMissionMaster.Instance)
					{
						if (!s_dicAchievement.ContainsKey(data.Ref_status))
							s_dicAchievement[data.Ref_status] = new List<int>();
						s_dicAchievement[data.Ref_status].Add(data.ID);
					}
				}
				List<int> list;
				return s_dicAchievement.TryGetValue(refer_status_id, out list) ? list.ToArray() : new int[0];
			}
		}

		/// <summary>
		/// Row row (0 main, 1 and 2 sub) of a daily challenge: the count to reach, the refer status it counts
		/// (targetID) and that status's category and id in the category (reference).
		/// </summary>
		public static void GetDailyChallenge(MDailyChallengeMasterData data, int row, out int threshold, out int category, out int targetID, out int reference)
		{
			switch (row)
			{
				case 0: threshold = data.Count_number_daily_m; targetID = data.Ref_status_m; break;
				case 1: threshold = data.Count_number_daily_s1; targetID = data.Ref_status_s1; break;
				default: threshold = data.Count_number_daily_s2; targetID = data.Ref_status_s2; break;
			}
			MReferStatusMasterData refer;
			if (MReferStatusMaster.Instance.TryGetMasterData(targetID, out refer))
			{
				category = refer.Refer_category;
				reference = refer.Refer_category_id;
			}
			else
			{
				category = 0;
				reference = 0;
			}
		}

		/// <summary>
		/// The quests open to a player holding the quests mids (null for none): those open from the start
		/// (no unlock condition) and the held ones.
		/// </summary>
		public static IEnumerable<int> CreateOpenQuestList(int[] mids)
		{
			var open = new List<int>();
			foreach (MQuestMasterData quest in MQuestMaster.Instance)
			{
				if (quest.Unlock_condition == 0)
					open.Add(quest.ID);
			}
			if (mids != null)
			{
				foreach (int mid in mids)
				{
					if (!open.Contains(mid))
						open.Add(mid);
				}
			}
			return open;
		}

		/// <summary>
		/// The quests that clearing quest_id opens: those whose condition quests (Condition_a, and
		/// Condition_b when set) are now all cleared and one of them is quest_id.
		/// </summary>
		public static IEnumerable<int> GetNewOpenQuest(int quest_id, List<int> cleared)
		{
			var open = new List<int>();
			foreach (MQuestMasterData quest in MQuestMaster.Instance)
			{
				if (quest.Unlock_condition == 0 || (quest.Condition_a != quest_id && quest.Condition_b != quest_id))
					continue;
				bool met_a = quest.Condition_a == 0 || quest.Condition_a == quest_id || cleared.Contains(quest.Condition_a);
				bool met_b = quest.Condition_b == 0 || quest.Condition_b == quest_id || cleared.Contains(quest.Condition_b);
				if (met_a && met_b)
					open.Add(quest.ID);
			}
			return open;
		}

		/// <summary>
		/// The rows that crafting the unit list entry reads; false when one is missing.
		/// </summary>
		public static bool GetCraftMasterData(int unit_list_id, out MUnitListMasterData unit_list, out MUnitMasterData unit,
			out MCraftMaterialMasterData mat, out MExtraPotentialMasterData expote)
		{
			unit = null;
			mat = null;
			expote = null;
			return MUnitListMaster.Instance.TryGetMasterData(unit_list_id, out unit_list)
				&& MUnitMaster.Instance.TryGetMasterData(unit_list.Id_from_unit_status, out unit)
				&& MCraftMaterialMaster.Instance.TryGetMasterData(unit_list_id, out mat)
				&& MExtraPotentialMaster.Instance.TryGetMasterData(unit.Ex_pote_set, out expote);
		}

		/// <summary>
		/// The number of materials for a first craft, less the Discount_first_unit percent.
		/// </summary>
		public static int DiscountFirstUnit(MCraftMaterialMasterData mat, int num)
		{
			return num - num * mat.Discount_first_unit / 100;
		}

		/// <summary>
		/// Lots the skin of a crafted unit: Sa_id_n is the percent chance of skin n; 0 is the normal skin.
		/// </summary>
		public static int LotSpecialArt(int unit_id)
		{
			MSpecialArtMasterData art;
			if (!MSpecialArtMaster.Instance.TryGetMasterData(unit_id, out art))
				return 0;
			int[] rates = { art.Sa_id_1, art.Sa_id_2, art.Sa_id_3, art.Sa_id_4, art.Sa_id_5,
				art.Sa_id_6, art.Sa_id_7, art.Sa_id_8, art.Sa_id_9, art.Sa_id_10 };
			int lot;
			lock (s_random)
			{
				lot = s_random.Next(100);
			}
			for (int i = 0; i < rates.Length; i++)
			{
				lot -= rates[i];
				if (lot < 0)
					return i + 1;
			}
			return 0;
		}

		/// <summary>
		/// Lots num extra potentials of the set by their rates, no one twice, into slots 0 to 3.
		/// kind (eEX_POTENTIAL_NUM flags) picks the rare first potential (ONLY_KAKIN), the others (ONLY_FREE) or both.
		/// </summary>
		public static short[] GetPotentialArray(MExtraPotentialMasterData expote, int kind, int num)
		{
			var result = new short[4];
			var potentials = new List<short>();
			var rates = new List<int>();
			if ((kind & (int)eEX_POTENTIAL_NUM.ONLY_KAKIN) != 0)
			{
				potentials.Add(expote.Ex_potential_1);
				rates.Add(expote.Ex_potential_1_rate);
			}
			if ((kind & (int)eEX_POTENTIAL_NUM.ONLY_FREE) != 0)
			{
				potentials.AddRange(new short[] { expote.Ex_potential_2, expote.Ex_potential_3, expote.Ex_potential_4, expote.Ex_potential_5 });
				rates.AddRange(new int[] { expote.Ex_potential_2_rate, expote.Ex_potential_3_rate, expote.Ex_potential_4_rate, expote.Ex_potential_5_rate });
			}
			for (int slot = 0; slot < result.Length && slot < num; slot++)
			{
				int total = 0;
				foreach (int rate in rates)
					total += rate;
				if (total <= 0)
					break;
				int lot;
				lock (s_random)
				{
					lot = s_random.Next(total);
				}
				int i = 0;
				while (lot >= rates[i])
				{
					lot -= rates[i];
					i++;
				}
				result[slot] = potentials[i];
				rates[i] = 0;
			}
			return result;
		}

		/// <summary>
		/// The growth rows of the unit at the level (1 to 5); false when one is missing.
		/// </summary>
		public static bool GetGrowthMasterData(int unit_id, int level, out MGrowthPotentialMasterData growpote, out MGrowthMaterialMasterData mat)
		{
			growpote = null;
			mat = null;
			MUnitMasterData unit;
			if (!MUnitMaster.Instance.TryGetMasterData(unit_id, out unit)
				|| !MGrowthPotentialMaster.Instance.TryGetMasterData(unit.Grow_pote_set, out growpote))
				return false;
			int mat_id;
			switch (level)
			{
				case 1: mat_id = growpote.Growth_1_material_num; break;
				case 2: mat_id = growpote.Growth_2_material_num; break;
				case 3: mat_id = growpote.Growth_3_material_num; break;
				case 4: mat_id = growpote.Growth_4_material_num; break;
				case 5: mat_id = growpote.Growth_5_material_num; break;
				default: return false;
			}
			return MGrowthMaterialMaster.Instance.TryGetMasterData(mat_id, out mat);
		}

		/// <summary>
		/// Potential A of growth step index + 1.
		/// </summary>
		public static short GetPotentialA(MGrowthPotentialMasterData growpote, int index)
		{
			switch (index)
			{
				case 0: return growpote.Growth_1_a;
				case 1: return growpote.Growth_2_a;
				case 2: return growpote.Growth_3_a;
				case 3: return growpote.Growth_4_a;
				default: return growpote.Growth_5_a;
			}
		}

		/// <summary>
		/// Potential B of growth step index + 1.
		/// </summary>
		public static short GetPotentialB(MGrowthPotentialMasterData growpote, int index)
		{
			switch (index)
			{
				case 0: return growpote.Growth_1_b;
				case 1: return growpote.Growth_2_b;
				case 2: return growpote.Growth_3_b;
				case 3: return growpote.Growth_4_b;
				default: return growpote.Growth_5_b;
			}
		}

		/// <summary>
		/// The god level after season_count season ends, each returning to the level's End_season_retun_num.
		/// </summary>
		public static int ResetGodLevel(int level, int season_count)
		{
			for (int i = 0; i < season_count; i++)
			{
				MGodLevelMasterData godlevel;
				if (!MGodLevelMaster.Instance.TryGetMasterData(level, out godlevel))
					break;
				level = godlevel.End_season_retun_num;
			}
			return level;
		}

		/// <summary>
		/// True when the two god levels fill the material tank from different tank rows.
		/// </summary>
		public static bool CheckTankTimeChange(int old_level, int new_level)
		{
			MGodLevelMasterData old_data, new_data;
			if (!MGodLevelMaster.Instance.TryGetMasterData(old_level, out old_data)
				|| !MGodLevelMaster.Instance.TryGetMasterData(new_level, out new_data))
				return false;
			return old_data.Matz_tank_add != new_data.Matz_tank_add;
		}

		/// <summary>
		/// The fifteen cards of a CPU deck.
		/// </summary>
		public static int[] GetUnitArray(MCpuMasterData cpu)
		{
			return new int[] { cpu.Card1, cpu.Card2, cpu.Card3, cpu.Card4, cpu.Card5, cpu.Card6, cpu.Card7, cpu.Card8,
				cpu.Card9, cpu.Card10, cpu.Card11, cpu.Card12, cpu.Card13, cpu.Card14, cpu.Card15 };
		}

		/// <summary>
		/// The skills of the fifteen cards of a CPU deck.
		/// </summary>
		public static int[] GetSkillArray(MCpuMasterData cpu)
		{
			return new int[] { cpu.Card1skill, cpu.Card2skill, cpu.Card3skill, cpu.Card4skill, cpu.Card5skill, cpu.Card6skill, cpu.Card7skill, cpu.Card8skill,
				cpu.Card9skill, cpu.Card10skill, cpu.Card11skill, cpu.Card12skill, cpu.Card13skill, cpu.Card14skill, cpu.Card15skill };
		}
	}
}
