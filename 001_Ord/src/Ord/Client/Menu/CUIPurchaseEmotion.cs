/*
 * Runs a scrollable list of purchasable emotions built from one template row. Awake finds the
 * scroll view, grid and template Item00 under a fixed hierarchy and registers the template as row
 * 0. RegisterEmotionPurchaseData reuses existing rows, clones the template when more are needed
 * and hides the surplus. A click forwards the row's Id, which equals its list index, to the
 * current menu section.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Ord.Common.Enum;
using Ord.Client.Render;
using Ord.Common;

namespace Ord.Client.Menu
{
    public class CUIPurchaseEmotion : MonoBehaviour
    {
        #region struct
        /// <summary>
        /// Caches the components of one row so they are looked up once.
        /// </summary>
        private class CEmotionItem
        {
            public int Id;
            public GameObject gameObj;
            public UIEventTrigger trig;
            public UISprite sprite;
            public UILabel priceLabel;
        }
        #endregion

        private List<CEmotionItem> m_EmotionItemList;
        private GameObject m_goEmotionTemp;

        private UIGrid m_Grid;
        private UIScrollView m_ScrollView;

        void Awake()
        {
            // The child paths are fixed; if the prefab hierarchy lacks one, these lines throw.
            m_ScrollView = transform.FindChild("UI_PurchaseEmotion/EmotionScrollView/ScrollView").GetComponent<UIScrollView>();
            m_goEmotionTemp = m_ScrollView.transform.FindChild("Items/Item00").gameObject;
            m_Grid = m_ScrollView.transform.FindChild("Items").GetComponent<UIGrid>();

            m_EmotionItemList = new List<CEmotionItem>();
            CEmotionItem item = new CEmotionItem();
            item.gameObj = m_goEmotionTemp;
            item.Id = 0;
            SetEmotionListVariable(item);
            m_EmotionItemList.Add(item);
        }

        void Update()
        {

        }

        /// <summary>
        /// Hides every row, the template included.
        /// </summary>
        public void ResetData()
        {
            for (int i = 0; i < m_EmotionItemList.Count; i++)
            {
                m_EmotionItemList[i].gameObj.SetActive(false);
            }
        }
        /// <summary>
        /// price is read at the same index as emos, so it must be at least as long. With 3 rows and
        /// 5 emotions, rows 0-2 are refreshed and shown and 2 clones are added; with 5 rows and 2
        /// emotions, rows 2-4 are hidden.
        /// </summary>
        public void RegisterEmotionPurchaseData(int[] emos, int[] price)
        {
            if (emos.Length > 0)
            {
                for (int i = 0; i < emos.Length; i++)
                {
                    if (m_EmotionItemList.Count > i)
                    {
                        m_EmotionItemList[i].gameObj.SetActive(true);
                        m_EmotionItemList[i].sprite.spriteName = CRenderDef.GetEmotionEnum2SpriteName((eEMOTION)emos[i]);
                        m_EmotionItemList[i].priceLabel.text = price[i].ToString();
                    }
                    else
                    {
                        CEmotionItem item = AppendEmotionListData();
                        // The grid is laid out again after each clone so the new row is placed
                        // correctly.
                        m_Grid.Reposition();
                        item.sprite.spriteName = CRenderDef.GetEmotionEnum2SpriteName((eEMOTION)emos[i]);
                        item.priceLabel.text = price[i].ToString();
                    }
                }
                if (m_EmotionItemList.Count > emos.Length)
                {
                    for (int i = emos.Length; i < m_EmotionItemList.Count; i++)
                    {
                        m_EmotionItemList[i].gameObj.SetActive(false);
                    }
                }
            }
            else
            {
                // With an empty array, only the template row is hidden here.
                m_goEmotionTemp.SetActive(false);
            }
            // Scrolls back to the start after the contents change.
            m_ScrollView.ResetPosition();
        }

        private CEmotionItem AppendEmotionListData()
        {
            CEmotionItem item = new CEmotionItem();
            // The clone goes under the template's parent and is named from its index, e.g. Item03;
            // Id is that index, taken before the row is added.
            item.gameObj = Instantiate(m_goEmotionTemp) as GameObject;
            CRenderDef.AddChild(m_goEmotionTemp.transform.parent, item.gameObj.transform, string.Format("Item{0:D2}", m_EmotionItemList.Count));
            item.Id = m_EmotionItemList.Count;
            
            SetEmotionListVariable(item);
            m_EmotionItemList.Add(item);
            return item;
        }

        private void SetEmotionListVariable(CEmotionItem item)
        {
            item.trig = item.gameObj.transform.FindChild("Button").GetComponent<UIEventTrigger>();
            // All rows share one handler, which finds the clicked row through
            // UIEventTrigger.current.
            EventDelegate.Add(item.trig.onClick, new EventDelegate.Callback(OnClickEmotionItem));
            item.sprite = item.gameObj.transform.FindChild("Sprite").GetComponent<UISprite>();
            item.priceLabel = item.gameObj.transform.FindChild("Label_Price").GetComponent<UILabel>();
        }

        public void OnClickEmotionItem()
        {
            foreach (CEmotionItem item in m_EmotionItemList)
            {
                if (item.trig == UIEventTrigger.current)
                {
                    // Calls the method named OnClickArticleEmotion on the current section by name,
                    // passing the row Id; the section must define it.
                    CMenuMan.Instance.CurrentSect.CallMethod<int>("OnClickArticleEmotion", item.Id);
                }
            }
        }
    }
}
