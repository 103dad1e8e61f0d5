using System;

namespace Ord.Common
{
	/// <summary>
	/// The log of one battle of a field.
	/// </summary>
	[Serializable]
	public class clsBattleLog
	{
		public int map_id;
		public int cnt_join;
		public byte victory;
		public DateTime date_wait;
		public DateTime date_start;
		public DateTime date_end;
	}
}
