/*
 * Builds a gacha detail panel and sends the player's draw choice back to the caller. Setup loads
 * the banner texture and fills the embedded pack detail. It then creates ticket and normal draw
 * buttons from the GachaSetData entries in two grids, and shows an extra label for large
 * multi-draw entries. Each button click goes through OnClickButton, which records SelectGachaData
 * and GachaExecType before calling the callback given to Setup. Clear empties the texture and pack
 * detail, closes the single result view, swaps the callback for a no-op and destroys the buttons
 * held in buttonList, which each Setup replaces. Result screens and collider toggling are handed
 * on to the attached child components.
 */
using System;
using System.Collections.Generic;
using Ord.Client.Render;
using UnityEngine;

namespace Ord.Client.Menu {
    public class CUIPurchaseItemStoreGachaDetail : MonoBehaviour {

        #region UI

        /// <summary>
        /// Child components and prefabs wired in the Inspector; the header warns not to edit them.
        /// </summary>
        [Serializable]
        public class AttachObject {
            public UITexture GachaImage;
            public CUIPurchaseItemStorePackDetail PackDetail;
            public CUIPurchaseGachaResult GachaResult;
            public CUIPurchaseGachaMultiResult GachaMultiResult;
            public UIGrid GachaButtonRoot;
            public UIGrid TicketGachaButtonRoot;
            public GameObject NormalGachaButtonPrefab;
            public GameObject TicketGachaButtonPrefab;
            public UILabel ExSuccessionLabel;
        }

        [HeaderAttribute("参照オブジェクト設定 ※触らない")]
        [SerializeField]
        private AttachObject attach;

        #endregion UI

        /// <summary>
        /// Input for Setup: ImgPath is used for both path arguments of the texture load,
        /// GachaTicketCnt goes to every button, and each GachaInfoAry entry yields at least one
        /// normal button.
        /// </summary>
        public class ArgData {
            public string ImgPath;
            public int GachaTicketCnt;
            public GachaSetData[] GachaInfoAry;
        }

        /// <summary>
        /// ガチャ設定データ
        /// </summary>
        public struct GachaSetData {
            /// <summary>
            /// ガチャのセットID(1~5)
            /// </summary>
            public int SetID;
            /// <summary>
            /// 連続実行回数
            /// </summary>
            public int Stack;
            /// <summary>
            /// 価格
            /// </summary>
            public int Price;
            /// <summary>
            /// キャンペーン時の価格
            /// </summary>
            public int CampaignPrice;
            /// <summary>
            /// ガチャチケット価格
            /// </summary>
            public int GachaTicketPrice;
        }

        /// <summary> 
        /// コライダーが有効か 
        /// </summary> 
        public bool IsCol { get { return attach.PackDetail.IsCol; } }

        /// <summary>
        /// Reset to a default struct with all fields zero on each Setup, then set to the clicked
        /// button's data; for a ticket button this is the ticket-priced copy, not the original
        /// entry.
        /// </summary>
        public GachaSetData SelectGachaData { get; private set; }
        /// <summary>
        /// Reset to Normal on each Setup and set to the clicked button's type, so callers can tell
        /// a ticket draw from a paid one.
        /// </summary>
        public CUIPurchaseGachaButton.ButtonType GachaExecType { get; private set; }

        /// <summary> 
        /// ガチャ実行結果を表示しているか 
        /// </summary> 
        public bool IsDispGachaResult {
            // Only the single-result view's own active flag is checked; the multi-result view does
            // not affect this value.
            get { return attach.GachaResult.gameObject.activeSelf; }
        }

        public void Clear() {
            attach.GachaImage.mainTexture = null;

            attach.PackDetail.Clear();

            attach.GachaResult.Close();

			// A no-op rather than null, so a later OnClickButton call can still invoke buttonAct
			// without reaching the previous caller's callback.
			buttonAct = (GachaSetData _data, CUIPurchaseGachaButton.ButtonType _type) => { };

            attach.ExSuccessionLabel.gameObject.SetActive(false);

            CRenderDef.DestroyObjectList(buttonList);
        }

		/// <summary>
		/// Caller's click callback; it is null until the first Setup or Clear assigns it.
		/// </summary>
		System.Action<GachaSetData, CUIPurchaseGachaButton.ButtonType> buttonAct;
        List<CUIPurchaseGachaButton> buttonList;
        /// <summary>
        /// Built once on the first Setup and reused; they map a button type to the prefab to clone
        /// and the grid to place it in.
        /// </summary>
        Dictionary<CUIPurchaseGachaButton.ButtonType, GameObject> buttonDic;
        Dictionary<CUIPurchaseGachaButton.ButtonType, Transform> buttonRootDic;

        public void Setup(ArgData _gachaData, CUIPurchaseItemStorePackDetail.ArgData _data, System.Action<GachaSetData, CUIPurchaseGachaButton.ButtonType> _buttonAct) {
            GachaExecType = CUIPurchaseGachaButton.ButtonType.Normal;
            SelectGachaData = new GachaSetData();

            // The Inspector references do not change between calls, so the maps are built only on
            // the first Setup.
            if (buttonDic == null) {
                buttonDic = new Dictionary<CUIPurchaseGachaButton.ButtonType, GameObject>();
                buttonDic.Add(CUIPurchaseGachaButton.ButtonType.Normal, attach.NormalGachaButtonPrefab);
                buttonDic.Add(CUIPurchaseGachaButton.ButtonType.GachaTicket, attach.TicketGachaButtonPrefab);

                buttonRootDic = new Dictionary<CUIPurchaseGachaButton.ButtonType, Transform>();
                buttonRootDic.Add(CUIPurchaseGachaButton.ButtonType.Normal, attach.GachaButtonRoot.transform);
                buttonRootDic.Add(CUIPurchaseGachaButton.ButtonType.GachaTicket, attach.TicketGachaButtonRoot.transform);
            }

            // The texture loads only when an image widget is assigned.
            if (attach.GachaImage != null) {
                CRenderDef.SetUITexture(attach.GachaImage,
                                            _gachaData.ImgPath,
                                            _gachaData.ImgPath);
            }

            if (attach.PackDetail != null) {
                attach.PackDetail.Setup(_data);
            }

            // ガチャ回数選択のボタンを生成する
            buttonList = CreateButtonList(  buttonDic,
                                            _gachaData.GachaInfoAry,
                                            _gachaData.GachaTicketCnt,
                                            buttonRootDic,
                                            OnClickButton);

            // Both grids are laid out again after all buttons exist, so the new children are
            // positioned.
            attach.GachaButtonRoot.Reposition();
            attach.TicketGachaButtonRoot.Reposition();

            // Every entry whose Stack exceeds SingleGachaNum shows the label and rewrites its text
            // with that Stack, so the last such entry wins. With stacks 5, 11 and 20 against a
            // threshold of 10, the label reads with 20. Nothing here hides the label; only Clear
            // does.
            for (int i = 0; i < _gachaData.GachaInfoAry.Length; i++) {
                if (CPurchaseItemStorePackUtil.SingleGachaNum < _gachaData.GachaInfoAry[i].Stack) {
                    attach.ExSuccessionLabel.gameObject.SetActive(true);
                    attach.ExSuccessionLabel.text 
                        = string.Format(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, 562), 
                                                              _gachaData.GachaInfoAry[i].Stack);
                }
            }

            // A null callback becomes a no-op so OnClickButton can call buttonAct without a null
            // check.
            if (_buttonAct == null) {
                _buttonAct = (GachaSetData _tmp, CUIPurchaseGachaButton.ButtonType _type) => { };
            }
            buttonAct = _buttonAct;
        }

        /// <summary>
        /// Adds all ticket buttons before any normal button. For entries [Stack 1, Stack equal to
        /// SingleGachaNum with a nonzero ticket price], the list is [ticket, normal, normal]. If
        /// there were more entries than SingleGachaNum, a hidden ticket copy would follow the
        /// visible one.
        /// </summary>
        List<CUIPurchaseGachaButton> CreateButtonList(Dictionary<CUIPurchaseGachaButton.ButtonType, GameObject> _buttonDic,
                                           GachaSetData[] gachaSetDataAry,
                                           int _ticketCnt,
                                           Dictionary<CUIPurchaseGachaButton.ButtonType, Transform> _buttonRootDic,
                                           System.Action<GachaSetData, CUIPurchaseGachaButton.ButtonType> _clickAct) {
            List<CUIPurchaseGachaButton> retList = new List<CUIPurchaseGachaButton>();

            // 10連ガチャチケットボタンは先に追加
            for (int i = 0; i < gachaSetDataAry.Length; i++) {
                GachaSetData data = gachaSetDataAry[i];

                // Only single-draw-size entries that have a ticket price get a ticket button; a
                // ticket price of zero means no ticket option.
                if (data.Stack != CPurchaseItemStorePackUtil.SingleGachaNum || data.GachaTicketPrice == 0) {
                    continue;
                }

                var argData = new CUIPurchaseGachaButton.ArgData();

                // The ticket button carries a copy priced in tickets, while the entry itself stays
                // unchanged for its normal button.
                GachaSetData newData = CreateTicketGachaSetData(data);
                argData.GachaSetData = newData;
                argData.ButtonType = CUIPurchaseGachaButton.ButtonType.GachaTicket;
                argData.TicketCnt = _ticketCnt;

                // ボタン作成
                var button = CreateButton(argData,
                                            _buttonDic[CUIPurchaseGachaButton.ButtonType.GachaTicket],
                                            _buttonRootDic[CUIPurchaseGachaButton.ButtonType.GachaTicket],
                                            _clickAct);

                retList.Add(button);

                // ガチャ設定数が多い時は非表示のダミーボタンも作成する
                if (gachaSetDataAry.Length <= CPurchaseItemStorePackUtil.SingleGachaNum) {
                    continue;
                }

                button = CreateButton(argData,
                                        _buttonDic[CUIPurchaseGachaButton.ButtonType.GachaTicket],
                                        _buttonRootDic[CUIPurchaseGachaButton.ButtonType.GachaTicket],
                                        _clickAct);
                button.gameObject.SetActive(false);
                retList.Add(button);
            }

            // Every entry gets a normal button, including those that also got a ticket button, and
            // keeps its original prices.
            for (int i = 0; i < gachaSetDataAry.Length; i++) {
                var argData = new CUIPurchaseGachaButton.ArgData();

                argData.GachaSetData = gachaSetDataAry[i];
                argData.ButtonType = CUIPurchaseGachaButton.ButtonType.Normal;
                argData.TicketCnt = _ticketCnt;

                // ボタン作成
                var button = CreateButton(argData,
                                            _buttonDic[CUIPurchaseGachaButton.ButtonType.Normal],
                                            _buttonRootDic[CUIPurchaseGachaButton.ButtonType.Normal],
                                            _clickAct);

                retList.Add(button);
            }

            return retList;
        }

        /// <summary>
        /// ボタン
        /// </summary>
        CUIPurchaseGachaButton CreateButton(CUIPurchaseGachaButton.ArgData _argData,
                                                            GameObject _prefab,
                                                            Transform _parent,
                                                            System.Action<GachaSetData, CUIPurchaseGachaButton.ButtonType> _clickAct) {
            // Clones the prefab under the given grid, then passes it the data and click action;
            // here the action is always OnClickButton.
            var button = CRenderDef.CreateItem<CUIPurchaseGachaButton>(_prefab, _parent);

            button.Setup(_argData,
                            _clickAct);
            return button;
        }

        /// <summary>
        /// ガチャチケットを使用した場合のガチャ設定データを作成
        /// </summary>
        GachaSetData CreateTicketGachaSetData(GachaSetData _data) {
            // Price takes the ticket price and the campaign price is dropped. For SetID 2, Stack
            // 10, Price 3000, CampaignPrice 2500 and GachaTicketPrice 1, the result is SetID 2,
            // Stack 10, Price 1, CampaignPrice 0 and GachaTicketPrice 1.
            GachaSetData newData;
            newData = new GachaSetData();
            newData.SetID = _data.SetID;
            newData.Stack = _data.Stack;
            newData.Price = _data.GachaTicketPrice;
            newData.GachaTicketPrice = _data.GachaTicketPrice;
            newData.CampaignPrice = 0; // チケート時はキャンペーン価格はなし

            return newData;
        }

        #region ボタン処理

        /// <summary>
        /// State is recorded before the callback runs, so the callback can already read
        /// SelectGachaData and GachaExecType.
        /// </summary>
        void OnClickButton(GachaSetData _gachaData, CUIPurchaseGachaButton.ButtonType btnType) {
            SelectGachaData = _gachaData;
            GachaExecType = btnType;
            buttonAct(_gachaData, btnType);
        }

        #endregion ボタン処理

        #region UI更新処理

        /// <summary> 
        /// ガチャ実行結果： 
        /// </summary> 
        public void ShowGachaResult(CUIPurchaseGachaResult.ArgData _data,
                                            System.Action _closeAct,
                                            System.Action _skipAct) {
            // Opens the single result view, which is the one IsDispGachaResult watches.
            attach.GachaResult.Setup(_data, _closeAct, _skipAct);
        }

        /// <summary>
        /// 複数ガチャ実行結果
        /// </summary>
        public void ShowMultiGachaResult(CUIPurchaseGachaResult.ArgData[] _dataAry,
                                                        System.Action _closeAct) {
            // Opens the multi-result view with one entry per draw; IsDispGachaResult does not see
            // this view.
            attach.GachaMultiResult.Setup(_dataAry, _closeAct);
        }

        /// <summary>
        /// ボタンのコライダーを切る処理
        /// </summary>
        public void EnableCollider(bool isEnabled) {
            // Only the pack detail's item colliders are toggled; the draw buttons are left as they
            // are. IsCol follows this value.
            attach.PackDetail.EnableCollider(isEnabled);
        }

        #endregion UI更新処理

    }
}
