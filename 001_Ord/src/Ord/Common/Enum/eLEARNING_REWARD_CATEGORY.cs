namespace Ord.Common.Enum
{
	/// <summary>
	/// Kind of a daily challenge reward.
	/// </summary>
	public enum eLEARNING_REWARD_CATEGORY
	{
		NONE,
		CURRENCY,
		ITEM,
		EQUIP_TRESURE,
		PLAYER_TITLE,
		UNIT,
	}
}
