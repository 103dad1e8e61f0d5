/*
 * Drives a scrolling NGUI list of rival rows for the current page mode: follows, followers or
 * blocked players. RequestList clears the old rows, sends FollowCheck for the mode and enters
 * WAIT_LIST. Each frame, Update polls CCLConnect and, once the request is no longer online, reads
 * the god-level limit, shows the count and spawns one CRivalFollower row per entry in CreateList.
 * The rows call back into this component. ExpandFollowList appends later pages, ViewRival and
 * HideRival switch rows on and off by index, and OnClickBlackPlayer starts an unblock that runs
 * through WAIT_WHITE and WAIT_ICONREFRESH. m_bWait is a busy flag shared with the rows, so a new
 * page is only requested while no other list request is pending, and SetPlayerPageMode has to be
 * called before RequestList.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Ord.Client.PlayerData;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.Packet;

namespace Ord.Client.Menu
{
    /*
　   * 
　   * FollowListの制御スクリプト
　   * 
　   */

    public class CRivalFollowList : MonoBehaviour
    {
        //●一覧の状態
        public enum FollowListMode : int
        {
           NO_WAIT,     //放置
           WAIT_LIST,    //リスト取得待ち
           /// <summary>
           /// Set by WaitFollow and cleared by DoneFollow. Update has no work for this state, so it
           /// only marks that a row's follow or unfollow request is pending.
           /// </summary>
           WAIT_FOLLOW,  //ボタンによる状態更新があったのでListに反映処理
           WAIT_EXPAND,  //対象フォロワーリストの拡張開示待ち
           WAIT_WHITE,   //ブラックからの解放完了
           WAIT_ICONREFRESH, //戻り
        }

        //●フォロー一覧モード
        ePlayerPageMode Mode;
        /// <summary>
        /// Polling state read by Update. Each wait state ends when CCLConnect reports the request
        /// finished, through IsOnline or IsOnline2 being false.
        /// </summary>
        FollowListMode m_eFollowListMode = FollowListMode.NO_WAIT;
        //●フォロー一覧
        public List<CRivalData> m_RivalDataList;
        //●拡張フォロー一覧
        public List<CRivalData> m_ExpandRivalDataList;
        //●管理リスト
        private List<GameObject> m_RivalList;

        //●選択対象
        public GameObject selectedView;

        //●UIルート
        Transform m_tUIRoot;
        //●ポップアップ
        CPopupPanel m_cPopup;
        //●ClampClipContent
        BoxCollider m_cScrollCollider;
        //●リストのTransform
        Transform m_tList;
        UIPanel m_cPanel;
        //●ブラック解除確認パネル
        GameObject m_gQuestion;

        /// <summary>
        /// Index of the last row spawned. WAIT_EXPAND continues both numbering and vertical
        /// placement from lastIndex + 1.
        /// </summary>
        int lastIndex;
        /// <summary>
        /// Total entries shown as the count label's numerator. AddFollowNum changes it only in
        /// FOLLOWS mode, and ExpandFollowList requests nothing for offsets at or past it.
        /// </summary>
        public int nowListNum;
        public bool DetailView;
        /// <summary>
        /// maxFollowList is the follow limit taken from the god-level master and read by rows
        /// through GetFollowLimit. maxListNum is the label's denominator, which depends on the
        /// mode.
        /// </summary>
        int maxFollowList;
        int maxListNum;
        /// <summary>
        /// Busy flag shared with the rows. Rows only trigger paging while it is false, and it is
        /// set true from the start of a list, expand or unblock request until Update completes that
        /// request.
        /// </summary>
        bool m_bWait;

        /// <summary>
        /// Number of spawned rows. Rows compare their index against this minus one to recognise the
        /// last row.
        /// </summary>
        public int GetRivalNum()
        {
            return m_RivalList.Count;
        }

        public int GetFollowLimit()
        {
            return maxFollowList;
        }

        public void SetWait(bool b)
        {
            m_bWait = b;
        }

        public bool isWait()
        {
            return m_bWait;
        }

        /// <summary>
        /// Player id picked in OnClickBlackPlayer, -1 until then. It is sent with both the unblock
        /// request and the follow-up rival data request.
        /// </summary>
        int TargetBlackID = -1;

        // Use this for initialization
        void Start()
        {
            // Caches the UI parts first, because everything below and every later call uses the
            // cached transforms.
            GetUIParts();
            m_tUIRoot.gameObject.SetActive(true);
            m_tList.GetComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
            m_RivalList.Clear();
        }

        public void GetUIParts()
        {
            m_tUIRoot = transform.FindChild("Following_Followers_List");
            m_cPopup = m_tUIRoot.FindChild("PopupPanel").GetComponent<CPopupPanel>();
            m_cScrollCollider = m_tUIRoot.FindChild("ScrollControll").GetComponent<BoxCollider>();
            m_tList = m_tUIRoot.FindChild("List");
            m_cPanel = m_tList.GetComponent<UIPanel>();
            m_gQuestion = m_tUIRoot.FindChild("Question").gameObject;

            //ソートパーツ削除
            m_tUIRoot.FindChild("Sort").gameObject.SetActive(false);

            // EventDelegate.Set replaces the handlers already on the button, so calling GetUIParts
            // again does not stack duplicate callbacks.
            EventDelegate.Set(m_tUIRoot.FindChild("Question/Panel/YES").GetComponent<UIButton>().onClick,OnClickWhiteYes);
            EventDelegate.Set(m_tUIRoot.FindChild("Question/Panel/NO").GetComponent<UIButton>().onClick, OnClickWhiteNo);
        }

        // Update is called once per frame
        void Update()
        {
            // Keeps the clip offset equal to the negated list position, so the clipping window
            // stays put while the list scrolls. For example, a list at y=200 gives a clipOffset of
            // y=-200, the same pair CreateList sets.
            m_cPanel.clipOffset = -(Vector2)m_tList.localPosition;
            switch (m_eFollowListMode)
            {
                case FollowListMode.NO_WAIT:
                    break;

                case FollowListMode.WAIT_LIST:
                    // The list request counts as finished once the connection is no longer online.
                    // Only then are the list limits and rows built.
                    if (CCLConnect.Instance.IsOnline == false)
                    {
                        CProfileDetail ProfDetail = new CProfileDetail();
                        ProfDetail.SetPacket(CCLConnect.Listener.PlayerData);

                        //神Lvによる表示数の変更と表示数の取得
                        int GodLv = ProfDetail.GodLevel;
                        MGodLevelMasterData ApplyGodData;

                        MGodLevelMaster.Instance.TryGetMasterData(GodLv, out ApplyGodData);
                        // Rivall_add is used both as the follow limit and, in FOLLOWS mode, as the
                        // label denominator. A value of 30 shows "n/30" for follows, while
                        // followers show "n/99999" and blocked players "n/999".
                        maxFollowList = (int)ApplyGodData.Rivall_add;
                        switch (Mode)
                        {
                            case ePlayerPageMode.FOLLOWS:
                                maxListNum = (int)ApplyGodData.Rivall_add;
                                break;
                            case ePlayerPageMode.FOLLOWER:
                                maxListNum = 99999;
                                break;
                            case ePlayerPageMode.BLACK:
                                maxListNum = 999;
                                break;
                        }
                        // The label is updated before the rows are built, using nowListNum as it
                        // stands at this point.
                        ViewListNum();

                        CreateList();
                        m_eFollowListMode = FollowListMode.NO_WAIT;
                        SetWait(false);
                    }
                    break;

                case FollowListMode.WAIT_EXPAND:
                    // Appends rows for m_ExpandRivalDataList after the existing ones. That list is
                    // filled by the ExpandRivalList request sent in ExpandFollowList.
                    if (CCLConnect.Instance.IsOnline == false)
                    {
                        try
                        {
                            GameObject RivalPrefab = m_tUIRoot.FindChild("List/Rival").gameObject;
                            // Numbering continues from the last row. With rows 0 to 11 present,
                            // lastIndex is 11, so the first new row gets index 12 and y = -125 *
                            // 12 = -1500.
                            int InstanceIndex = lastIndex + 1;
                            for (int i = 0; i < m_ExpandRivalDataList.Count; i++)
                            {
                                GameObject PopupInstance;
                                if (CPrefabLoader.Instance != null)
                                {

                                    PopupInstance = CPrefabLoader.Instance.Spawn(RivalPrefab);
                                }
                                else
                                {
                                    PopupInstance = Instantiate(RivalPrefab) as GameObject;
                                }
                                CRivalFollower Follower = PopupInstance.GetComponent<CRivalFollower>();
                                Follower.GetUIParts();
                                // The row stays inactive while it is parented and configured.
                                // Unlike CreateList, which only activates the first 24, every
                                // appended row is activated at the end.
                                PopupInstance.SetActive(false);
                                PopupInstance.transform.parent = m_tList;
                                PopupInstance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                                PopupInstance.transform.localPosition = new Vector3(0, -125 * (InstanceIndex), 0);
                                Follower.SetMode(Mode);
                                Follower.OutOfScreen = false;
                                if (Mode == ePlayerPageMode.BLACK)
                                {
                                    Follower.SetBlackMode(true);
                                }
                                else
                                {
                                    Follower.SetBlackMode(false);
                                }

                                if (m_ExpandRivalDataList[i] != null)
                                {
                                    // The row's back-reference points at this component, which it
                                    // uses for paging, visibility and follow callbacks.
                                    Follower.rivalFollowList = GetComponent<CRivalFollowList>();
                                    Follower.index = InstanceIndex;
                                    Follower.SetRivalData(m_ExpandRivalDataList[i]);
                                }

                                PopupInstance.SetActive(true);
                                m_RivalList.Add(PopupInstance);

                                lastIndex = InstanceIndex;
                                InstanceIndex++;
                            }

                            m_eFollowListMode = FollowListMode.NO_WAIT;
                            SetWait(false);
                        }
                        catch
                        {
                            // Any exception during spawning ends the expand state and shows a
                            // connection error. Rows already added before the failure remain in
                            // m_RivalList.
                            CLogMan.Log("!!Error!!  Expand FollowList");
                            m_eFollowListMode = FollowListMode.NO_WAIT;

                            CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.SEND_ERROR, eERROR_PROCESS_B.DELETE_WINDOW);
                        }
                    }
                    break;

                case FollowListMode.WAIT_WHITE:
                    // The unblock request is tracked through IsOnline2. When it finishes, this
                    // asks for the unblocked player's rival data so the row can show the new
                    // relation.
                    if (CCLConnect.Instance.IsOnline2 == false)
                    {
                        m_eFollowListMode = FollowListMode.WAIT_ICONREFRESH;
                        CCLConnect.Instance.RequestRivalData(TargetBlackID);
                    }
                    break;
                case FollowListMode.WAIT_ICONREFRESH:
                    // Takes the row out of black mode and sets its follow icon from the fetched
                    // relation. FOLLOWER means followed only, and every other relation means
                    // neither side follows. selectedView was set by the row's OnClickBlackFace.
                    if (CCLConnect.Instance.IsOnline2 == false)
                    {
                        if (selectedView != null) 
                        {
                            selectedView.GetComponent<CRivalFollower>().SetBlackMode(false);
                        }
                        switch (CCLConnect.Instance.RivalData.Relation)
                        {
                            case eRivalStatus.FOLLOWER:
                                selectedView.GetComponent<CRivalFollower>().SetFollow(false);
                                selectedView.GetComponent<CRivalFollower>().SetFollowed(true);
                                break;
                            default:
                                selectedView.GetComponent<CRivalFollower>().SetFollow(false);
                                selectedView.GetComponent<CRivalFollower>().SetFollowed(false);
                                break;
                        }
                        selectedView.GetComponent<CRivalFollower>().RefleshFollowIcon();
                        m_eFollowListMode = FollowListMode.NO_WAIT;
                        SetWait(false);
                    }
                    break;
                default:
                    break;
            }
        }

        public void ClearData()
        {
            // Only the count label is cleared. The rows and data lists stay as they are.
            ClearListNum();
        }

        private void ClearListNum()
        {
            transform.FindChild("Following_Followers_List/Login/Num").GetComponent<UILabel>().text = string.Empty;
        }

        //フォロワー数の表示
        public void ViewListNum()
        {
            // Shows now/max, for example "12/30" when 12 of 30 follow slots are used.
            m_tUIRoot.FindChild("Login/Num").GetComponent<UILabel>().text = nowListNum.ToString() + "/" + maxListNum.ToString();
        }

        //フォロー一覧の数の変更
        public void AddFollowNum(int x)
        {
            // x may be negative to decrease the count. Calls in the follower and blocked modes
            // change nothing.
            if (Mode == ePlayerPageMode.FOLLOWS)
            {
                nowListNum += x;
                ViewListNum();
            }
        }

        public void SetPlayerPageMode(ePlayerPageMode PlayerpageMode)
        {
            Mode = PlayerpageMode;
        }

        public void WaitFollow()
        {
            // Called by a row when it sends a follow or unfollow request. DoneFollow resets the
            // state once that row sees the request finish.
            m_eFollowListMode = FollowListMode.WAIT_FOLLOW;
        }

        public void DoneFollow()
        {
            m_eFollowListMode = FollowListMode.NO_WAIT;
        }


        public void RequestList()
        {
            // Marks the list busy, so rows do not start paging until Update has built the new list
            // in WAIT_LIST.
            SetWait(true);
            m_RivalDataList = new List<CRivalData>();
            m_RivalDataList.Clear();
            // The row list is recreated before RemoveList runs, because RemoveList clears
            // m_RivalList.
            m_RivalList = new List<GameObject>();
            m_RivalList.Clear();
            RemoveList();
            // The mode must already be set through SetPlayerPageMode. Any other value only logs
            // and still enters WAIT_LIST.
            switch (Mode)
            {
                case ePlayerPageMode.FOLLOWS:
                    CCLConnect.Instance.FollowCheck(ePlayerPageMode.FOLLOWS);
                    break;

                case ePlayerPageMode.FOLLOWER:
                    CCLConnect.Instance.FollowCheck(ePlayerPageMode.FOLLOWER);
                    break;

                case ePlayerPageMode.BLACK:
                    CCLConnect.Instance.FollowCheck(ePlayerPageMode.BLACK);
                    break;

                default:
                    CLogMan.Log("★ここにはたどり着かないはず");
                    break;
            }
            //リスト取得待ちへ
            m_eFollowListMode = FollowListMode.WAIT_LIST;
        }

        /// <summary>
        /// offset is the index of the first entry to fetch, which rows pass as their index + 12.
        /// With nowListNum 20 and offset 24 there is nothing more to load, so the busy flag is
        /// released and no request is sent.
        /// </summary>
        public void ExpandFollowList(int offset)
        {
            if (nowListNum <= offset)
            {
                SetWait(false);
                return;
            }
            m_ExpandRivalDataList = null;
            try
            {
                m_ExpandRivalDataList = new List<CRivalData>();
            }
            catch
            {
                m_ExpandRivalDataList = null;
                CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.SEND_ERROR, eERROR_PROCESS_B.DELETE_WINDOW);
                return;
            }

            // The state is set before the request is sent, so the next Update polls for its
            // completion.
            m_eFollowListMode = FollowListMode.WAIT_EXPAND;
            CCLConnect.Instance.ExpandRivalList(Mode, offset);
        }

        /*
        *  CreateList
        */

        void CreateList()
        {
            // Clears any leftover popup, then resets the scroll to the top: list y=200 paired with
            // clipOffset y=-200, which matches the relation Update maintains.
            m_cPopup.Off();

            m_tList.localPosition = new Vector3(0.0f, 200.0f, 0.0f);
            m_cPanel.clipOffset = new Vector2(0.0f, -200.0f);

            RemoveList();
            // Numbering restarts at zero, so a later expand continues after the rows built here.
            lastIndex = 0;
            GameObject RivalPrefab = m_tUIRoot.FindChild("List/Rival").gameObject;

            int RivalNum = m_RivalDataList.Count;

            // An empty list shows a mode-specific message in the popup. The method still
            // continues, so follower bookkeeping and the scroll collider are handled as well.
            if (RivalNum == 0)
            {
                switch ((int)Mode)
                {
                    case (int)ePlayerPageMode.FOLLOWS:
                        m_cPopup.Popup(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 110));
                        break;

                    case (int)ePlayerPageMode.FOLLOWER:
                        m_cPopup.Popup(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 111));
                        break;

                    case (int)ePlayerPageMode.BLACK:
                        m_cPopup.Popup(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 112));
                        break;

                    default:
                        CLogMan.Log("★ここにはたどり着かないはず");
                        break;
                }
            }

            switch ((int)Mode)
            {
                case (int)ePlayerPageMode.FOLLOWS:
                    break;
                case (int)ePlayerPageMode.FOLLOWER:
                    // Opening the follower list stores the current follower count in local save
                    // data and hides the rival icon's notice marker, if the icon exists.
                    CLocalSaveData.m_SaveData.Rival.followerNum = CCLConnect.Listener.FollowerCount;
                    CLocalSaveData.Save(CLocalSaveData.eDATATYPE.RIVAL);
                    if (CRivalIcon.GetInstance() != null)
                    {
                        CRivalIcon.GetInstance().ViewNoticeIcon(false);
                    }
                    break;
                case (int)ePlayerPageMode.BLACK:
                    break;
                default:
                    CLogMan.Log("★ここにはたどり着かないはず");
                    break;

            }

            // The scroll collider is disabled for five rows or fewer and enabled from six rows on.
            if (RivalNum <= 5)
            {
                m_cScrollCollider.enabled = false;
            }
            else
            {
                m_cScrollCollider.enabled = true;
            }

            int Index = 0;

            foreach (var Data in m_RivalDataList)
            {
                GameObject PopupInstance;
                if (CPrefabLoader.Instance != null)
                {

                    PopupInstance = CPrefabLoader.Instance.Spawn(RivalPrefab);
                }
                else
                {
                    PopupInstance = Instantiate(RivalPrefab) as GameObject;
                }
                CRivalFollower Follower = PopupInstance.GetComponent<CRivalFollower>();
                Follower.GetUIParts();
                PopupInstance.SetActive(false);
                PopupInstance.transform.parent = m_tList;
                PopupInstance.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // Rows are spaced 125 units downward. Row 3, for example, sits at y=-375.
                PopupInstance.transform.localPosition = new Vector3(0, -125 * (Index), 0);
                Follower.SetMode(Mode);
                Follower.OutOfScreen = false;
                if (Mode == ePlayerPageMode.BLACK)
                {
                    Follower.SetBlackMode(true);
                }
                else
                {
                    Follower.SetBlackMode(false);
                }

                if (Data != null)
                {
                    // GetComponent returns this same component, which the row keeps for its
                    // callbacks.
                    Follower.rivalFollowList = GetComponent<CRivalFollowList>();
                    Follower.index = Index;
                    Follower.SetRivalData(Data);
                }

                // Only rows 0 to 23 start visible. Later rows stay inactive until a row's
                // ViewFollowerCheck reveals them through ViewRival while scrolling.
                if (Index < 24)
                {
                    PopupInstance.SetActive(true);
                }
                m_RivalList.Add(PopupInstance);

                lastIndex = Index;
                Index++;
            }
        }

        /// <summary>
        /// Returns true when the index is 0 or an existing row, and false for negative or
        /// out-of-range indices. Row 0 is reported as shown without being touched. Callers use the
        /// result to decide whether to hide their own row.
        /// </summary>
        public bool ViewRival(int index)
        {
            //0の場合はStart時点から取得できるものなのでツッコみ
            if (index == 0)
            {
                return true;
            }

            if (index < 0)
            {
                return false;
            }

            if (m_RivalList.Count > index)
            {
                m_RivalList[index].SetActive(true);
                return true;
            }

            return false;
        }

        public bool HideRival(int index)
        {
            //0の場合はStart時点から取得できるものなのでツッコみ
            if (index == 0)
            {
                return true;
            }

            if (index < 0)
            {
                return false;
            }

            if (m_RivalList.Count > index)
            {
                m_RivalList[index].SetActive(false);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Removes every child under List except the template named "Rival", through the prefab
        /// pool when one exists. Children are collected first, so the hierarchy is not changed
        /// while it is being enumerated.
        /// </summary>
        private void RemoveList()
        {
            List<Transform> RemoveList = new List<Transform>();
            RemoveList.Clear();
            foreach (Transform child in m_tUIRoot.FindChild("List"))
            {
                if (child.name == "Rival")
                {
                    //残す
                }
                else
                {
                    RemoveList.Add(child);
                }
            }
            //後ろから消していく。
            for (int i = RemoveList.Count - 1; i >= 0; i--)
            {
                if (CPrefabLoader.Instance != null)
                {
                    CPrefabLoader.Instance.Despawn(RemoveList[i].gameObject);
                }
                else
                {
                    Destroy(RemoveList[i].gameObject);
                }
            }
            // The tracked rows are cleared as well, leaving both the list and the hierarchy empty
            // apart from the template.
            m_RivalList.Clear();
        }

        /// <summary>
        /// Callback for the yes/no window opened in OnClickBlackPlayer, which routes the answer to
        /// the same handlers used by the Question panel buttons.
        /// </summary>
        void OnClickWhite(bool yes)
        {
            if (yes)
            {
                OnClickWhiteYes();
            }
            else
            {
                OnClickWhiteNo();
            }
        }

        public void OnClickBlackPlayer(int id)
        {
            // The id is stored before the window opens, because the confirmation callback carries
            // no id and OnClickWhiteYes reads this field.
            TargetBlackID = id;
            string str = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 50);
            CUIYesNoOkWindow.Instance.OpenYesNo(str, OnClickWhite);
        }

        void OnClickWhiteYes()
        {
            // Sets the busy flag and the WAIT_WHITE state before sending the unblock request, so
            // Update can follow it through to refreshing the selected row's icon.
            SetWait(true);
            m_eFollowListMode = FollowListMode.WAIT_WHITE;
            m_gQuestion.SetActive(false);
            CCLConnect.Instance.WhiteRequest(TargetBlackID);
        }

        void OnClickWhiteNo()
        {
            // Declining only hides the Question panel. TargetBlackID and selectedView keep their
            // values until the next selection.
            m_gQuestion.SetActive(false);
        }
    }

}
