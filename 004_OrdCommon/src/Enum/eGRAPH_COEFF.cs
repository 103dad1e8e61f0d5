/*
 * Graph coefficient kinds numbered upward from 1; MAX is 5, one past ETC_SKILL.
 */
using System;

namespace Ord.Common.Enum
{
	public enum eGRAPH_COEFF
	{
		D = 1,
		DAMAGE_SKILL,
		STATUS_SKILL,
		ETC_SKILL,
		MAX
	}
}
