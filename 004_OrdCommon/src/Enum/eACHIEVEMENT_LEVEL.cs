/*
 * Achievement levels numbered from ERROR = 1, so GOLD is 4 and MAX is 5.
 */
using System;

namespace Ord.Common.Enum
{
	public enum eACHIEVEMENT_LEVEL
	{
		ERROR = 0x01,
		COPPER = ERROR + 1,
		SILVER = COPPER + 1,
		GOLD = SILVER + 1,
		MAX
	}
}
