namespace Ord.Client.Menu
{
    using Ord.Client;
    using Ord.Client.Render;
    using Ord.Client.Render.UI.SystemPanel;
    using Ord.Client.Sound;
    using Ord.Common;
    using Ord.Common.Enum;

    /// <summary>
    /// Picks a header and a comment text from the issue flags, decides the recovery step and shows
    /// the error panel.
    /// </summary>
    public static class CErrorDisplay
    {
        public static eERROR_CATEGORY s_eCategory;
        public static eERROR_ISSUE_B s_eIssue;
        public static eERROR_PROCESS_B s_eProcess;

        public static void Display()
        {
            // Recording, SNS overlay, header, fades and sound are all stopped before the panel
            // appears.
            CLobiRecController.Instance.ForceQuit();
            CLobiRecController.Instance.LoadOptionData();
            CSNS.Instance.Hide();
            CMenuMan.Header.RootObj.SetActive(false);
            CFadeManager.FadeReset();
            s_eIssue = CCLConnect.Instance.ErrorIssue;
            CSoundMan.AllStop();
            // Default texts when no flag below matches.
            eERROR_WORDING winding = eERROR_WORDING.CONNECTION_ERROR;
            eERROR_WORDING winding2 = eERROR_WORDING.TITLE_DISPLAY;
            // The checks run in sequence and each match overwrites the last, so with several flags
            // set the lowest block wins; session expiry has the highest priority.
            if ((s_eIssue & eERROR_ISSUE_B.CLIENT_OLD) != eERROR_ISSUE_B.NONE)
            {
                winding = eERROR_WORDING.CLIENT_OLD;
                winding2 = eERROR_WORDING.CLIENT_OLD_2;
            }
            if ((((s_eIssue & eERROR_ISSUE_B.MT_INACTIVE_PLAYER) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.RELAY_NOT_FOUND) != eERROR_ISSUE_B.NONE)) || (((s_eIssue & eERROR_ISSUE_B.EXECUTE_PING) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.EXECUTE_SELECT) != eERROR_ISSUE_B.NONE)) || ((s_eIssue & eERROR_ISSUE_B.EXECUTE_UPDATE) != eERROR_ISSUE_B.NONE))
            {
                winding = eERROR_WORDING.CONNECTION_ERROR;
                winding2 = eERROR_WORDING.TITLE_DISPLAY;
            }
            if ((s_eIssue & eERROR_ISSUE_B.DESIGNFILE_READ) != eERROR_ISSUE_B.NONE)
            {
                winding = eERROR_WORDING.READ_ERROR;
                winding2 = eERROR_WORDING.READ_ERROR_2;
            }
            // ASSET_BUNDLE_NONE is grouped here, so the asset-load failure raised by the deck
            // screen shows the network error texts.
            if ((((((((s_eIssue & eERROR_ISSUE_B.TLD_CALL) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.CL_CALL) != eERROR_ISSUE_B.NONE)) || ((s_eIssue & eERROR_ISSUE_B.EM_CALL) != eERROR_ISSUE_B.NONE)) || ((s_eIssue & eERROR_ISSUE_B.EMI_CALL) != eERROR_ISSUE_B.NONE)) || (((s_eIssue & eERROR_ISSUE_B.EM_CONNECT_USERERROR) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.EMI_CONNECT_RETURN) != eERROR_ISSUE_B.NONE))) || ((((s_eIssue & eERROR_ISSUE_B.DL_CONNECT_TIMEOUT) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.ASSET_BUNDLE_NONE) != eERROR_ISSUE_B.NONE)))) || ((s_eIssue & eERROR_ISSUE_B.DL_CONNECT_MNT) != eERROR_ISSUE_B.NONE))
            {
                winding = eERROR_WORDING.NW_ERROR;
                winding2 = eERROR_WORDING.RETRY_TITLE_DISPLAY;
            }
            if (((s_eIssue & eERROR_ISSUE_B.ASSET_BUNDLE_DLERR) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.ASSET_BUNDLE_LOADERR) != eERROR_ISSUE_B.NONE))
            {
                winding = eERROR_WORDING.INSTALL_ERROR;
                winding2 = eERROR_WORDING.INSTALL_ERROR_2;
            }
            if ((s_eIssue & eERROR_ISSUE_B.EXTRACT_PUBKEY) != eERROR_ISSUE_B.NONE)
            {
                winding = eERROR_WORDING.BATTLE_ERROR_3;
                winding2 = eERROR_WORDING.BATTLE_ERROR_4;
            }
            if ((s_eIssue & eERROR_ISSUE_B.BATTLE_BONUS) != eERROR_ISSUE_B.NONE)
            {
                winding = eERROR_WORDING.DY_ERROR_1;
                winding2 = eERROR_WORDING.DY_ERROR_2;
            }
            if ((s_eIssue & eERROR_ISSUE_B.SESSION_EXPIRED) != eERROR_ISSUE_B.NONE)
            {
                winding = eERROR_WORDING.NW_ERROR;
                winding2 = eERROR_WORDING.RELOGIN_DISPLAY;
            }
            string sErrorHeader = TextManager.Instance.GetText(eTEXT.ERROR_MESSAGE, (int) winding);
            string sErrorComment = TextManager.Instance.GetText(eTEXT.ERROR_MESSAGE, (int) winding2);
            bool bFix = false;
            // Maintenance and public key errors always reboot, even over a process given by the
            // caller.
            if (((s_eIssue & eERROR_ISSUE_B.DL_CONNECT_MNT) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.EXTRACT_PUBKEY) != eERROR_ISSUE_B.NONE))
            {
                CCLConnect.Instance.ErrorProcess = eERROR_PROCESS_B.REBOOT;
            }
            else if (CCLConnect.Instance.ErrorProcess == eERROR_PROCESS_B.AUTO)
            {
                // The switch uses the final header, so a later flag's header decides the step.
                switch (winding)
                {
                    case eERROR_WORDING.NW_ERROR:
                    case eERROR_WORDING.READ_ERROR:
                        CCLConnect.Instance.ErrorProcess = eERROR_PROCESS_B.RELAY;
                        break;

                    case eERROR_WORDING.CONNECTION_ERROR:
                    case eERROR_WORDING.DY_ERROR_1:
                        CCLConnect.Instance.ErrorProcess = eERROR_PROCESS_B.REBOOT;
                        break;

                    case eERROR_WORDING.INSTALL_ERROR:
                        CCLConnect.Instance.ErrorProcess = eERROR_PROCESS_B.EXIT;
                        break;

                    case eERROR_WORDING.BATTLE_ERROR_3:
                        CCLConnect.Instance.ErrorProcess = eERROR_PROCESS_B.REBOOT;
                        break;
                }
            }
            s_eProcess = CCLConnect.Instance.ErrorProcess;
            s_eCategory = CCLConnect.Instance.ErrorCategory;
            // bFix is set only for EXIT.
            if ((s_eProcess & eERROR_PROCESS_B.EXIT) != eERROR_PROCESS_B.NONE)
            {
                bFix = true;
            }
            // The code shows the category as 3 hex digits and the issue as 5; for example category
            // 0x2 and issue 0x40 give "002-00040".
            string sErrorID = string.Format("error code：{0:X3}-{1:X5}", (uint) s_eCategory, (uint) s_eIssue);
            CConnectionErrorScreen.Instance.DispScreen(sErrorHeader, sErrorID, sErrorComment, bFix);
            CLogMan.Log<string>(sErrorID);
        }

        /// <summary>
        /// Shows given texts directly, without checking flags, changing the process or stopping
        /// sound.
        /// </summary>
        public static void DisplayDirect(string sErrorHeader, string sErrorID, string sErrorComment, bool bFix)
        {
            CMenuMan.Header.RootObj.SetActive(false);
            CFadeManager.FadeReset();
            CConnectionErrorScreen.Instance.DispScreen(sErrorHeader, sErrorID, sErrorComment, bFix);
        }

        public static void DisplayEnd()
        {
        }

        public static bool IsDisplay()
        {
            return CConnectionErrorScreen.Instance.ISDisp();
        }
    }
}
