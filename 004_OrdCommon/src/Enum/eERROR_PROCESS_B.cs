/*
 * Error-processing options whose nonzero values are single bits, so several can be combined
 * bitwise.
 */
using System;

namespace Ord.Common.Enum
{
	public enum eERROR_PROCESS_B
	{
		NONE = 0,
		ONLY_DEFAULT = 1,
		RESTART = 2,
		STORE = 4,
		DELETE_WINDOW = 8,
		/// <summary>
		/// 0x10 equals 16, the next bit above DELETE_WINDOW.
		/// </summary>
		RETURN_HOME_TOWN = 0x10
	}
}
