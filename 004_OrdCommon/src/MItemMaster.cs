/*
 * Single MItemMaster reached via Instance; Filename returns m_item.csv, and the private
 * constructor gives the inherited masterData an empty int-keyed dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - 極域アイテムマスタ
	/// </summary>
	public sealed class MItemMaster : OrdMaster<MItemMasterData>
	{
		public override string Filename { get { return "m_item.csv"; } }
		public static MItemMaster Instance { get { return instance; } }
		private static readonly MItemMaster instance = new MItemMaster();
		private MItemMaster()
		{
			masterData = new Dictionary<int, MItemMasterData>();
		}
	}
}
