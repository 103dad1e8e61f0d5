/*
 * Turns one row of column strings into a read-only record of six values. Set reads indexes 0 to 5
 * in the order the Column enum lists them and parses each through Utility into an int or a byte.
 * The getters only return what Set stored. A short row or a parse error comes back as a rethrown
 * exception whose message carries the row's first column.
 */
using System;

namespace Ord.Common
{
	public class MBattlepointMasterData : IOrdMasterData
	{
		private int id;
		private byte bp_name;
		private byte pt_group;
		private int point;
		private int limit;
		private byte position;

	public int ID
{
	get{
		return id;
	}
}
	public byte Bp_name
{
	get{
		return bp_name;
	}
}
	public byte Pt_group
{
	get{
		return pt_group;
	}
}
	public int Point
{
	get{
		return point;
	}
}
	public int Limit
{
	get{
		return limit;
	}
}
	public byte Position
{
	get{
		return position;
	}
}

		public enum Column : byte
		{
			Id = 0,
			Bp_name = 1,
			Pt_group = 2,
			Point = 3,
			Limit = 4,
			Position = 5,
		}

		public void Set(string[] masterData)
		{
			try
			{
				id = Utility.TryParseInt(masterData[0], 0);
				bp_name = Utility.TryParseByte(masterData[1], 0);
				pt_group = Utility.TryParseByte(masterData[2], 0);
				point = Utility.TryParseInt(masterData[3], 0);
				limit = Utility.TryParseInt(masterData[4], 0);
				position = Utility.TryParseByte(masterData[5], 0);
			}
			catch(IndexOutOfRangeException Ex)
			{
				// An empty array fails at index 0 and takes the Empty branch. Otherwise
				// masterData[0] exists, so appending its raw text to the message cannot throw
				// again.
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
