/*
 * Provides the only MQuestMaster through Instance, returns m_quest.csv as Filename, and begins
 * with an empty int-keyed masterData dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - クエストマスタ
	/// </summary>
	public sealed class MQuestMaster : OrdMaster<MQuestMasterData>
	{
		public override string Filename { get { return "m_quest.csv"; } }
		public static MQuestMaster Instance { get { return instance; } }
		private static readonly MQuestMaster instance = new MQuestMaster();
		private MQuestMaster()
		{
			masterData = new Dictionary<int, MQuestMasterData>();
		}
	}
}
