/*
 * PlayMaker action that finds a party by index, sets whether it is forced visible along with a
 * view range, and finishes at once; if no party is found, nothing changes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("FogOfWarの効果を任意にコントロール")]
	[ActionCategory("OrdWars")]
	public class CActFOWControl : CActBase
	{
		public override void Reset()
		{
			this.m_iTargetParty = 0;
			this.m_bForceVisible = false;
			this.m_fViewRange = 15f;
			this.m_bUseDafaultViewRange = false;
		}

		public override void OnEnter()
		{
			Ord.Client.Battle.CPartyAgent party = Ord.Client.Battle.CPartyAgent.GetParty(this.m_iTargetParty);
			if (party)
			{
				// Passes 0 instead of m_fViewRange when m_bUseDafaultViewRange is set.
				party.SetForceVisible(this.m_bForceVisible, this.m_bUseDafaultViewRange ? 0f : this.m_fViewRange);
			}
			base.Finish();
		}

		public int m_iTargetParty;

		public bool m_bForceVisible;

		public float m_fViewRange;

		public bool m_bUseDafaultViewRange;
	}
}
