namespace Ord.Common.Enum
{
	/// <summary>
	/// Pad buttons CInputMan reads.
	/// </summary>
	public enum eINPUT_BUTTON
	{
		LB,
	}
}
