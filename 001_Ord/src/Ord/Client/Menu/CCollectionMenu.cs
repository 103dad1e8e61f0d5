/*
 * Sets up the collection menu's vertical scroll view, tracks the mouse drag speed each frame, and
 * deletes hometown prefabs on request. GetUIParts, called from Initialize, fills the references
 * that FinalizeCollectionMenu and OnDisable use.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
    public class CCollectionMenu : MonoBehaviour
    {
        private Transform m_tUIRoot = null;
        private Transform m_tCollectionMenu;

        UIScrollView m_scrollView;
        UIScrollBar m_scrollBar;


        private UnityEngine.Collider m_Collider;

        bool m_bOldMouseDown = false;
        float m_fOldMousePosY = 0.0f;
        float m_fScrollMove = 0.0f;

        private void GetUIParts()
        {
            m_tUIRoot = transform.FindChild("UI_CollectionMenu");
            m_scrollView = m_tUIRoot.FindChild("Scroll").GetComponent<UIScrollView>();
            m_scrollBar = m_tUIRoot.FindChild("ScrollBarHeight_Base").GetComponent<UIScrollBar>();
            m_scrollView.movement = UIScrollView.Movement.Vertical;
            m_Collider = m_tUIRoot.FindChild("Scroll/ScrollView").GetComponent<Collider>();
        }

        // Use this for initialization
        void Awake()
        {
        }

        void OnEnable()
        {
        }

        public void Initialize()
        {
            GetUIParts();

            // 常にスクロールバーを上へ
            m_scrollBar.value = 0.0f;
            m_Collider.enabled = true;

            // The notice icon is shown only when unit training has a reward to collect.
            m_tUIRoot.FindChild("Scroll/08_UnitTraining_Sprite/NoticeIcon").gameObject.SetActive(CUnitTrainingData.Instance.CanGetReward());
        }

        public void FinalizeCollectionMenu()
        {
            m_tUIRoot.gameObject.SetActive(false);
            m_Collider.enabled = false;
        }

        void OnDisable()
        {
            m_Collider.enabled = false;
        }

        // Update is called once per frame
        void Update()
        {
            bool bMouseDown = CInputMan.Instance.IsPushing(0);

            // マウスが押されている時はドラッグ
            if (bMouseDown)
            {
                float fMousePos = Input.mousePosition.y;
                if (m_bOldMouseDown)
                {
                    // The speed is the vertical mouse change since the last frame, scaled by frame
                    // time. It is computed only when the button was also down last frame, so a
                    // fresh press does not cause a jump.
                    m_fScrollMove = (fMousePos - m_fOldMousePosY) * Time.deltaTime * 0.05f;
                }
                m_fOldMousePosY = fMousePos;
            }
            // The value decays to 80% every frame, so after release it fades toward zero.
            m_fScrollMove *= 0.8f;

            m_bOldMouseDown = bMouseDown;
        }

        public void FadeTitle()
        {
            // Does nothing when no startup loader instance exists.
            if (CStartUpLoad.Instance != null)
            {
                CStartUpLoad.Instance.DeleteHometownPrefabs();
            }
        }
    }
}
