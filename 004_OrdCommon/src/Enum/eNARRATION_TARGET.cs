/*
 * Narration target kinds numbered upward from 1; MAX is 6, one past SELF_PLAYER_DISPLAY.
 */
using System;

namespace Ord.Common.Enum
{
	public enum eNARRATION_TARGET
	{
		D = 1,
		ENEMY_DISPLAY,
		ALLY_DISPLAY,
		ALL_PLAYER_DISPLAY,
		SELF_PLAYER_DISPLAY,
		MAX
	}
}
