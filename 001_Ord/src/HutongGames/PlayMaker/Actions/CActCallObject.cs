/*
 * PlayMaker action that calls OnCallPlayMaker on each CQuestComponent in the target GameObject and
 * its children, then finishes either at once or after a wait. For a wait, OnEnter stores an
 * absolute deadline on the CFixTime clock in m_iStartAT, and OnUpdate finishes once AbsTime
 * reaches it.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("CQuestComponent派生のコンポーネントをまとめてコール")]
    public class CActCallObject : CActBase
    {
        public Object m_oTarget;
        public bool m_bIsWait;
        public float m_fWaitTime;

        /// <summary>
        /// Absolute deadline on the CFixTime clock; 0 means none is pending, so OnUpdate ignores
        /// it.
        /// </summary>
        int m_iStartAT;

        public override void Reset()
        {
            m_oTarget = null;
            m_bIsWait = false;
            m_fWaitTime = 1.0f;
        }

        public override void OnEnter()
        {
            if (m_oTarget != null)
            {
                GameObject obj = (GameObject)m_oTarget;
                Ord.Client.Battle.CQuestComponent[] components = obj.GetComponentsInChildren<Ord.Client.Battle.CQuestComponent>();
                for (int i = 0; i < components.Length; i++)
                {
                    components[i].OnCallPlayMaker();
                }
            }

            if (m_bIsWait == false)
            {
                m_iStartAT = 0;
                Finish();
                return;
            }

            // For example, AbsTime 500 and FtoI(m_fWaitTime) 60 give a deadline of 560.
            m_iStartAT = Ord.Client.CFixTime.AbsTime + Ord.Client.CFixTime.FtoI(m_fWaitTime);
        }

        public override void OnUpdate()
        {
            if (m_bIsWait == false)
            {
                return;
            }
            if (m_iStartAT <= 0)
            {
                return;
            }

            if (m_iStartAT <= Ord.Client.CFixTime.AbsTime)
            {
                m_iStartAT = 0;
                Finish();
            }
        }
    }
}
