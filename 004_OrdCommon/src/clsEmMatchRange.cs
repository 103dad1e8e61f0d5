using System;

namespace Ord.Common
{
	/// <summary>
	/// A matching point range of an event and how its teams are allocated.
	/// </summary>
	[Serializable]
	public class clsEmMatchRange
	{
		public int id;
		public byte id_alloc_type;
		public int id_evd_base;
		public int id_range;
		public int pt_lower;
		public int pt_upper;
		public DateTime date_start;
		public DateTime date_end;
	}
}
