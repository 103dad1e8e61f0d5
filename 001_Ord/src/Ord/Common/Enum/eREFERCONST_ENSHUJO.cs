namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the training ground results.
	/// </summary>
	public enum eREFERCONST_ENSHUJO
	{
		CLEAR = 1,
	}
}
