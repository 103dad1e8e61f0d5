/*
 * Keeps one shared MRewardTableMaster behind Instance; its Filename is m_reward_table.csv and its
 * private constructor gives masterData a fresh int-keyed dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - 報酬テーブルマスタ
	/// </summary>
	public sealed class MRewardTableMaster : OrdMaster<MRewardTableMasterData>
	{
		public override string Filename { get { return "m_reward_table.csv"; } }
		public static MRewardTableMaster Instance { get { return instance; } }
		private static readonly MRewardTableMaster instance = new MRewardTableMaster();
		private MRewardTableMaster()
		{
			masterData = new Dictionary<int, MRewardTableMasterData>();
		}
	}
}
