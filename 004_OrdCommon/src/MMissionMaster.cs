/*
 * Provides the only MMissionMaster through Instance, returns m_mission.csv as Filename, and begins
 * with an empty int-keyed masterData dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - ミッションマスタ
	/// </summary>
	public sealed class MMissionMaster : OrdMaster<MMissionMasterData>
	{
		public override string Filename { get { return "m_mission.csv"; } }
		public static MMissionMaster Instance { get { return instance; } }
		private static readonly MMissionMaster instance = new MMissionMaster();
		private MMissionMaster()
		{
			masterData = new Dictionary<int, MMissionMasterData>();
		}
	}
}
