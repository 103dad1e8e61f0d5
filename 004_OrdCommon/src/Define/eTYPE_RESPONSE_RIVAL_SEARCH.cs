namespace Ord.Common.Define
{
	/// <summary>
	/// Wire keys of ResFsClRivalSearch.
	/// </summary>
	public enum eTYPE_RESPONSE_RIVAL_SEARCH : byte
	{
		RESULT,
		RESULT_USER_ID,
		STATUS,
	}
}
