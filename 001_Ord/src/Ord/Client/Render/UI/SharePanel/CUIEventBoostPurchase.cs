/*
 * Shows a panel offering four event point boost items for purchase. Awake builds four slots from
 * the children "Frame/Boost0" to "Frame/Boost3" and hooks up the cancel button. Open shows the
 * panel and fills each slot from the server's single item data and the boost master. Clicking a
 * slot records its master ID and passes its price, product ID and master ID to the current menu
 * section. Awake must run before Open, because SetBoostItemData writes into the slots that Awake
 * creates.
 */
using Ord.Client.Menu;
using Ord.Common;
using Ord.Client.Common;
using UnityEngine;
namespace Ord.Client.Render.UI.SharePanel
{
    public class CUIEventBoostPurchase : MonoBehaviour
    {
        /// <summary>
        /// Holds one slot's purchase values from the server, together with the button and labels of
        /// its Boost child.
        /// </summary>
        private class CBoostItem
        {
            public int MasterDataID;
            public int ProductID;
            public int Price;
            public float BoostNum;
            public UIButton Button;
            public UILabel MainLabel;
            public UILabel BoostLabel;
            public UILabel GPCostLabel;
        }

        /// <summary>
        /// Index i maps to the child "Frame/Boost{i}" and to the server fields
        /// eventPointBoost{i+1}.
        /// </summary>
        private CBoostItem[] m_BoostItems;

        /// <summary>
        /// Holds the master data ID of the most recently clicked slot. It keeps that value after
        /// the panel closes.
        /// </summary>
        public int PurchaseReadyMasterDataID;

        private void Awake()
        {
            // The count must match the four slots filled in SetBoostItemData. A smaller array
            // would throw there, and a larger one would leave the extra slots empty.
            m_BoostItems = new CBoostItem[4];
            for (int i = 0; i < m_BoostItems.Length; i++)
            {
                m_BoostItems[i] = new CBoostItem();
                m_BoostItems[i].Button = transform.FindChild(string.Format("Frame/Boost{0}", i)).FindChild("Frame").GetComponent<UIButton>();
                // Set replaces any existing handlers, so all four buttons share
                // OnClickBoostButton, which identifies the clicked one through UIButton.current.
                EventDelegate.Set(m_BoostItems[i].Button.onClick, OnClickBoostButton);
                m_BoostItems[i].MainLabel = transform.FindChild(string.Format("Frame/Boost{0}", i)).FindChild("BoostParamLabel").GetComponent<UILabel>();
                m_BoostItems[i].BoostLabel = transform.FindChild(string.Format("Frame/Boost{0}", i)).FindChild("BoostLabel").GetComponent<UILabel>();
                m_BoostItems[i].GPCostLabel = transform.FindChild(string.Format("Frame/Boost{0}", i)).FindChild("GPIcon/Cost").GetComponent<UILabel>();
            }

            // Add keeps any handlers already attached to the cancel button and appends Close.
            EventDelegate.Add(transform.FindChild("Frame/CancelButton").GetComponent<UIButton>().onClick, Close);
        }

        /// <summary>
        /// 開く.
        /// </summary>
        public void Open()
        {
            this.gameObject.SetActive(true);

            // The slots are refilled on every Open, so the labels show the server values current
            // at that moment.
            this.SetBoostItemData();
        }

        /// <summary>
        /// 閉じる.
        /// </summary>
        public void Close()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// ブーストアイテムのデータ表示を行います.
        /// </summary>
        private void SetBoostItemData()
        {
            // One variable is reused for all four lookups. Each slot's master ID must have an
            // entry in MBoostItemMaster, because boostItemData is read right after
            // TryGetMasterData.
            MBoostItemMasterData boostItemData = null;
            /* 必ずサーバー上のマスターに合わせる */
            MBoostItemMaster.Instance.TryGetMasterData(
                CWebAPIAccess.Instance.m_SingleItem.eventPointBoost1MasterID, out boostItemData);
            m_BoostItems[0].MasterDataID = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost1MasterID;
            m_BoostItems[0].ProductID = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost1ProductID;
            m_BoostItems[0].Price = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost1Price;
            m_BoostItems[0].BoostNum = boostItemData.Boost_item_multiple;
            m_BoostItems[0].GPCostLabel.text = m_BoostItems[0].Price.ToString();
            // The cast truncates the multiple. For example, 2.5 becomes 2 in text 583 while
            // MainLabel shows "x2.5".
            m_BoostItems[0].BoostLabel.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 583), (int)boostItemData.Boost_item_multiple);
            m_BoostItems[0].MainLabel.text = ("x" + boostItemData.Boost_item_multiple.ToString());

            MBoostItemMaster.Instance.TryGetMasterData(
                CWebAPIAccess.Instance.m_SingleItem.eventPointBoost2MasterID, out boostItemData);
            m_BoostItems[1].MasterDataID = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost2MasterID;
            m_BoostItems[1].ProductID = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost2ProductID;
            m_BoostItems[1].Price = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost2Price;
            m_BoostItems[1].BoostNum = boostItemData.Boost_item_multiple;
            m_BoostItems[1].GPCostLabel.text = m_BoostItems[1].Price.ToString();
            m_BoostItems[1].BoostLabel.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 583), (int)boostItemData.Boost_item_multiple);
            m_BoostItems[1].MainLabel.text = ("x" + boostItemData.Boost_item_multiple.ToString());

            MBoostItemMaster.Instance.TryGetMasterData(
                CWebAPIAccess.Instance.m_SingleItem.eventPointBoost3MasterID, out boostItemData);
            m_BoostItems[2].MasterDataID = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost3MasterID;
            m_BoostItems[2].ProductID = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost3ProductID;
            m_BoostItems[2].Price = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost3Price;
            m_BoostItems[2].BoostNum = boostItemData.Boost_item_multiple;
            m_BoostItems[2].GPCostLabel.text = m_BoostItems[2].Price.ToString();
            m_BoostItems[2].BoostLabel.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 583), (int)boostItemData.Boost_item_multiple);
            m_BoostItems[2].MainLabel.text = ("x" + boostItemData.Boost_item_multiple.ToString());

            MBoostItemMaster.Instance.TryGetMasterData(
                CWebAPIAccess.Instance.m_SingleItem.eventPointBoost4MasterID, out boostItemData);
            m_BoostItems[3].MasterDataID = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost4MasterID;
            m_BoostItems[3].ProductID = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost4ProductID;
            m_BoostItems[3].Price = CWebAPIAccess.Instance.m_SingleItem.eventPointBoost4Price;
            m_BoostItems[3].BoostNum = boostItemData.Boost_item_multiple;
            m_BoostItems[3].GPCostLabel.text = m_BoostItems[3].Price.ToString();
            m_BoostItems[3].BoostLabel.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 583), (int)boostItemData.Boost_item_multiple);
            m_BoostItems[3].MainLabel.text = ("x" + boostItemData.Boost_item_multiple.ToString());
        }

        /// <summary>
        /// ブーストアイテム購入パネル起動処理.
        /// </summary>
        /// <param name="data">0...GP値段、1...プロダクトID、2...マスターデータID</param>
        private void OpenPurchaseBoostItem(int[] data)
        {
            // Calls a method by name on whatever section CMenuMan holds at that moment. That
            // section must have OnClickPurchaseBoostButton taking an int[] in the order price,
            // product ID, master ID.
            CMenuMan.Instance.CurrentSect.CallMethod<int[]>("OnClickPurchaseBoostButton", data);
        }
        #region 各種コールバック
        private void OnClickBoostButton()
        {
            for (int i = 0; i < m_BoostItems.Length; i++)
            {
                // UIButton.current is the button whose click is being handled, so only the
                // matching slot is forwarded.
                if (m_BoostItems[i].Button == UIButton.current)
                {
                    // The ID is stored before the call, so the receiving section can read
                    // PurchaseReadyMasterDataID during its handler.
                    PurchaseReadyMasterDataID = m_BoostItems[i].MasterDataID;
                    // The element order must stay price, product ID, master ID, which is the order
                    // OpenPurchaseBoostItem documents.
                    int[] data = { m_BoostItems[i].Price, m_BoostItems[i].ProductID, this.PurchaseReadyMasterDataID };
                   OpenPurchaseBoostItem(data);
                }
            }
        }
        #endregion
    }
}
