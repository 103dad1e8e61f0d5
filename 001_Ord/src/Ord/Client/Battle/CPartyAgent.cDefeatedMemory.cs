/*
 * Counts how many of this party's units each attacking party has defeated, one memory per
 * attacker, added to through UnitDefeat.
 */
using UnityEngine;

namespace Ord.Client.Battle
{
	public partial class CPartyAgent : CBaseActor
	{

		public class CDefeatedMemory
		{
			public CPartyAgent m_cAgent;
			public int m_iUnitDefeated;

			public CDefeatedMemory (CPartyAgent cAgent)
			{
				m_cAgent = cAgent;
				m_iUnitDefeated = 0;
			}
			public void UnitDefeat (int iDefeatNum)
			{
				m_iUnitDefeated += iDefeatNum;
			}
		}
	}
}
