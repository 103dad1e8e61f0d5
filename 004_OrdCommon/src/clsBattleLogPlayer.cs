using System;

namespace Ord.Common
{
	/// <summary>
	/// One player's part in a battle log.
	/// </summary>
	[Serializable]
	public class clsBattleLogPlayer
	{
		public int user_id;
		public byte log_index;
		public int fc_join;
		public int fc_leave;
		public int bp;
		public int rank;
		public byte victory;
		public byte ticket;
	}
}
