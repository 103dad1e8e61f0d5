/*
 * Item info kinds numbered upward from 1; MAX is 4, one past GROUW_MATZ_INFO.
 */
using System;

namespace Ord.Common.Enum
{
	public enum eITEM_INFO
	{
		D = 1,
		CRAFT_MATZ_INFO,
		GROUW_MATZ_INFO,
		MAX
	}
}
