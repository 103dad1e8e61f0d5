// Stand-in for PlayMaker (HutongGames.PlayMaker): one state of an FSM.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// A named state with its actions and its transitions (event name to the name of the next state).
	/// </summary>
	public class FsmState
	{
		public string Name { get; }

		public FsmStateAction[] Actions { get; }

		public bool Active { get; internal set; }

		public Dictionary<string, string> Transitions { get; } = new Dictionary<string, string>();
	}
}
