namespace Ord.Common.Define
{
	/// <summary>
	/// Wire keys of ResGsDsUpdatePlayerData.
	/// </summary>
	public enum eTYPE_UPDATE_PLAYER_DATA : byte
	{
		USER_ID,
	}
}
