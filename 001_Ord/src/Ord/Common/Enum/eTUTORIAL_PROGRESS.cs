namespace Ord.Common.Enum
{
	/// <summary>
	/// Tutorial progress values (eFIRST_LANCH_FLAG numbers) sent by the craft: crafting IAN is the
	/// CRAFT_UNIT step between the unit tree (61, CCraft.TreeSelectAndEnergyBottle) and the tree's next step (63, CCraft.TitlesAndTreeSetup).
	/// </summary>
	public enum eTUTORIAL_PROGRESS
	{
		ACTIVE_112 = (int)eFIRST_LANCH_FLAG.CRAFT_UNIT,
	}
}
