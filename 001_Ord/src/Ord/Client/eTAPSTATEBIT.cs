/*
 * Tap-state bit flags with one bit each and GENERIC at 0; the summon, skill and self-defeat groups
 * hold four unit bits each, so values OR together, e.g. TAP_WARP|TAP_NPC is 16640.
 */
namespace Ord.Client
{
	public enum eTAPSTATEBIT
	{
		GENERIC = 0,
		TAP_SUMMON_UNIT0 = 1,
		TAP_SUMMON_UNIT1 = 2,
		TAP_SUMMON_UNIT2 = 4,
		TAP_SUMMON_UNIT3 = 8,
		TAP_SKILL_UNIT0 = 16,
		TAP_SKILL_UNIT1 = 32,
		TAP_SKILL_UNIT2 = 64,
		TAP_SKILL_UNIT3 = 128,
		TAP_WARP = 256,
		TAP_INPUTWARP = 512,
		TAP_SELFDEFEAT_UNIT0 = 1024,
		TAP_SELFDEFEAT_UNIT1 = 2048,
		TAP_SELFDEFEAT_UNIT2 = 4096,
		TAP_SELFDEFEAT_UNIT3 = 8192,
		TAP_NPC = 16384,
		TAP_FLAG = 32768
	}
}
