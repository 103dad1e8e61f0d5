/*
 * Map gimmick kinds from NORMAL at 1 to BLACKBOARD at 10, followed by MAX at 11.
 */
using System;

namespace Ord.Common.Enum
{
	public enum eMAP_GIMMICK
	{
		NORMAL = 1,
		CREATURE,
		WEAPON,
		SUPPLY,
		TOWER,
		ORB,
		PROXY_ULTIMATE,
		PRIORITY_TARGET,
		PORTAL,
		BLACKBOARD,
		MAX
	}
}
