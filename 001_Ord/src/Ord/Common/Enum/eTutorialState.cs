namespace Ord.Common.Enum
{
	/// <summary>
	/// Tutorial progress steps sent after the first battle.
	/// </summary>
	public enum eTutorialState
	{
		NovelStage01 = 1,
		GetCoupon_Play,
	}
}
