/*
 * Keeps one shared MQuestRewardMaster behind Instance; its Filename is m_quest_reward.csv and its
 * private constructor gives masterData a fresh int-keyed dictionary.
 */
using System.Collections.Generic;
namespace Ord.Common
{
	/// <summary>
	/// MasterData - クエスト報酬マスタ
	/// </summary>
	public sealed class MQuestRewardMaster : OrdMaster<MQuestRewardMasterData>
	{
		public override string Filename { get { return "m_quest_reward.csv"; } }
		public static MQuestRewardMaster Instance { get { return instance; } }
		private static readonly MQuestRewardMaster instance = new MQuestRewardMaster();
		private MQuestRewardMaster()
		{
			masterData = new Dictionary<int, MQuestRewardMasterData>();
		}
	}
}
