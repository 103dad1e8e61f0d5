/*
 * Turns one row of 47 column strings into a read-only quest record. Set reads fixed indexes 0 to
 * 46, parsing each through Utility into an int (the id only), a byte or a short. The getters
 * return the stored fields, and Set is the only member shown that writes them. When a column is
 * missing or a value fails to parse, Set rethrows with the row's first column in the message and
 * keeps the original exception as the inner one.
 */
using System;

namespace Ord.Common
{
	public class MQuestMasterData : IOrdMasterData
	{
		private int id;
		private byte episode_id;
		private byte sub_title_id;
		private byte difficulty;
		private byte unlock_condition;
		/// <summary>
		/// Short fields hold -32768 to 32767, and byte fields hold only 0 to 255. The parser picked
		/// in Set must match each field's type.
		/// </summary>
		private short condition_a;
		private short condition_b;
		private byte age;
		/// <summary>
		/// Each of the three main missions has a name, bp and score triple. Mission k's name is at
		/// column 5+3k, so mission 1 uses 8 to 10 and mission 3 uses 14 to 16.
		/// </summary>
		private short main_mission_1_name;
		private short main_mission_1_bp;
		private short main_mission_1_score;
		private short main_mission_2_name;
		private short main_mission_2_bp;
		private short main_mission_2_score;
		private short main_mission_3_name;
		private short main_mission_3_bp;
		private short main_mission_3_score;
		/// <summary>
		/// Each of the three bonus missions has only a name and a score. Bonus k's name is at
		/// column 15+2k, so the bonus block is columns 17 to 22.
		/// </summary>
		private short bonus_mission_1_name;
		private short bonus_mission_1_score;
		private short bonus_mission_2_name;
		private short bonus_mission_2_score;
		private short bonus_mission_3_name;
		private short bonus_mission_3_score;
		/// <summary>
		/// The fifteen deck slots are byte columns. Slot k is at column 22+k, so slot 1 is at 23
		/// and slot 15 is at 37.
		/// </summary>
		private byte quest_deck_1;
		private byte quest_deck_2;
		private byte quest_deck_3;
		private byte quest_deck_4;
		private byte quest_deck_5;
		private byte quest_deck_6;
		private byte quest_deck_7;
		private byte quest_deck_8;
		private byte quest_deck_9;
		private byte quest_deck_10;
		private byte quest_deck_11;
		private byte quest_deck_12;
		private byte quest_deck_13;
		private byte quest_deck_14;
		private byte quest_deck_15;
		private short max_gauge_point;
		/// <summary>
		/// Line values 1 to 4 are at columns 39 to 42, right after max_gauge_point at 38.
		/// </summary>
		private short line_bp1;
		private short line_bp2;
		private short line_bp3;
		private short line_bp4;
		private byte id_map;
		/// <summary>
		/// The three energy prices take the last three columns, n at 44, h at 45 and g at 46.
		/// </summary>
		private short energy_price_n;
		private short energy_price_h;
		private short energy_price_g;

	public int ID
{
	get{
		return id;
	}
}
	public byte Episode_id
{
	get{
		return episode_id;
	}
}
	public byte Sub_title_id
{
	get{
		return sub_title_id;
	}
}
	public byte Difficulty
{
	get{
		return difficulty;
	}
}
	public byte Unlock_condition
{
	get{
		return unlock_condition;
	}
}
	public short Condition_a
{
	get{
		return condition_a;
	}
}
	public short Condition_b
{
	get{
		return condition_b;
	}
}
	public byte Age
{
	get{
		return age;
	}
}
	public short Main_mission_1_name
{
	get{
		return main_mission_1_name;
	}
}
	public short Main_mission_1_bp
{
	get{
		return main_mission_1_bp;
	}
}
	public short Main_mission_1_score
{
	get{
		return main_mission_1_score;
	}
}
	public short Main_mission_2_name
{
	get{
		return main_mission_2_name;
	}
}
	public short Main_mission_2_bp
{
	get{
		return main_mission_2_bp;
	}
}
	public short Main_mission_2_score
{
	get{
		return main_mission_2_score;
	}
}
	public short Main_mission_3_name
{
	get{
		return main_mission_3_name;
	}
}
	public short Main_mission_3_bp
{
	get{
		return main_mission_3_bp;
	}
}
	public short Main_mission_3_score
{
	get{
		return main_mission_3_score;
	}
}
	public short Bonus_mission_1_name
{
	get{
		return bonus_mission_1_name;
	}
}
	public short Bonus_mission_1_score
{
	get{
		return bonus_mission_1_score;
	}
}
	public short Bonus_mission_2_name
{
	get{
		return bonus_mission_2_name;
	}
}
	public short Bonus_mission_2_score
{
	get{
		return bonus_mission_2_score;
	}
}
	public short Bonus_mission_3_name
{
	get{
		return bonus_mission_3_name;
	}
}
	public short Bonus_mission_3_score
{
	get{
		return bonus_mission_3_score;
	}
}
	public byte Quest_deck_1
{
	get{
		return quest_deck_1;
	}
}
	public byte Quest_deck_2
{
	get{
		return quest_deck_2;
	}
}
	public byte Quest_deck_3
{
	get{
		return quest_deck_3;
	}
}
	public byte Quest_deck_4
{
	get{
		return quest_deck_4;
	}
}
	public byte Quest_deck_5
{
	get{
		return quest_deck_5;
	}
}
	public byte Quest_deck_6
{
	get{
		return quest_deck_6;
	}
}
	public byte Quest_deck_7
{
	get{
		return quest_deck_7;
	}
}
	public byte Quest_deck_8
{
	get{
		return quest_deck_8;
	}
}
	public byte Quest_deck_9
{
	get{
		return quest_deck_9;
	}
}
	public byte Quest_deck_10
{
	get{
		return quest_deck_10;
	}
}
	public byte Quest_deck_11
{
	get{
		return quest_deck_11;
	}
}
	public byte Quest_deck_12
{
	get{
		return quest_deck_12;
	}
}
	public byte Quest_deck_13
{
	get{
		return quest_deck_13;
	}
}
	public byte Quest_deck_14
{
	get{
		return quest_deck_14;
	}
}
	public byte Quest_deck_15
{
	get{
		return quest_deck_15;
	}
}
	public short Max_gauge_point
{
	get{
		return max_gauge_point;
	}
}
	public short Line_bp1
{
	get{
		return line_bp1;
	}
}
	public short Line_bp2
{
	get{
		return line_bp2;
	}
}
	public short Line_bp3
{
	get{
		return line_bp3;
	}
}
	public short Line_bp4
{
	get{
		return line_bp4;
	}
}
	public byte Id_map
{
	get{
		return id_map;
	}
}
	public short Energy_price_n
{
	get{
		return energy_price_n;
	}
}
	public short Energy_price_h
{
	get{
		return energy_price_h;
	}
}
	public short Energy_price_g
{
	get{
		return energy_price_g;
	}
}

		/// <summary>
		/// Each enum value is the index Set reads for that field. With 47 literal indexes,
		/// inserting a column means renumbering every later enum entry and Set line together.
		/// </summary>
		public enum Column : byte
		{
			Id = 0,
			Episode_id = 1,
			Sub_title_id = 2,
			Difficulty = 3,
			Unlock_condition = 4,
			Condition_a = 5,
			Condition_b = 6,
			Age = 7,
			Main_mission_1_name = 8,
			Main_mission_1_bp = 9,
			Main_mission_1_score = 10,
			Main_mission_2_name = 11,
			Main_mission_2_bp = 12,
			Main_mission_2_score = 13,
			Main_mission_3_name = 14,
			Main_mission_3_bp = 15,
			Main_mission_3_score = 16,
			Bonus_mission_1_name = 17,
			Bonus_mission_1_score = 18,
			Bonus_mission_2_name = 19,
			Bonus_mission_2_score = 20,
			Bonus_mission_3_name = 21,
			Bonus_mission_3_score = 22,
			Quest_deck_1 = 23,
			Quest_deck_2 = 24,
			Quest_deck_3 = 25,
			Quest_deck_4 = 26,
			Quest_deck_5 = 27,
			Quest_deck_6 = 28,
			Quest_deck_7 = 29,
			Quest_deck_8 = 30,
			Quest_deck_9 = 31,
			Quest_deck_10 = 32,
			Quest_deck_11 = 33,
			Quest_deck_12 = 34,
			Quest_deck_13 = 35,
			Quest_deck_14 = 36,
			Quest_deck_15 = 37,
			Max_gauge_point = 38,
			Line_bp1 = 39,
			Line_bp2 = 40,
			Line_bp3 = 41,
			Line_bp4 = 42,
			Id_map = 43,
			Energy_price_n = 44,
			Energy_price_h = 45,
			Energy_price_g = 46,
		}

		/// <summary>
		/// Needs at least 47 entries. Assignment goes in index order, so a 40-entry row sets
		/// everything through line_bp1 and then fails at index 40. line_bp2 and the fields after it
		/// keep their old values. A null row throws NullReferenceException, which these handlers do
		/// not catch.
		/// </summary>
		public void Set(string[] masterData)
		{
			try
			{
				id = Utility.TryParseInt(masterData[0], 0);
				episode_id = Utility.TryParseByte(masterData[1], 0);
				sub_title_id = Utility.TryParseByte(masterData[2], 0);
				difficulty = Utility.TryParseByte(masterData[3], 0);
				unlock_condition = Utility.TryParseByte(masterData[4], 0);
				// From here the parser switches between byte and short per field. For example, age
				// at column 7 goes back to byte between two short blocks.
				condition_a = Utility.TryParseShort(masterData[5], 0);
				condition_b = Utility.TryParseShort(masterData[6], 0);
				age = Utility.TryParseByte(masterData[7], 0);
				main_mission_1_name = Utility.TryParseShort(masterData[8], 0);
				main_mission_1_bp = Utility.TryParseShort(masterData[9], 0);
				main_mission_1_score = Utility.TryParseShort(masterData[10], 0);
				main_mission_2_name = Utility.TryParseShort(masterData[11], 0);
				main_mission_2_bp = Utility.TryParseShort(masterData[12], 0);
				main_mission_2_score = Utility.TryParseShort(masterData[13], 0);
				main_mission_3_name = Utility.TryParseShort(masterData[14], 0);
				main_mission_3_bp = Utility.TryParseShort(masterData[15], 0);
				main_mission_3_score = Utility.TryParseShort(masterData[16], 0);
				bonus_mission_1_name = Utility.TryParseShort(masterData[17], 0);
				bonus_mission_1_score = Utility.TryParseShort(masterData[18], 0);
				bonus_mission_2_name = Utility.TryParseShort(masterData[19], 0);
				bonus_mission_2_score = Utility.TryParseShort(masterData[20], 0);
				bonus_mission_3_name = Utility.TryParseShort(masterData[21], 0);
				bonus_mission_3_score = Utility.TryParseShort(masterData[22], 0);
				quest_deck_1 = Utility.TryParseByte(masterData[23], 0);
				quest_deck_2 = Utility.TryParseByte(masterData[24], 0);
				quest_deck_3 = Utility.TryParseByte(masterData[25], 0);
				quest_deck_4 = Utility.TryParseByte(masterData[26], 0);
				quest_deck_5 = Utility.TryParseByte(masterData[27], 0);
				quest_deck_6 = Utility.TryParseByte(masterData[28], 0);
				quest_deck_7 = Utility.TryParseByte(masterData[29], 0);
				quest_deck_8 = Utility.TryParseByte(masterData[30], 0);
				quest_deck_9 = Utility.TryParseByte(masterData[31], 0);
				quest_deck_10 = Utility.TryParseByte(masterData[32], 0);
				quest_deck_11 = Utility.TryParseByte(masterData[33], 0);
				quest_deck_12 = Utility.TryParseByte(masterData[34], 0);
				quest_deck_13 = Utility.TryParseByte(masterData[35], 0);
				quest_deck_14 = Utility.TryParseByte(masterData[36], 0);
				quest_deck_15 = Utility.TryParseByte(masterData[37], 0);
				max_gauge_point = Utility.TryParseShort(masterData[38], 0);
				line_bp1 = Utility.TryParseShort(masterData[39], 0);
				line_bp2 = Utility.TryParseShort(masterData[40], 0);
				line_bp3 = Utility.TryParseShort(masterData[41], 0);
				line_bp4 = Utility.TryParseShort(masterData[42], 0);
				id_map = Utility.TryParseByte(masterData[43], 0);
				energy_price_n = Utility.TryParseShort(masterData[44], 0);
				energy_price_h = Utility.TryParseShort(masterData[45], 0);
				energy_price_g = Utility.TryParseShort(masterData[46], 0);
			}
			catch(IndexOutOfRangeException Ex)
			{
				// For an empty row the index-0 read is what failed. The Length test keeps the
				// message from reading masterData[0] again.
				if(0 < masterData.Length)
				{
					throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error " + masterData[0], Ex);
				}
				else
				{
					throw new IndexOutOfRangeException(" CharaLevelMasterData:Num Of Column Error Empty", Ex);
				}
			}
			catch (FormatException Ex)
			{
				// The FormatException is wrapped, not swallowed, so a row whose text cannot be
				// parsed stops loading with its first column shown.
				if(0 < masterData.Length)
				{ 
					throw new FormatException(" CharaLevelMasterData : " + masterData[0], Ex);
				}
				else
				{
					throw new FormatException(" CharaLevelMasterData : Empty", Ex);
				}
			}
		}
	}
}
