/*
 * Holds the time left in a bonus period as a TimeSpan. SetBonusLeftTime sets it by comparing an
 * absolute tick count with UTC plus nine hours. After that, a local countdown removes one whole
 * minute each time 60 seconds of frame time pass. The properties report either whole hours or
 * minutes, and UpdateFlag is true only on the frame a minute was removed, so UI can poll it to
 * refresh.
 */
using UnityEngine;

namespace Ord.Client
{
    /// <summary>
    /// ÉâÉXÉgÉ{Å[ÉiÉXèàóù
    /// </summary>
    public class CBonusTimeManager : MonoBehaviour
    {
        private static CBonusTimeManager s_instance=null;

        public static CBonusTimeManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    // The instance is found lazily on the object named "MenuRenderManager", and
                    // Awake is called on it explicitly.
                    s_instance = GameObject.Find("MenuRenderManager").GetComponent<CBonusTimeManager>();
                    s_instance.Awake();
                }

                return s_instance;
            }
        }

        /// <summary>
        /// éûä‘
        /// </summary>
        private System.TimeSpan m_BonusLeftTime;
        /// <summary>
        /// The unit depends on the amount left: with 2h30m left this returns 2 (hours), and with
        /// 0h45m it returns 45 (minutes). BonusLeftTimeIsHourOver tells which unit applies.
        /// </summary>
        public int BonusLeftTime
        {
            get
            {
                // 1ószàÍà’
                if ((int)m_BonusLeftTime.TotalHours > 0)
                {
                    return (int)m_BonusLeftTime.TotalHours;
                }

                return m_BonusLeftTime.Minutes;
            }
        }
        public bool BonusLeftTimeIsHourOver
        {
            get
            {
                // 1ószàÍà’
                if ((int)m_BonusLeftTime.TotalHours > 0)
                {
                    return true;
                }

                return false;
            }
        }
        public int BonusLeftHour
        {
            get
            {
                return m_BonusLeftTime.Hours;
            }
        }
        public int BonusLeftMinute
        {
            get
            {
                return m_BonusLeftTime.Minutes;
            }
        }
        
		void Awake ()
        {
           
		}

        public void SetBonusLeftTime(long leftTimeTicks)
        {
            System.DateTime nowDateTime = System.DateTime.UtcNow + System.TimeSpan.FromHours(9);
            System.DateTime bonusLeftDateTime = new System.DateTime(leftTimeTicks);

            m_BonusLeftTime = bonusLeftDateTime - nowDateTime;
            // The seconds part seeds the minute countdown, so the first minute is removed when the
            // real remaining seconds run out. For example, 10m25s becomes 9m25s after about 25
            // seconds.
            m_MinuteCount = m_BonusLeftTime.Seconds;
        }

        void Update()
        {
            CountDownMinute();
        }

        public bool UpdateFlag = false;
        float m_MinuteCount = 60f;

        void CountDownMinute()
        {
            UpdateFlag = false;
            m_MinuteCount -= Time.deltaTime;

            //  ï™Ç™êÿÇÍÇΩÇÁåoãééûä‘ÇåvéZ
            if (m_MinuteCount < 0f)
            {
                // The countdown resets to a full 60 and drops whatever part of the last frame went
                // past zero.
                m_MinuteCount = 60f;
                m_BonusLeftTime = m_BonusLeftTime - new System.TimeSpan(0, 1, 0);
                UpdateFlag = true;
            }
        }
    }
}
