using System;

namespace Ord.Common
{
	/// <summary>
	/// A map cycle of an event's matching range and the time it is open.
	/// </summary>
	[Serializable]
	public class clsEmMapCycle
	{
		public int id;
		public int id_evd_base;
		public int id_evd_matching_range;
		public string map_cycle;
		public int[] ary_map_cycle;
		public DateTime time_open;
		public DateTime time_close;
		public int target_range;
	}
}
