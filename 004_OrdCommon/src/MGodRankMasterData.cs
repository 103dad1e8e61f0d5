/*
 * Turns one row of 17 column strings into a read-only record of rank thresholds, point values and
 * display data. Set reads fixed indexes 0 to 16 and parses every column except the icon through
 * Utility. Fifteen values become ints and matching_range becomes a byte. The getters return the
 * stored fields, and no shown member changes them after Set. Index and format failures are
 * rethrown with the row's first column in the message.
 */
using System;

namespace Ord.Common
{
	public class MGodRankMasterData : IOrdMasterData
	{
		private int id;
		private int rankup_point;
		private int rankdown_point;
		private int high_rank_point;
		private int mid_rank_point;
		private int low_rank_point;
		private int big_victory_point;
		private int victory_point;
		private int defeat_point;
		private int big_defeat_point;
		private int rank_base_point;
		private int battle_base_point;
		private int battle_max_point;
		/// <summary>
		/// The one text column sits at index 13, between numeric ones. It is stored without
		/// parsing.
		/// </summary>
		private string icon;
		private int day_point;
		/// <summary>
		/// Stored as a byte, so the range is limited to 0 to 255, unlike the int fields around it.
		/// </summary>
		private byte matching_range;
		private int min_godrankpoint;

	public int ID
{
	get{
		return id;
	}
}
	public int Rankup_point
{
	get{
		return rankup_point;
	}
}
	public int Rankdown_point
{
	get{
		return rankdown_point;
	}
}
	public int High_rank_point
{
	get{
		return high_rank_point;
	}
}
	public int Mid_rank_point
{
	get{
		return mid_rank_point;
	}
}
	public int Low_rank_point
{
	get{
		return low_rank_point;
	}
}
	public int Big_victory_point
{
	get{
		return big_victory_point;
	}
}
	public int Victory_point
{
	get{
		return victory_point;
	}
}
	public int Defeat_point
{
	get{
		return defeat_point;
	}
}
	public int Big_defeat_point
{
	get{
		return big_defeat_point;
	}
}
	public int Rank_base_point
{
	get{
		return rank_base_point;
	}
}
	public int Battle_base_point
{
	get{
		return battle_base_point;
	}
}
	public int Battle_max_point
{
	get{
		return battle_max_point;
	}
}
	public string Icon
{
	get{
		return icon;
	}
}
	public int Day_point
{
	get{
		return day_point;
	}
}
	public byte Matching_range
{
	get{
		return matching_range;
	}
}
	public int Min_godrankpoint
{
	get{
		return min_godrankpoint;
	}
}

		/// <summary>
		/// The enum values mirror the literal indexes in Set. A new column must get the same number
		/// in both places or the getters will read shifted data.
		/// </summary>
		public enum Column : byte
		{
			Id = 0,
			Rankup_point = 1,
			Rankdown_point = 2,
			High_rank_point = 3,
			Mid_rank_point = 4,
			Low_rank_point = 5,
			Big_victory_point = 6,
			Victory_point = 7,
			Defeat_point = 8,
			Big_defeat_point = 9,
			Rank_base_point = 10,
			Battle_base_point = 11,
			Battle_max_point = 12,
			Icon = 13,
			Day_point = 14,
			Matching_range = 15,
			Min_godrankpoint = 16,
		}

		/// <summary>
		/// Needs at least 17 entries. Assignment runs top to bottom, so a 14-entry row sets id
		/// through icon and then fails at day_point. The fields after that keep their previous
		/// values. A null row throws NullReferenceException, which is not caught.
		/// </summary>
		public void Set(string[] masterData)
		{
			try
			{
				id = Utility.TryParseInt(masterData[0], 0);
				rankup_point = Utility.TryParseInt(masterData[1], 0);
				rankdown_point = Utility.TryParseInt(masterData[2], 0);
				high_rank_point = Utility.TryParseInt(masterData[3], 0);
				mid_rank_point = Utility.TryParseInt(masterData[4], 0);
				low_rank_point = Utility.TryParseInt(masterData[5], 0);
				big_victory_point = Utility.TryParseInt(masterData[6], 0);
				victory_point = Utility.TryParseInt(masterData[7], 0);
				defeat_point = Utility.TryParseInt(masterData[8], 0);
				big_defeat_point = Utility.TryParseInt(masterData[9], 0);
				rank_base_point = Utility.TryParseInt(masterData[10], 0);
				battle_base_point = Utility.TryParseInt(masterData[11], 0);
				battle_max_point = Utility.TryParseInt(masterData[12], 0);
				// No parse happens here, so this line can only raise IndexOutOfRangeException.
				icon = masterData[13];
				day_point = Utility.TryParseInt(masterData[14], 0);
				matching_range = Utility.TryParseByte(masterData[15], 0);
				min_godrankpoint = Utility.TryParseInt(masterData[16], 0);
			}
			catch(IndexOutOfRangeException Ex)
			{
				// An empty array lands here from index 0. The Length check picks the Empty message
				// so the handler does not index the array again.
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
