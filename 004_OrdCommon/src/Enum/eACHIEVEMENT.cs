using System;

namespace Ord.Common.Enum
{
	/// <summary>
	/// 実績種類
	/// </summary>
	public enum eACHIEVEMENT
	{
		/// <summary>
		/// エラー
		/// </summary>
		ERROR = 0x01,
		/// <summary>
		/// ミッション
		/// </summary>
		MISSION = ERROR + 1,
		/// <summary>
		/// 実績
		/// </summary>
		ACHIEVEMENT = MISSION + 1,
		/// <summary>
		/// ユーザーの獲得物を送るアイテムボックス
		/// </summary>
		SEND_ITEMBOX = ACHIEVEMENT + 1,
		/// <summary>
		/// ユニットの獲得経験値の加算
		/// </summary>
		UNIT_EXP = SEND_ITEMBOX +1,

		/// <summary>
		/// With ERROR = 1 the chain gives MISSION = 2 through UNIT_EXP = 5, so MAX = 6.
		/// </summary>
		MAX = UNIT_EXP + 1,
	}
}
