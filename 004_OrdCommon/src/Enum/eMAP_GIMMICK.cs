using System;

namespace Ord.Common.Enum
{
	public enum eMAP_GIMMICK
	{
		D = 1,
		CREATURE,
		WEAPON,
		SUPPLY,
		TOWER,
		ORB,
		MAX
	}
}
