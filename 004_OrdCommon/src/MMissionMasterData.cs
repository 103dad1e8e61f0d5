/*
 * Turns one row of five column strings into a read-only mission record. Set parses an int id, a
 * byte type and three ints through Utility, reading fixed indexes 0 to 4. The getters return the
 * stored fields. Short rows and parse errors are rethrown with the row's first column in the
 * message.
 */
using System;

namespace Ord.Common
{
	public class MMissionMasterData : IOrdMasterData
	{
		private int id;
		private byte type;
		private int ref_status;
		private int achievement_number;
		private int reward1;

	public int ID
{
	get{
		return id;
	}
}
	public byte Type
{
	get{
		return type;
	}
}
	public int Ref_status
{
	get{
		return ref_status;
	}
}
	public int Achievement_number
{
	get{
		return achievement_number;
	}
}
	public int Reward1
{
	get{
		return reward1;
	}
}

		public enum Column : byte
		{
			Id = 0,
			Type = 1,
			Ref_status = 2,
			Achievement_number = 3,
			Reward1 = 4,
		}

		/// <summary>
		/// Needs at least five entries, and extra ones are ignored. Fields are assigned in index
		/// order, so a four-entry row sets everything but reward1 before the throw.
		/// </summary>
		public void Set(string[] masterData)
		{
			try
			{
				id = Utility.TryParseInt(masterData[0], 0);
				type = Utility.TryParseByte(masterData[1], 0);
				ref_status = Utility.TryParseInt(masterData[2], 0);
				achievement_number = Utility.TryParseInt(masterData[3], 0);
				reward1 = Utility.TryParseInt(masterData[4], 0);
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
