/*
 * Runs the purchase window for GP products: six buttons bound to the product list fetched from the
 * web API, an age-check popup, an agreement popup, and a purchase flow driven by EPurchaseFlow. A
 * click on a purchase button picks the first step, and OpenGPBuyWindow acts on the current step.
 * Each popup answer sets the next step and calls OpenGPBuyWindow again, until the purchase runs or
 * the flow reaches CLOSE. Both popups share one pair of Yes and No handlers, which forward the
 * answer to whichever callback the last opened popup stored. While a purchase flow is running, the
 * close and back buttons are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Ord.Common;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Sound;

namespace Ord.Client.Render.UI.ShareParts
{
    public class CUIPurchaseGodPowerWindow : MonoBehaviour
    {
        /// <summary>
        /// One entry per Item0 to Item5 child, built in Awake; products past the sixth are not
        /// shown.
        /// </summary>
        private List<CGPPurchase> m_GPPurchaseList;

        // チャージのフロー
        enum EPurchaseFlow
        {
            FIRST_PURCHASE,     // 初回
            CHECK_20AGE,        // 20歳のチェック
            CONFIRM_AGREEMENT,  // 規約の確認
            PURCHASE_GP,        // GPを購入中
            CLOSE,              // 終了
        }
        /// <summary>
        /// Current step of the flow; OpenGPBuyWindow switches on it and the popup callbacks advance
        /// it.
        /// </summary>
        private EPurchaseFlow m_ePurchaseFlow;

        /// <summary>
        /// Product ID of the clicked button, kept until PurchaseGP is called with it.
        /// </summary>
        private string m_ProcessingWaitProductId;

        private GameObject m_AgeCheckWindow;
        private GameObject m_AgreementWindow;

        /// <summary>
        /// Callback of the last opened in-window popup; OpenAgeCheckWindow or OpenAgreementWindow
        /// sets it, and the Yes/No handlers call it.
        /// </summary>
        private Action<bool> m_CallBackFunction;

        /// <summary>
        /// GP held just before the purchase call, so the success dialog can show the amounts before
        /// and after.
        /// </summary>
        private int m_BeforePurchaseGP;

        // 購入中は画面を閉じられなくするためのフラグ
        private bool m_isPurchaseing = false;

        private static CUIPurchaseGodPowerWindow s_instance = null;
        public static CUIPurchaseGodPowerWindow Instance
        {
            get
            {
                // Looked up through CMenuMan at the given path on first access and cached
                // afterwards.
                if (s_instance == null)
                    s_instance = CMenuMan.Instance.GetGUIParts("SharePartsPanel/PurchaseGodPowerWindow").GetComponent<CUIPurchaseGodPowerWindow>();

                return s_instance;
            }
        }

        void Awake()
        {
            m_GPPurchaseList = new List<CGPPurchase>();

            for (int i = 0; i < 6; ++i)
            {
                CGPPurchase gpPurchase = new CGPPurchase();

                // Each item is found by index under GodPowerItems; its ID is the index, and its
                // product ID comes later from RegisterGPPurchaseData.
                Transform t = transform.FindChild("UI_PurchaseGodPowerWindow/Frame/GodPowerItems/Item" + i).transform;
                gpPurchase.m_Id = i;
                gpPurchase.m_NumLabel = t.FindChild("NumLabel").GetComponent<UILabel>();
                gpPurchase.m_PriceLabel = t.FindChild("PriceLabel").GetComponent<UILabel>();
                gpPurchase.m_PurchaseButton = t.GetComponent<UIButton>();

                EventDelegate.Add(gpPurchase.m_PurchaseButton.onClick, new EventDelegate.Callback(OnClickGPPurchase));

                m_GPPurchaseList.Add(gpPurchase);
            }

            m_AgeCheckWindow = transform.FindChild("UI_PurchaseGodPowerWindow/PopupWindows/AgeVerification").gameObject;
            m_AgreementWindow = transform.FindChild("UI_PurchaseGodPowerWindow/PopupWindows/AgreementConfirmation").gameObject;

            // ポップアップウィンドウのボタンのセットアップ
            EventDelegate.Set(transform.FindChild("UI_PurchaseGodPowerWindow/PopupWindows/AgeVerification/Buttons/Select_Yes").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnPushYesButton));
            // Set, unlike Add, replaces any handlers already on each popup button, so Yes and No
            // in both popups reach only the shared handlers.
            EventDelegate.Set(transform.FindChild("UI_PurchaseGodPowerWindow/PopupWindows/AgeVerification/Buttons/Select_No").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnPushNoButton));
            EventDelegate.Set(transform.FindChild("UI_PurchaseGodPowerWindow/PopupWindows/AgreementConfirmation/Buttons/Select_Yes").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnPushYesButton));
            EventDelegate.Set(transform.FindChild("UI_PurchaseGodPowerWindow/PopupWindows/AgreementConfirmation/Buttons/Select_No").GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnPushNoButton));

            EventDelegate.Add(transform.FindChild("UI_PurchaseGodPowerWindow/Frame/CloseButton").GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnPushCloseButton));

            m_ePurchaseFlow = EPurchaseFlow.FIRST_PURCHASE;
            m_ProcessingWaitProductId = string.Empty;
        }

        void Update()
        {
            // The back button goes through the same path as the close button, so it is also
            // ignored during a purchase.
            if (CBackButtonProcess.isPush)
            {
                this.OnPushCloseButton();
            }
        }

        public void Open()
        {
            // Sends an analytics event for the window opening.
            MetapsAnalyticsScript.TrackEvent("GPPayment", "Open");

            // 製品一覧を先に取得する
            CWebAPIAccess.Instance.RequestProductGPList(
                (bool success) =>
                {
                    // The window opens whether or not the product list request succeeded, using
                    // whatever ProductGPInfo holds at that point.
                    this.OpenWindow();
                });
        }
        private void OpenWindow()
        {
            this.gameObject.SetActive(true);

            // Clearing the pending product and resetting the step makes a reopened window start a
            // fresh flow.
            m_ProcessingWaitProductId = string.Empty;

            this.RegisterGPPurchaseData();
            m_ePurchaseFlow = EPurchaseFlow.FIRST_PURCHASE;
        }

        public void RegisterGPPurchaseData()
        {
            // Product i fills item i, stopping at the shorter of the product list and the six
            // items; items without a product keep their previous labels.
            for (int i = 0; i < CWebAPIAccess.Instance.ProductGPInfo.Count; ++i)
            {
                if (m_GPPurchaseList.Count <= i)
                {
                    return;
                }
                m_GPPurchaseList[i].SetNumAndPriceLabel(
                    CWebAPIAccess.Instance.ProductGPInfo[i].ProductID
                    , CWebAPIAccess.Instance.ProductGPInfo[i].PriceString
                    , CWebAPIAccess.Instance.ProductGPInfo[i].GPNum
                    , 0);
            }
        }

        /// <summary>
        /// ショートしていたので、神集めの力購入に飛ばすウィンドウを開く
        /// </summary>
        public void OpenShortageGP()
        {
            // When the version info sets "JA" to "false", only a shortage message is shown.
            // Otherwise a Yes/No dialog is shown, and Yes opens the purchase window.
            if (CStartUp_AssetBundle.s_cVerAdreInfo.GPPurchase.ContainsKey("JA") && CStartUp_AssetBundle.s_cVerAdreInfo.GPPurchase["JA"] == "false")
            {
                CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eText_MessageWindow.shortage_quest_gp)
                    ,TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eText_MessageWindow.shortage_quest_gp), null, string.Empty);
            }
            else
            {
                CUIYesNoOkWindow.Instance.OpenYesNo(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eText_MessageWindow.shortage_quest_gp)
                    , TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eText_MessageWindow.purchase_gp_to)
                    , (bool isYes) =>
                    {
                        if(isYes)
                        {
                            Open();
                        }

                    }
                    , string.Empty
                    , string.Empty);
            }
        }

        public void OnClickGPPurchase()
        {
            foreach (var p in m_GPPurchaseList)
            {
                // UIButton.current is the button whose click is being handled, which identifies
                // the chosen product.
                if (p.m_PurchaseButton == UIButton.current)
                {
                    m_ProcessingWaitProductId = p.m_ProductId;

                    // 20歳チェック、規約確認が終わっているか
                    if (CWebAPIAccess.Instance.m_GPAgeCheckThrough)
                    {
                        // Players who already passed the age check go straight to the purchase;
                        // others start at the age-check popup.
                        m_ePurchaseFlow = EPurchaseFlow.PURCHASE_GP;
                    }
                    else
                    {
                        m_ePurchaseFlow = EPurchaseFlow.FIRST_PURCHASE;
                    }

                    // Blocks closing until the flow reaches CLOSE. That happens only after the
                    // purchase result, or after a No on the agreement popup.
                    m_isPurchaseing = true;
                    this.OpenGPBuyWindow();
                }
            }
        }

        private void OpenGPBuyWindow()
        {
            switch (m_ePurchaseFlow)
            {
                case EPurchaseFlow.FIRST_PURCHASE:
                    this.OpenAgeCheckWindow(this.OnSelectFirstPurchase);
                    break;

                case EPurchaseFlow.CHECK_20AGE:
                    // The age question uses the shared Yes/No dialog rather than an in-window
                    // popup.
                    CUIYesNoOkWindow.Instance.OpenYesNo(
                        TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eText_MessageWindow.confirm_age), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eText_MessageWindow.are_you_twenty), this.OnSelectCheck20Age
                        , string.Empty, string.Empty);
                    break;

                case EPurchaseFlow.CONFIRM_AGREEMENT:
                    this.OpenAgreementWindow(this.OnSelectConfirmAgreement);
                    break;

                case EPurchaseFlow.PURCHASE_GP:
                    // PurchaseGP reports through OnGPPurchaseResult, which shows the outcome and
                    // ends the flow.
                    m_BeforePurchaseGP = CWebAPIAccess.Instance.m_iPossessionGodPower;
                    CWebAPIAccess.Instance.PurchaseGP(m_ProcessingWaitProductId, OnGPPurchaseResult);

                    break;

                case EPurchaseFlow.CLOSE:
                default:
                    // Reaching CLOSE only clears the purchasing flag; the window stays open for
                    // another purchase or for closing.
                    m_isPurchaseing = false;
                    break;
            }
        }

        #region// ポップアップウィンドウのコールバック --------------------

        // 年齢チェック
        private void OnSelectFirstPurchase(bool isYes)
        {
            // Yes on the age popup leads to the age confirmation dialog; No leads to the agreement
            // popup.
            if (isYes)
            {
                m_ePurchaseFlow = EPurchaseFlow.CHECK_20AGE;
            }
            else
            {
                m_ePurchaseFlow = EPurchaseFlow.CONFIRM_AGREEMENT;
            }

            this.OpenGPBuyWindow();
        }

        // 20歳チェック
        private void OnSelectCheck20Age(bool isYes)
        {
            if (isYes)
            {
                // Confirming the age records it with the web API, passing the value of a toggle
                // found under the age popup, and moves on to the purchase.
                m_ePurchaseFlow = EPurchaseFlow.PURCHASE_GP;

                // 年齢をチェックしたフラグを投げる
                CWebAPIAccess.Instance.RegistAgeSet(true, m_AgeCheckWindow.transform.FindChild("Buttons/CastRec/Off").GetComponent<UIToggle>().value);
            }
            else
            {
                // Declining returns to the age-check popup, which OpenGPBuyWindow reopens.
                m_ePurchaseFlow = EPurchaseFlow.FIRST_PURCHASE;
            }

            this.OpenGPBuyWindow();
        }

        // 規約の確認
        private void OnSelectConfirmAgreement(bool isYes)
        {
            if (isYes)
            {
                // Accepting the agreement records it with both flags false and moves on to the
                // purchase; declining ends the flow.
                m_ePurchaseFlow = EPurchaseFlow.PURCHASE_GP;

                // 年齢をチェックしたフラグを投げる
                CWebAPIAccess.Instance.RegistAgeSet(false, false);
            }
            else
            {
                m_ePurchaseFlow = EPurchaseFlow.CLOSE;
            }

            this.OpenGPBuyWindow();
        }

        // GPの購入結果
        private void OnGPPurchaseResult(bool isYes)
        {
            // On success the dialog shows GP before and after the purchase, and on failure it
            // shows an error message. Either way, closing the dialog ends the flow.
            if (isYes)
            {
                CUIYesNoOkWindow.Instance.OpenValueUpOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eText_MessageWindow.purchase), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eText_MessageWindow.get_gp), m_BeforePurchaseGP, CWebAPIAccess.Instance.m_iPossessionGodPower, this.OnGPPurchaseEnd, string.Empty);
            }
            else
            {
                CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eText_MessageWindow.purchase), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eText_MessageWindow.dete_purchase_gp_error), this.OnGPPurchaseEnd, string.Empty);
            }
        }

        private void OnGPPurchaseEnd(bool isYes)
        {
            m_ePurchaseFlow = EPurchaseFlow.CLOSE;
            this.OpenGPBuyWindow();
        }

        #endregion

        #region// ボタンのコールバック --------------------

        // 閉じる
        private void OnPushCloseButton()
        {
            // Closing is refused while a purchase flow is running.
            if (m_isPurchaseing == true)
            {
                return;
            }

            this.gameObject.SetActive(false);
        }

        // 20歳確認ポップアップを開く
        public void OpenAgeCheckWindow(Action<bool> callback)
        {
            m_AgeCheckWindow.SetActive(true);
            // The callback is stored rather than run, and fires once the player presses Yes or No.
            m_CallBackFunction = callback;
        }

        // AppStore規約ポップアップを開く
        public void OpenAgreementWindow(Action<bool> callback)
        {
            m_AgreementWindow.SetActive(true);
            m_CallBackFunction = callback;
        }

        // ポップアップウィンドウを閉じる
        public void CloseWindow()
        {
            // Both popups are hidden, whichever one is open.
            m_AgeCheckWindow.SetActive(false);
            m_AgreementWindow.SetActive(false);
        }


        private void OnPushYesButton()
        {
            // The popup is hidden before the callback runs, because the callback may open the next
            // popup right away.
            this.CloseWindow();
            CSoundMan.Play("SE_c_0002");        // 0002_System_ButtonDecision

            if (m_CallBackFunction != null)
            {
                m_CallBackFunction(true);
            }
        }

        private void OnPushNoButton()
        {
            this.CloseWindow();
            CSoundMan.Play("SE_c_0003");        // 0003_System_ButtonCansel

            if (m_CallBackFunction != null)
            {
                m_CallBackFunction(false);
            }
        }

        #endregion

        /// <summary>
        /// Binds one purchase button to its labels and to the product ID it buys.
        /// </summary>
        private class CGPPurchase
        {
            public int m_Id;
            public string m_ProductId;
            public UILabel m_NumLabel;
            public UILabel m_PriceLabel;
            public UIButton m_PurchaseButton;

            /// <summary>
            /// Only the product ID and the two labels are set here.
            /// </summary>
            public void SetNumAndPriceLabel(string productId, string price, string num, int numPlus = 0)
            {
                m_ProductId = productId;
                m_NumLabel.text = num;
                m_PriceLabel.text = price;
            }
        }
    }
}
