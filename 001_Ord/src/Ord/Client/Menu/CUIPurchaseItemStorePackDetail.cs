/*
 * Shows a pack's title, description, price and contents as a scrollable table of item groups.
 * Setup clears the previous content and then adds one entry per ProductDetailData. Each entry goes
 * into the first group that still has a free slot, and a new group from the template is created
 * only when every group is full. Every group is stored under one dictionary key whatever its kind,
 * and each gets a ListNo that the table's custom sort, set in Awake, uses for ordering.
 * EnableCollider records the flag in IsCol and forwards it to every existing group.
 */
using System.Collections.Generic;
using Ord.Client.Common;
using Ord.Client.Render;
using Ord.Common.Enum;
using UnityEngine;

namespace Ord.Client.Menu {
    public class CUIPurchaseItemStorePackDetail : MonoBehaviour {

        #region UI

        /// <summary>
        /// groupObj is the template cloned once per group and placed under itemRoot.
        /// </summary>
        [System.Serializable]
        public class CAttachObject {
            public UILabel titleLabel;
            public UILabel descriptionLabel;
            public UILabel priceLabel;
            public UITable itemRoot;
            public UIScrollView scView;
            public GameObject groupObj;
        }
        [SerializeField]
        [HeaderAttribute("参照オブジェクト設定 ※触らない")]
        private CAttachObject _attach = null;
        private CAttachObject Attach { get { return _attach; } }

        #endregion UI

        public struct ArgData {
            public ProductDetailData[] DetailItemDataAry;
            public int Price;
            public string Title;
            public string DescriptionText;

            public ArgData(ProductDetailData[] _aryPackItemData,
                                int _price,
                                string _title,
                                string _description) {
                DetailItemDataAry = _aryPackItemData;
                Price = _price;
                Title = _title;
                DescriptionText = _description;
            }
        }

        /// <summary>
        /// The ArgData from the latest Setup.
        /// </summary>
        public ArgData Data { get; private set; }

        /// <summary>
        /// Set to true in Awake and replaced by each EnableCollider call.
        /// </summary>
        public bool IsCol { get; private set; }

        /// <summary>
        /// Keyed by category, but GetKindGroupListFromDic always uses CARD, so at most one list
        /// exists and it holds every group.
        /// </summary>
        Dictionary<eREWARD_CATEGORY, List<CUIPurchaseItemStorePackDetailItemGroup>> itemGroupDic;

        /// <summary>
        /// All groups in creation order; CreateItemGroup uses it to number new groups and to shift
        /// existing numbers.
        /// </summary>
        List<CUIPurchaseItemStorePackListItemBase> itemList;

        /// <summary>
        /// Maps a web API pack entry onto display fields: type is cast to a reward category,
        /// game_id becomes ID and stack becomes Count.
        /// </summary>
        public struct ProductDetailData {
            public eREWARD_CATEGORY Kind;
            public int ID;
            public int Count;
            public int Rare;
            public ProductDetailData(CWebAPIAccess.CPackDetail detail) {
                Kind = (eREWARD_CATEGORY)detail.type;
                ID = detail.game_id;
                Count = detail.stack;
                Rare = detail.rare;
            }
            public ProductDetailData(eREWARD_CATEGORY _kind,
                                        int _id,
                                        int _count,
                                        int _rare) {
                Kind = _kind;
                ID = _id;
                Count = _count;
                Rare = _rare;
            }
        }


        /// <summary>
        /// Also called from InitList when the collections are still null, for example when Clear
        /// runs before Unity has called Awake on an inactive object.
        /// </summary>
        void Awake() {
            IsCol = true;
            itemGroupDic = new Dictionary<eREWARD_CATEGORY, List<CUIPurchaseItemStorePackDetailItemGroup>>();
            itemList = new List<CUIPurchaseItemStorePackListItemBase>();
            Attach.itemRoot.onCustomSort = CUIPurchaseItemStorePackList.SortByListNo;
        }

        /// <summary> 初期化処理 </summary>
        public void Clear() {
            InitList();
            ClearLabel();
        }

        /// <summary> ラベルの初期化 </summary>
        void ClearLabel() {
            if(Attach.titleLabel != null) {
                Attach.titleLabel.text = string.Empty;
            }
            if(Attach.priceLabel != null) {
                Attach.priceLabel.text = string.Empty;
            }
            if(Attach.descriptionLabel != null) {
                Attach.descriptionLabel.text = string.Empty;
            }
        }

        /// <summary> リストを初期化する処理 </summary>
        void InitList() {
            // Runs Awake on demand so that Clear works before the object has been activated.
            if(itemGroupDic == null) {
                Awake();
            }
            // The group objects are destroyed first and the bookkeeping cleared after, so no list
            // keeps a destroyed group.
            CUIPurchaseItemStorePackList.DestroyTransformChild(Attach.itemRoot.transform);
            itemGroupDic.Clear();
            itemList.Clear();
            CUIPurchaseItemStorePackList.ResetScroll(Attach.scView);
        }

        /// <summary> セットアップ </summary>
        public void Setup(ArgData data) {
            // Clearing first removes the previous pack's groups and labels before the new data is
            // shown.
            Clear();

            Data = data;

            CreateListItem(Data.DetailItemDataAry);

            // 必携価格を表示する
            if(Attach.priceLabel != null) {
                // Formats the price with group separators and no decimals in the current culture,
                // e.g. 12345 becomes "12,345".
                Attach.priceLabel.text = (Data.Price).ToString("N0");
            }

            if(Attach.titleLabel != null) {
                Attach.titleLabel.text = Data.Title;
            }
            if(Attach.descriptionLabel != null) {
                Attach.descriptionLabel.text = Data.DescriptionText;
            }
        }

        /// <summary>
        /// リストアイテムのセットアップ
        /// </summary>
        void CreateListItem(ProductDetailData[] aryPackItem) {
            // パック品の詳細情報を取得
            for(int i = 0; i < aryPackItem.Length; i++) {
                ProductDetailData data = aryPackItem[i];

                AddItem(data);
            }

            // The table is laid out and the scroll reset only after every item is placed, so both
            // take the final content size into account.
            Attach.itemRoot.Reposition();
            CUIPurchaseItemStorePackList.ResetScroll(Attach.scView);
        }

        void AddItem(ProductDetailData data) {
            var group = GetOrCreateCanAddGroup(data.Kind);

            group.AddData(new CUIPurchaseItemStorePackDetailItem.ArgData(data.Kind,
                                                                            data.ID,
                                                                            data.Count,
                                                                            data.Rare));
        }

        /// <summary>
        /// 新しいアイテムを追加できるグループを手に入れる
        /// </summary>
        CUIPurchaseItemStorePackDetailItemGroup GetOrCreateCanAddGroup(eREWARD_CATEGORY itemKind) {
            // Groups fill in creation order, so the first group that is not full is the one being
            // filled. With four slots per group, nine items produce groups of 4, 4 and 1.
            var list = GetKindGroupListFromDic(itemKind);

            for(int i = 0; i < list.Count; i++) {
                if(!list[i].IsFull()) {
                    return list[i];
                }
            }

            return CreateItemGroup(list);
        }

        List<CUIPurchaseItemStorePackDetailItemGroup> GetKindGroupListFromDic(eREWARD_CATEGORY itemKind) {
            List<CUIPurchaseItemStorePackDetailItemGroup> list = null;

            // The requested kind is ignored and every item is grouped under CARD, so items of
            // different kinds share groups.
            eREWARD_CATEGORY _kind = eREWARD_CATEGORY.CARD; //DataTableの変更を加えない前提
            
            if(!itemGroupDic.TryGetValue(_kind, out list)) {
                itemGroupDic[_kind] = new List<CUIPurchaseItemStorePackDetailItemGroup>();
                list = itemGroupDic[_kind];
            }
            return list;
        }

        /// <summary>
        /// The first group gets itemList.Count + 1, and each later one gets the last group's ListNo
        /// + 1. With the single shared list this numbers groups 1, 2, 3 and so on. The shift runs
        /// before the new group joins itemList, so only existing groups are passed to it.
        /// </summary>
        CUIPurchaseItemStorePackDetailItemGroup CreateItemGroup(List<CUIPurchaseItemStorePackDetailItemGroup> list) {
            var group = CRenderDef.CreateItem<CUIPurchaseItemStorePackDetailItemGroup>(Attach.groupObj, Attach.itemRoot.transform);
            // Activating the clone is needed for Unity to run its Awake, which builds the slots
            // that AddData and IsFull rely on.
            group.gameObject.SetActive(true);

            int listNo = int.MaxValue;
            if(list.Count == 0) {
                listNo = itemList.Count + 1;
            } else {
                listNo = list[list.Count - 1].ListNo + 1;
            }
            CUIPurchaseItemStorePackList.ShiftOneListNo(itemList, listNo);

            group.ListNo = listNo;
            list.Add(group);
            itemList.Add(group);

            return group;
        }

        public void EnableCollider(bool isEnabled) {
            this.IsCol = isEnabled;

            // Only groups that exist now are switched; groups created by a later Setup are not
            // touched here.
            foreach(var l in itemGroupDic.Values) {
                foreach(var g in l) {
                    g.EnableCollider(isEnabled);
                }
            }
        }

    }
}
