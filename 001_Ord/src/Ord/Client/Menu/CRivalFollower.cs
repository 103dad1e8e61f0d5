/*
 * Drives one row of the rival list: it fills the row's labels and face from a CRivalData, picks
 * the follow-button sprite, and sends follow, unfollow, detail and unblock requests. Each frame
 * Update runs three steps in order. It triggers the next page when a row at a multiple of 12
 * scrolls high enough, finishes any pending request once CCLConnect is no longer online, and shows
 * or hides rows 1 or 12 positions away through the parent's ViewRival and HideRival, based on this
 * row's height. The parent list must call GetUIParts before SetMode, SetBlackMode and
 * SetRivalData, and must set rivalFollowList and index, since paging, visibility and callbacks all
 * go through them.
 */
using UnityEngine;

using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.Packet;



using Ord.Client.PlayerData;

using Ord.Client.Sound;

using Ord.Client.Render;

namespace Ord.Client.Menu
{
    /*
    　   * 
    　   * FollowListの制御スクリプト
    　   * 
    　   */
    public class CRivalFollower : MonoBehaviour
    {

        /// <summary>
        /// The request this row is waiting on. JumpPlayerPage and RequestFollow return early unless
        /// the state is NO_WAIT, so a row has at most one request pending.
        /// </summary>
        private enum RivalMode : int
        {
            NO_WAIT,
            WAIT_FOLLOW,
            WAIT_REMOVE,
            WAIT_DETAIL,
        }


        //親スクリプト
        public CRivalFollowList rivalFollowList;

        UILabel m_cUserName;
        UILabel m_cSecondName;
        UILabel m_cID;
        UISprite m_cOnlineSprite;
        UILabel m_cBattleStateLabel;
        UIButton m_cFollowButton;
        UIButton m_cFaceButton;
        ePlayerPageMode Mode;
        /// <summary>
        /// The row's position in the parent's row list. It also drives paging, because rows at
        /// multiples of 12 act as page markers, and it sets the neighbours to reveal or hide.
        /// </summary>
        public int index = 0;
        int playerID;
        /// <summary>
        /// bFollow is true for the FOLLOW and MUTUALLY relations, and bFollowed for FOLLOWER and
        /// MUTUALLY. Together they choose the follow-button sprite.
        /// </summary>
        bool bFollow;
        bool bFollowed;
        RivalMode m_eRivalMode = RivalMode.NO_WAIT;
        /// <summary>
        /// Set once this row has triggered a page load, so it requests the next page only once. The
        /// parent resets it to false when the row is spawned.
        /// </summary>
        public bool OutOfScreen = false;


        public void SetMode(ePlayerPageMode mode)
        {
            Mode = mode;
        }

        public void SetFollow(bool follow)
        {
            bFollow = follow;
        }

        public void SetFollowed(bool followed)
        {
            bFollowed = followed;
        }

        float GetPosY()
        {
            // Row height in the parent panel's space: the row's own y plus the list's scroll
            // offset. Row 12 sits at -1500, so with the list scrolled to 1750 this gives 250.
            return transform.localPosition.y + transform.parent.localPosition.y;
        }

        void Start()
        {

        }

        public void GetUIParts()
        {
            // Caches child widgets by fixed path. The setters and SetBlackMode use these, so this
            // must run first.
            m_cUserName = transform.FindChild("NameFrame/UserName").GetComponent<UILabel>();
            m_cSecondName = transform.FindChild("NameFrame/SecondName").GetComponent<UILabel>();
            m_cID = transform.FindChild("Event_ID").GetComponent<UILabel>();
            m_cOnlineSprite = transform.FindChild("Online").GetComponent<UISprite>();
            m_cBattleStateLabel = transform.FindChild("BattleState").GetComponent<UILabel>();
            m_cFollowButton = transform.FindChild("FollowButton").GetComponent<UIButton>();
            m_cFaceButton = transform.FindChild("Face").GetComponent<UIButton>();
        }

        // Update is called once per frame
        void Update()
        {
            // Paging runs first, then request polling, then the visibility window.
            UpdateLoadNextBlockCheck();
            UpdateWaitConnection();
            ViewFollowerCheck();
        }

        /// <summary>
        /// Rows at indices 0, 12, 24 and so on mark page boundaries. When a marker reaches
        /// y&gt;=250 and the parent is not busy, it asks for entries starting 12 past itself. At
        /// the start, row 0 sits at 200 because the list is at y=200, so paging begins after a
        /// further 50 units of scroll.
        /// </summary>
        void UpdateLoadNextBlockCheck()
        {
            //端まで来たら次のフォロワー一覧を描く。
            if (OutOfScreen == false && index % 12 == 0 && GetPosY() >= 250.0f && rivalFollowList.isWait() == false)
            {
                //オンラインはダメ
                if (CCLConnect.Instance.IsOnline == false)
                {
                    // The flags are set before the request, so neither this row nor any other
                    // triggers a second load while it is pending.
                    OutOfScreen = true;
                    rivalFollowList.SetWait(true);
                    rivalFollowList.ExpandFollowList(index + 12);
                }
                else
                {

                }
            }
            else
            {
                //画面内
            }
        }

        void UpdateWaitConnection()
        {
            switch (m_eRivalMode)
            {

                case RivalMode.NO_WAIT:
                    break;

                case RivalMode.WAIT_FOLLOW:
                    // A request counts as finished once the connection is no longer online. The
                    // cases below then update the row and notify the parent.
                    if (CCLConnect.Instance.IsOnline == false)
                    {
                        //エラーハンドリング
                        if (CCLConnect.Listener.RivalResult == eRESULT_RIVAL.LIMIT_FOLLOW)
                        {
                            string str = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 27);
                            CUIYesNoOkWindow.Instance.OpenOk(str);
                        }
                        // Set to followed regardless of the result code checked just above.
                        bFollow = true;
                        m_eRivalMode = RivalMode.NO_WAIT;
                        RefleshFollowIcon();
                        rivalFollowList.DoneFollow();
                    }
                    break;

                case RivalMode.WAIT_REMOVE:
                    if (CCLConnect.Instance.IsOnline == false)
                    {
                        bFollow = false;
                        m_eRivalMode = RivalMode.NO_WAIT;
                        RefleshFollowIcon();
                        rivalFollowList.DoneFollow();
                    }
                    break;

                case RivalMode.WAIT_DETAIL:
                    // Hides the whole list and registers a close callback that shows it again and
                    // clears DetailView, then opens the player page with the fetched details.
                    if (CCLConnect.Instance.IsOnline == false)
                    {
                        rivalFollowList.DetailView = true;
                        m_eRivalMode = RivalMode.NO_WAIT;
                        rivalFollowList.gameObject.SetActive(false);
                        CHomeTown_PlayerPage.OnCloseFunc = delegate
                        {
                            rivalFollowList.gameObject.SetActive(true);
                            rivalFollowList.DetailView = false;
                        };
                        CHomeTown_PlayerPage.SimpleOpenFollow();
                    }
                    break;
                default:
                    break;
            }
        }

        void ViewFollowerCheck()
        {
            // Returns immediately while a request is online.
            if (CCLConnect.Instance.IsOnline)
            {
                return;//オフライン時のみ
            }
            //画面外に行くときに不可視化
            if (GetPosY() >= 400.0f)
            {
                //崩れが目立つので、最終以外は500まで見えるように。
                if (index == 0)
                {
                    //オフラインなので直接取りだす。
                    if (GetPosY() <= 1500.0f)
                    {
                        rivalFollowList.ViewRival(index + 12);
                    }
                }
                else
                {
                    //オフラインなのでそのまま
                    if (rivalFollowList.ViewRival(index + 12))
                    {
                        rivalFollowList.HideRival(index);
                    }
                }
            }

            //ビューポートに入ったら表示
            if (GetPosY() <= 250.0f && GetPosY() > -250.0f)
            {
                rivalFollowList.ViewRival(index - 1);
            }

            // A row far below the view hides itself once the row 12 above it is present. The last
            // row is never hidden by this check.
            if (GetPosY() <= -1500.0f && index != rivalFollowList.GetRivalNum() - 1)
            {
                //Hide
                if (rivalFollowList.ViewRival(index - 12))
                {
                    rivalFollowList.HideRival(index);
                }
            }
        }

        /// <summary>
        /// Routes the face button by Mode: the unblock flow for BLACK and the player page
        /// otherwise. The follow button always goes to OnClickFollowIcon, and EventDelegate.Set
        /// replaces earlier handlers.
        /// </summary>
        void FuncSet()
        {
            switch (Mode)
            {
                case ePlayerPageMode.BLACK:
                    {
                        EventDelegate.Set(m_cFaceButton.onClick, OnClickBlackFace);
                    }
                    break;
                default:
                    {
                        EventDelegate.Set(m_cFaceButton.onClick, JumpPlayerPage);
                    }
                    break;

            }
            EventDelegate.Set(m_cFollowButton.onClick, OnClickFollowIcon);

        }

        /// <summary>
        /// Only acts in BLACK mode. It records this row as the parent's selectedView before the
        /// confirmation opens, so the later icon refresh updates this row.
        /// </summary>
        public void OnClickBlackFace()
        {
            CLogMan.Log("OnClickBlackFace!!");
            if (Mode == ePlayerPageMode.BLACK)
            {
                Ord.Client.Sound.CSoundMan.Play("SE_c_0002");

                rivalFollowList.selectedView = this.gameObject;
                rivalFollowList.OnClickBlackPlayer(playerID);
            }
        }

        /// <summary>
        /// Ignored for blocked players and while any request is pending. It tells the player page
        /// which row opened it and in which mode, then requests the details, and
        /// UpdateWaitConnection opens the page once they arrive.
        /// </summary>
        void JumpPlayerPage()
        {
            if (Mode == ePlayerPageMode.BLACK)
            {
                return;
            }

            if (m_eRivalMode != RivalMode.NO_WAIT)
            {
                return;
            }
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");

            m_eRivalMode = RivalMode.WAIT_DETAIL;
            CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").GetComponent<CHomeTown_PlayerPage>().followerView = this.gameObject;
            CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").GetComponent<CHomeTown_PlayerPage>().SetMode(this.Mode);
            CCLConnect.Instance.GetDetail(playerID);
        }

        void OnClickFollowIcon()
        {
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");

            RequestFollow();
        }

        /// <summary>
        /// Toggles the follow relation, doing nothing while online or while a request is pending.
        /// Following first compares the count reported by the rival icon with the parent's limit,
        /// so with a limit of 30 and 30 follows a warning shows and no request is sent.
        /// </summary>
        void RequestFollow()
        {
            if (CCLConnect.Instance.IsOnline)
            {
                return;
            }

            if (m_eRivalMode != RivalMode.NO_WAIT)
            {
                return;
            }

            if (bFollow)
            {
                //リクエスト、
                m_eRivalMode = RivalMode.WAIT_REMOVE;
                // The parent is marked as waiting before the request goes out, and
                // UpdateWaitConnection calls DoneFollow when it completes.
                rivalFollowList.WaitFollow();
                CCLConnect.Instance.UnFollowRequest(playerID);
            }
            else
            {
                int Limit = rivalFollowList.GetFollowLimit();
                int Num = CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().GetFollowNum();
                if (Num >= Limit)
                {
                    string str = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 27);
                    CUIYesNoOkWindow.Instance.OpenOk(str);
                    return;
                }
                //リクエスト
                m_eRivalMode = RivalMode.WAIT_FOLLOW;
                rivalFollowList.WaitFollow();
                CCLConnect.Instance.FollowRequest(playerID);
            }
        }

        /// <summary>
        /// Picks one of four button sprites, one for each combination of bFollow and bFollowed.
        /// </summary>
        public void RefleshFollowIcon()
        {
            if (bFollow == false && bFollowed == false)
            {
                m_cFollowButton.normalSprite = "Button19";
                return;
            }

            if (bFollow == false && bFollowed == true)
            {
                m_cFollowButton.normalSprite = "Button18";
                return;
            }

            if (bFollow == true && bFollowed == false)
            {
                m_cFollowButton.normalSprite = "Button17";
                return;
            }

            if (bFollow == true && bFollowed == true)
            {
                m_cFollowButton.normalSprite = "Button16";
                return;
            }
        }

        /// <summary>
        /// Black mode hides the online marker, battle state and follow button. The face click then
        /// follows the black argument rather than Mode, because the Set calls below replace the
        /// handler FuncSet just assigned.
        /// </summary>
        public void SetBlackMode(bool black)
        {
            if (black)
            {
                FuncSet();
                m_cOnlineSprite.gameObject.SetActive(false);
                m_cBattleStateLabel.gameObject.SetActive(false);
                m_cFollowButton.gameObject.SetActive(false);
                m_cFaceButton.enabled = true;
                EventDelegate.Set(m_cFaceButton.onClick, OnClickBlackFace);
            }
            else
            {
                FuncSet();
                // Looks the children up by path again instead of using the cached fields, but they
                // refer to the same objects cached in GetUIParts.
                transform.FindChild("Online").gameObject.SetActive(true);
                transform.FindChild("BattleState").gameObject.SetActive(true);
                transform.FindChild("FollowButton").gameObject.SetActive(true);
                transform.FindChild("Face").GetComponent<UIButton>().enabled = true;
                EventDelegate.Set(transform.FindChild("Face").GetComponent<UIButton>().onClick, JumpPlayerPage);
            }
        }

        void SetUserName(string name)
        {
            m_cUserName.text = name;
        }

        void SetSecondName(string name)
        {
            m_cSecondName.text = name;
        }

        void SetID(string ID)
        {
            m_cID.text = ID;
        }

        void SetOnline(bool online)
        {
            if (online)
            {
                m_cOnlineSprite.spriteName = "IconOnline";
            }
            else
            {
                m_cOnlineSprite.spriteName = "IconOffline";
            }
        }

        void SetBattleState(string battleState)
        {
            m_cBattleStateLabel.text = battleState;
        }

        public void SetRivalData(CRivalData rivalData)
        {
            // Fills every label from the data. Null data is not handled here, which is why the
            // parent list only calls this for non-null entries.
            SetUserName(rivalData.PlayerName);
            SetSecondName(TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, rivalData.NickName));
            SetID(rivalData.PlayerID);
            switch (rivalData.PlayerOnlineState)
            {
                case ePLAYER_ONLINE_STATE.IN_BATTLE:
                    SetOnline(true);
                    SetBattleState(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 105));
                    break;
                case ePLAYER_ONLINE_STATE.OFFLINE:
                    SetOnline(false);
                    // ElapsedTime is treated as seconds and shown in minutes, hours or days using
                    // integer division. For example, 7500 s becomes 125 min and shows as 2 hours,
                    // and 200000 s becomes 55 hours and shows as 2 days.
                    int elapsed = rivalData.ElapsedTime;
                    elapsed /= 60;//分
                    if (elapsed < 60)
                    {
                        SetBattleState(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 109) + elapsed.ToString() + TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 106));
                    }
                    else
                    {
                        elapsed /= 60;//時間
                        if (elapsed < 24)
                        {
                            SetBattleState(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 109) + elapsed.ToString() + TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 107));
                        }
                        else
                        {
                            elapsed /= 24;
                            SetBattleState(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 109) + elapsed.ToString() + TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 108));
                        }
                    }
                    break;
                case ePLAYER_ONLINE_STATE.ONLINE:
                    SetOnline(true);
                    SetBattleState(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 104));
                    break;
            }

            // A FaceIcon of 0 leaves the face texture and aura as they already are.
            if (rivalData.FaceIcon != 0)
            {
                string name = CRenderDef.GetCardNo2Name(rivalData.FaceIcon);
                transform.FindChild("Face/FaceSprite").GetComponent<CTextureChange>().ChangeUITexture(name);
                transform.FindChild("Face/FaceSprite/UnitAura").GetComponent<CUnitAura>().Open(rivalData.Aura);
            }

            // This id is sent with the follow, unfollow, detail and unblock requests made from
            // this row.
            playerID = rivalData.UserID;

            switch (rivalData.Relation)
            {

                case eRivalStatus.NONE:
                    bFollow = false;
                    bFollowed = false;
                    break;

                case eRivalStatus.FOLLOW:
                    bFollow = true;
                    bFollowed = false;
                    break;

                case eRivalStatus.FOLLOWER:
                    bFollow = false;
                    bFollowed = true;
                    break;

                case eRivalStatus.MUTUALLY:
                    bFollow = true;
                    bFollowed = true;
                    break;

                // A blocked relation shows the same icon as NONE, and unknown relations leave both
                // flags unchanged.
                case eRivalStatus.BLACK:
                    bFollow = false;
                    bFollowed = false;
                    break;
                default:
                    break;
            }
            RefleshFollowIcon();
        }
    }

}
