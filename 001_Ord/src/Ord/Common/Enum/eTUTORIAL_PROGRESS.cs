namespace Ord.Common.Enum
{
	/// <summary>
	/// Tutorial progress values sent by the craft.
	/// </summary>
	public enum eTUTORIAL_PROGRESS
	{
		ACTIVE_112 = 112,
	}
}
