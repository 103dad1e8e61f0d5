/*
 * Range kinds numbered upward from 1, ending with MAX at 11, one past CIRCLE_BACK.
 */
using System;

namespace Ord.Common.Enum
{
	public enum eINFO_RANGE
	{
		D = 1,
		NONE,
		SELF,
		SELF_CIRCLE,
		FRONT_OUGI_HALF,
		FRONT_OUGI,
		PARTY,
		SQUAD,
		CIRCLE_FRONT,
		CIRCLE_BACK,
		MAX
	}
}
