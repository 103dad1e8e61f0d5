/*
 * Routes every confirmation dialog in the client through one shared message-window object that
 * holds five child panels. The panels are a plain white one, a titled black one, one that shows a
 * value rising, and two cost panels for resources and gacha tickets. Callers reach the window
 * through the lazily found singleton. Each Open method first activates the host object and then
 * hands the text, buttons and callback to the matching child panel. CloseWindow hides the host,
 * which hides every child panel together.
 */
using System;

namespace Ord.Client
{
    /// <summary>
    /// Ok／YesNo选项窗口
    /// </summary>
    public class CUIYesNoOkWindow : UnityEngine.MonoBehaviour
    {
        // 单例
        private static CUIYesNoOkWindow s_instance = null;
        public static CUIYesNoOkWindow Instance
        {
            get
            {
                // The first access looks the component up on the shared menu part, so the menu
                // manager must already hold "SharePartsPanel/MessageWindow". Later accesses reuse
                // the cached reference.
                if (s_instance == null)
                {
                    s_instance = Menu.CMenuMan.Instance.GetGUIParts("SharePartsPanel/MessageWindow").GetComponent<CUIYesNoOkWindow>();
                }
                return s_instance;
            }
        }

        #region Field

        /// <summary>
        /// These panel references are null until Awake runs, and Unity only runs Awake once the
        /// host object is active.
        /// </summary>
        private Render.UI.ShareParts.CUIYesNoSelect m_SimpleYesNoWindow;
        private Render.UI.ShareParts.CUIYesNoSelect m_BlackYesNoWindow;
        private Render.UI.ShareParts.CUIValueUpYesNoSelect m_ValueUpYesNoWindow;
        private Render.UI.ShareParts.CUIResourceSpendWindow m_ResourceSpendWindow;
        private Render.UI.ShareParts.CUIResourceSpendWindow m_GachaTicketSpendWindow;

        #endregion

        private void Awake()
        {
            // Awake also assigns the singleton, so an instance that wakes before the getter is
            // first used is found without a lookup.
            s_instance = this;

            // Every child path must exist under "UI_YesNoOkWindow". If FindChild returns null, the
            // GetComponent call throws and the remaining panels are left unassigned.
            m_SimpleYesNoWindow = transform.FindChild("UI_YesNoOkWindow/SimpleYesNoOk").GetComponent<Render.UI.ShareParts.CUIYesNoSelect>();
            m_BlackYesNoWindow = transform.FindChild("UI_YesNoOkWindow/SimpleYesNoOkBlack").GetComponent<Render.UI.ShareParts.CUIYesNoSelect>();
            m_ValueUpYesNoWindow = transform.FindChild("UI_YesNoOkWindow/ValueUp").GetComponent<Render.UI.ShareParts.CUIValueUpYesNoSelect>();
            m_ResourceSpendWindow = transform.FindChild("UI_YesNoOkWindow/ResourceSpend").GetComponent<Render.UI.ShareParts.CUIResourceSpendWindow>();
            m_GachaTicketSpendWindow = transform.FindChild("UI_YesNoOkWindow/GachaTicketSpend").GetComponent<Render.UI.ShareParts.CUIResourceSpendWindow>();
        }
        
        #region 白ウインドウ（タイトルなし）
        /// <summary>
        /// Okの選択肢(通知用)のみのYesNoSelectWindowを開く
        /// </summary>
        public void OpenOk(string text, Action<bool> callback = null, string okText = "")
        {
            // Activation must come before the panel call: on first use it triggers Awake, which
            // fills the panel fields the next line reads.
            gameObject.SetActive(true);
            m_SimpleYesNoWindow.OpenOk(text, callback, okText);
        }

        /// <summary>
        /// YesNoボタンありで開く
        /// </summary>
        public void OpenYesNo(string text, Action<bool> callback = null, string yesText = "", string noText = "")
        {
            gameObject.SetActive(true);
            m_SimpleYesNoWindow.OpenYesNo(text, callback, yesText, noText);
        }

        /// <summary>
        /// テキストなしでYesNoボタンありで開く
        /// </summary>
        public void OpenYesNoOnlyButton(Action<bool> callback = null, string yesText = "", string noText = "", float yPos = 0)
        {
            // yPos is passed unchanged to the panel's button-only mode.
            gameObject.SetActive(true);
            m_SimpleYesNoWindow.OpenYesNoButtonOnly(callback, yesText, noText, yPos);
        }

        #endregion


        #region 黒ウインドウ（タイトルあり）

        /// <summary>
        /// Okの選択肢(通知用)のみのYesNoSelectWindowを開く
        /// </summary>
        public void OpenOk(string title, string text, Action<bool> callback = null, string okText = "")
        {
            gameObject.SetActive(true);
            m_BlackYesNoWindow.OpenOk(text, callback, okText);
            // The title is applied to the black panel only after it has been opened with its text
            // and buttons.
            m_BlackYesNoWindow.SetTitle(title);
        }

        /// <summary>
        /// YesNoボタンありで開く
        /// </summary>
        public void OpenYesNo(string title, string text, Action<bool> callback = null, string yesText = "", string noText = "")
        {
            gameObject.SetActive(true);
            m_BlackYesNoWindow.OpenYesNo(text, callback, yesText, noText);
            m_BlackYesNoWindow.SetTitle(title);
        }

        #endregion


        #region 値の上昇を示す白ウインドウ

        /// <summary>
        /// Okの選択肢(通知用)のみのYesNoSelectWindowを開く
        /// </summary>
        public void OpenValueUpOk(string title, string text, int before, int after, Action<bool> callback = null, string okText = "")
        {
            gameObject.SetActive(true);
            // before and after are forwarded as plain ints to the value-up panel, with the title
            // and text.
            m_ValueUpYesNoWindow.OpenOk(title, text, before, after, callback, okText);
        }

        /// <summary>
        /// YesNoボタンありで開く
        /// </summary>
        public void OpenValueUpYesNo(string title, string text, int before, int after, Action<bool> callback = null, string okText = "", string noText = "")
        {
            // The yes label here is the parameter named okText.
            gameObject.SetActive(true);
            m_ValueUpYesNoWindow.OpenYesNo(title, text, before, after, callback, okText, noText);
        }

        #endregion


        #region リソース使用時のOk／YesNo

        /// <summary>
        /// 素材を使用時のOk
        /// </summary>
        public void OpenSpendResourceOk(string title, string text, int cost, Action<bool> callback = null, string okText = "")
        {
            gameObject.SetActive(true);
            // The cost is handed to the resource panel, which shares its type with the gacha
            // ticket panel. The two differ only in which child object they were taken from.
            m_ResourceSpendWindow.OpenOk(title, text, cost, callback, okText);
        }
        /// <summary>
        /// 素材を使用時のYesNo
        /// </summary>
        public void OpenSpendResourceYesNo(string title, string text, int cost, Action<bool> callback = null, string okText = "", string noText = "")
        {
            gameObject.SetActive(true);
            m_ResourceSpendWindow.OpenYesNo(title, text, cost, callback, okText, noText);
        }

        /// <summary>
        /// ガチャ券を使用するときのOk
        /// </summary>
        public void OpenSpendGachaTicketOk(string title, string text, int cost, Action<bool> callback = null, string okText = "")
        {
            gameObject.SetActive(true);
            // This uses the same OpenOk signature as the resource window, but on the
            // GachaTicketSpend child.
            m_GachaTicketSpendWindow.OpenOk(title, text, cost, callback, okText);
        }
        /// <summary>
        /// ガチャ券を使用するときのYesNo
        /// </summary>
        public void OpenSpendGachaTicketYesNo(string title, string text, int cost, Action<bool> callback = null, string okText = "", string noText = "")
        {
            gameObject.SetActive(true);
            m_GachaTicketSpendWindow.OpenYesNo(title, text, cost, callback, okText, noText);
        }

        #endregion

        /// <summary>
        /// 画面を閉じる
        /// </summary>
        public void CloseWindow()
        {
            // Only the host is deactivated. The child panels keep their own active state and
            // reappear with it the next time any Open method reactivates the host.
            gameObject.SetActive(false);
        }
    }

}
