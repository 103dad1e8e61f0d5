/*
 * Declares two menu sections, each marked with the same pair of registration attributes and the
 * number 3900. JalviviaTest1 gets its caption from CTrs.T and otherwise only forwards bind,
 * separate and update to CSect_Base. JalviviaTest2 resets a counter when bound and writes it,
 * rising by one per frame, into the menu information text.
 */
using UnityEngine;
using Ord.Common;

namespace Ord.Client.Menu
{
    /// <summary>
    /// JalviviaTest1セクション
    /// </summary>
    [OrdMenuResist("CSect_JalviviaTest1")]
    [OrdStartUpResist("CSect_JalviviaTest1", 3900)]
    public class CSect_JalviviaTest1 : CSect_Base
    {
        public override string Caption()
        {
            return CTrs.T("JalviviaTest1");
        }

        public override void OnBind()
        {
            base.OnBind();
        }

        public override void OnSeparate()
        {
            base.OnSeparate();
        }

        public override void Update()
        {
            base.Update();
        }
    }

    /// <summary>
    /// JalviviaTest2セクション
    /// </summary>
    [OrdMenuResist("CSect_JalviviaTest2")]
    [OrdStartUpResist("CSect_JalviviaTest2", 3900)]
    public class CSect_JalviviaTest2 : CSect_Base
    {
        int m_iCount;

        public override void OnBind()
        {
            base.OnBind();

            // The counter restarts at 1000 every time the section is bound, not only the first
            // time.
            m_iCount = 1000;
        }

        /// <summary>
        /// base.Update is not called here, unlike in JalviviaTest1.
        /// </summary>
        public override void Update()
        {
            // The post-increment shows the current value before raising it, so the first frame
            // after binding shows 1000 and the next shows 1001.
            CMenuMan.Instance.InformationText = string.Format("JalviviaTest2 {0} ", m_iCount++);
        }
    }
}
