/*
 * Turns one row of seven column strings into a read-only quest reward record. The record holds an
 * int id, five short unlock conditions and an int reward. Set reads indexes 0 to 6 by position
 * through Utility parsers. The getters return the stored fields. Missing columns and parse
 * failures are rethrown with the row's first column in the message.
 */
using System;

namespace Ord.Common
{
	public class MQuestRewardMasterData : IOrdMasterData
	{
		private int id;
		/// <summary>
		/// Unlock condition N is read from column N, so the five conditions occupy columns 1 to 5.
		/// As shorts, they range from -32768 to 32767.
		/// </summary>
		private short unlock_condition1;
		private short unlock_condition2;
		private short unlock_condition3;
		private short unlock_condition4;
		private short unlock_condition5;
		private int rewarda;

	public int ID
{
	get{
		return id;
	}
}
	public short Unlock_condition1
{
	get{
		return unlock_condition1;
	}
}
	public short Unlock_condition2
{
	get{
		return unlock_condition2;
	}
}
	public short Unlock_condition3
{
	get{
		return unlock_condition3;
	}
}
	public short Unlock_condition4
{
	get{
		return unlock_condition4;
	}
}
	public short Unlock_condition5
{
	get{
		return unlock_condition5;
	}
}
	public int Rewarda
{
	get{
		return rewarda;
	}
}

		public enum Column : byte
		{
			Id = 0,
			Unlock_condition1 = 1,
			Unlock_condition2 = 2,
			Unlock_condition3 = 3,
			Unlock_condition4 = 4,
			Unlock_condition5 = 5,
			Rewarda = 6,
		}

		/// <summary>
		/// Needs at least seven entries. A six-entry row sets id and all five conditions, then
		/// fails at rewarda, leaving rewarda with its previous value.
		/// </summary>
		public void Set(string[] masterData)
		{
			try
			{
				id = Utility.TryParseInt(masterData[0], 0);
				unlock_condition1 = Utility.TryParseShort(masterData[1], 0);
				unlock_condition2 = Utility.TryParseShort(masterData[2], 0);
				unlock_condition3 = Utility.TryParseShort(masterData[3], 0);
				unlock_condition4 = Utility.TryParseShort(masterData[4], 0);
				unlock_condition5 = Utility.TryParseShort(masterData[5], 0);
				rewarda = Utility.TryParseInt(masterData[6], 0);
			}
			catch(IndexOutOfRangeException Ex)
			{
				// The Length check decides between appending the first column and the Empty text,
				// because an empty row has no masterData[0] to show.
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
