/*
 * Shows the connection-error screen and records what should happen once the player closes it.
 * Display reads the issue bit flags from CCLConnect, picks a header and comment wording pair,
 * settles the follow-up process, and opens CConnectionErrorScreen with a hex error code. The three
 * static fields hold the issue, process and category of the last Display call. CSect_ErrorDisplay
 * reads s_eProcess after polling IsDisplay until the screen closes. DisplayDirect opens the same
 * screen with caller-supplied text and does not touch those fields.
 */
namespace Ord.Client.Menu
{
    using Ord.Client;
    using Ord.Client.Render;
    using Ord.Client.Render.UI.SystemPanel;
    using Ord.Client.Sound;
    using Ord.Common;
    using Ord.Common.Enum;

    public static class CErrorDisplay
    {
        /// <summary>
        /// Category of the last error shown by Display; it fills the first part of the error code.
        /// </summary>
        public static eERROR_CATEGORY s_eCategory;
        /// <summary>
        /// Issue bit flags of the last Display call, copied from CCLConnect.Instance.ErrorIssue;
        /// they choose the wording and the second part of the error code.
        /// </summary>
        public static eERROR_ISSUE_B s_eIssue;
        /// <summary>
        /// Follow-up process of the last Display call; CSect_ErrorDisplay tests its RESTART,
        /// DELETE_WINDOW and RETURN_HOME_TOWN bits after the screen closes.
        /// </summary>
        public static eERROR_PROCESS_B s_eProcess;

        public static void Display()
        {
            // Before any text is chosen, this stops the recording controller, hides the SNS layer
            // and the menu header, resets fading and stops all sound.
            CLobiRecController.Instance.ForceQuit();
            CLobiRecController.Instance.LoadOptionData();
            CSNS.Instance.Hide();
            CMenuMan.Header.RootObj.SetActive(false);
            CFadeManager.FadeReset();
            s_eIssue = CCLConnect.Instance.ErrorIssue;
            CSoundMan.AllStop();
            // Default wording pair, kept when no tested bit is set. Each later check overwrites
            // the pair, so the last matching check wins. For example, with both APP_VERSION_ERROR
            // and DATA_READ_ERROR set, the result is ERROR_DATA with ERROR_INFO_3.
            eERROR_WORDING winding = eERROR_WORDING.ERROR_CONNECTION;
            eERROR_WORDING winding2 = eERROR_WORDING.ERROR_INFO_1;
            if ((s_eIssue & eERROR_ISSUE_B.APP_VERSION_ERROR) != eERROR_ISSUE_B.NONE)
            {
                winding = eERROR_WORDING.ERROR_VERSION;
                winding2 = eERROR_WORDING.ERROR_INFO_2;
            }
            // True whenever the CONECTION_ERROR bit is set. It puts back the default pair even if
            // the version check above matched.
            if ((((s_eIssue & eERROR_ISSUE_B.CONECTION_ERROR) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.CONECTION_ERROR) != eERROR_ISSUE_B.NONE)) || (((s_eIssue & eERROR_ISSUE_B.CONECTION_ERROR) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.CONECTION_ERROR) != eERROR_ISSUE_B.NONE)) || ((s_eIssue & eERROR_ISSUE_B.CONECTION_ERROR) != eERROR_ISSUE_B.NONE))
            {
                winding = eERROR_WORDING.ERROR_CONNECTION;
                winding2 = eERROR_WORDING.ERROR_INFO_1;
            }
            if ((s_eIssue & eERROR_ISSUE_B.DATA_READ_ERROR) != eERROR_ISSUE_B.NONE)
            {
                winding = eERROR_WORDING.ERROR_DATA;
                winding2 = eERROR_WORDING.ERROR_INFO_3;
            }
            // Matches any of the SEND_ERROR, LINK_ERROR, TIMEOUT_ERROR, ASSET_BUNDLE_NONE or
            // MAINTENACE_ERROR bits.
            if ((((((((s_eIssue & eERROR_ISSUE_B.SEND_ERROR) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.SEND_ERROR) != eERROR_ISSUE_B.NONE)) || ((s_eIssue & eERROR_ISSUE_B.SEND_ERROR) != eERROR_ISSUE_B.NONE)) || ((s_eIssue & eERROR_ISSUE_B.SEND_ERROR) != eERROR_ISSUE_B.NONE)) || (((s_eIssue & eERROR_ISSUE_B.LINK_ERROR) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.LINK_ERROR) != eERROR_ISSUE_B.NONE))) || ((((s_eIssue & eERROR_ISSUE_B.TIMEOUT_ERROR) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.ASSET_BUNDLE_NONE) != eERROR_ISSUE_B.NONE)))) || ((s_eIssue & eERROR_ISSUE_B.MAINTENACE_ERROR) != eERROR_ISSUE_B.NONE))
            {
                winding = eERROR_WORDING.NW_ERROR;
                winding2 = eERROR_WORDING.ERROR_INFO_4;
            }
            if (((s_eIssue & eERROR_ISSUE_B.GAME_DATA_LOST_ERROR) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.GAME_DATA_LOST_ERROR) != eERROR_ISSUE_B.NONE))
            {
                winding = eERROR_WORDING.INSTALL_ERROR;
                winding2 = eERROR_WORDING.ERROR_INFO_5;
            }
            if ((s_eIssue & eERROR_ISSUE_B.EXTRACT_PUBKEY) != eERROR_ISSUE_B.NONE)
            {
                winding = eERROR_WORDING.BATTLE_ERROR_3;
                winding2 = eERROR_WORDING.ERROR_INFO_6;
            }
            if ((s_eIssue & eERROR_ISSUE_B.BATTLE_BONUS) != eERROR_ISSUE_B.NONE)
            {
                winding = eERROR_WORDING.DY_ERROR_1;
                winding2 = eERROR_WORDING.ERROR_INFO_7;
            }
            // Checked last, so SESSION_ERROR takes priority over every other bit.
            if ((s_eIssue & eERROR_ISSUE_B.SESSION_ERROR) != eERROR_ISSUE_B.NONE)
            {
                winding = eERROR_WORDING.NW_ERROR;
                winding2 = eERROR_WORDING.ERROR_INFO_8;
            }
            // Both texts come from the ERROR_MESSAGE table, indexed by the chosen wording values.
            string sErrorHeader = TextManager.Instance.GetText(eTEXT.ERROR_MESSAGE, (int) winding);
            string sErrorComment = TextManager.Instance.GetText(eTEXT.ERROR_MESSAGE, (int) winding2);
            bool bFix = false;
            // Maintenance and EXTRACT_PUBKEY always force a restart and overwrite any process
            // already set. Otherwise a process is derived from the header wording only while it is
            // still ONLY_DEFAULT.
            if (((s_eIssue & eERROR_ISSUE_B.MAINTENACE_ERROR) != eERROR_ISSUE_B.NONE) || ((s_eIssue & eERROR_ISSUE_B.EXTRACT_PUBKEY) != eERROR_ISSUE_B.NONE))
            {
                CCLConnect.Instance.ErrorProcess = eERROR_PROCESS_B.RESTART;
            }
            else if (CCLConnect.Instance.ErrorProcess == eERROR_PROCESS_B.ONLY_DEFAULT)
            {
                // Wordings without a case here, such as ERROR_VERSION, leave the process as
                // ONLY_DEFAULT.
                switch (winding)
                {
                    case eERROR_WORDING.NW_ERROR:
                    case eERROR_WORDING.ERROR_DATA:
                        CCLConnect.Instance.ErrorProcess = eERROR_PROCESS_B.DELETE_WINDOW;
                        break;

                    case eERROR_WORDING.ERROR_CONNECTION:
                    case eERROR_WORDING.DY_ERROR_1:
                        CCLConnect.Instance.ErrorProcess = eERROR_PROCESS_B.RESTART;
                        break;

                    case eERROR_WORDING.INSTALL_ERROR:
                        CCLConnect.Instance.ErrorProcess = eERROR_PROCESS_B.STORE;
                        break;

                    case eERROR_WORDING.BATTLE_ERROR_3:
                        CCLConnect.Instance.ErrorProcess = eERROR_PROCESS_B.RESTART;
                        break;
                }
            }
            s_eProcess = CCLConnect.Instance.ErrorProcess;
            s_eCategory = CCLConnect.Instance.ErrorCategory;
            // bFix is set only when the process has the STORE bit. That follows the INSTALL_ERROR
            // wording, or a STORE process that was already set.
            if ((s_eProcess & eERROR_PROCESS_B.STORE) != eERROR_PROCESS_B.NONE)
            {
                bFix = true;
            }
            // Both values are formatted as upper-case hex, zero-padded to three and five digits.
            // Category 5 with issue 0x40 gives "005-00040" after the prefix.
            string sErrorID = string.Format("error code：{0:X3}-{1:X5}", (uint) s_eCategory, (uint) s_eIssue);
            CConnectionErrorScreen.Instance.DispScreen(sErrorHeader, sErrorID, sErrorComment, bFix);
            CLogMan.Log<string>(sErrorID);
        }

        /// <summary>
        /// Opens the error screen with ready-made texts. It skips the recorder, sound and SNS steps
        /// and leaves the static fields unchanged.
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

        /// <summary>
        /// Polled each frame by CSect_ErrorDisplay.Update to tell when the player has closed the
        /// screen.
        /// </summary>
        public static bool IsDisplay()
        {
            return CConnectionErrorScreen.Instance.ISDisp();
        }
    }
}
