/*
 * Waits between looped quick battles by counting Update calls from bind, then jumps back to
 * CSect_QuickBattle2.
 */
namespace Ord.Client.Menu
{
    using System.Runtime.CompilerServices;

    [OrdMenuResist("CSect_Wait")]
    public class CSect_Wait : CSect_Base
    {
        private int m_iTimer;

        protected override void GUITable()
        {
            this.m_pData = null;
        }

        public override string Caption()
        {
            return CTrs.T("WAITING...");
        }

        public override void OnBind()
        {
            base.OnBind();
            this.m_iTimer = 0;
        }

        public override void Update()
        {
            base.Update();
            this.m_iTimer++;
            // The jump fires on the 61st Update after bind, and OnBind resets the count.
            if (this.m_iTimer > 60)
            {
                base.OnClickJumpSect("CSect_QuickBattle2");
            }
        }
    }
}
