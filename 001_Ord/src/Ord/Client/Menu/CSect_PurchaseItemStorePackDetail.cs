/*
 * Shows one store product, either a plain pack or a gacha, and buys it. A static ChangeSection
 * call switches to this section and hands it an ArgData. InitStartUpdate then picks the pack or
 * gacha panel and starts a detail fetch, and the fetched CPackData is kept in openPackData for the
 * buy flows. Each server exchange is an IEnumerator held in a field and stepped once per Update,
 * and a non-null field counts as a request in flight, which blocks the buy buttons. Panel
 * colliders are switched off while a confirmation or result dialog is open, and the callbacks that
 * close those dialogs switch them back on.
 */
namespace Ord.Client.Menu
{
    using Ord.Client;
    using Ord.Client.Common;
    using Ord.Client.Render.UI.ShareParts;
    using Ord.Client.Render.UI.SharePanel;
    using Ord.Common;
    using System;
    using System.Collections;

    /// <summary>
    /// The registration string matches SectionName, which is what ChangeSect is given, so the two
    /// must change together.
    /// </summary>
    [OrdMenuResist("CSect_PurchaseItemStorePackDetail")]
    public class CSect_PurchaseItemStorePackDetail : CSect_Base
    {
        /// <summary>
        /// Only one of the two panels is active at a time, chosen by data.IsGacha. Both are looked
        /// up on first use in InitStartUpdate.
        /// </summary>
        private CUIPurchaseItemStorePackDetail packListDetailMenu;
        private CUIPurchaseItemStoreGachaDetail gachaDetail;
        /// <summary>
        /// Each coroutine field is passed by reference to
        /// CPurchaseItemStorePackUtil.UpdateCoroutine in Update. IsConnect treats any of the first
        /// three being non-null as a request in flight.
        /// </summary>
        private IEnumerator gachaExecConnect;
        private IEnumerator getProductDetailConnect;
        private IEnumerator buyProductConnect;
        /// <summary>
        /// While this is non-null, Update does not start another connection-error display.
        /// </summary>
        private IEnumerator errorDisp;
        public static readonly string SectionName = "CSect_PurchaseItemStorePackDetail";
        /// <summary>
        /// This is the name used with CallMethod, so it must stay equal to the public SetArgData
        /// method's name.
        /// </summary>
        public static readonly string SetArgDataFunctionName = "SetArgData";
        private static readonly string ItemStoreSectionName = "CSect_PurchaseItemStore";
        /// <summary>
        /// This is set through SetArgData after the section switch. InitStartUpdate, IsCollider,
        /// ChangeCollider and OnClickReturn all read it, so it must arrive before the section
        /// starts updating.
        /// </summary>
        private ArgData data;
        /// <summary>
        /// It is null after OnBind until a fetch succeeds. It is reused without a refetch after a
        /// gacha finishes.
        /// </summary>
        private CWebAPIAccess.CPackData openPackData;

        /// <summary>
        /// This closes a failed purchase or gacha dialog. The button answer is ignored, and input
        /// is re-enabled in every case.
        /// </summary>
        private void BuyFail(bool isYes)
        {
            this.ChangeCollider(true);
        }

        /// <summary>
        /// The section switch happens first, and the arguments are then passed to the returned
        /// instance by method name. onClickBack becomes the action that OnClickReturn runs.
        /// </summary>
        public static void ChangeSection(int productID, bool isGacha, Action onClickBack)
        {
            CSect_Base base2;
            (base2 = CMenuMan.Instance.ChangeSect(SectionName)).CallMethod<ArgData>(SetArgDataFunctionName, new ArgData { ProductID = productID, IsGacha = isGacha, OnClickBackAct = onClickBack });
        }

        /// <summary>
        /// This builds a two-step back chain. Back from the detail opens the pack list with a fresh
        /// fetch, and back from that list opens CSect_PurchaseItemStore, because the list's
        /// SetArgData stores the non-null action given here.
        /// </summary>
        public static void ChangeSectionFromBannar(int productID, bool isGachaBanner = false)
        {
            CSect_Base base2;
            (base2 = CMenuMan.Instance.ChangeSect(SectionName)).CallMethod<ArgData>(SetArgDataFunctionName, new ArgData { ProductID = productID, IsGacha = isGachaBanner, OnClickBackAct = () => CSect_PurchaseItemStorePackList.ChangeSection(true, () => CMenuMan.Instance.ChangeSect(ItemStoreSectionName), true) });
        }

        /// <summary>
        /// The visible header caption is assigned in InitStartUpdate from data.IsGacha instead.
        /// </summary>
        public override string Caption()
        {
            return CTrs.T(string.Empty);
        }

        /// <summary>
        /// This toggles touch on whichever panel data.IsGacha selects. The buy flows call it with
        /// false before opening a confirmation and with true when the flow ends.
        /// </summary>
        private void ChangeCollider(bool _isCollider)
        {
            if (this.data.IsGacha)
            {
                this.gachaDetail.EnableCollider(_isCollider);
            }
            else
            {
                this.packListDetailMenu.EnableCollider(_isCollider);
            }
        }

        /// <summary>
        /// This is the handler given to the gacha panel's Setup. It does nothing while a request is
        /// held or input is disabled.
        /// </summary>
        private void ClickBuyGacha(CUIPurchaseItemStoreGachaDetail.GachaSetData _selectGachaData, CUIPurchaseGachaButton.ButtonType _buttonType, CWebAPIAccess.CPackData _packData)
        {
            if (this.IsConnect() || !this.IsCollider())
            {
                return;
            }
            switch (_buttonType)
            {
                case CUIPurchaseGachaButton.ButtonType.Normal:
                    {
                        int myMoney = CPurchaseItemStorePackUtil.GetMyMoney();
                        // A campaign price of 0 means there is no campaign. For example, Price 300
                        // with CampaignPrice 0 costs 300, and with CampaignPrice 200 it costs 200.
                        int num2 = (_selectGachaData.CampaignPrice == 0) ? _selectGachaData.Price : _selectGachaData.CampaignPrice;
                        // When funds are short, only the shortage window opens and input stays
                        // enabled.
                        if (myMoney < num2)
                        {
                            CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
                        }
                        else
                        {
                            // Input stays off until ConfirmBuyGachaCallBack either starts the
                            // request or re-enables input on No.
                            this.ChangeCollider(false);
                            string title = _packData.name;
                            string msg = string.Empty;
                            if (_buttonType == CUIPurchaseGachaButton.ButtonType.Normal)
                            {
                                msg = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1a3);
                            }
                            CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(title, msg, num2, new Action<bool>(_yes => this.ConfirmBuyGachaCallBack(_yes, _packData, _selectGachaData, _buttonType)), TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1b1), string.Empty);
                        }
                        break;
                    }
                // Ticket purchases go straight to a confirmation showing the set's ticket price,
                // with no currency check.
                case CUIPurchaseGachaButton.ButtonType.GachaTicket:
                    {
                        this.ChangeCollider(false);
                        int gachaTicketPrice = _selectGachaData.GachaTicketPrice;
                        string title = _packData.name;
                        string msg = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1a3);
                        string okText = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x225);
                        CUIYesNoOkWindow.Instance.OpenSpendGachaTicketYesNo(title, msg, gachaTicketPrice, new Action<bool>(_yes => this.ConfirmBuyGachaCallBack(_yes, _packData, _selectGachaData, _buttonType)), okText, string.Empty);
                        break;
                    }
                // Any other button type is ignored.
                default:
                    break;
            }
        }

        private void ConfirmBuyGachaCallBack(bool _isYes, CWebAPIAccess.CPackData _packData, CUIPurchaseItemStoreGachaDetail.GachaSetData _selectGachaData, CUIPurchaseGachaButton.ButtonType _buttonType)
        {
            if (_isYes)
            {
                // The iterator is only created here, and Update does the stepping. BuyFail becomes
                // the close handler of the error dialog.
                this.gachaExecConnect = this.GachaExecConnect(_packData.productID, _selectGachaData.SetID, _buttonType, new Action<bool>(this.BuyFail));
            }
            else
            {
                this.ChangeCollider(true);
            }
        }

        /// <summary>
        /// This sends the gacha request and waits one frame at a time for its callback. It then
        /// shows the results or an error dialog. While it is held in gachaExecConnect, IsConnect
        /// stays true, including during the multi-result display.
        /// </summary>
        private IEnumerator GachaExecConnect(int _gachaID, int _gachaSetID, CUIPurchaseGachaButton.ButtonType _buttonType, Action<bool> _failAct)
        {
            CLogMan.Log<string>("ガチャ実行通信");
            CWebAPIAccess.CGachaResult gachaResult = null;
            var isConnect = true;
            // The callback clears isConnect and stores the reply in a captured local, which ends
            // the wait loop below.
            CWebAPIAccess.Instance.PurchaseGacha(_gachaID, _gachaSetID, _result =>
            {
                gachaResult = _result;
                isConnect = false;
            }, CPurchaseItemStorePackUtil.AdaptGachaType(_buttonType));
            while (isConnect)
            {
                yield return null;
            }
            CLogMan.Log<string>("Gacha Res:" + gachaResult.result);
            if (gachaResult.result == CWebAPIAccess.eGACHAAPIERROR.OK)
            {
                CUIPurchaseGachaResult.ArgData[] resultDataAry = CPurchaseItemStorePackUtil.GetGachaResultData(gachaResult, this.openPackData);
                // Exactly SingleGachaNum results use the single-result view with element 0. Any
                // other count goes through DispMultiResult, and both paths end in GachaSucess.
                if (resultDataAry.Length == CPurchaseItemStorePackUtil.SingleGachaNum)
                {
                    CLogMan.Log<string>("単発");
                    this.gachaDetail.ShowGachaResult(resultDataAry[0], new Action(this.GachaSucess), null);
                }
                else
                {
                    CLogMan.Log<string>(resultDataAry.Length + "連発");
                    var dispMultiResultCoroutine = CPurchaseItemStorePackUtil.DispMultiResult(resultDataAry, this.gachaDetail, new Action(this.GachaSucess));
                    // The nested iterator is stepped by hand, one step per frame, and the values
                    // it yields are discarded.
                    while (dispMultiResultCoroutine.MoveNext())
                    {
                        yield return null;
                    }
                }
            }
            else
            {
                // Every non-OK gacha result shows the same APIERROR text. Closing the dialog runs
                // BuyFail.
                string msg = CPurchaseItemStorePackUtil.GetErrorText(CWebAPIAccess.ePURCHASERESULT.APIERROR);
                Action<bool> act = _failAct;
                string title = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x19e);
                CUIYesNoOkWindow.Instance.OpenOk(title, msg, act, string.Empty);
            }
        }

        /// <summary>
        /// This is the completion callback handed to the result display. It re-enables input,
        /// rewires back when the section was entered from the pack list, and rebuilds the gacha
        /// panel.
        /// </summary>
        private void GachaSucess()
        {
            this.ChangeCollider(true);
            if (CMenuMan.Instance.LastSect == CSect_PurchaseItemStorePackList.SectionName)
            {
                // Passing null keeps the list's stored back action, because the list's SetArgData
                // ignores null. The final false becomes the list's IsListUpdateConnect.
                this.data.OnClickBackAct = () => CSect_PurchaseItemStorePackList.ChangeSection(true, null, false);
            }
            // isUpdateConnect is false, so the panel is rebuilt from the cached openPackData
            // without a server request.
            this.getProductDetailConnect = this.GetProductDetailCoroutine(this.openPackData.productID, true, false);
        }

        /// <summary>
        /// This clears both panels and, when isUpdateConnect is set, fetches the detail first. It
        /// then takes one of three paths: it reports missing data, shows the purchase-limit dialog,
        /// or fills the active panel and enables input.
        /// </summary>
        private IEnumerator GetProductDetailCoroutine(int selectProductID, bool isGacha, bool isUpdateConnect)
        {
            this.packListDetailMenu.Clear();
            this.gachaDetail.Clear();
            bool isConnect = true;
            if (isUpdateConnect)
            {
                CWebAPIAccess.CPackData packData = null;
                this.GetDetailConnect(selectProductID, isGacha, _packData =>
                {
                    isConnect = false;
                    packData = _packData;
                });
                while (isConnect)
                {
                    yield return null;
                }
                // A null reply clears openPackData, which routes to the error branch below.
                this.openPackData = packData;
            }
            if (this.openPackData == null)
            {
                CLogMan.Log<string>("詳細取得：データが無い");
                // ErrorDisp is called first. ErrorDispCoroutine then runs to completion with
                // OnClickReturn as its final action.
                CPurchaseItemStorePackUtil.ErrorDisp();
                var enumrator = CPurchaseItemStorePackUtil.ErrorDispCoroutine(new Action(this.OnClickReturn));
                while (enumrator.MoveNext())
                {
                    yield return null;
                }
            }
            else
            {
                if (this.openPackData.newflg)
                {
                    CPurchaseItemStorePackUtil.OpenNewProduct(this.openPackData.productID, isGacha);
                }
                CLogMan.Log<string>(string.Format("PurchaseCnt:{0}/Limit:{1}", this.openPackData.purchaseNum, this.openPackData.limitstack));
                // The limit counts as reached when purchaseNum is at or above limitstack. For
                // example, limitstack 3 and purchaseNum 3 open the limit dialog instead of filling
                // a panel, and this branch does not re-enable input.
                if (this.openPackData.limitstack <= this.openPackData.purchaseNum)
                {
                    this.OnOpenPurchaseLimitProduct();
                }
                else
                {
                    CUIPurchaseItemStorePackDetail.ArgData packDetailArgData = CPurchaseItemStorePackUtil.GetDetailArgData(this.openPackData, isGacha);
                    if (isGacha)
                    {
                        CLogMan.Log<string>("ガチャ詳細情報セット");
                        CUIPurchaseItemStoreGachaDetail.ArgData gachaData = CPurchaseItemStorePackUtil.GetGachaDetailData(this.openPackData);
                        // The lambda reads this.openPackData at click time, not at setup time.
                        this.gachaDetail.Setup(gachaData, packDetailArgData, (_data, _type) => this.ClickBuyGacha(_data, _type, this.openPackData));
                    }
                    else
                    {
                        this.packListDetailMenu.Setup(packDetailArgData);
                    }
                    // Input is enabled only once a panel has been filled.
                    this.ChangeCollider(true);
                }
            }
        }

        /// <summary>
        /// This chooses the gacha or the pack detail request. Either one passes its CPackData,
        /// which may be null, to callBack.
        /// </summary>
        private void GetDetailConnect(int selectProductID, bool isGacha, Action<CWebAPIAccess.CPackData> callBack)
        {
            if (isGacha)
            {
                CLogMan.Log<string>("ガチャ詳細取得");
                CWebAPIAccess.Instance.RequestGachaDataDetails(selectProductID, _data => callBack(_data));
            }
            else
            {
                CLogMan.Log<string>("商品詳細取得");
                CWebAPIAccess.Instance.RequestPackDataDetails(selectProductID, _data => callBack(_data));
            }
        }

        private void OnOpenPurchaseLimitProduct()
        {
            string title = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x19e);
            string msg = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1d7);
            string okText = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x2b);
            // OK leaves through OnClickReturn, which still requires IsCollider to be true.
            CUIYesNoOkWindow.Instance.OpenOk(title, msg, new Action<bool>(isYes => this.OnClickReturn()), okText);
        }

        /// <summary>
        /// This steps each coroutine field once per frame. If the connection layer reports an error
        /// and neither an error display nor the detail fetch is held, it starts an error display.
        /// The detail fetch has its own missing-data error path.
        /// </summary>
        public override void Update()
        {
            base.Update();
            CPurchaseItemStorePackUtil.UpdateCoroutine(ref this.getProductDetailConnect);
            CPurchaseItemStorePackUtil.UpdateCoroutine(ref this.buyProductConnect);
            CPurchaseItemStorePackUtil.UpdateCoroutine(ref this.gachaExecConnect);
            CPurchaseItemStorePackUtil.UpdateCoroutine(ref this.errorDisp);
            if (CCLConnect.Instance.IsErrorDisplay() && (this.errorDisp == null) && (this.getProductDetailConnect == null))
            {
                this.errorDisp = CPurchaseItemStorePackUtil.ErrorDispCoroutine(() =>
                {
                    // Input is enabled first because OnClickReturn does nothing while IsCollider
                    // is false.
                    this.ChangeCollider(true);
                    this.OnClickReturn();
                });
            }
        }

        /// <summary>
        /// This is bound by name in GUITable, and it reaches the main menu only while input is
        /// enabled.
        /// </summary>
        public void OnClickBackHome()
        {
            if (this.IsCollider())
            {
                CMenuMan.Instance.ChangeSect(CSect_Base.Sect_MainMenu);
            }
        }

        public void OnClickBuyItem()
        {
            if (this.IsConnect() || !this.IsCollider())
            {
                return;
            }
            int myMoney = CPurchaseItemStorePackUtil.GetMyMoney();
            // The price comes from the data the pack panel was set up with.
            int price = this.packListDetailMenu.Data.Price;
            if (myMoney < price)
            {
                CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
            }
            else
            {
                this.ChangeCollider(false);
                string title = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x19e);
                string msg = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1a3);
                string description = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1b1);
                CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(title, msg, price, new Action<bool>(this.ConfirmBuyItemCallBack), description, string.Empty);
            }
        }

        private void ConfirmBuyItemCallBack(bool isYes)
        {
            if (isYes)
            {
                // The product ID comes from the arguments, and the panel title is inserted into
                // the success message.
                this.buyProductConnect = this.BuyProductCoroutine(this.data.ProductID, this.packListDetailMenu.Data.Title, new Action<bool>(this.BuyProductSuccess), new Action<bool>(this.BuyProductSuccessButSendItemBox), new Action<bool>(this.BuyFail));
            }
            else
            {
                this.ChangeCollider(true);
            }
        }

        /// <summary>
        /// This buys one product and ends with a single OK dialog whose close handler depends on
        /// the result.
        /// </summary>
        private IEnumerator BuyProductCoroutine(int productID, string productName, Action<bool> successAct, Action<bool> successButSendItemBox, Action<bool> failAct)
        {
            CLogMan.Log<string>("商品購入通信");
            bool isConnect = true;
            // This value is a placeholder until the callback overwrites it.
            CWebAPIAccess.ePURCHASERESULT result = CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY;
            CWebAPIAccess.Instance.PurchaseItem(productID, _result =>
            {
                isConnect = false;
                result = _result;
            }, 1);
            while (isConnect)
            {
                yield return null;
            }
            string msg = string.Empty;
            Action<bool> act = _isYes => { };
            CLogMan.Log<string>("Purchase Res:" + result);
            if (result == CWebAPIAccess.ePURCHASERESULT.SUCCESS)
            {
                msg = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1a4);
                msg = string.Format(msg, productName);
                // If UpdateStorebox exists and reports b_itembox, the handler is
                // successButSendItemBox, which shows an extra notice first. Otherwise, including
                // when UpdateStorebox is null, it is successAct.
                act = ((CCLConnect.Listener.UpdateStorebox == null) || !CCLConnect.Listener.UpdateStorebox.b_itembox) ? successAct : successButSendItemBox;
            }
            else
            {
                // Other results each get their own error text and close through failAct.
                msg = CPurchaseItemStorePackUtil.GetErrorText(result);
                act = failAct;
            }
            string title = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x19e);
            CUIYesNoOkWindow.Instance.OpenOk(title, msg, act, string.Empty);
        }

        private void BuyProductSuccess(bool _isYes)
        {
            this.ChangeCollider(true);
            // The list opens with a fresh fetch, and null keeps the list's stored back action.
            CSect_PurchaseItemStorePackList.ChangeSection(true, null, true);
        }

        /// <summary>
        /// This adds a second OK dialog, and input stays disabled until BuyProductSuccess runs
        /// after it.
        /// </summary>
        private void BuyProductSuccessButSendItemBox(bool _isYes)
        {
            string title = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x19e);
            string msg = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x1a5);
            CUIYesNoOkWindow.Instance.OpenOk(title, msg, new Action<bool>(this.BuyProductSuccess), string.Empty);
        }

        /// <summary>
        /// This reads the active panel's IsCol. Buttons check it so that taps are ignored while a
        /// dialog holds input off.
        /// </summary>
        private bool IsCollider()
        {
            if (this.data.IsGacha)
            {
                return this.gachaDetail.IsCol;
            }
            return this.packListDetailMenu.IsCol;
        }

        private bool IsConnect()
        {
            return ((this.buyProductConnect != null) || ((this.getProductDetailConnect != null) || (this.gachaExecConnect != null)));
        }

        /// <summary>
        /// Each entry binds a UI object path to a public method name. Renaming OnClickReturn,
        /// OnClickBackHome or OnClickBuyItem therefore breaks its button.
        /// </summary>
        protected override void GUITable()
        {
            this.m_pData = new CUIPartsData[] { new CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickReturn", null), new CUIPartsData(CTrs.T("ホーム"), "HomeButton", "OnClickBackHome", null), new CUIPartsData(CTrs.T("戻る"), "MenuPanel/Purchase/UI_PurchaseItemStorePackListItemDetail/Button_Back", "OnClickReturn", null), new CUIPartsData(CTrs.T("購入"), "MenuPanel/Purchase/UI_PurchaseItemStorePackListItemDetail/Button_Buy", "OnClickBuyItem", null) };
        }

        public override string[] MyPrefabName()
        {
            // The pack list section uses the same two prefabs. InitStartUpdate searches
            // m_oMyPrefabs[0] for both detail panels.
            return new string[] { "MenuPanel/Purchase", "MenuPanel/Purchase/UI_PurchaseItemStorePackList" };
        }

        public override void OnBind()
        {
            base.OnBind();
            if (CMenuMan.Header.HelpButton != null)
            {
                CMenuMan.Header.HelpButton.SetActive(false);
            }
            CMenuMan.Header.RootObj.SetActive(true);
            CMenuMan.Header.HomeButton.SetActive(true);
            CMenuMan.BackBlack = true;
            // The coroutines and openPackData are reset so nothing from a previous visit is
            // stepped or shown.
            this.errorDisp = null;
            this.openPackData = null;
            this.getProductDetailConnect = null;
            this.buyProductConnect = null;
            this.gachaExecConnect = null;
        }

        public override void OnSeparate()
        {
            base.OnSeparate();
            // Dropping these references abandons in-flight exchanges. A late server callback only
            // writes to locals of a discarded iterator.
            this.getProductDetailConnect = null;
            this.buyProductConnect = null;
            this.gachaExecConnect = null;
            CMenuMan.BackBlack = false;
            CUIExplanationWindow.Instance.Close();
            this.packListDetailMenu.gameObject.SetActive(false);
            this.gachaDetail.gameObject.SetActive(false);
        }

        protected override void InitStartUpdate()
        {
            base.InitStartUpdate();
            // The caption text depends on whether a gacha or a pack is shown.
            CMenuMan.Instance.m_cHeader.Caption = this.data.IsGacha ? TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x43) : TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x19e);
            if (this.packListDetailMenu == null)
            {
                this.packListDetailMenu = this.m_oMyPrefabs[0].transform.FindChild("UI_PurchaseItemStorePackListItemDetail").GetComponent<CUIPurchaseItemStorePackDetail>();
            }
            if (this.gachaDetail == null)
            {
                this.gachaDetail = this.m_oMyPrefabs[0].transform.FindChild("UI_PurchaseItemStoreGachaDetail").GetComponent<CUIPurchaseItemStoreGachaDetail>();
            }
            this.packListDetailMenu.gameObject.SetActive(!this.data.IsGacha);
            this.gachaDetail.gameObject.SetActive(this.data.IsGacha);
            // The first fetch always asks the server.
            this.getProductDetailConnect = this.GetProductDetailCoroutine(this.data.ProductID, this.data.IsGacha, true);
        }

        public void OnClickReturn()
        {
            if (this.IsCollider())
            {
                // The action is the one the opener supplied, unless GachaSucess replaced it.
                this.data.OnClickBackAct();
            }
        }

        public void SetArgData(ArgData data)
        {
            this.data = data;
        }

        /// <summary>
        /// These are the arguments from the opener. As a struct, the whole value is copied into the
        /// data field.
        /// </summary>
        public struct ArgData
        {
            public bool IsGacha;
            public int ProductID;
            public Action OnClickBackAct;
        }
    }
}
