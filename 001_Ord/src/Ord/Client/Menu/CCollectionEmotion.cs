/*
 * Lets the player pick three emotions for their profile from a scrolling grid of every emotion
 * master entry except ID 1. Initialize reads the current three from the player data, shows them on
 * the slot buttons and requests emotion data from the server. Update waits until the connection is
 * no longer online and then builds the grid. A slot button selects which of the three positions to
 * edit, and OnEmotion puts the chosen grid entry into that slot and moves the grid highlight.
 * Submit sends the three IDs back, and slot and grid clicks are ignored while a request is
 * pending.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Common;
using Ord.Client.PlayerData;

namespace Ord.Client.Menu
{
    public class CCollectionEmotion : MonoBehaviour
    {
        /// <summary>
        /// Index 0 to 2 of the slot being edited; -1 makes OnEmotion do nothing. Initialize sets it
        /// to 0.
        /// </summary>
        private int m_iSelectedSlot = -1;
        /// <summary>
        /// Emotion master IDs in grid order; each grid object's name and CEmotion id are its index
        /// in this list.
        /// </summary>
        private List<int> m_LiEmotionIDs;

        /// <summary>
        /// True while a server request is outstanding. It blocks slot and emotion clicks and is
        /// cleared by Update.
        /// </summary>
        public bool m_bServerConnect = false;
        /// <summary>
        /// The emotion master IDs chosen for the three slots, which are the values Submit sends.
        /// </summary>
        private int[] m_iSelectedEmotions;
        bool m_bWaitSubmitEmotion;
        bool m_bWaitGetEmotion;

        Transform m_tUIRoot = null;
        UnityEngine.GameObject[] m_gSelectionFrames;
        UIButton[] m_cEmotionSlotButtons;
        GameObject m_gBaseEmotion;
        Transform m_tScrollContainer;
        UIPanel m_cScrollViewPanel;
        UIScrollBar m_cScrollBar;
        UIScrollView m_cScrollView;
        /// <summary>
        /// With fewer than this many emotions, dragging the grid is turned off.
        /// </summary>
        private int ScrollNum = 13;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // A request counts as finished once the connection reports it is not online; only the
            // fetch path builds the grid.
            if (m_bServerConnect && !CCLConnect.Instance.IsOnline)
            {
                if (m_bWaitGetEmotion)
                {
                    CreateEmotionUI();
                    m_bWaitGetEmotion = false;
                    m_bServerConnect = false;
                }
                if (m_bWaitSubmitEmotion)
                {
                    m_bServerConnect = false;
                }
            }
        }

        private void CreateEmotionUI()
        {
            MEmotionMasterData EmotionMData;
            // Margin is the grid height: three entries per row and 100 units per row, rounded up.
            // With 7 emotions, (7+2)/3 = 3 rows, so Margin is 300.
            int Margin = ((m_LiEmotionIDs.Count + 2) / 3) * 100;
            float Height = m_cScrollViewPanel.GetViewSize().y;
            if (m_LiEmotionIDs.Count < ScrollNum)
            {
                m_tUIRoot.FindChild("ScrollBack/BG").GetComponent<UIDragScrollView>().enabled = false;
            }
            else
            {
                m_tUIRoot.FindChild("ScrollBack/BG").GetComponent<UIDragScrollView>().enabled = true;
            }
            for (int i = 0; i < m_LiEmotionIDs.Count; i++)
            {
                MEmotionMaster.Instance.TryGetMasterData(m_LiEmotionIDs[i], out EmotionMData);
                GameObject gObj;
                if (CPrefabLoader.Instance != null) gObj = CPrefabLoader.Instance.Spawn(m_gBaseEmotion);
                else gObj = (GameObject)GameObject.Instantiate(m_gBaseEmotion);

                gObj.transform.parent = m_tScrollContainer;
                gObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                gObj.GetComponent<UIButton>().normalSprite = EmotionMData.Emotion_id;
                // The name is the list index, and OnEmotion finds grid objects by this name.
                gObj.name = i.ToString();
                // Columns sit at x -100, 0 and 100, and rows are 100 apart starting at Margin/2.
                // With 7 emotions, index 0 is at (-100, 150) and index 4 at (0, 50).
                gObj.transform.localPosition = new Vector3((float)(100 * (i % 3) - 100), (float)((i / 3) * -100 + Margin / 2), 0.0f);
                gObj.GetComponent<CEmotion>().id = i;
                if (m_LiEmotionIDs.Count < ScrollNum)
                {
                    gObj.GetComponent<UIDragScrollView>().enabled = false;
                }
                else
                {
                    gObj.GetComponent<UIDragScrollView>().enabled = true;
                }
                gObj.SetActive(true);

                EventDelegate.Set(gObj.GetComponent<UIButton>().onClick, gObj.GetComponent<CEmotion>().OnClickFunction);
                // Each entry is first given the unselected look. The loop below greys, disables
                // and frames it if any slot holds its ID.
                gObj.GetComponent<UIButton>().enabled = true;
                gObj.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f);
                gObj.transform.FindChild("SelectionFrame").gameObject.SetActive(false);

                // 選択状態更新
                for (int l = 0; l < 3; ++l)
                {
                    if (m_iSelectedEmotions[l] == m_LiEmotionIDs[i])
                    {
                        gObj.GetComponent<UIButton>().enabled = false;
                        gObj.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f);
                        gObj.transform.FindChild("SelectionFrame").gameObject.SetActive(true);
                    }
                }
            }
            // Toggling the panel off and on here is also what makes it visible again after
            // Initialize hid it.
            m_cScrollBar.value = 0.0f;
            m_cScrollViewPanel.gameObject.SetActive(false);
            m_cScrollViewPanel.gameObject.SetActive(true);
            // スクロールバーをリセットすると、人のいないところまでスクロールバーが動いてしまうので、強引にスクロールバーを更新
            m_cScrollView.ResetPosition();
        }


        /// <summary>
        /// Removes every grid object; the children are collected first so the container's child
        /// list does not change while it is being enumerated.
        /// </summary>
        public void FinalizeEmotion()
        {
            List<GameObject> dlList = new List<GameObject>();
            foreach (Transform go in m_tScrollContainer)
            {
                dlList.Add(go.gameObject);
            }
            foreach (GameObject go in dlList)
            {
                if (CPrefabLoader.Instance != null)
                    CPrefabLoader.Instance.Despawn(go.gameObject);
                else
                    Destroy(go.gameObject);
            }
        }

        private void GetUIs()
        {
            m_tUIRoot = transform.FindChild("UI_Emotion");

            m_gSelectionFrames = new UnityEngine.GameObject[3];
            m_gSelectionFrames[0] = m_tUIRoot.FindChild("EmotionSlot/0/SelectionFrame").gameObject;
            m_gSelectionFrames[1] = m_tUIRoot.FindChild("EmotionSlot/1/SelectionFrame").gameObject;
            m_gSelectionFrames[2] = m_tUIRoot.FindChild("EmotionSlot/2/SelectionFrame").gameObject;

            m_cEmotionSlotButtons = new UIButton[3];
            m_cEmotionSlotButtons[0] = m_tUIRoot.FindChild("EmotionSlot/0").GetComponent<UIButton>();
            m_cEmotionSlotButtons[1] = m_tUIRoot.FindChild("EmotionSlot/1").GetComponent<UIButton>();
            m_cEmotionSlotButtons[2] = m_tUIRoot.FindChild("EmotionSlot/2").GetComponent<UIButton>();

            m_gBaseEmotion = m_tUIRoot.FindChild("ScrollBack/ScrollView/Scroll/Emotion").gameObject;
            m_tScrollContainer = m_tUIRoot.FindChild("ScrollBack/ScrollView/Scroll/Container");

            m_cScrollViewPanel = m_tUIRoot.Find("ScrollBack/ScrollView").GetComponent<UIPanel>();
            m_cScrollBar = m_tUIRoot.FindChild("ScrollBarHeight_Base").GetComponent<UIScrollBar>();
            m_cScrollView = m_tUIRoot.FindChild("ScrollBack/ScrollView").GetComponent<UIScrollView>();
        }

        public void Initialize()
        {
            // 保持しているマスターデータを取得
            m_LiEmotionIDs = new List<int>();
            List<int> ids = new List<int>(MEmotionMaster.Instance.GetIDs());
            foreach (var id in ids)
            {
                // ID 1 is left out of the selectable list.
                if (id != 1)
                {
                    m_LiEmotionIDs.Add(id);
                }
            }

            GetUIs();
            m_tUIRoot.gameObject.SetActive(true);

            CProfileDetail profile = new CProfileDetail();
            profile.SetPacket(CCLConnect.Listener.PlayerData);
            m_iSelectedEmotions = new int[3];
            m_iSelectedEmotions[0] = profile.Emotion1;
            m_iSelectedEmotions[1] = profile.Emotion2;
            m_iSelectedEmotions[2] = profile.Emotion3;

            {
                MEmotionMasterData EmotionMData;
                for (int i = 0; i < 3; i++)
                {
                    // The slot sprites show the saved emotions. All slot frames are cleared here,
                    // and slot 0's frame is turned on below.
                    MEmotionMaster.Instance.TryGetMasterData(m_iSelectedEmotions[i], out EmotionMData);
                    m_cEmotionSlotButtons[i].normalSprite = EmotionMData.Emotion_id;
                    m_gSelectionFrames[i].SetActive(false);
                }
            }

            // The grid is not built here; Update builds it when this request completes, and clicks
            // are ignored until then.
            m_bServerConnect = true;
            m_bWaitGetEmotion = true;
            CCLConnect.Instance.ConnectGetEmotionData();

            // 初期選択状態
            m_iSelectedSlot = 0;
            m_gSelectionFrames[0].SetActive(true);

            // 常にスクロールバーを上へ
            m_cScrollBar.value = 0.0f;
            // The panel stays hidden until CreateEmotionUI turns it back on.
            m_cScrollViewPanel.gameObject.SetActive(false);

            EventDelegate.Set(m_cEmotionSlotButtons[0].onClick, OnSelectedEmotion0);
            EventDelegate.Set(m_cEmotionSlotButtons[1].onClick, OnSelectedEmotion1);
            EventDelegate.Set(m_cEmotionSlotButtons[2].onClick, OnSelectedEmotion2);
        }

        private void GoShop()
        {
            CLogMan.Log("ショップへ行きます");
        }

        private void OnSelectedEmotion0()
        {
            OnSelectedEmotion(0);
        }

        private void OnSelectedEmotion1()
        {
            OnSelectedEmotion(1);
        }

        private void OnSelectedEmotion2()
        {
            OnSelectedEmotion(2);
        }

        /// <summary>
        /// Ignored while a request is pending. Otherwise it moves the frame to slot x, which
        /// becomes the target of the next OnEmotion.
        /// </summary>
        private void OnSelectedEmotion(int x)
        {
            if (m_bServerConnect)
                return;
            m_iSelectedSlot = x;
            // 消す
            for (int i = 0; i < 3; ++i)
            {
                m_gSelectionFrames[i].SetActive(false);
            }
            // 表示
            m_gSelectionFrames[x].SetActive(true);
        }

        /// <summary>
        /// id is both an index into m_LiEmotionIDs and the grid object's name. For example, if slot
        /// 1 holds the ID at index 3 and the player picks index 5, object 3 is re-enabled and
        /// unframed, slot 1 takes the ID at index 5, object 5 is framed and disabled, and slot 1's
        /// sprite is updated.
        /// </summary>
        public void OnEmotion(int id)
        {
            if (m_bServerConnect)
                return;
            if (m_iSelectedSlot != -1)
            {
                // 近い古い選択状態を消し、
                for (int i = 0; i < m_LiEmotionIDs.Count; ++i)
                {
                    // The match is by ID, because the slot stores an emotion ID rather than a grid
                    // index.
                    if (m_iSelectedEmotions[m_iSelectedSlot] == m_LiEmotionIDs[i])
                    {
                        GameObject EmotionObj = m_tScrollContainer.FindChild(i.ToString()).gameObject;
                        EmotionObj.GetComponent<UIButton>().enabled = true;
                        EmotionObj.transform.FindChild("SelectionFrame").gameObject.SetActive(false);
                    }
                }

                // 新しい選択IDを枠に登録
                m_iSelectedEmotions[m_iSelectedSlot] = m_LiEmotionIDs[id];
                // 新しい選択状態を反映
                GameObject EmotionObj2 = m_tScrollContainer.FindChild(id.ToString()).gameObject;
                EmotionObj2.transform.FindChild("SelectionFrame").gameObject.SetActive(true);
                EmotionObj2.GetComponent<UIButton>().enabled = false;

                // エモ画像を更新
                MEmotionMasterData EmotionMData;
                MEmotionMaster.Instance.TryGetMasterData(m_LiEmotionIDs[id], out EmotionMData);
                m_cEmotionSlotButtons[m_iSelectedSlot].normalSprite = EmotionMData.Emotion_id;
            }
        }

        public void Submit()
        {
            // The pending flags are set before the request goes out, so clicks stay blocked until
            // Update sees the connection finish.
            m_bServerConnect = true;
            m_bWaitSubmitEmotion = true;
            CCLConnect.Instance.ConnectUpdateEmotion(m_iSelectedEmotions[0], m_iSelectedEmotions[1], m_iSelectedEmotions[2]);
            CLogMan.Log(m_iSelectedEmotions[0] + " " + m_iSelectedEmotions[1] + " " + m_iSelectedEmotions[2]);
        }
    }
}
