/*
 * Wraps CErrorDisplay as a menu section. OnBind opens the error screen, and Update polls it until
 * it closes. It then clears the connection error and acts on the process bits stored by
 * CErrorDisplay.Display.
 */
namespace Ord.Client.Menu
{
    using Ord.Client;
    using Ord.Client.Render;
    using Ord.Client.Render.UI.SystemPanel;
    using Ord.Client.Sound;
    using Ord.Common;
    using Ord.Common.Enum;

    [OrdMenuResist("CSect_ErrorDisplay")]
    public class CSect_ErrorDisplay : CSect_Base
    {
        public override string Caption()
        {
            return string.Empty;
        }

        protected override void GUITable()
        {
            // No buttons are registered; the error screen handles its own input.
            this.m_pData = null;
        }

        public override bool IsErrorDisplay()
        {
            return true;
        }

        public override void OnBind()
        {
            base.OnBind();
            CErrorDisplay.Display();
        }

        public override void OnSeparate()
        {
            base.OnSeparate();
        }

        public override void Update()
        {
            base.Update();
            // Once the screen is closed, ErrorClear runs first. Then RESTART takes priority over
            // DELETE_WINDOW, which takes priority over RETURN_HOME_TOWN. A process with none of
            // these bits, such as STORE alone, leaves this section in place.
            if (!CErrorDisplay.IsDisplay())
            {
                CCLConnect.Instance.ErrorClear();
                if ((CErrorDisplay.s_eProcess & eERROR_PROCESS_B.RESTART) != eERROR_PROCESS_B.NONE)
                {
                    this.Reboot();
                }
                else if ((CErrorDisplay.s_eProcess & eERROR_PROCESS_B.DELETE_WINDOW) != eERROR_PROCESS_B.NONE)
                {
                    this.OnClickJumpPrev();
                }
                else if ((CErrorDisplay.s_eProcess & eERROR_PROCESS_B.RETURN_HOME_TOWN) != eERROR_PROCESS_B.NONE)
                {
                    // Home town is entered without a fade.
                    CHomeTown.s_bNoFade = true;
                    this.OnClickJumpSect("CSect_HomeTown");
                }
            }
        }
    }
}
