using System;

namespace Ord.Common
{
	/// <summary>
	/// One entry of a player's item box.
	/// </summary>
	[Serializable]
	public class clsItemBoxDetail
	{
		public int serial;
		public int mid_category;
		public int mid_item;
		public int mid_subject;
		public int number;
		public int num_mon;
		public int num_day;
		public bool is_purchase;
		public int item_status;
	}
}
