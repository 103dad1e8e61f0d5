namespace Ord.Common.Enum
{
	/// <summary>
	/// Tutorial progress steps (eFIRST_LANCH_FLAG numbers) sent after a world battle: the god rank up
	/// after the first one, and the end of the win steps once the battle challenge's goal is reached.
	/// </summary>
	public enum eTutorialState
	{
		NovelStage01 = (int)eFIRST_LANCH_FLAG.GODRANKUP1,
		GetCoupon_Play = (int)eFIRST_LANCH_FLAG.BERRY3_COMPLATE,
	}
}
