namespace Ord.Common.Enum
{
	/// <summary>
	/// Bits of ChallengeInfo.function_disable_status that grey out a function (FOLLOW is the bit
	/// CRivalIcon and CHomeTown_PlayerPage test as 0x20000).
	/// </summary>
	[System.Flags]
	public enum eGRAYOUT
	{
		FOLLOW = 0x20000,
	}
}
