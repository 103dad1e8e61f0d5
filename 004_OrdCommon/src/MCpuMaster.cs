/*
 * Gives one shared MCpuMaster via Instance, names m_cpu.csv as its Filename, and sets the
 * inherited masterData to an empty int-keyed dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - CPUデッキマスタ
	/// </summary>
	public sealed class MCpuMaster : OrdMaster<MCpuMasterData>
	{
		public override string Filename { get { return "m_cpu.csv"; } }
		public static MCpuMaster Instance { get { return instance; } }
		private static readonly MCpuMaster instance = new MCpuMaster();
		private MCpuMaster()
		{
			masterData = new Dictionary<int, MCpuMasterData>();
		}
	}
}
