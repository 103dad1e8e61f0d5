/*
 * Effect placement choices: target, own unit, own party, skill range center, or a point.
 */
namespace Ord.Client.Render
{
	public enum eEFFECT_TARGET
	{
		TARGET,
		SELF_UNIT,
		SELF_PARTY,
		SKILLRANGE_CENTER,
		POINT
	}
}
