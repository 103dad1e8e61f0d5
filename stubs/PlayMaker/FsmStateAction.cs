// Stand-in for PlayMaker (HutongGames.PlayMaker): the base class of an FSM action.
namespace HutongGames.PlayMaker
{
	/// <summary>
	/// One action of a state: OnEnter runs when its state is entered, OnUpdate every frame until
	/// Finish is called.
	/// </summary>
	public abstract class FsmStateAction
	{
		/// <summary>
		/// Set by Finish, cleared when the state is entered again.
		/// </summary>
		internal bool m_bFinished;

		/// <summary>
		/// The state machine running this action.
		/// </summary>
		public Fsm Fsm { get; internal set; }

		public virtual void Reset()
		{
		}

		public virtual void OnEnter()
		{
		}

		public virtual void OnUpdate()
		{
		}

		/// <summary>
		/// Marks this action done; when every action of the state is done, the state sends FINISHED.
		/// </summary>
		public void Finish()
		{
			m_bFinished = true;
		}
	}
}
