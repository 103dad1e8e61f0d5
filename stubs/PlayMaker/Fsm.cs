// Stand-in for PlayMaker (HutongGames.PlayMaker): the state machine that runs the states of a PlayMakerFSM.
using System;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// Runs one state at a time. Entering a state runs its actions' OnEnter; an event moves to the
	/// state its transition names; FINISHED is sent when every action of the state has finished.
	/// </summary>
	public class Fsm
	{
		private FsmState m_cActiveState;

		/// <summary>
		/// The states; the first one is the start state.
		/// </summary>
		public FsmState[] States = new FsmState[0];

		public FsmVariables Variables { get; } = new FsmVariables();

		public bool RestartOnEnable { get; set; }

		/// <summary>
		/// Enters the start state.
		/// </summary>
		public void Start()
		{
			Stop();
			if (States.Length > 0)
			{
				EnterState(States[0]);
			}
		}

		/// <summary>
		/// Leaves the active state and runs nothing more.
		/// </summary>
		public void Stop()
		{
			if (m_cActiveState != null)
			{
				m_cActiveState.Active = false;
				m_cActiveState = null;
			}
		}

		/// <summary>
		/// Follows the active state's transition for this event; an event it has no transition for is ignored.
		/// </summary>
		public void Event(FsmEvent fsmEvent)
		{
			string sTarget;
			if (fsmEvent == null || m_cActiveState == null || !m_cActiveState.Transitions.TryGetValue(fsmEvent.Name, out sTarget))
			{
				return;
			}
			FsmState cTarget = Array.Find(States, state => state.Name == sTarget);
			Stop();
			if (cTarget != null)
			{
				EnterState(cTarget);
			}
		}

		/// <summary>
		/// Runs OnUpdate of the active state's unfinished actions; called once a frame.
		/// </summary>
		internal void Update()
		{
			FsmState cState = m_cActiveState;
			if (cState == null)
			{
				return;
			}
			foreach (FsmStateAction cAction in cState.Actions)
			{
				if (!cAction.m_bFinished)
				{
					cAction.OnUpdate();
					if (m_cActiveState != cState)
					{
						return;
					}
				}
			}
			CheckFinished(cState);
		}

		private void EnterState(FsmState cState)
		{
			m_cActiveState = cState;
			cState.Active = true;
			foreach (FsmStateAction cAction in cState.Actions)
			{
				cAction.Fsm = this;
				cAction.m_bFinished = false;
			}
			foreach (FsmStateAction cAction in cState.Actions)
			{
				cAction.OnEnter();
				if (m_cActiveState != cState)
				{
					return;
				}
			}
			CheckFinished(cState);
		}

		private void CheckFinished(FsmState cState)
		{
			if (Array.TrueForAll(cState.Actions, action => action.m_bFinished))
			{
				Event(FsmEvent.GetFsmEvent("FINISHED"));
			}
		}
	}
}
