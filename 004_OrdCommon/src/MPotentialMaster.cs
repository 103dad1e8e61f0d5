/*
 * Provides the only MPotentialMaster through Instance, returns m_potential.csv as Filename, and
 * begins with an empty int-keyed masterData dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - ポテンシャルマスタ
	/// </summary>
	public sealed class MPotentialMaster : OrdMaster<MPotentialMasterData>
	{
		public override string Filename { get { return "m_potential.csv"; } }
		public static MPotentialMaster Instance { get { return instance; } }
		private static readonly MPotentialMaster instance = new MPotentialMaster();
		private MPotentialMaster()
		{
			masterData = new Dictionary<int, MPotentialMasterData>();
		}
	}
}
