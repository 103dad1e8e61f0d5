namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the average battle statistics (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eREFER
	{
		COST_ADD = 1,
		WALKING_DIST,
		BP_GOOD_NUM,
		DEFEAT_COUNTER5,
		BP_NUM,
		TACTICS_KO,
		KILL_USER_NUM,
		KILL_NPC_NUM,
		DEFEAT_COUNTER,
		DEFEAT_COUNTER2,
		ELITE_ACE0,
		ELITE_ACE1,
		ELITE_ACE2,
		ACE_KILLER0,
		ACE_KILLER1,
		ACE_KILLER2,
		HELPER,
		ACE_NONBP,
		ELITE_NONBP,
		COST,
	}
}
