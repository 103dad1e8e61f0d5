namespace Ord.Common.Define
{
	/// <summary>
	/// Wire keys of ResDToolFieldList.
	/// </summary>
	public enum eTYPE_FIELD_LIST : byte
	{
		FIELD_NO,
		FIELD_STATE,
		ANTEROOM_USER,
		FIELD_USER,
		GAME_COUNT,
		EAST_WIN,
		WEST_WIN,
	}
}
