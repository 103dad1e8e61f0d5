namespace Ord.Common.Enum
{
	/// <summary>
	/// Steps of the tutorial reported by the server (st_tutorial_complete).
	/// </summary>
	public enum eTutorialPhase
	{
		TUTORIAL_COMPLETE = 1,
	}
}
