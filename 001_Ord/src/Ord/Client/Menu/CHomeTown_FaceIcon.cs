/*
 * Builds and runs a grid of face icon buttons for a home-town menu. Start registers the scene's
 * template item as entry 0, and SetItemNum clones that template through AddItem until the
 * requested count exists, or hides the surplus when fewer are wanted. SetFaceIconTexture hands out
 * icon names by index and marks the entry whose name matches the current icon. OpenFaceIconMode
 * clears textures and highlights before that happens. Each frame, Update hides items whose world y
 * lies outside ±1.2. Clicks come back from items through SetSelectStatus, which forwards the id to
 * the current menu section.
 */
using Ord.Common;
using Ord.Component;
using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client.Menu
{
    /// <summary>
    /// 選択されているフェイスアイコンの初期化・設定を行う
    /// </summary>
    public class CHomeTown_FaceIcon : MonoBehaviour
    {
        #region 変数
        /// <summary>現在選択されているアイコンID</summary>
        public int m_NowSelectedIconId = 0;
        /// <summary>隊長にしているユニットID</summary>
        public int m_SelectedUnitId = 1;
        /// <summary>生成済みのアイコンの個数</summary>
        private int m_IconNum = 1;
        /// <summary>スクロールバーを表示するアイコンの個数</summary>
        private int m_ScrollBanNum = 28;
        /// <summary>表示するアイコンの個数</summary>
        private int m_ShowNum = int.MaxValue;
        // スプライト全表示用コンポーネント
        public GameObject goFaceIconItem;
        public UIGrid m_UIGrid;
        public UIScrollView m_ScrollView;
        /// <summary>
        /// Keys are contiguous from 0 to m_IconNum-1, because Start adds the template as 0 and
        /// AddItem uses m_IconNum as each new key.
        /// </summary>
        private Dictionary<int, CHomeTown_FaceIconItem> m_dicFaceIconItem = null;
        //フレーム
        private int m_FrameCount = 1;
        //dbg
        public int dbgIconNum = 0;
        #endregion

        #region Unity関数

        private void Awake()
        {
            // Created here rather than in Start so that the dictionary exists before Start adds
            // the template item to it.
            m_dicFaceIconItem = new Dictionary<int, CHomeTown_FaceIconItem>();
        }

        /// <summary>開始処理</summary>
        private void Start()
        {
            CHomeTown_FaceIconItem cCHomeTown_FaceIconItem = goFaceIconItem.GetComponent<CHomeTown_FaceIconItem>();
            cCHomeTown_FaceIconItem.m_Id = 0;
            cCHomeTown_FaceIconItem.m_cHomeTownFaceIcon = this;
            m_dicFaceIconItem.Add(cCHomeTown_FaceIconItem.m_Id, cCHomeTown_FaceIconItem);
        }

        /// <summary>
        /// 1フレームごとの更新処理
        /// </summary>
        private void Update()
        {
            // With m_FrameCount reset to 1, the check below passes on every frame.
            m_FrameCount -= 1;
            if (m_FrameCount <= 0)
            {
                m_FrameCount = 1;
                // The loop starts at 1, so the template item at key 0 is never hidden by this
                // visibility pass.
                for (int i = 1; i < m_dicFaceIconItem.Count-1; i++)
                {
                    var cFaceIconItem = m_dicFaceIconItem[i];
                    if (cFaceIconItem.Trans.position.y >= 1.2f || cFaceIconItem.Trans.position.y <= -1.2f)
                    {
                        cFaceIconItem.gameObject.SetActive(false);
                    }
                    else
                    {
                        // Inside the ±1.2 band an item shows only if its index is below the count
                        // last passed to SetItemNum, so with a show count of 10, item 12 stays
                        // hidden even when in view.
                        cFaceIconItem.gameObject.SetActive(i < m_ShowNum);
                    }
                }
            }
        }
        #endregion

        #region 公開関数
        /// <summary>
        /// アイコン画面を開いたときの反応
        /// </summary>
        public void OpenFaceIconMode()
        {
            foreach (CHomeTown_FaceIconItem cItem in m_dicFaceIconItem.Values)
            {
                cItem.ResetIcon();
                cItem.Select = false;
            }
        }

        /// <summary>
        /// 提供開始キャラのアイコン設定（処理なし）
        /// </summary>
        /// <param name="firstIconName"></param>
        public void SetSelectedIcon( string firstIconName )
        {
        }

        /// <summary>
        /// フェイスアイコン一覧からのアイコンをセットする
        /// </summary>
        /// <param name="iconNames"></param>
        public void SetFaceIconTexture(string[] iconNames, string nowIconName)
        {
            //アイコンを順に設定する
            for (int i = 0; i < iconNames.Length; i++)
            {
                //アイコン名をセット
                m_dicFaceIconItem[i].IconName = iconNames[i];
                //選択されていたアイコンを選択中状態にする
                if (iconNames[i] == nowIconName)
                {
                    m_dicFaceIconItem[i].Select = true;
                    //選択されていたアイコンIDを記憶しておく
                    m_NowSelectedIconId =i;
                }
            }
        }

        /// <summary>
        /// 指定した個数までのアイコンを生成する
        /// </summary>
        /// <param name="num"></param>
        public void SetItemNum(int num)
        {
            m_ShowNum = num;
            if (num > m_IconNum)
            {
                // From the initial m_IconNum of 1, SetItemNum(5) gives iCount 4, creating
                // FaceIcon_001 to FaceIcon_004 and leaving m_IconNum at 5.
                int iCount = num - m_IconNum;
                for (int i = 0; i < iCount; i++)
                {
                    AddItem();
                }
                foreach (CHomeTown_FaceIconItem cItem in m_dicFaceIconItem.Values)
                {
                    cItem.gameObject.SetActive(true);
                }
                // Reposition lays out the new children, which AddItem placed at the grid origin.
                m_UIGrid.Reposition();
            }
            else if (num < m_IconNum)
            {
                foreach (CHomeTown_FaceIconItem cItem in m_dicFaceIconItem.Values)
                {
                    cItem.gameObject.SetActive(false);
                }
               for (int i = 0; i < num; i++)
               {
                   m_dicFaceIconItem[i].gameObject.SetActive(true);
               }
            }
            //指定したスクロールバンの値になると、スクロールができるようにする
            if( m_IconNum > m_ScrollBanNum )
            {
                m_ScrollView.enabled = true;
            }
            else
            {
                m_ScrollView.enabled = false;
            }
        }

        /// <summary>
        /// アイテムの追加を行う
        /// </summary>
        public void AddItem()
        {
            GameObject go = GameObject.Instantiate(goFaceIconItem) as GameObject;
            go.name = string.Format("FaceIcon_{0:D3}", m_IconNum);
            go.transform.parent = m_UIGrid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            CHomeTown_FaceIconItem cItem = go.GetComponent<CHomeTown_FaceIconItem>();
            cItem.m_Id = m_IconNum;
            cItem.m_cHomeTownFaceIcon = this;
            m_dicFaceIconItem.Add(cItem.m_Id, cItem);
            m_IconNum++;
        }

        /// <summary>
        /// 選択状態にする
        /// </summary>
        /// <param name="selectedId"></param>
        public void SetSelectStatus(int selectedId)
        {
            m_NowSelectedIconId = selectedId;
            CMenuMan.Instance.CurrentSect.CallMethod("OnClickFaceIconChange", selectedId);
        }
        #endregion
    }
}
