/*
 * Holds the one MGodRankMaster object reached through Instance; Filename returns m_god_rank.csv
 * and the private constructor starts masterData empty, keyed by int.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - 神ランクマスタ
	/// </summary>
	public sealed class MGodRankMaster : OrdMaster<MGodRankMasterData>
	{
		public override string Filename { get { return "m_god_rank.csv"; } }
		public static MGodRankMaster Instance { get { return instance; } }
		private static readonly MGodRankMaster instance = new MGodRankMaster();
		private MGodRankMaster()
		{
			masterData = new Dictionary<int, MGodRankMasterData>();
		}
	}
}
