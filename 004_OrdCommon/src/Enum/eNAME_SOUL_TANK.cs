/*
 * Soul tank levels numbered upward from 1; TANK_LEVEL_1 to TANK_LEVEL_4 are 3 to 6, MAX is 7.
 */
using System;

namespace Ord.Common.Enum
{
	public enum eNAME_SOUL_TANK
	{
		D = 1,
		START_LEVEL,
		TANK_LEVEL_1,
		TANK_LEVEL_2,
		TANK_LEVEL_3,
		TANK_LEVEL_4,
		MAX
	}
}
