namespace Ord.Common
{
	/// <summary>
	/// Category of a refer status in the master data (MReferStatusMaster Refer_category).
	/// </summary>
	public enum eMREFER_CATEGORY
	{
		EMRC_UNIT = (int)Enum.eREFER_CATEGORY.COUNT_UNIT_EXP,
	}
}
