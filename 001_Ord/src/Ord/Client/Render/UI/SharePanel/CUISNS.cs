/*
 * Manages the share panel's social icons: two tweet icons with separate click actions, an optional
 * LINE icon, a reward window and two information-link buttons. The lazily found singleton resolves
 * its UI_SNS root, looks up the child parts and wires their handlers, then activates its object
 * and hides the icons and reward window. Callers show an icon through a Create method, which makes
 * it visible and stores the action its click runs. The SetEnable methods grey out and disable
 * buttons. The LINE parts may be missing, so the LINE methods that touch them check for null
 * first.
 */
using UnityEngine;
using Ord.Client.Menu;
using System;

namespace Ord.Client.Render.UI.SharePanel
{
    public class CUISNS : MonoBehaviour
    {
        private static CUISNS s_instance = null;
        public static CUISNS Instance
        {
            get
            {
                if (s_instance == (CUISNS)null)
                {
                    s_instance = CMenuMan.Instance.GetGUIParts("SharePartsPanel/SNS").GetComponent<CUISNS>();
                    // The root is assigned before GetUIParts because every lookup there starts
                    // from it.
                    s_instance.m_tUIRoot = s_instance.transform.FindChild("UI_SNS");
                    s_instance.GetUIParts();

                    // The object is made active, then Hide switches off the tweet icons, reward
                    // window and LINE icon one by one; the information links keep their current
                    // state.
                    s_instance.gameObject.SetActive(true);
                    s_instance.Hide();
                }
                return s_instance;
            }
        }
        private Transform m_tUIRoot;

        private Transform m_tTwitterIcon;
        private Transform m_tTwitterIcon_Tank;

        //ツイート報酬報告ウィンドウ
        private GameObject m_gTweetWindow;

        //lineアイコン
        private Transform m_tLineIcon;

        private UIButton m_cLineIconButton;
        private UIButton m_cTwitterIconButton;
		private UIButton m_cTwitterIconButtonTank;
        private UISprite m_cTwitterBerrySprite;

        //配信情報リンク
        private Transform m_tInformationLink;
        private UIButton m_cOfficialTwitterButton;
        private UIButton m_cLobiButton;
        private GameObject m_gTwitterBG;

        private Action OnCloseRewardWindowAction;
        private Action OnClickTwitterAction;
        private Action OnClickTwitterActionTank;
        private Action OnClickLineAction;

        private void GetUIParts()
        {
			// The LINE icon is optional; when it is missing, its button stays null and no click
			// handler is registered.
			m_tLineIcon = m_tUIRoot.FindChild ("LineIcon");
			if (m_tLineIcon != null) {
				m_cLineIconButton = m_tLineIcon.GetComponent<UIButton> ();
			}

            m_tTwitterIcon = m_tUIRoot.FindChild("TwitterIcon");
            m_cTwitterIconButton = m_tTwitterIcon.GetComponent<UIButton>();

            // The reward sprite and its background are children of the tweet icon, so hiding the
            // icon hides them as well.
            m_cTwitterBerrySprite = m_tTwitterIcon.FindChild("ArcBerryGet").GetComponent<UISprite>();
            m_gTwitterBG = m_tTwitterIcon.FindChild("BG").gameObject;

			m_tTwitterIcon_Tank = m_tUIRoot.FindChild("TwitterIcon_EnergyTank");
			m_cTwitterIconButtonTank = m_tTwitterIcon_Tank.GetComponent<UIButton>();

			m_gTweetWindow = m_tUIRoot.FindChild("Tweetwindow").gameObject;

            m_tInformationLink = m_tUIRoot.FindChild("InformationLink");
            m_cOfficialTwitterButton = m_tInformationLink.FindChild("OfficialTwitterButton").GetComponent<UIButton>();
            m_cLobiButton = m_tInformationLink.FindChild("LobiButton").GetComponent<UIButton>();


            EventDelegate.Set(m_cTwitterIconButton.onClick, OnClickTwitterIcon);
			EventDelegate.Set(m_cTwitterIconButtonTank.onClick, OnClickTwitterIconTank);
            // The whole tweet window acts as a click target that closes it.
            EventDelegate.Set(m_gTweetWindow.GetComponent<UIEventTrigger>().onClick, CloseRewardWindow);
            EventDelegate.Set(m_cOfficialTwitterButton.onClick, OnClickOfficialTwitterButton);
            EventDelegate.Set(m_cLobiButton.onClick, OnClickLobiButton);
			if (m_cLineIconButton != null) {
				EventDelegate.Set(m_cLineIconButton.onClick, OnClickLineIcon);
			}
            

        }

        #region 見えてる、見えてない

        private void HideTemporary()
        {
        }

        private void ReView()
        {
        }

        public void Hide()
        {
            HideTwitter();
            HideLine();
        }

        private void HideTwitter()
        {
            m_tTwitterIcon.gameObject.SetActive(false);
			m_tTwitterIcon_Tank.gameObject.SetActive(false);
            m_gTweetWindow.SetActive(false);
        }

        private void HideLine()
        {
            ViewLineIcon(false);
        }


        public void ViewInformationLink(bool view)
        {
            m_tInformationLink.gameObject.SetActive(view);
        }
        #endregion

        #region 配信情報リンク関連

        private void OnClickOfficialTwitterButton()
        {
            Application.OpenURL("https://twitter.com/ExampleOfficial");
        }
        private void OnClickLobiButton()
        {
		    // Uses the in-app web view when both the menu and web-view singletons exist, calling
		    // OpenLobi and then its OnClickCloseButton; otherwise it opens the page with
		    // Application.OpenURL.
		    if (CMenuMan.Instance != null && CWebViewController.Instance != null)
            {
                CWebViewController.Instance.OpenLobi();
                CWebViewController.Instance.OnClickCloseButton();
            } else {
                Application.OpenURL("https://web.lobi.co/game/examplegame");
            }
        }

        #endregion

        public void ViewTwitterIcon(bool view)
        {
            m_tTwitterIcon.gameObject.SetActive(view);
        }

        /// <summary>
        /// The reward badge consists of the background and the ArcBerryGet sprite, toggled
        /// together.
        /// </summary>
        public void ViewTwitterReward(bool view)
        {
            m_gTwitterBG.SetActive(view);
            m_cTwitterBerrySprite.gameObject.SetActive(view);
        }

		public void ViewTwitterIconTank(bool view)
		{
			m_tTwitterIcon_Tank.gameObject.SetActive(view);
		}

        public void OpenRewardWindow(Action OnClose = null)
        {
            // A null argument keeps any previously stored close callback instead of clearing it.
            if(OnClose != null )
            {
                OnCloseRewardWindowAction = OnClose;
            }
            m_gTweetWindow.SetActive(true);
        }

        public void CloseRewardWindow()
        {
            // The stored callback runs at most once and is cleared before the window hides.
            if(OnCloseRewardWindowAction != null)
            {
                OnCloseRewardWindowAction();
                OnCloseRewardWindowAction = null;
            }
            m_gTweetWindow.SetActive(false);
        }

        public void SetEnableTweetButton(bool enable)
        {
            // Disabling also hides the reward badge, and enabling does not bring it back, so
            // CreateTwitterIcon sets the badge separately after enabling.
            if( enable == false )
            {
                ViewTwitterReward(false);
            }
            m_cTwitterIconButton.enabled = enable;

            // The tint is white when enabled and half grey (0.5) when disabled, on both the icon
            // sprite and the berry sprite.
            if (enable)
            {
                m_cTwitterIconButton.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
                m_cTwitterBerrySprite.color = new Color(1f, 1f, 1f);

            }
            else
            {
                m_cTwitterIconButton.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
                m_cTwitterBerrySprite.color = new Color(0.5f, 0.5f, 0.5f);
            }
        }

        /// <summary>
        /// ツイッター表示create専用。直で触らない、下を触る
        /// 世界対抗だけ特殊な表示のためにこの関数を使ってる
        /// </summary>
        /// <param name="action"></param>
        public void CreateTwitterIcon(Action action)
        {
			// Enabling resets the tint, then the reward badge follows the listener's
			// ViewTwitterReward flag, then the icon is shown and its click action stored.
			SetEnableTweetButton( true );
            ViewTwitterReward( CCLConnect.Listener2.ViewTwitterReward );
			ViewTwitterIcon(true);
            SetOnClickTwitterAction(action);
        }

		/// <summary>
		/// The tank icon has no enable, tint or reward handling; this only shows it and stores its
		/// action.
		/// </summary>
		public void CreateTwitterIcon_EnergyTank(Action action)
		{
			ViewTwitterIconTank(true);
			SetOnClickTwitterActionTank(action);
		}

        public void SetOnClickTwitterAction(Action action)
        {
            OnClickTwitterAction = action;
        }

		public void SetOnClickTwitterActionTank(Action action)
		{
			OnClickTwitterActionTank = action;
		}
        //クリックコールバック。インスタンスを参照して評価してく
        private void OnClickTwitterIcon()
        {
            // A click with no stored action does nothing.
            if(OnClickTwitterAction != null)
            {
                OnClickTwitterAction();
            }
        }
		//クリックコールバック。インスタンスを参照して評価してく
		private void OnClickTwitterIconTank()
		{
			if(OnClickTwitterActionTank != null)
			{
				OnClickTwitterActionTank();
			}
		}

		//LINEアイコン
		public void CreateLineIcon(Action action)
		{
			ViewLineIcon(true);
			SetOnClickLineAction(action);
		}

		public void ViewLineIcon(bool view)
		{
			// Returns quietly when the optional LINE icon was not found.
			if (m_tLineIcon == null) {
				return;
			}
			m_tLineIcon.gameObject.SetActive(view);
		}

		public void SetEnableLineButton(bool enable)
		{
			// Same null guard as ViewLineIcon; the grey tint matches the tweet button's disabled
			// look.
			if (m_cLineIconButton == null) {
				return;
			}
			m_cLineIconButton.enabled = enable;

			if (enable)
			{
				m_cLineIconButton.GetComponent<UISprite>().color = new Color(1f, 1f, 1f);
			}
			else
			{
				m_cLineIconButton.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
			}
		}

		private void OnClickLineIcon()
		{
			if(OnClickLineAction != null)
			{
				OnClickLineAction();
			}
		}

		public void SetOnClickLineAction(Action action)
		{
			OnClickLineAction = action;
		}

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }


    }

}
