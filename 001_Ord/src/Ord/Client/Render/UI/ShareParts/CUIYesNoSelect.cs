/*
 * A modal dialog that offers either a single OK button or a Yes/No pair. Awake finds the child
 * widgets by path and wires OK and Yes to the same handler, while No and a background tap go to
 * the cancel handler. Each Open method sets the labels, stores one callback and toggles which
 * buttons show. Every close path runs CloseWindow, then a sound, then the callback with true or
 * false. While the dialog is active, the back button acts like No.
 */
namespace Ord.Client.Render.UI.ShareParts
{
    using Ord.Common;
    using System;
    using Ord.Client.Sound;
    using UnityEngine;

    public class CUIYesNoSelect : MonoBehaviour
    {
        protected UILabel m_TextLabel;
        protected UIButton m_YesButton;
        protected UILabel m_YesLabel;
        protected UIButton m_NoButton;
        protected UILabel m_NoLabel;
        protected UIButton m_OkButton;
        protected UILabel m_OkLabel;
        /// <summary>
        /// True from OpenOk until the dialog is dismissed through the No path, where it makes
        /// cancellation play the confirm sound.
        /// </summary>
        private bool m_bOpenOK;
        private UILabel m_TitleLabel;
        protected Transform m_ButtonTrans;
        protected Transform m_WindowTrans;
        /// <summary>
        /// Only one callback is held. Each Open call replaces it, and it is not cleared after it
        /// fires.
        /// </summary>
        private Action<bool> m_CallBackFunction;

        protected void Awake()
        {
            this.m_WindowTrans = base.transform.FindChild("Window");
            if (this.m_WindowTrans.FindChild("TextLabel") != null)
            {
                this.m_TextLabel = this.m_WindowTrans.FindChild("TextLabel").GetComponent<UILabel>();
            }
            this.m_ButtonTrans = base.transform.FindChild("Buttons");
            if (base.transform.FindChild("Buttons/OK") != null)
            {
                this.m_OkButton = base.transform.FindChild("Buttons/OK").GetComponent<UIButton>();
                // OK shares the Yes handler, so confirming an OK dialog reports true.
                EventDelegate.Set(this.m_OkButton.onClick, new EventDelegate.Callback(this.OnPushYesButton));
                this.m_OkLabel = this.m_OkButton.transform.FindChild("Label").GetComponent<UILabel>();
            }
            if (base.transform.FindChild("Buttons/Select_Yes") != null)
            {
                this.m_YesButton = base.transform.FindChild("Buttons/Select_Yes").GetComponent<UIButton>();
                EventDelegate.Set(this.m_YesButton.onClick, new EventDelegate.Callback(this.OnPushYesButton));
                this.m_YesLabel = this.m_YesButton.transform.FindChild("Label").GetComponent<UILabel>();
            }
            if (base.transform.FindChild("Buttons/Select_No") != null)
            {
                this.m_NoButton = base.transform.FindChild("Buttons/Select_No").GetComponent<UIButton>();
                EventDelegate.Set(this.m_NoButton.onClick, new EventDelegate.Callback(this.OnPushNoButton));
                this.m_NoLabel = this.m_NoButton.transform.FindChild("Label").GetComponent<UILabel>();
            }
            // Window/BG has to exist. A tap on it, when it carries a UIButton, counts as No.
            if (base.transform.FindChild("Window/BG").GetComponent<UIButton>() != null)
            {
                EventDelegate.Set(base.transform.FindChild("Window/BG").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnPushNoButton));
            }
            this.m_bOpenOK = false;
        }

        public void CloseWindow()
        {
            // Besides hiding itself, it closes the shared CUIYesNoOkWindow instance. Buttons
            // return to y = -100, the position OpenYesNoButtonOnly overrides.
            CUIYesNoOkWindow.Instance.CloseWindow();
            base.gameObject.SetActive(false);
            this.m_ButtonTrans.localPosition = new Vector3(0f, -100f, 0f);
        }

        private void OnPushNoButton()
        {
            // Closing before the callback means a callback that reopens the dialog is not undone
            // by this close.
            this.CloseWindow();
            if (this.m_bOpenOK)
            {
                // An OK dialog dismissed by back or background plays the confirm sound, yet still
                // reports false.
                CSoundMan.Play("SE_c_0002");
                this.m_bOpenOK = false;
            }
            else
            {
                CSoundMan.Play("SE_c_0003");
            }
            if (this.m_CallBackFunction != null)
            {
                this.m_CallBackFunction(false);
            }
        }

        private void OnPushYesButton()
        {
            this.CloseWindow();
            CSoundMan.Play("SE_c_0002");
            if (this.m_CallBackFunction != null)
            {
                this.m_CallBackFunction(true);
            }
        }

        public void OpenOk(string text, Action<bool> callback = null, string okText = "")
        {
            this.OpenWindow();
            // ngText is empty here, so the No label falls back to the common text.
            this.SetWindowText(text, okText, string.Empty);
            this.m_CallBackFunction = callback;
            this.m_bOpenOK = true;
            // SetButtonActive toggles all three buttons, so every mode needs OK, Yes and No
            // present.
            this.SetButtonActive(false, false);
        }

        public void OpenWindow()
        {
            base.gameObject.SetActive(true);
        }

        public void OpenYesNo(string text, Action<bool> callback = null, string okText = "", string ngText = "")
        {
            this.OpenWindow();
            this.SetWindowText(text, okText, ngText);
            this.m_CallBackFunction = callback;
            this.SetButtonActive(true, false);
        }

        public void OpenYesNoButtonOnly(Action<bool> callback = null, string okText = "", string ngText = "", float yPos = 0f)
        {
            this.OpenWindow();
            // No message text; the window panel is hidden and only the buttons show, moved to
            // yPos.
            this.SetWindowText(string.Empty, okText, ngText);
            this.m_CallBackFunction = callback;
            this.m_ButtonTrans.localPosition = new Vector3(0f, yPos, 0f);
            this.SetButtonActive(true, true);
        }

        private void SetButtonActive(bool isYesNo, bool isButtonOnly = false)
        {
            this.m_YesButton.gameObject.SetActive(isYesNo);
            this.m_NoButton.gameObject.SetActive(isYesNo);
            this.m_OkButton.gameObject.SetActive(!isYesNo);
            this.m_WindowTrans.gameObject.SetActive(!isButtonOnly);
        }

        public void SetTitle(string title)
        {
            // Looked up on every call; if the path is missing, a previously found label is still
            // used.
            if (base.transform.FindChild("Labels/Title") != null)
            {
                this.m_TitleLabel = base.transform.FindChild("Labels/Title").GetComponent<UILabel>();
            }
            if (this.m_TitleLabel != null)
            {
                this.m_TitleLabel.text = title;
            }
        }

        private void SetWindowText(string text, string okText, string ngText = "")
        {
            // Empty or null button texts fall back to common window texts 2 and 3.
            if (string.IsNullOrEmpty(okText))
            {
                okText = Ord.Common.TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 2);
            }
            if (string.IsNullOrEmpty(ngText))
            {
                ngText = Ord.Common.TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 3);
            }
            if (this.m_TextLabel != null)
            {
                this.m_TextLabel.text = text;
            }
            // All three button labels are written in every mode, whichever buttons are visible.
            this.m_OkLabel.text = okText;
            this.m_YesLabel.text = okText;
            this.m_NoLabel.text = ngText;
        }

        protected virtual void Update()
        {
            // Polled each frame; Unity calls Update only while the object is active, so the back
            // button closes the dialog only while it is shown.
            if (CBackButtonProcess.isPush)
            {
                this.OnPushNoButton();
            }
        }
    }
}
