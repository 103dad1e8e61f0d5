/*
 * Single MMapMaster reached via Instance; Filename returns m_map.csv, and the private constructor
 * gives the inherited masterData an empty int-keyed dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - マップマスタ
	/// </summary>
	public sealed class MMapMaster : OrdMaster<MMapMasterData>
	{
		public override string Filename { get { return "m_map.csv"; } }
		public static MMapMaster Instance { get { return instance; } }
		private static readonly MMapMaster instance = new MMapMaster();
		private MMapMaster()
		{
			masterData = new Dictionary<int, MMapMasterData>();
		}
	}
}
