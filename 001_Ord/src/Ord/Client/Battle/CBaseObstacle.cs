namespace Ord.Client.Battle
{
	/// <summary>
	/// Base of the field obstacles (CObsBarricade): an actor set up with the others by
	/// CBaseActor.FirstStepAll and run in fixed steps.
	/// </summary>
	public class CBaseObstacle : CBaseActor
	{
	}
}
