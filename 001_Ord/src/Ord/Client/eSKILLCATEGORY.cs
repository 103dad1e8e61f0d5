/*
 * Skill categories; UNKNOWN is the zero default, followed by HP damage, HP recovery, buff and
 * debuff.
 */
namespace Ord.Client
{
	public enum eSKILLCATEGORY
	{
		UNKNOWN,
		HPDAMAGE,
		HPRECOVER,
		BUFF,
		DEBUFF
	}
}
