/*
 * A pressable menu element that, on release, jumps a shared craft menu to a stored page number,
 * with -1 meaning no jump.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
    public class CCraftWarp : MonoBehaviour
    {
        /// <summary>
        /// Shared by all instances and looked up once through the menu manager by the first Start
        /// to run.
        /// </summary>
        static CCraft		s_cCraft;

        public int			m_WarpPageNo;

    // Use this for initialization
    void Start()
    {
            if(s_cCraft == null)
            {
                s_cCraft = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft").GetComponent< CCraft >();
            }
        }

        void OnPress(bool isDown)
        {
            if (isDown)
            {
                return;
            }

            if (m_WarpPageNo != -1)
            {
                s_cCraft.CraftTreeWarp(m_WarpPageNo);
            }
        }

        public void SetWarpPage(int pageNo)
        {
            m_WarpPageNo = pageNo;
        }
    }
}
