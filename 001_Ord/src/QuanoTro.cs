/// <summary>
/// Flags the server sends to switch functions off.
/// </summary>
public static class QuanoTro
{
	/// <summary>
	/// Bits of ChallengeInfo.function_disable_status that close a battle mode of the gate.
	/// </summary>
	[System.Flags]
	public enum CHALLENGE_DISABLE_STATUS : uint
	{
		SINGLE = 0x100,
		WORKDBATTLE = 0x200,
		BATTLE_EVENT = 0x400,
		BATTLE_GROUP = 0x800,
	}
}
