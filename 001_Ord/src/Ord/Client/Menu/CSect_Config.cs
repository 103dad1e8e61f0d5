/*
 * Runs the config menu section. GUITable maps each entry's label and UI path to a handler name,
 * and OnBind locks the camera and hides the header Home and Help buttons, which OnSeparate
 * restores. Click handlers set one of three exit flags before jumping, so OnSeparate can tell
 * whether the user left for the title, went back home, opened the serial-code section or took some
 * other path. The static s_bOption is cleared on every bind and set again only by that last kind
 * of exit. m_cConfig is fetched in the first Update, and the click handlers dereference it.
 */
using Ord.Client.Render.UI;
using Ord.Common;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_Config")]
    public class CSect_Config : CSect_Base
    {
        /// <summary>
        /// Set only by OnClickTitle; OnSeparate checks it first and then switches home-town mode
        /// off.
        /// </summary>
        bool m_bBackTitle;
        /// <summary>
        /// Set only by OnClickBack; OnSeparate then clears BackBlack and skips the closing sound.
        /// </summary>
        bool m_bBackHomeTown;
        /// <summary>
        /// Set when leaving for CSect_SerialCode; it keeps OnSeparate from setting s_bOption.
        /// </summary>
        bool m_bSerialCode;

        //2014/08/04 FASTAccessのOptionフラグをここに戻す
        public static bool s_bOption;

        /// <summary>
        /// Null until the first Update takes it from m_oMyPrefabs[0]; every click handler reads
        /// m_bOpenWebView from it.
        /// </summary>
        CConfig m_cConfig;
        protected override void GUITable()
        {
            // Each entry is a label, a UI object path, the handler method name and an optional
            // argument; the Option entry hands "CSect_Option" to OnClickJumpSect.
            m_pData = new CUIPartsData[]
            {
                    
                new CUIPartsData(CTrs.T("お知らせ"),			   "MenuPanel/Config/UI_Config/Scroll/01_OfficialWebSite_Sprite", "OnClickInfo"),
                new CUIPartsData(CTrs.T("オプション"),			   "MenuPanel/Config/UI_Config/Scroll/02_Option_Sprite", "OnClickJumpSect", "CSect_Option"),
                new CUIPartsData(CTrs.T("利用規約"),			   "MenuPanel/Config/UI_Config/Scroll/03_CopyLight_Sprite", "OnClickPolicy"),
                new CUIPartsData(CTrs.T("お問い合わせ"),           "MenuPanel/Config/UI_Config/Scroll/05_Support_Sprite", "OnClickSupport"),

                new CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickBack"),
            };
        }

        public override void OnBind()
        {
            CHomeTown.s_bNoFade = true;

            if (!s_bOption)
            {
            }

            base.OnBind();
            // Cleared after the check above, so each visit starts false; only OnSeparate sets it
            // again.
            s_bOption = false;
            m_bBackTitle = false;
            m_bBackHomeTown = false;
            m_bSerialCode = false;
            // These settings last while the section is bound; OnSeparate re-enables camera
            // movement and shows both header buttons again.
            CMenuMan.Instance.SetHomeTown(true);
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
            CMenuMan.Header.HomeButton.SetActive(false);
            CMenuMan.Header.HelpButton.SetActive(false);
            CMenuMan.BackBlack = true; // 一度設定画面から戻ると黒背景が付かないため
        }

        public override void OnSeparate()
        {
            base.OnSeparate();

            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            
            // The exits are checked in priority order: title, then home, then anything but serial
            // code. For example, after OnClickLanguageChange all three flags are false, so
            // s_bOption becomes true.
            if (m_bBackTitle)
            {
                CMenuMan.Instance.SetHomeTown(false);
            }
            else if (m_bBackHomeTown)
            {
                CMenuMan.BackBlack = false;
            }
            else if(!m_bSerialCode)
            {
                s_bOption = true;
            }

            // Unlike OnBind, these header buttons are null-checked before use.
            if (CMenuMan.Header.HomeButton != null)
            {
                CMenuMan.Header.HomeButton.SetActive(true);
            }

            if (CMenuMan.Header.HelpButton != null)
            {
                CMenuMan.Header.HelpButton.SetActive(true);
            }

            // Every exit except the one through OnClickBack plays the SE_c_0002 sound.
            if (!m_bBackHomeTown)
            {
                Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
            }
        }
        public override void Update()
        {
            base.Update();

            // PartsOff also runs after CreateUIParts, so it is applied once at creation and again
            // on every frame.
            PartsOff();

            // The first frame only caches the CConfig component and calls CheckScroll. Later
            // frames poll its own m_bBackTitle, which is a separate field from this class's flag.
            if (m_cConfig == null)
            {
                m_cConfig = m_oMyPrefabs[0].GetComponent<CConfig>();
                m_cConfig.CheckScroll();
            }
            else if (m_cConfig.m_bBackTitle)
            {
                OnClickJumpSect("CSect_GameMain");
            }
        }

        public override string Caption()
        {
            return CTrs.T(Ord.Common.TextManager.Instance.GetText(eTEXT.HOMETOWN, 7));
        }

        /// <summary>
        /// Index 0, "MenuPanel/Config", is the prefab that Update reads CConfig from.
        /// </summary>
        public override string[] MyPrefabName()
        {
            return new string[] { 
                "MenuPanel/Config",
                "MenuPanel/Config/UI_Config",
             };
        }

        public void OnClickBack()
        {
            // While the config web view is open, the back click is ignored. Every handler below
            // uses the same guard.
            if (m_cConfig.m_bOpenWebView) { return; }

            // The flag is set before the jump so it is already true when OnSeparate runs for this
            // exit.
            m_bBackHomeTown = true;
            OnClickJumpSect(CSect_Base.Sect_MainMenu);
        }

        public void OnClickSerialCode()
        {
            if (m_cConfig.m_bOpenWebView) { return; }

            m_bSerialCode = true;
            OnClickJumpSect("CSect_SerialCode");
        }

        public void OnClickLanguageChange()
        {
            if (m_cConfig.m_bOpenWebView) { return; }

            // No exit flag is set here, so OnSeparate treats this as an ordinary exit and sets
            // s_bOption.
            OnClickJumpSect("CSect_Language");
        }

        public void OnClickInfo()
        {
            if (m_cConfig.m_bOpenWebView) { return; }

            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
            // Stays in this section; only the CConfig component opens its info view.
            m_cConfig.OpenInfo();
        }

        public void OnClickSupport()
        {
            if (m_cConfig.m_bOpenWebView) { return; }

            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
            OnClickJumpSect("CSect_Support");
        }


        /// <summary>
        /// タイトルへ戻る
        /// </summary>
        public void OnClickTitle()
        {
            if (m_cConfig.m_bOpenWebView) { return; }

            // The flag is set before the fade starts. The fade targets the CConfig object with the
            // "FadeTitle" name, and this method makes no section jump itself.
            m_bBackTitle = true;

            CHomeTown.HometownBGMOff();
            CFadeManager.FadeOut(0f, m_cConfig.gameObject, "FadeTitle");

        }

        public void OnClickPolicy()
        {
            if (m_cConfig.m_bOpenWebView) { return; }

            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
            m_cConfig.OpenPolicy();
        }

        protected override void CreateUIParts()
        {
            base.CreateUIParts();
            // Applied right after the base class builds the parts, before the first Update.
            PartsOff();
        }

        private void PartsOff()
        {
        }

    }//end CSect_Config
}
