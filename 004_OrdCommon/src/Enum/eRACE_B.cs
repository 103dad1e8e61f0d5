using System;

namespace Ord.Common.Enum
{
	/// <summary>
	/// 種族のビットフラグ（種族 n は 1 &lt;&lt; (n - 1)）
	/// </summary>
	[Flags]
	public enum eRACE_B
	{
		NONE = 0,
		RACE_7 = 1 << 6,
		/// <summary>
		/// 全種族（どの種族にも当たるビット）
		/// </summary>
		ALL = 0x8000,
		/// <summary>
		/// 種族ではなく対象で選ぶ
		/// </summary>
		TARGET = 1 << 18,
	}
}
