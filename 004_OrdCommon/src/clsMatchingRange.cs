using System;

namespace Ord.Common
{
	/// <summary>
	/// A matching point range of an event.
	/// </summary>
	[Serializable]
	public class clsMatchingRange
	{
		public int id_range;
		public int pt_lower;
		public int pt_upper;
		public int default_map;
	}
}
