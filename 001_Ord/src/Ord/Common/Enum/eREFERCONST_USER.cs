namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the player's totals (eREFER_CATEGORY.COUNT_ALL_SUM) shown on the player page.
	/// </summary>
	public enum eREFERCONST_USER
	{
		POWER = 1,
		BATTLE_STATUS_CH_CLEAR,
		IKUSA,
		EXCHANGE_ABILITY,
		MISSION_CLEAR,
		ANGEL_RACE,
		UNICORN_LINE_ATTACK_WIN,
		UNICORN_LINE_DEFENCE_WIN,
	}
}
