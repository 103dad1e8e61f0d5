/*
 * Shows the scroll bar and allows scrolling only when enough items are active. Awake hides the
 * ScrollBar child and disables the BoxCollider. Update counts the active children of
 * ScrollView/Items each frame. When that count changes, it turns the bar and collider on once the
 * count reaches m_ScrollCount and off below it.
 */
using UnityEngine;

namespace Ord.Client.Render.Tool
{
	public class CNGUIScrollViewController : MonoBehaviour
	{
        /// <summary>
        /// Inclusive threshold: with 5, four active items leave scrolling off and a fifth turns it
        /// on.
        /// </summary>
        public int m_ScrollCount;

        private int m_ItemsCount;

        private Transform m_ItemsParent;

        private BoxCollider m_BoxCol; // コライダーを切らないとスクロールできてしまう

        private bool m_isScrollEnable;

        void Awake()
        {
            m_ItemsParent = transform.FindChild("ScrollView/Items").transform;

            transform.FindChild("ScrollBar").gameObject.SetActive(false);

            m_BoxCol = GetComponent<BoxCollider>();
            m_BoxCol.enabled = false;

            // スクロールが許可されているかどうか
            m_isScrollEnable = false;
        }

        void OnEnable()
        {
            // Returns the scroll view to its start each time this object is enabled.
            transform.FindChild("ScrollView").GetComponent<UIScrollView>().ResetPosition();
        }

        void Update()
        {
            int count = 0;

            // 現在のアイテム数をカウント
            foreach (Transform item in m_ItemsParent)
            {
                // activeInHierarchy also treats an item as inactive when one of its parents is
                // inactive.
                if (item.gameObject.activeInHierarchy)
                {
                    count++;
                }
            }

            // 前のアイテム数と現在のアイテム数が異なっている場合処理継続
            if (m_ItemsCount != count)
            {
                m_ItemsCount = count;

                // 現在のアイテム数が基準スクロール数より多い場合、ScrollBarを表示する
                if (m_ItemsCount >= m_ScrollCount)
                {
                    transform.FindChild("ScrollBar").gameObject.SetActive(true);
                    m_BoxCol.enabled = true;
                }
                // 現在のアイテム数が基準スクロール数以下の場合、ScrollBarを表示しない
                else if (m_ItemsCount < m_ScrollCount)
                {
                    transform.FindChild("ScrollBar").gameObject.SetActive(false);
                    m_BoxCol.enabled = false;
                }
            }
        }
	}
}
