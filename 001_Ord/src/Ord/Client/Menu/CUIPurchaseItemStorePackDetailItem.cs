/*
 * Shows one reward slot. Setup writes the count as "x{n}". A CARD reward shows in the unit display
 * and any other kind in the material item, with the unused one hidden. Rare sets how many stars
 * are lit. Setup also sets IsInit, which the owning group reads to treat the slot as taken.
 * EnableCollider forwards the flag to both display components when they are assigned.
 */
using Ord.Client.Render;
using Ord.Client.Render.UI.SharePanel;
using Ord.Common.Enum;
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Ord.Client.Menu {
    public class CUIPurchaseItemStorePackDetailItem : MonoBehaviour {

        #region const

        /// <summary>
        /// A Count of 3 shows as "x3".
        /// </summary>
        static readonly string CountTextFormat = "x{0}";

        #endregion const

        #region UI

        [Serializable]
        public class CAttachObject {
            public CUIUnitDisp unitDisp;
            public UILabel countLabel;
            public CUIMatItem matItem;
            public UIGrid starRoot;
        }

        

        [SerializeField]
        [HeaderAttribute("参照オブジェクト設定 ※触らない")]
        private CAttachObject _attach = null;

        #endregion UI

        /// <summary>
        /// The last two parameters are optional. Callers that pass only four arguments get no ex
        /// IDs and the PURCHASE_STORE detail type.
        /// </summary>
        public struct ArgData {
            public eREWARD_CATEGORY Kind;
            public int ID;
            public int Count;
            public int Rare;
            public byte[] ExPoteIDAry;
            public CUIUnitDetails.eDETAILSTYPE DetailType;

            public ArgData(eREWARD_CATEGORY _kind,
                            int _id,
                            int _count,
                            int _rare,
                            [Optional, DefaultParameterValue(null)] byte[] _exPoteID,
                            [Optional, DefaultParameterValue(CUIUnitDetails.eDETAILSTYPE.PURCHASE_STORE)] CUIUnitDetails.eDETAILSTYPE _detailType) {
                Kind = _kind;
                ID = _id;
                Count = _count;
                Rare = _rare;
                ExPoteIDAry = _exPoteID;
                DetailType = _detailType;
            }
        }

        ArgData data;

        CAttachObject Attach { get { return _attach; } }

        /// <summary>
        /// False until the first Setup and never reset here, so a slot stays taken once filled.
        /// </summary>
        public bool IsInit { get; private set; }

        public void Setup(ArgData data) {
            this.data = data;

            // 個数表示
            if(Attach.countLabel != null) {
                Attach.countLabel.text = string.Format(CountTextFormat, this.data.Count);
            }

            // 兵士表示
            if(this.data.Kind == eREWARD_CATEGORY.CARD) {
                if(Attach.matItem != null) {
                    Attach.matItem.gameObject.SetActive(false);
                }
                if(Attach.unitDisp != null) {
                    Attach.unitDisp.gameObject.SetActive(true);
                    Attach.unitDisp.SetUnitInfo(this.data.ID, this.data.DetailType, this.data.ExPoteIDAry);
                }
            } else {

                // 兵士ユニット以外（マテリアル系とか）は基本ユニット表示オブジェクトを非表示
                if(Attach.unitDisp != null) {
                    Attach.unitDisp.gameObject.SetActive(false);
                }
                // 描画物（マテリアル系とか）
                if(Attach.matItem != null) {
                    Attach.matItem.gameObject.SetActive(true);
                    Attach.matItem.Setup(this.data.ID, this.data.Kind);
                }
            }
            if(Attach.starRoot != null) {
                ChangeStarActive(this.data.Rare, Attach.starRoot);
            }

            IsInit = true;
        }

        /// <summary>
        /// 星の表示非表示
        /// </summary>
        void ChangeStarActive(int rareVal, UIGrid starRoot) {
            // Lights the first rareVal children in order. With rare 3 and five star children,
            // stars 1 to 3 show and 4 to 5 hide. A value of 0 hides the whole row, and a value
            // above the child count shows every star.
            if(rareVal != 0) {
                starRoot.gameObject.SetActive(true);
                for(int i = 0; i < starRoot.transform.childCount; ++i) {
                    var child = starRoot.transform.GetChild(i);
                    child.gameObject.SetActive(i < rareVal);
                }
                starRoot.Reposition();
            } else {
                starRoot.gameObject.SetActive(false);
            }
        }

        public void EnableCollider(bool isEnabled) {
            if(Attach.unitDisp != null) {
                Attach.unitDisp.EnableCollider(isEnabled);
            }
            if(Attach.matItem != null) {
                Attach.matItem.EnableCollider(isEnabled);
            }
        }

    }
}
