namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the player's totals (eREFER_CATEGORY.COUNT_ALL_SUM) shown on the player page.
	/// </summary>
	public enum eREFERCONST_USER
	{
		POWER = (int)eREFER_STATUS.COUNT_MAX_BATTLE_POINT,
		BATTLE_STATUS_CH_CLEAR = 2,
		IKUSA,
		EXCHANGE_ABILITY,
		MISSION_CLEAR,
		ANGEL_RACE,
		UNICORN_LINE_ATTACK_WIN,
		UNICORN_LINE_DEFENCE_WIN,
	}
}
