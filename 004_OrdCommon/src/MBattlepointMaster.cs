/*
 * Exposes the single MBattlepointMaster through Instance, reports m_battlepoint.csv as its
 * Filename, and starts the inherited masterData as an empty int-keyed dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - バトルポイントマスタ
	/// </summary>
	public sealed class MBattlepointMaster : OrdMaster<MBattlepointMasterData>
	{
		public override string Filename { get { return "m_battlepoint.csv"; } }
		public static MBattlepointMaster Instance { get { return instance; } }
		private static readonly MBattlepointMaster instance = new MBattlepointMaster();
		private MBattlepointMaster()
		{
			masterData = new Dictionary<int, MBattlepointMasterData>();
		}
	}
}
