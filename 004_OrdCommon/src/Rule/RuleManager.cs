/*
 * Provides one shared instance that holds a rule object of each kind. Initialize loads master data
 * into the reward-quest and reward rules, while rdCraft's tree is loaded separately through
 * LoadCraftTree.
 */
namespace Ord.Common.Rule
{
	public class RuleManager
	{
		#region Singleton

		private static RuleManager instance = new RuleManager();
		public static RuleManager Instance { get { return RuleManager.instance; } }

		#endregion

		public rdMission RdMission = new rdMission();
		public rdRewardQuest RdRewardQuest = new rdRewardQuest();
		public rdReward RdReward = new rdReward();
        public rdCraft RdCraft = new rdCraft();

		public void Initialize() {
			RdRewardQuest.SetMasterData();
			RdReward.SetMasterData();
		}
	}
}
