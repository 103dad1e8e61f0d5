/*
 * Checks the deck of party 0 for the first m_iUnitNum listed units. It raises the finish event
 * when all of them (AND mode) or any of them (OR mode) are present, and it finishes either way.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions 
{
	/// <summary>
	/// 部隊内にいたらstateを遷移させる
	/// </summary>
	[ActionCategory ("OrdWars")]
	[Tooltip ("部隊（デッキ）内に指定IDのユニットがいたらStateを遷移させる")]
	public class CActUnitInDeck : CActBase
	{
		public FsmEvent		m_finishEvent;
		public Ord.Common.Enum.eUNIT_NAME[]	m_peUnits	= new Ord.Common.Enum.eUNIT_NAME[6];
		public int			m_iUnitNum;
		public bool			m_bAnd;


		public CActUnitInDeck ()
		{
		}
		
		public override void Reset ()
		{
			m_iUnitNum	= 1;
			m_bAnd		= true;

			for (int i = 0; i < m_peUnits.Length; i++) {
				m_peUnits[i] = Ord.Common.Enum.eUNIT_NAME.UNIT_0001;
			}
			m_finishEvent = null;
		}
		
		public override void OnEnter ()
		{
			Ord.Client.Battle.CPartyAgent cPlayer = Ord.Client.Battle.CPartyAgent.GetParty(0);
			if (cPlayer) {

				bool bInter	= false;
				int iCount	= 0;
				// m_iUnitNum must not exceed the six array slots. A value of 0 makes AND mode pass
				// with a count of 0.
				for (int i = 0; i < m_iUnitNum; i++) {
					if (cPlayer.ExistDeckUnitNo (m_peUnits[i])) {
						++iCount;
					}
				}

				if (m_bAnd) {
					if (iCount >= m_iUnitNum) {
						bInter = true;
					}
				}else {
					if (0 < iCount) {
						bInter = true;
					}
				}
				if (bInter && m_finishEvent != null) {
					Fsm.Event (m_finishEvent);
				}
			}

			Finish ();
		}
	}
}
