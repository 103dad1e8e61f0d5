/*
 * Gives one shared MStampMaster via Instance, names m_stamp.csv as its Filename, and sets the
 * inherited masterData to an empty int-keyed dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - スタンプマスタ
	/// </summary>
	public sealed class MStampMaster : OrdMaster<MStampMasterData>
	{
		public override string Filename { get { return "m_stamp.csv"; } }
		public static MStampMaster Instance { get { return instance; } }
		private static readonly MStampMaster instance = new MStampMaster();
		private MStampMaster()
		{
			masterData = new Dictionary<int, MStampMasterData>();
		}
	}
}
