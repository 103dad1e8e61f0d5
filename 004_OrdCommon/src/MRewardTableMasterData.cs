/*
 * Turns one row of five column strings into a read-only reward table entry. Set parses four ints
 * and a byte from fixed indexes 0 to 4 through Utility. The getters return the stored fields.
 * Short rows and parse failures are rethrown with the row's first column in the message.
 */
using System;

namespace Ord.Common
{
	public class MRewardTableMasterData : IOrdMasterData
	{
		private int id;
		private int reward_id;
		private byte categoly;
		private int name_reward;
		private int num_rewards;

	public int ID
{
	get{
		return id;
	}
}
	public int Reward_id
{
	get{
		return reward_id;
	}
}
	public byte Categoly
{
	get{
		return categoly;
	}
}
	public int Name_reward
{
	get{
		return name_reward;
	}
}
	public int Num_rewards
{
	get{
		return num_rewards;
	}
}

		public enum Column : byte
		{
			Id = 0,
			Reward_id = 1,
			Categoly = 2,
			Name_reward = 3,
			Num_rewards = 4,
		}

		/// <summary>
		/// Needs at least five entries, and extra ones are ignored. Fields fill in index order, so
		/// a failure partway leaves the earlier ones already overwritten.
		/// </summary>
		public void Set(string[] masterData)
		{
			try
			{
				id = Utility.TryParseInt(masterData[0], 0);
				reward_id = Utility.TryParseInt(masterData[1], 0);
				categoly = Utility.TryParseByte(masterData[2], 0);
				name_reward = Utility.TryParseInt(masterData[3], 0);
				num_rewards = Utility.TryParseInt(masterData[4], 0);
			}
			catch(IndexOutOfRangeException Ex)
			{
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
				// The original exception stays attached as the inner one, so the failing parse
				// remains visible alongside the row's first column.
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
