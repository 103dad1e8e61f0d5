/*
 * Player data load state as a byte, from LOAD_COMPLETE = 0 to ERROR = 3.
 */
namespace Ord.Common
{
	/// <summary>
	/// プレイヤーデータ
	/// </summary>
	public enum ePLAYER_DATA_STATUS : byte
	{
		LOAD_COMPLETE,

		NOW_LOADING,

		NOT_LOADING,

		ERROR
	}
}
