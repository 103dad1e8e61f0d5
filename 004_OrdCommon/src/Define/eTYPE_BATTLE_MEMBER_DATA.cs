namespace Ord.Common.Define
{
	/// <summary>
	/// Wire keys of ResBattleMember.
	/// </summary>
	public enum eTYPE_BATTLE_MEMBER_DATA : byte
	{
		PLAYER_DATA,
	}
}
