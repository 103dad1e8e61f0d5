/*
 * Turns the particle systems under this object on and off, and deactivates the object once
 * emission has stopped and the last particles have had time to die. Init records the longest
 * startLifetime among them. EffectOff stops emission and starts WaitTime, which waits that long
 * and then deactivates the object unless EffectOn ran in the meantime. m_ActiveFlg makes a
 * repeated On or a repeated Off do nothing.
 */
using UnityEngine;
using System.Collections;

namespace Ord.Client.Render
{
    public class CEffectSwitch : MonoBehaviour
    {
        private ParticleSystem[] m_ParticleSystemArry;

        private float m_SurvivalTime;

        private bool m_ActiveFlg;

        // Use this for initialization

        void Start()
        {
            Init();
        }

        /// <summary>
        /// Scans the lifetimes for the maximum; for example, lifetimes of 1.5 and 3 give a 3 s
        /// wait.
        /// </summary>
        void Init()
        {
            m_SurvivalTime = 0.0f;

            m_ParticleSystemArry = GetComponentsInChildren<ParticleSystem>();

            foreach (var ps in m_ParticleSystemArry)
            {
                if (m_SurvivalTime < ps.startLifetime)
                {
                    m_SurvivalTime = ps.startLifetime;
                }
            }

            m_ActiveFlg = true;
        }

        public void EffectOn()
        {
            if (m_ActiveFlg)
            {
                return;
            }

            // Reactivated before emission resumes, because WaitTime may have deactivated the
            // object.
            gameObject.SetActive(true);

            if (m_ParticleSystemArry == null)
            {
                Init();
            }

            m_ActiveFlg = true;

            foreach (var ps in m_ParticleSystemArry)
            {
                ps.enableEmission = true;
            }



        }

        public void EffectOff()
        {
            if (!m_ActiveFlg)
            {
                return;
            }

            m_ActiveFlg = false;



            if (m_ParticleSystemArry == null)
            {
                Init();
            }

            foreach (var ps in m_ParticleSystemArry)
            {
                ps.enableEmission = false;
            }

            // Stopping the earlier WaitTime first means an Off, On, Off sequence waits the full
            // time from the last Off, not the first.
            StopCoroutine("WaitTime");
            StartCoroutine("WaitTime");
        }

        IEnumerator WaitTime()
        {
            yield return new WaitForSeconds(m_SurvivalTime);

            // Checked again because EffectOn may have run during the wait.
            if (!m_ActiveFlg)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
