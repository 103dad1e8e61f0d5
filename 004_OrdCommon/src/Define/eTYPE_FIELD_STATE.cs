namespace Ord.Common.Define
{
	/// <summary>
	/// Wire keys of ResFieldState.
	/// </summary>
	public enum eTYPE_FIELD_STATE : byte
	{
		FIELD_STATE,
		TIME_UNTIL_START,
		PLAYER_TYPE,
		USER_LIST,
	}
}
