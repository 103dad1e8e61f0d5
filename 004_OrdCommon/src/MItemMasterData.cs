/*
 * Turns one row of seven column strings into a read-only item record. Set reads indexes 0 to 6 by
 * position. It parses ints, bytes and one float through Utility, and takes the sprite id as raw
 * text. The getters return the stored fields. Missing columns and parse failures are rethrown with
 * the row's first column in the message.
 */
using System;

namespace Ord.Common
{
	public class MItemMasterData : IOrdMasterData
	{
		private int id;
		private int max_item_inv;
		/// <summary>
		/// This is the only float field in these records, read through Utility.TryParseFloat rather
		/// than an integer parser.
		/// </summary>
		private float matz_gp_price;
		private string matz_sprite_id;
		private byte item_info;
		private byte growth_matz_grade;
		private byte item_lock_flag;

	public int ID
{
	get{
		return id;
	}
}
	public int Max_item_inv
{
	get{
		return max_item_inv;
	}
}
	public float Matz_gp_price
{
	get{
		return matz_gp_price;
	}
}
	public string Matz_sprite_id
{
	get{
		return matz_sprite_id;
	}
}
	public byte Item_info
{
	get{
		return item_info;
	}
}
	public byte Growth_matz_grade
{
	get{
		return growth_matz_grade;
	}
}
	public byte Item_lock_flag
{
	get{
		return item_lock_flag;
	}
}

		public enum Column : byte
		{
			Id = 0,
			Max_item_inv = 1,
			Matz_gp_price = 2,
			Matz_sprite_id = 3,
			Item_info = 4,
			Growth_matz_grade = 5,
			Item_lock_flag = 6,
		}

		/// <summary>
		/// Needs at least seven entries. Earlier fields are already overwritten when a later index
		/// is missing, so a failed call leaves a partly updated record.
		/// </summary>
		public void Set(string[] masterData)
		{
			try
			{
				id = Utility.TryParseInt(masterData[0], 0);
				max_item_inv = Utility.TryParseInt(masterData[1], 0);
				matz_gp_price = Utility.TryParseFloat(masterData[2], 0);
				// Kept as the raw column text with no parsing, so an empty column stays an empty
				// string.
				matz_sprite_id = masterData[3];
				item_info = Utility.TryParseByte(masterData[4], 0);
				growth_matz_grade = Utility.TryParseByte(masterData[5], 0);
				item_lock_flag = Utility.TryParseByte(masterData[6], 0);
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
