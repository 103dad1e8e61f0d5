namespace Ord.Common.Define
{
	/// <summary>
	/// Wire keys of ResGsDsGetPlayerData.
	/// </summary>
	public enum eTYPE_PLAYER_INFO : byte
	{
		USER_ID,
		PROFILE,
		BATTLEMEMBER,
		GM_LV,
		EVENT,
		TROOPS,
		ITEM,
	}
}
