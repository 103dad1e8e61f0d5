// Stand-in for PlayMaker (HutongGames.PlayMaker): the named variables of an FSM.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
	/// <summary>
	/// Bool variables by name; a name not yet used gets a new variable set to false.
	/// </summary>
	public class FsmVariables
	{
		private readonly Dictionary<string, FsmBool> m_dtBools = new Dictionary<string, FsmBool>();

		public FsmBool GetFsmBool(string name)
		{
			FsmBool cBool;
			if (!m_dtBools.TryGetValue(name, out cBool))
			{
				cBool = new FsmBool();
				m_dtBools.Add(name, cBool);
			}
			return cBool;
		}
	}
}
