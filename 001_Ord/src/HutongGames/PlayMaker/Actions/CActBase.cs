using Ord.Client.Menu;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Base of the quest scenario's PlayMaker actions.
	/// </summary>
	public abstract class CActBase : FsmStateAction
	{
		/// <summary>
		/// Restores the action's use count when CQuestMan.ResetFSM restarts a scenario; actions
		/// without one keep nothing.
		/// </summary>
		public virtual void ResetEffective()
		{
		}

		/// <summary>
		/// True while the quest manager the actions drive is there.
		/// </summary>
		protected bool IsSafety()
		{
			return CQuestMan.Instance != null;
		}
	}
}
