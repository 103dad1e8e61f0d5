/*
 * Gives one shared MUnitMaster via Instance, names m_unit.csv as its Filename, and sets the
 * inherited masterData to an empty int-keyed dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - ユニットマスタ
	/// </summary>
	public sealed class MUnitMaster : OrdMaster<MUnitMasterData>
	{
		public override string Filename { get { return "m_unit.csv"; } }
		public static MUnitMaster Instance { get { return instance; } }
		private static readonly MUnitMaster instance = new MUnitMaster();
		private MUnitMaster()
		{
			masterData = new Dictionary<int, MUnitMasterData>();
		}
	}
}
