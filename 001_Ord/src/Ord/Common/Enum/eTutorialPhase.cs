namespace Ord.Common.Enum
{
	/// <summary>
	/// Steps of the tutorial reported by the server (st_tutorial_complete, an eFIRST_LANCH_FLAG
	/// number): from the end of the opening talk on, the title no longer treats the player as new.
	/// </summary>
	public enum eTutorialPhase
	{
		TUTORIAL_COMPLETE = (int)eFIRST_LANCH_FLAG.OPEKO_1_FINISH,
	}
}
