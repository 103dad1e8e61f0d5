namespace Ord.Common.Define
{
	/// <summary>
	/// Wire keys of ResFieldJoin.
	/// </summary>
	public enum eTYPE_FIELD_JOIN : byte
	{
		PARTY_NO,
		TEAM_ID,
		END_GROUPING,
		BATTLE_MODE,
		CHALLENGE_ID,
		DAILY_COUNT,
	}
}
