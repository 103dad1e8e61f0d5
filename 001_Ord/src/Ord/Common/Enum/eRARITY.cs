namespace Ord.Common.Enum
{
	/// <summary>
	/// Rarity of a unit (MUnitMaster Rarity). The screens name the four grades in several ways:
	/// C/N/COMMON, UC/UNCOMMON, R/RARE, SR/SUPER_RARE/SUPERIOR.
	/// </summary>
	public enum eRARITY
	{
		NONE,
		None = NONE,
		INIT = NONE,
		C,
		N = C,
		COMMON = C,
		UC,
		UNCOMMON = UC,
		R,
		RARE = R,
		SR,
		SUPER_RARE = SR,
		SUPERIOR = SR,
		SSR,
		MONSTER,
	}
}
