/*
 * Shows the store's product list and opens a product's detail section when one is tapped.
 * ChangeSection switches here and passes an ArgData. InitStartUpdate clears and refetches the list
 * only when IsListUpdate is set, and otherwise the list stays as last shown. The fetch runs as an
 * IEnumerator stepped in Update, and a connection error starts an error display that leaves
 * through the stored back action.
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
    using System.Collections.Generic;

    /// <summary>
    /// The registration string matches SectionName, which ChangeSect is given.
    /// </summary>
    [OrdMenuResist("CSect_PurchaseItemStorePackList")]
    public class CSect_PurchaseItemStorePackList : CSect_Base
    {
        private CUIPurchaseItemStorePackList packListMenu;
        private IEnumerator getProductList;
        private IEnumerator errorDisp;
        private ArgData data;
        public static readonly string SectionName = "CSect_PurchaseItemStorePackList";
        public static readonly string SetArgDataFuncName = "SetArgData";

        /// <summary>
        /// This is the detail section's back action. It shows the list again without clearing or
        /// refetching, and null keeps the current back action.
        /// </summary>
        public static void BackFromDetail()
        {
            ChangeSection(false, null, true);
        }

        /// <summary>
        /// isListUpdateConnect reaches both RequestPackData and AddPackItemData. A null onClickBack
        /// leaves the previously stored back action in place.
        /// </summary>
        public static void ChangeSection(bool isListUpdate, Action onClickBack = null, bool isListUpdateConnect = true)
        {
            CSect_Base base2;
            (base2 = CMenuMan.Instance.ChangeSect(SectionName)).CallMethod<ArgData>(SetArgDataFuncName, new ArgData { IsListUpdate = isListUpdate, OnClickBackAct = onClickBack, IsListUpdateConnect = isListUpdateConnect });
        }

        public override string Caption()
        {
            string text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 0x19e);
            return CTrs.T(text);
        }

        protected override void GUITable()
        {
            this.m_pData = new CUIPartsData[] { new CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickReturn", null), new CUIPartsData(CTrs.T("ホーム"), "HomeButton", "OnClickBackHome", null) };
        }

        public override string[] MyPrefabName()
        {
            return new string[] { "MenuPanel/Purchase", "MenuPanel/Purchase/UI_PurchaseItemStorePackList" };
        }

        /// <summary>
        /// This requests pack data and waits one frame at a time for the callback. A null list runs
        /// the error display and then returns. Otherwise the list goes through
        /// RemoveViewedNewProductList and GetProductDataAry, and is then added to the panel with
        /// OnClickItem as the tap handler.
        /// </summary>
        private IEnumerator GetProductListCoroutine()
        {
            CLogMan.Log<string>("商品取得");
            CLogMan.Log<string>("更新通信フラグ:" + this.data.IsListUpdateConnect);
            bool isConnect = true;
            List<CWebAPIAccess.CPackData> list = null;
            CWebAPIAccess.Instance.RequestPackData(_list =>
            {
                isConnect = false;
                list = _list;
            }, this.data.IsListUpdateConnect);
            while (isConnect)
            {
                yield return null;
            }
            if (list == null)
            {
                CLogMan.Log<string>("商品リストが無い");
                CPurchaseItemStorePackUtil.ErrorDisp();
                var enumrator = CPurchaseItemStorePackUtil.ErrorDispCoroutine(new Action(this.OnClickReturn));
                // The nested iterator is stepped by hand, one step per frame.
                while (enumrator.MoveNext())
                {
                    yield return null;
                }
            }
            else
            {
                CPurchaseItemStorePackUtil.RemoveViewedNewProductList(list);
                CUIPurchaseItemStorePackList.ProductData[] aryProduct = CPurchaseItemStorePackUtil.GetProductDataAry(list);
                this.packListMenu.AddPackItemData(aryProduct, this.data.IsListUpdateConnect, new Action<CUIPurchaseItemStorePackListItem.ArgData>(this.OnClickItem));
            }
        }

        public override void Update()
        {
            base.Update();
            CPurchaseItemStorePackUtil.UpdateCoroutine(ref this.getProductList);
            CPurchaseItemStorePackUtil.UpdateCoroutine(ref this.errorDisp);
            // A new error display starts only when neither an error display nor the list fetch is
            // held.
            if (CCLConnect.Instance.IsErrorDisplay() && (this.errorDisp == null) && (this.getProductList == null))
            {
                this.errorDisp = CPurchaseItemStorePackUtil.ErrorDispCoroutine(new Action(this.OnClickReturn));
            }
        }

        public void OnClickBackHome()
        {
            CMenuMan.Instance.ChangeSect(CSect_Base.Sect_MainMenu);
        }

        public void OnClickItem(CUIPurchaseItemStorePackListItem.ArgData _data)
        {
            // Taps are ignored unless this section is current, so a tap during a section change
            // does not open a detail.
            if (CMenuMan.Instance.CurrentSect == this)
            {
                CSect_PurchaseItemStorePackDetail.ChangeSection(_data.ProductID, _data.IsGacha, new Action(CSect_PurchaseItemStorePackList.BackFromDetail));
            }
        }

        public void OnClickReturn()
        {
            this.data.OnClickBackAct();
        }

        public override void OnBind()
        {
            base.OnBind();
            CMenuMan.Header.RootObj.SetActive(true);
            if (CMenuMan.Header.HelpButton != null)
            {
                CMenuMan.Header.HelpButton.SetActive(false);
            }
            CMenuMan.BackBlack = true;
            CMenuMan.Header.HomeButton.SetActive(true);
            // Clearing these keeps a previous visit's coroutines from being stepped.
            this.errorDisp = null;
            this.getProductList = null;
            MetapsAnalyticsScript.TrackEvent("UnitPackList", "Open");
        }

        public override void OnSeparate()
        {
            base.OnSeparate();
            CMenuMan.BackBlack = false;
        }

        protected override void InitStartUpdate()
        {
            base.InitStartUpdate();
            if (this.packListMenu == null)
            {
                // The list component is cached from the second loaded prefab on first use.
                this.packListMenu = this.m_oMyPrefabs[1].GetComponent<CUIPurchaseItemStorePackList>();
            }
            // With IsListUpdate false the existing entries stay, which BackFromDetail relies on.
            if (this.data.IsListUpdate)
            {
                this.packListMenu.Clear();
                this.getProductList = this.GetProductListCoroutine();
            }
        }

        /// <summary>
        /// IsListUpdate and IsListUpdateConnect are always overwritten, but a null OnClickBackAct
        /// keeps the stored one. A back action set once, such as by the banner path, therefore
        /// survives later calls that pass null.
        /// </summary>
        public void SetArgData(ArgData data)
        {
            this.data.IsListUpdate = data.IsListUpdate;
            if (data.OnClickBackAct != null)
            {
                this.data.OnClickBackAct = data.OnClickBackAct;
            }
            this.data.IsListUpdateConnect = data.IsListUpdateConnect;
        }

        public struct ArgData
        {
            public bool IsListUpdate;
            public Action OnClickBackAct;
            public bool IsListUpdateConnect;
        }
    }
}
