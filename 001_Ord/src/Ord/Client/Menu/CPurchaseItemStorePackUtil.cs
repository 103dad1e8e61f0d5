/*
 * Static helpers that turn web API pack and gacha data into the argument objects used by the item
 * store screens. Gacha results are built by shuffling multi-draw results and then adding the unit
 * name, rarity from the pack details, and extra-potential texts from a chain of master data
 * lookups. DispMultiResult is a coroutine that shows each result in turn and then a summary, and
 * UpdateCoroutine can step such coroutines by hand. "New" badges depend on two viewed-ID lists in
 * local save data: OpenNewProduct adds to them, RemoveViewedNewProductList prunes them against the
 * server list, and IsDispNew and GetProductDataAry read them.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Ord.Client.Common;
using Ord.Client.Render;
using Ord.Common.Enum;
using Ord.Common;

namespace Ord.Client.Menu
{
    public static class CPurchaseItemStorePackUtil
    {
        /// <summary>
        /// The gachaStack value that marks the one-draw set; GetPrice, GetProductDataAry and the
        /// gacha button text pick the single draw by matching this value.
        /// </summary>
        public static readonly int SingleGachaNum = 1;
        public static readonly int GachaResultShuffleNum = 20;

        //============================================
        // ガチャ関連----------------------------
        //============================================

        /// <summary>
        /// ガチャ資材名の取得.
        /// </summary>
        public static string GetGachaUnitName(int unitListID)
        {
            // The unit list ID is used directly as the key into the UNIT_NAME text table.
            return TextManager.Instance.GetText(eTEXT.UNIT_NAME, unitListID);
        }

        /// <summary>
        /// ガチャの値段を取得.
        /// </summary>
        public static int GetGachaPrice(int _setID, CWebAPIAccess.CGachaSetData[] _dataAry)
        {
            CWebAPIAccess.CGachaSetData data = null;
            // The scan does not stop at the first match, so if set IDs repeat, the last matching
            // entry is used.
            for (int i = 0; i < _dataAry.Length; i++)
            {
                if (_dataAry[i].gachaSetID == _setID)
                {
                    data = _dataAry[i];
                }
            }
            // An unknown set ID yields int.MaxValue rather than null; a nonzero discount beats the
            // list price, e.g. price 300 with discount 250 returns 250.
            if (data == null) return int.MaxValue;
            if (data.discount_price != 0) return data.discount_price;
            return data.price;
        }

        /// <summary>
        /// ガチャチケットの消費金額.
        /// </summary>
        public static int GetGachaTicketUseCount(int _setID, CWebAPIAccess.CGachaSetData[] _dataAry)
        {
            CWebAPIAccess.CGachaSetData data = null;
            for (int i = 0; i < _dataAry.Length; i++)
            {
                if (_dataAry[i].gachaSetID == _setID)
                {
                    data = _dataAry[i];
                }
            }
            // Same lookup and int.MaxValue result as GetGachaPrice, but this returns the set's
            // price field and ignores discount_price.
            if (data == null) return int.MaxValue;
            return data.price;
        }

        /// <summary>
        /// ガチャ回数からガチャデータAPIレスを取得.
        /// </summary>
        public static CWebAPIAccess.CGachaSetData GetGachaSetData(int _stack, CWebAPIAccess.CGachaSetData[] _gachaSetAry)
        {
            // Returns the first set whose gachaStack equals _stack, e.g. _stack 1 finds the single
            // draw; null when none matches.
            for (int i = 0; i < _gachaSetAry.Length; i++)
            {
                if (_stack == _gachaSetAry[i].gachaStack)
                {
                    return _gachaSetAry[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Overload for the UI's GachaSetData, which is a value type; the nullable return lets null
        /// mean "no set with this stack", and a hit is returned as a copy.
        /// </summary>
        public static CUIPurchaseItemStoreGachaDetail.GachaSetData? GetGachaSetData(int _stack, CUIPurchaseItemStoreGachaDetail.GachaSetData[] _gachaDataAry)
        {
            for (int i = 0; i < _gachaDataAry.Length; i++)
            {
                if (_stack == _gachaDataAry[i].Stack)
                {
                    return _gachaDataAry[i];
                }
            }
            return null;
        }

        /// <summary>
        /// ガチャ結果の取得.
        /// </summary>
        public static CUIPurchaseGachaResult.ArgData[] GetGachaResultData(CWebAPIAccess.CGachaResult _gachaResult, CWebAPIAccess.CPackData packData)
        {
            // One output slot per unit ID; aryPotentialNum is indexed in step with aryUnitID, so
            // it must be at least as long.
            CUIPurchaseGachaResult.ArgData[] gachaResultData = new CUIPurchaseGachaResult.ArgData[_gachaResult.aryUnitID.Length];
            int[] unitIDAry = null; int[] potentialNumAry = null;
            // Only multi-draw results are shuffled; the shuffle works on copies and hands them
            // back through a callback that runs before it returns, so the API result arrays keep
            // their order.
            if (1 < _gachaResult.aryUnitID.Length)
            {
                GachaResultShuffle(_gachaResult.aryUnitID, _gachaResult.aryPotentialNum, GachaResultShuffleNum, (int[] _idAry, int[] _poteNumAry) =>
                {
                    unitIDAry = _idAry;
                    potentialNumAry = _poteNumAry;
                });
            }
            else
            {
                unitIDAry = _gachaResult.aryUnitID;
                potentialNumAry = _gachaResult.aryPotentialNum;
            }
            // For each drawn unit, the name, extra-potential master data and rarity are gathered;
            // the callback below runs synchronously, so data is set before it is stored in the
            // array.
            for (int i = 0; i < unitIDAry.Length; i++)
            {
                int unitListID = unitIDAry[i];
                int getExPoteIDCount = potentialNumAry[i];
                CUIPurchaseGachaResult.ArgData data = null;
                string unitName = GetGachaUnitName(unitListID);
                MExtraPotentialMasterData exPotentialData = GetExPotentialMasterData(unitListID);
                int rare = GetRareVal(unitListID, packData.listDetails);
                GetGachaExPotentialInfo(exPotentialData, getExPoteIDCount, (string[] _nameAry, string[] _descAry, bool[] _isGetAry) =>
                {
                    // The title depends only on whether there is exactly one result; any other
                    // count uses the UNIT_GACHA_10 text.
                    eCOMMON_WINDOW resultTitle = unitIDAry.Length == 1 ? eCOMMON_WINDOW.GACHA_RESULT : eCOMMON_WINDOW.UNIT_GACHA_10;
                    string resultTitleText = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)resultTitle);
                    data = new CUIPurchaseGachaResult.ArgData(unitName, unitListID, rare, _nameAry, _descAry, _isGetAry, resultTitleText);
                });
                gachaResultData[i] = data;
            }
            return gachaResultData;
        }

        /// <summary>
        /// ガチャの獲得情報を取る.
        /// </summary>
        public static void GetGachaExPotentialInfo(MExtraPotentialMasterData data, int getExPoteIDCount, Action<string[], string[], bool[]> ret)
        {
            // Builds name and effect texts for each of the four extra potentials; the texts are
            // format strings whose {0}, {1} and {2} take the ability number, the max value and the
            // min value.
            int[] exPoteIDAry = GetExPoteIDAryFromExPoteMaster(data);
            string[] exPoteNameAry = new string[exPoteIDAry.Length];
            string[] exPoteDescAry = new string[exPoteIDAry.Length];
            bool[] isGetAry = new bool[exPoteIDAry.Length];

            MPotentialMasterData exPoteData = null;
            for (int i = 0; i < exPoteIDAry.Length; i++)
            {
                int exPoteID = exPoteIDAry[i];
                MPotentialMaster.Instance.TryGetMasterData(exPoteID, out exPoteData);

                exPoteNameAry[i] = string.Format(TextManager.Instance.GetText(eTEXT.POTE, exPoteData.Potential_name),
                    exPoteData.Potential_number_ability, exPoteData.Targe_numeric_value_max_p, exPoteData.Targe_numeric_value_min_p);
                exPoteDescAry[i] = string.Format(TextManager.Instance.GetText(eTEXT.POTE_EFFECT, exPoteData.Potential_info),
                    exPoteData.Potential_number_ability, exPoteData.Targe_numeric_value_max_p, exPoteData.Targe_numeric_value_min_p);

            }

            // Marks the last getExPoteIDCount slots as obtained, filling from the end: with 4
            // slots and a count of 1, isGetAry is {false,false,false,true}; 0 gives all false; 4
            // or more gives all true.
            for (int i = 0; i < isGetAry.Length; i++)
            {
                isGetAry[isGetAry.Length - 1 - i] = i < getExPoteIDCount;
            }

            // The callback runs before this method returns, which GetGachaResultData relies on.
            ret(exPoteNameAry, exPoteDescAry, isGetAry);
        }

        /// <summary>
        /// ガチャの獲得結果をシャッフル.
        /// </summary>
        static void GachaResultShuffle(int[] _unitIDAry, int[] _potentialNumAry, int _shuffleNum, Action<int[], int[]> ret)
        {
            // Fisher–Yates shuffle on copies of both arrays. The same index k is swapped in both,
            // so each unit ID stays paired with its potential count.
            int[] unitIDAry = new int[_unitIDAry.Length];
            int[] potentialNumAry = new int[_potentialNumAry.Length];
            _unitIDAry.CopyTo(unitIDAry, 0);
            _potentialNumAry.CopyTo(potentialNumAry, 0);
            int n = unitIDAry.Length;
            while (n > 1)
            {
                n--;
                // UnityEngine.Random.Range(int, int) excludes the upper bound, so n + 1 lets k
                // equal n; for length 3 the steps are n=2 with k in 0..2, then n=1 with k in 0..1.
                int k = UnityEngine.Random.Range(0, n + 1);
                int tmpIDVal = unitIDAry[k];
                int tmpPoteVal = potentialNumAry[k];
                unitIDAry[k] = unitIDAry[n]; potentialNumAry[k] = potentialNumAry[n];
                unitIDAry[n] = tmpIDVal; potentialNumAry[n] = tmpPoteVal;
            }
            ret(unitIDAry, potentialNumAry);
        }

        /// <summary>
        /// 取得したアイテムのレアを算出.
        /// </summary>
        public static int GetRareVal(int unitListID, List<CWebAPIAccess.CPackDetail> _dataList)
        {
            // Rarity comes from the first pack detail whose game_id matches and whose type is 4; 0
            // when there is none.
            for (int i = 0; i < _dataList.Count; i++)
            {
                if (_dataList[i].game_id == unitListID && _dataList[i].type == 4)
                {
                    return _dataList[i].rare;
                }
            }
            return 0;
        }

        /// <summary>
        /// ガチャ詳細情報の取得.
        /// </summary>
        public static CUIPurchaseItemStoreGachaDetail.ArgData GetGachaDetailData(CWebAPIAccess.CPackData packData)
        {
            // GachaTicketCnt keeps its default when the listener, the player data or
            // num_gacha_fragment is null; the cast unwraps the nullable count.
            CUIPurchaseItemStoreGachaDetail.ArgData detailData = new CUIPurchaseItemStoreGachaDetail.ArgData();
            detailData.ImgPath = packData.imageURL;
            if (CCLConnect.Listener != null && CCLConnect.Listener.PlayerData != null)
            {
                if (CCLConnect.Listener.PlayerData.num_gacha_fragment != null)
                {
                    detailData.GachaTicketCnt = (int)CCLConnect.Listener.PlayerData.num_gacha_fragment;
                }
            }
            // One UI entry per API gacha set, in the same order; price and discount are copied
            // separately here rather than resolved as in GetGachaPrice.
            detailData.GachaInfoAry = new CUIPurchaseItemStoreGachaDetail.GachaSetData[packData.aryGachaSet.Length];
            for (int i = 0; i < packData.aryGachaSet.Length; i++)
            {
                detailData.GachaInfoAry[i] = new CUIPurchaseItemStoreGachaDetail.GachaSetData();
                detailData.GachaInfoAry[i].SetID = packData.aryGachaSet[i].gachaSetID;
                detailData.GachaInfoAry[i].Stack = packData.aryGachaSet[i].gachaStack;
                detailData.GachaInfoAry[i].Price = packData.aryGachaSet[i].price;
                detailData.GachaInfoAry[i].CampaignPrice = packData.aryGachaSet[i].discount_price;
                detailData.GachaInfoAry[i].GachaTicketPrice = packData.aryGachaSet[i].useTicketNum;
            }
            return detailData;
        }

        /// <summary>
        /// ガチャのタイプ種類.
        /// </summary>
        public static CWebAPIAccess.eGACHA_TYPE AdaptGachaType(CUIPurchaseGachaButton.ButtonType _buttonType)
        {
            // NORMAL is the fallback, so Free and any unlisted button type also map to NORMAL.
            CWebAPIAccess.eGACHA_TYPE gachaType = CWebAPIAccess.eGACHA_TYPE.NORMAL;
            switch (_buttonType)
            {
                case CUIPurchaseGachaButton.ButtonType.Normal:
                    gachaType = CWebAPIAccess.eGACHA_TYPE.NORMAL;
                    break;
                case CUIPurchaseGachaButton.ButtonType.GachaTicket:
                    gachaType = CWebAPIAccess.eGACHA_TYPE.TICKET;
                    break;
            }
            return gachaType;
        }

        /// <summary>
        /// ガチャ演出の表示制御.
        /// </summary>
        public static IEnumerator DispMultiResult(CUIPurchaseGachaResult.ArgData[] _dataAry, CUIPurchaseItemStoreGachaDetail _gachaDetail, Action _closeAct)
        {
            // Results are shown one at a time, waiting frame by frame while a result window is
            // open. The skip callback only sets a flag, which is checked after the current window
            // closes, and then the rest are skipped. The summary is always shown afterwards with
            // the full array, skipped entries included.
            for (int i = 0; i < _dataAry.Length; i++)
            {
                CUIPurchaseGachaResult.ArgData data = _dataAry[i];
                bool isSkip = false;
                _gachaDetail.ShowGachaResult(data, () =>
                {
                }, () =>
                {
                    isSkip = true;
                });
                while (_gachaDetail.IsDispGachaResult)
                {
                    yield return null;
                }
                if (isSkip) break;
            }
            _gachaDetail.ShowMultiGachaResult(_dataAry, _closeAct);
        }

        /// <summary>
        /// ガチャのドロップアイテム情報の取得.
        /// </summary>
        public static MExtraPotentialMasterData GetExPotentialMasterData(int unitListID)
        {
            // Follows unit list → unit (Id_from_unit_status) → extra-potential set (Ex_pote_set),
            // returning null at the first missing link.
            MUnitListMasterData unitListData;
            MUnitListMaster.Instance.TryGetMasterData(unitListID, out unitListData);
            if (unitListData == null) return null;
            MUnitMasterData unitData;
            MUnitMaster.Instance.TryGetMasterData(unitListData.Id_from_unit_status, out unitData);
            if (unitData == null) return null;
            MExtraPotentialMasterData data = null;
            MExtraPotentialMaster.Instance.TryGetMasterData(unitData.Ex_pote_set, out data);
            if (data == null) return null;
            return data;
        }

        /// <summary>
        /// IDリスト内に特定のIDが含まれているかを検索.
        /// </summary>
        public static bool ContainPotential(int masterID, int[] getIDAry)
        {
            // Linear search; an empty array gives false.
            for (int i = 0; i < getIDAry.Length; i++)
            {
                if (masterID == getIDAry[i]) return true;
            }
            return false;
        }

        /// <summary>
        /// ガチャのドロップアイテム情報のリストを取得.
        /// </summary>
        public static int[] GetExPoteIDAryFromExPoteMaster(MExtraPotentialMasterData data)
        {
            // Always four IDs in slot order 1 to 4; data must not be null, because reading its
            // members would throw.
            return new int[] { data.Ex_potential_1, data.Ex_potential_2, data.Ex_potential_3, data.Ex_potential_4 };
        }

        //============================================
        // その他----------------------------
        //============================================

        /// <summary>
        /// 購入時のエラー文を取得.
        /// </summary>
        public static string GetErrorText(CWebAPIAccess.ePURCHASERESULT err_res)
        {
            // Only NOT_ENOUGH_MONEY gets its own message (SHORT_OF_GP); the listed API errors and
            // any other value all share PURCHASE_ERROR.
            string error_text = string.Empty;
            switch (err_res)
            {
                case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:		//  資源不足
                    error_text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCOMMON_WINDOW.SHORT_OF_GP);
                    break;
                case CWebAPIAccess.ePURCHASERESULT.APIERROR:				//  API問題
                case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:				//  リミット超えてる
                case CWebAPIAccess.ePURCHASERESULT.NOT_REATRIEVED:			//  該当商品見つからない
                case CWebAPIAccess.ePURCHASERESULT.MISSMATCH:               //  価格整合性エラー
                    error_text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCOMMON_WINDOW.PURCHASE_ERROR);
                    break;
                default:
                    error_text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, (int)eCOMMON_WINDOW.PURCHASE_ERROR);
                    break;
            }
            return error_text;
        }

        /// <summary>
        /// パック情報からパックの値段を取得.
        /// </summary>
        public static int GetPrice(CWebAPIAccess.CPackData packData, bool isGacha)
        {
            // For a gacha, the price is the single-draw set's effective price. For a pack, a
            // nonzero discount replaces the list price, e.g. price 500 with discount 0 returns
            // 500.
            if (isGacha)
            {
                CWebAPIAccess.CGachaSetData gachaPriceData = CPurchaseItemStorePackUtil.GetGachaSetData(CPurchaseItemStorePackUtil.SingleGachaNum, packData.aryGachaSet);
                if (gachaPriceData != null)
                {
                    return CPurchaseItemStorePackUtil.GetGachaPrice(gachaPriceData.gachaSetID, packData.aryGachaSet);
                }
            }
            else
            {
                int price = packData.price;
                if (packData.discount_price != 0)
                {
                    price = packData.discount_price;
                }
                return price;
            }
            // Reached only for a gacha with no single-draw set; the pack's own list price is used
            // instead.
            CLogMan.Log("データが無い");
            return packData.price;
        }

        /// <summary>
        /// 詳細情報を取得.
        /// </summary>
        public static CUIPurchaseItemStorePackDetail.ArgData GetDetailArgData(CWebAPIAccess.CPackData _packData, bool _isGacha)
        {
            // One ProductDetailData per entry in listDetails, kept in the same order.
            int price = GetPrice(_packData, _isGacha);
            string title = _packData.name;
            string capitonDesc = _packData.explain;
            List<CUIPurchaseItemStorePackDetail.ProductDetailData> productDetailDataList = new List<CUIPurchaseItemStorePackDetail.ProductDetailData>();
            for (int i = 0; i < _packData.listDetails.Count; i++)
            {
                CUIPurchaseItemStorePackDetail.ProductDetailData productDetailData = new CUIPurchaseItemStorePackDetail.ProductDetailData(_packData.listDetails[i]);
                productDetailDataList.Add(productDetailData);
            }
            return new CUIPurchaseItemStorePackDetail.ArgData(productDetailDataList.ToArray(), price, title, capitonDesc);
        }

        /// <summary>
        /// 保存リストの出力情報を表示
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public static void OutPutSaveListLog()
        {
            // The Conditional attribute removes calls to this method unless UNITY_EDITOR is
            // defined; it logs the pack IDs first and then the gacha IDs.
            List<int> itemList = CLocalSaveData.m_SaveData.PackProduct.ViewedList;
            for (int i = 0; i < itemList.Count; i++)
            {
                CLogMan.Log(string.Format("ID:{0}", itemList[i]));
            }

            itemList = CLocalSaveData.m_SaveData.PackProduct.ViewedGachaList;
            for (int i = 0; i < itemList.Count; i++)
            {
                CLogMan.Log(string.Format("ID:{0}", itemList[i]));
            }
        }

        /// <summary>
        /// パック情報を参照して新着リストに保存する.
        /// </summary>
        public static void OpenNewProduct(int productID, bool isGacha)
        {
            // The gacha and pack IDs are kept in separate lists; an ID is added only once, and the
            // file is saved only when something was added.
            List<int> viewedList = null;
            if (isGacha)
            {
                viewedList = CLocalSaveData.m_SaveData.PackProduct.ViewedGachaList;
            }
            else
            {
                viewedList = CLocalSaveData.m_SaveData.PackProduct.ViewedList;
            }
            CLogMan.Log("OpenNewProduct");
            if (!viewedList.Contains(productID))
            {
                CLogMan.Log(string.Format("保存Add:{0}", productID));
                viewedList.Add(productID);
                CLocalSaveData.Save(CLocalSaveData.eDATATYPE.PackProduct);
            }
        }

        /// <summary>
        /// サーバーから取得した商品情報と新着情報を照らし合わせる.
        /// </summary>
        public static void RemoveViewedNewProductList(List<CWebAPIAccess.CPackData> productList)
        {
            List<int> itemList = CLocalSaveData.m_SaveData.PackProduct.ViewedList;
            bool isSaveFlag = false;
            CLogMan.Log("※RemoveViewedNewProductList_Pack※");
            // The loop runs backwards so that removing an entry does not shift the entries still
            // to be visited.
            for (int i = itemList.Count - 1; 0 <= i; i--)
            {
                int productID = itemList[i];
                CLogMan.Log(string.Format("ViewedID:{0}", productID));
                // An ID stays only while the server list still has an entry of the same kind
                // flagged new with that ID; the file is saved once at the end, and only if
                // something was removed.
                if (!IsContainProductID(productID, productList, false))
                {
                    CLogMan.Log(string.Format("Remove:{0}", productID));
                    itemList.Remove(productID);
                    isSaveFlag = true;
                }
            }
            itemList = CLocalSaveData.m_SaveData.PackProduct.ViewedGachaList;
            CLogMan.Log("※RemoveViewedNewProductList_Gacha※");
            for (int i = itemList.Count - 1; 0 <= i; i--)
            {
                int productID = itemList[i];
                CLogMan.Log(string.Format("ViewedID:{0}", productID));
                if (!IsContainProductID(productID, productList, true))
                {
                    CLogMan.Log(string.Format("Remove:{0}", productID));
                    itemList.Remove(productID);
                    isSaveFlag = true;
                }
            }
            if (isSaveFlag)
            {
                CLocalSaveData.Save(CLocalSaveData.eDATATYPE.PackProduct);
            }
        }

        /// <summary>
        /// True only when one entry matches all three conditions: still flagged new, same product
        /// ID, and same gacha/pack kind.
        /// </summary>
        public static bool IsContainProductID(int productID, List<CWebAPIAccess.CPackData> productList, bool isGacha)
        {
            for (int i = 0; i < productList.Count; i++)
            {
                CWebAPIAccess.CPackData packData = productList[i];
                if (packData.newflg && packData.productID == productID && packData.bGacha == isGacha) return true;
            }
            return false;
        }

        /// <summary>
        /// 新着表示を行うか.
        /// </summary>
        public static bool IsDispNew(int id, bool isGacha)
        {
            List<int> viewedList;
            if (isGacha)
            {
                viewedList = CLocalSaveData.m_SaveData.PackProduct.ViewedGachaList;
            }
            else
            {
                viewedList = CLocalSaveData.m_SaveData.PackProduct.ViewedList;
            }
            // An item counts as new when its ID is missing from the viewed list for its kind.
            if (!viewedList.Contains(id))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// エラー表示.
        /// </summary>
        public static void ErrorDisp()
        {
            // Shows a fixed window whose title and body come from the database-window text table.
            string title = TextManager.Instance.GetText(eTEXT.masterdata_data_base_window_text, (int)eCOMMON_DATA_BASE_WINDOW.GET_INFORMATION);
            string text = TextManager.Instance.GetText(eTEXT.masterdata_data_base_window_text, (int)eCOMMON_DATA_BASE_WINDOW.OPEN_NEWS);
            CErrorDisplay.DisplayDirect(title, string.Empty, text, false);
        }

        /// <summary>
        /// 商品リストの取得.
        /// </summary>
        public static CUIPurchaseItemStorePackList.ProductData[] GetProductDataAry(List<CWebAPIAccess.CPackData> webPackDataList)
        {
            List<CUIPurchaseItemStorePackList.ProductData> productDataList = new List<CUIPurchaseItemStorePackList.ProductData>();
            for (int i = 0; i < webPackDataList.Count; i++)
            {
                CWebAPIAccess.CPackData packData = webPackDataList[i];
                CUIPurchaseItemStorePackList.ProductData productData;
                // Null entries are skipped, so the result can be shorter than the input.
                if (packData == null) continue;
                productData = new CUIPurchaseItemStorePackList.ProductData();
                productData.ProductID = packData.productID;
                productData.CategoryName = packData.category;
                productData.ImagePath = packData.imageURL;
                productData.IsGacha = packData.bGacha;
                if (productData.IsGacha)
                {
                    CWebAPIAccess.CGachaSetData gachaData = CPurchaseItemStorePackUtil.GetGachaSetData(CPurchaseItemStorePackUtil.SingleGachaNum, packData.aryGachaSet);
                    // A gacha without a single-draw set keeps the default Price and CampaignPrice.
                    if (gachaData != null)
                    {
                        productData.Price = gachaData.price;
                        productData.CampaignPrice = gachaData.discount_price;
                    }
                }
                else
                {
                    productData.Price = packData.price;
                    productData.CampaignPrice = packData.discount_price;
                }
                // Reset to 0 so that packs, and gachas without a single-draw set, show no ticket
                // price.
                productData.TicketGachaPrice = 0;
                if (productData.IsGacha)
                {
                    CWebAPIAccess.CGachaSetData g = CPurchaseItemStorePackUtil.GetGachaSetData(CPurchaseItemStorePackUtil.SingleGachaNum, packData.aryGachaSet);
                    if (g != null)
                    {
                        productData.TicketGachaPrice = g.useTicketNum;
                    }
                }
                productData.IsNew = packData.newflg;
                // A product is shown as new only if the server flags it new and its ID is not yet
                // in the local viewed list; e.g. newflg true with the ID already viewed gives
                // false.
                if (packData.newflg)
                {
                    productData.IsNew = CPurchaseItemStorePackUtil.IsDispNew(packData.productID, productData.IsGacha);
                }
                productData.ProductName = packData.name;
                productDataList.Add(productData);
            }
            return productDataList.ToArray();
        }

        /// <summary>
        /// Advances the enumerator by one step per call and sets the reference to null once it
        /// finishes, so a null value means "done"; a null input does nothing.
        /// </summary>
        public static void UpdateCoroutine(ref IEnumerator _enumrator)
        {
            if (_enumrator == null) return;
            var ret = _enumrator.MoveNext();
            if (!ret)
            {
                _enumrator = null;
            }
        }

        /// <summary>
        /// エラーCoroutine.
        /// </summary>
        public static IEnumerator ErrorDispCoroutine(Action _onErroDisprEnd)
        {
            // Waits one frame at a time until the connection's error display closes, then calls
            // the callback once.
            while (CCLConnect.Instance.IsErrorDisplay())
            {
                yield return null;
            }
            _onErroDisprEnd();
        }

        /// <summary>
        /// 所持ゴッドパワーを取得.
        /// </summary>
        public static int GetMyMoney()
        {
            // Reads the God Power amount already stored on CWebAPIAccess; no request is made.
            int payMoney = CWebAPIAccess.Instance.m_iPossessionGodPower;
            return payMoney;
        }
    }
}
