/*
 * Runs a recording-approval panel with two on/off toggles (VideoRec for battle, CastRec for voice)
 * and an OK button. The singleton is found lazily under the menu's shared parts panel; at that
 * point it wires the buttons and matches each On button's visibility to its flag. OpenWindow shows
 * the panel and stores a callback, which OK runs once and then clears. GetOptionRecBattle and
 * GetOptionRecVoice return the chosen flags.
 */
using UnityEngine;
using Ord.Client.Menu;
using System;

namespace Ord.Client.Render.UI.SharePanel
{
    public class CUIRecApproval : MonoBehaviour
    {
        private static CUIRecApproval s_instance = null;
        public static CUIRecApproval Instance
        {
            get
            {
                // The compare uses Unity's overloaded equality, so a destroyed instance also
                // counts as null and is looked up again.
                if (s_instance == (CUIRecApproval)null)
                {
                    s_instance = CMenuMan.Instance.GetGUIParts("SharePartsPanel/RecApproval").GetComponent<CUIRecApproval>();
                    s_instance.GetUIParts();

                }
                return s_instance;
            }
        }
        private Transform m_tUIRoot;

        private UIButton m_cOKButton;


        private bool m_bRecBattle;
        private bool m_bRecVoice;
        private UIButton m_cVideoOnButton;
        private UIButton m_cVideoOffButton;
        private UIButton m_cCastOnButton;
        private UIButton m_cCastOffButton;

        private Action OnCloseAction;

        private void GetUIParts()
        {
            // Reads s_instance rather than this, so it only works after the Instance getter has
            // assigned it.
            m_tUIRoot = s_instance.transform.FindChild("UI_RecApproval");

            m_cOKButton = m_tUIRoot.FindChild("Options/Back/OK").GetComponent<UIButton>();
            EventDelegate.Set(m_cOKButton.onClick, onClickOKButton);

            m_cVideoOnButton = m_tUIRoot.FindChild("Options/Back/VideoRec/On").GetComponent<UIButton>();
            m_cVideoOffButton = m_tUIRoot.FindChild("Options/Back/VideoRec/Off").GetComponent<UIButton>();
            m_cCastOnButton = m_tUIRoot.FindChild("Options/Back/CastRec/On").GetComponent<UIButton>();
            m_cCastOffButton = m_tUIRoot.FindChild("Options/Back/CastRec/Off").GetComponent<UIButton>();

            EventDelegate.Set(m_cVideoOnButton.onClick, OnClickVideoOnButton );
            EventDelegate.Set(m_cVideoOffButton.onClick, OnClickVideoOffButton);
            EventDelegate.Set(m_cCastOnButton.onClick, OnClickCastOnButton);
            EventDelegate.Set(m_cCastOffButton.onClick, OnClickCastOffButton);

            // An On button is shown only while its flag is true, so the visible button itself
            // displays the toggle's state.
            m_cVideoOnButton.gameObject.SetActive(m_bRecBattle);
            m_cCastOnButton.gameObject.SetActive(m_bRecVoice);
        }

        void Start()
        {

        }
        void Update()
        {

        }

        private void View(bool bView)
        {
            gameObject.SetActive(bView);
        }

        private void onClickOKButton()
        {
            // 閉じる
            View(false);
            // Clearing the callback after one call means a later OK without a new OpenWindow only
            // hides the panel.
            if (OnCloseAction != null)
            {
                OnCloseAction();
                OnCloseAction = null;
            }
        }

        public void OpenWindow( Action onCloseWindow )
        {
            OnCloseAction = onCloseWindow;
            View(true);
        }

        /// <summary>
        /// Clicking the visible On button turns the option off and hides that button, revealing
        /// Off; the Off handlers do the reverse.
        /// </summary>
        private void OnClickVideoOnButton()
        {
            m_bRecBattle = false;
            m_cVideoOnButton.gameObject.SetActive(false);

        }

        private void OnClickVideoOffButton()
        {
            m_bRecBattle = true;
            m_cVideoOnButton.gameObject.SetActive(true);
        }

        private void OnClickCastOnButton()
        {
            m_bRecVoice = false;
            m_cCastOnButton.gameObject.SetActive(false);

        }

        private void OnClickCastOffButton()
        {
            m_bRecVoice = true;
            m_cCastOnButton.gameObject.SetActive(true);
        }

        public bool GetOptionRecBattle(){
            return m_bRecBattle;

        }
        public bool GetOptionRecVoice(){
            return m_bRecVoice;
        }

    }

}
