/*
 * Drives an event reward popup. It picks the target battle event from the connection listener's
 * open-event list, builds reward list rows from that event's point thresholds, and shows the next
 * reward and the points still needed to reach it. Open shows the popup for browsing.
 * OpenAndResultAction shows it after a battle and starts the CoCountDown coroutine, which counts
 * points up from the pre-battle total and opens the reward-get window at each threshold it
 * crosses. Both entry points run ResetData, SetEventData and SetResultMode in that order. While
 * the countdown runs, m_isNextCheck is false, which blocks the list and boost buttons.
 */
using Ord.Client.Menu;
using Ord.Client.PlayerData;
using Ord.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Ord.Client.Render.UI.SharePanel
{
    public class CUIEventRewardPopup : MonoBehaviour
    {
        private static CUIEventRewardPopup s_instance;
        public static CUIEventRewardPopup Instance
        {
            get
            {
                // The component is found lazily under the menu's share parts. Awake is called by
                // hand so the fields and click handlers are ready before Unity has run Awake
                // itself; the m_EndAwake guard keeps a later Unity call from registering the
                // handlers a second time.
                if (s_instance == null)
                {
                    s_instance = CMenuMan.Instance.GetGUIParts("SharePartsPanel/EventRewardPopup").GetComponent<CUIEventRewardPopup>();
                    s_instance.Awake();
                }
                return s_instance;
            }
        }

        private GameObject m_goRewardInfoWin;
        private GameObject m_goRewardInfoComp;
        private GameObject m_goRewardInfoNotOpen;
        private UILabel m_LeftDayLabel;
        private UILabel m_LeftDayNotOpenLabel;
        private UILabel m_LeftEventStartLabel;

        private UILabel m_PurchaseBoostLabel;
        private UILabel m_PurchaseBoostingLabel;
        private GameObject m_PurchaseTimeEffect;
        private GameObject m_PurchaseBoostStartEffect;
        /// <summary>
        /// True while a boost bought through SetPurchaseData is active. It hides the buy label,
        /// shows the remaining-time label and blocks OnClickPurchaseBoostButton.
        /// </summary>
        private bool m_Boosting = false;
        /// <summary>
        /// Multiplier used by SetPointGetData to split the gained points. SetPurchaseData sets it
        /// to the boost item's multiple, or to 1 when no boost is active.
        /// </summary>
        private int m_BoostMultiple;

        private GameObject m_goRewardListWin;
        private Transform m_tListViewItemRoot;

        private GameObject m_goRewardGetWin;
        private GameObject m_goRewardGetPointWin;

        private GameObject m_goBlackBack;

        private CUIEventBoostPurchase m_cEventBoostPurchase;

        /// <summary>
        /// Point total after the battle. The countdown stops at this value, and SetEventRewardData
        /// also stores the current total here.
        /// </summary>
        private int m_NowBP;
        /// <summary>
        /// Points gained in the battle. m_NowBP minus this value gives the pre-battle total the
        /// countdown starts from.
        /// </summary>
        private int m_GetBP;
        /// <summary>
        /// Set by SetResultMode. In result mode a click on the dark background does not close the
        /// popup, so the player must use the rematch or return buttons.
        /// </summary>
        private bool m_isResult = false;
        /// <summary>
        /// False only while CoCountDown is running. ResetData and Close set it back to true, and
        /// the list and boost buttons do nothing while it is false.
        /// </summary>
        private bool m_isNextCheck;
        public bool NextCheck { get { return m_isNextCheck; } }

        private CEventBattleData.cEventData m_cBattleEventData;
        private bool m_bEventOpen = false;

        /// <summary>
        /// One reward list row: the point threshold, the reward id, and the row's UI parts.
        /// SetRewardList creates these in the order of the arrays it is given.
        /// </summary>
        private class CRewardData
        {
            public int GetBP;
            public int RewardID;
            public GameObject goComplete;
            public UILabel ItemLabel;
            public UILabel GetBPLabel;
            public Transform tItemRoot;
        }
        /// <summary>
        /// Rows in the order of the bp array passed to SetRewardList. The lookups below scan it
        /// from the end, so with a descending list such as {300, 200, 100} they find the lowest
        /// threshold not yet reached.
        /// </summary>
        private List<CRewardData> m_cRewardDataList;


        private int NextRewardBP
        {
            set
            {
                // Both labels are looked up on first use and cached, because the setter can run
                // before anything else touches them.
                m_NextBPLabel = (m_NextBPLabel != null) ? m_NextBPLabel : m_goRewardInfoWin.transform.FindChild("NextReward/NextBPLabel").GetComponent<UILabel>();
                m_NextBPLabelList = (m_NextBPLabelList != null) ? m_NextBPLabelList : m_goRewardListWin.transform.FindChild("RewardList/NextReward/NextBPLabel").GetComponent<UILabel>();
                // A threshold that has already been passed gives a negative distance; for example
                // 200 - 202 = -2 is shown as "0pt".
                if (value < 0)
                {
                    value = 0;
                }
                m_NextBPLabel.text = value.ToString() + "pt";
                m_NextBPLabelList.text = value.ToString() + "pt";
            }
        }

        /// <summary>
        /// Points added per frame during the countdown. With 130 before and 250 after the battle,
        /// the count takes 15 frames: 130 + 8 × 15 = 250.
        /// </summary>
        public int CountSpeed = 8;

        private int NextRewardInfo
        {
            set
            {
                // With no reward rows, the info window is left unchanged.
                if (m_cRewardDataList.Count <= 0) { return; }
                int nextRewardID = FindNextRewardID(value);
                // When every threshold is at or below the given points, the first row's reward is
                // shown and the Complete overlay marks the event as finished.
                if (nextRewardID == -1)
                {
                    nextRewardID = m_cRewardDataList[0].RewardID;
                    m_goRewardInfoComp.SetActive(true);
                }
                else
                {
                    m_goRewardInfoComp.SetActive(false);
                }
                SetReawrdInfoData(nextRewardID);
            }
        }

        private string EventTitle
        {
            set
            {
                // Looked up once and cached on first assignment.
                m_EventTitleLabel = (m_EventTitleLabel != null) ? m_EventTitleLabel : m_goRewardInfoWin.transform.FindChild("Title").GetComponent<UILabel>();
                m_EventTitleLabel.text = value;
            }
        }
        private UILabel m_NextBPLabel;
        private UILabel m_NextBPLabelList;
        private UILabel m_EventTitleLabel;

        /// <summary>
        /// Start of Unix time in UTC. SetLeftTimeData adds the event end time, given in seconds, to
        /// this value to get DateTime ticks.
        /// </summary>
        private System.DateTime UnixEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private bool m_EndAwake = false;

        void Awake()
        {
            // Instance may already have run this method before Unity does; the guard stops a
            // second run.
            if (m_EndAwake) { return; }
            m_goRewardListWin = this.transform.FindChild("UI_EventRewardPopup/EventRewardWindow/RewardListWindow").gameObject;
            m_goRewardInfoWin = this.transform.FindChild("UI_EventRewardPopup/EventRewardWindow/RewardInfo").gameObject;
            m_goRewardGetWin = this.transform.FindChild("UI_EventRewardPopup/EventRewardWindow/RewardGet").gameObject;
            m_goRewardGetPointWin = this.transform.FindChild("UI_EventRewardPopup/EventRewardWindow/RewardPointGet").gameObject;
            m_goRewardInfoComp = m_goRewardInfoWin.transform.FindChild("Complete").gameObject;
            m_goRewardInfoNotOpen = m_goRewardInfoWin.transform.FindChild("NotOpen").gameObject;
            m_PurchaseBoostLabel = m_goRewardInfoWin.transform.FindChild("BoostButton/Label").GetComponent<UILabel>();
            m_PurchaseBoostingLabel = m_goRewardInfoWin.transform.FindChild("BoostButton/TimeRemainingLabel").GetComponent<UILabel>();
            m_PurchaseTimeEffect = m_goRewardInfoWin.transform.FindChild("BoostButton/Effect").gameObject;
            m_PurchaseBoostStartEffect = m_goRewardInfoWin.transform.FindChild("BoostButton/StartEffect").gameObject;
            m_cRewardDataList = new List<CRewardData>();
            m_tListViewItemRoot = m_goRewardListWin.transform.FindChild("RewardList/ScrollRoot/ScrollView/Items");
            m_LeftDayLabel = m_goRewardInfoWin.transform.FindChild("TimeLabel").GetComponent<UILabel>();
            m_LeftDayNotOpenLabel = m_goRewardInfoWin.transform.FindChild("NotOpen/Label").GetComponent<UILabel>();
            m_LeftEventStartLabel = m_goRewardInfoWin.transform.FindChild("NotOpen/NextStartTimeLabel").GetComponent<UILabel>();
            m_goBlackBack = this.transform.FindChild("UI_EventRewardPopup/BG").gameObject;

            // The background and list back buttons close their windows. The three bottom buttons
            // forward the click to the current menu section.
            EventDelegate.Add(m_goBlackBack.GetComponent<UIEventTrigger>().onClick, new EventDelegate.Callback(OnClickBackBlack));
            EventDelegate.Add(m_goRewardInfoWin.transform.FindChild("RewardViewButton").GetComponent<UIButton>().onClick, new EventDelegate.Callback(OpenRewardListView));

            EventDelegate.Add(m_goRewardListWin.transform.FindChild("BackBlack").GetComponent<UIButton>().onClick, new EventDelegate.Callback(CloseRewardListView));

            EventDelegate.Add(m_goRewardGetWin.transform.FindChild("BackBlack").GetComponent<UIButton>().onClick, new EventDelegate.Callback(CloseRewardGetView));

            EventDelegate.Add(m_goRewardGetPointWin.transform.FindChild("BackBlack").GetComponent<UIButton>().onClick, new EventDelegate.Callback(CloseRewardGetPointView));

            Transform tButtons = transform.FindChild("UI_EventRewardPopup/Buttons");
            EventDelegate.Add(tButtons.FindChild("NextButton/Next").GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnClickEventRewardNextButton));
            EventDelegate.Add(tButtons.FindChild("RematchButton/RematchButton").GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnClickRematchButton));
            EventDelegate.Add(tButtons.FindChild("RematchButton/ReturnButton").GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnClickHomeTown));

            EventDelegate.Add(m_goRewardInfoWin.transform.FindChild("BoostButton").GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnClickPurchaseBoostButton));

            m_cEventBoostPurchase = this.transform.FindChild("UI_EventRewardPopup/BuyPointBoostWindow").GetComponent<CUIEventBoostPurchase>();

            m_EndAwake = true;
        }

        void Update()
        {
            // Labels are rebuilt only when either event timer reports a change, not every frame.
            if (CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.EVENT_ALLENDTIME].UpdateFlag ||
                CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.EVENT_STARTTIME].UpdateFlag)
            {
                UpdateTimeLabel();
            }
        }

        /// <summary>
        /// Hides every overlay window and the not-open notice, and re-enables input.
        /// SetEventRewardData calls it as well, so it runs twice when the popup opens.
        /// </summary>
        private void ResetData()
        {
            m_goRewardInfoNotOpen.SetActive(false);
            m_goBlackBack.SetActive(true);
            CloseRewardListView();
            CloseRewardGetView();
            CloseRewardGetPointView();

            m_isNextCheck = true;
        }

        /// <summary>
        /// 開ける
        /// </summary>
        public void Open(bool isOpen = true)
        {
            // SetEventData must run before the checks below, because it clears and then refills
            // m_cBattleEventData and the reward rows.
            ResetData();
            SetEventData();
            SetResultMode(false);
            this.gameObject.SetActive(true);
            this.transform.FindChild("UI_EventRewardPopup").gameObject.SetActive(true);
            // Without a target event the info window stays hidden, and only the background and
            // buttons are shown.
            if (m_cBattleEventData != null)
            {
                m_goRewardInfoWin.SetActive(true);
                m_goRewardInfoNotOpen.SetActive(!m_cBattleEventData.IsOpen);
            }
            else
            {
                m_goRewardInfoWin.SetActive(false);
            }
        }

        /// <summary>
        /// Result-screen entry point. The info window first shows the reward that was next before
        /// the battle; the countdown then advances it to the final total.
        /// </summary>
        public void OpenAndResultAction(int nowBP, int getBP, int purchaseBoostID)
        {
            ResetData();
            SetEventData();
            SetResultMode(true);
            this.gameObject.SetActive(true);
            this.transform.FindChild("UI_EventRewardPopup").gameObject.SetActive(true);
            if (m_cBattleEventData != null)
            {
                // With no reward rows there is nothing to count toward, so the info window is
                // hidden and the countdown is not started.
                if(m_cRewardDataList.Count <= 0)
                {
                    m_goRewardInfoWin.SetActive(false);
                    return;
                }
                m_goRewardInfoWin.SetActive(true);
                m_NowBP = nowBP;
                // The list's completion marks already use the final total, because the list can
                // only be opened after the countdown ends.
                SetRewardListComplete(nowBP);
                m_GetBP = getBP;
                // Pre-battle total, for example 250 - 120 = 130. The next reward and the distance
                // to it are shown from this value.
                int lastBP = nowBP - getBP;
                NextRewardInfo = lastBP;
                SetPointGetData(m_GetBP, m_BoostMultiple);
                int nextBP = FindNextRewardBP(lastBP) - lastBP;
                NextRewardBP = nextBP;

                bool open = m_cBattleEventData.IsOpen;
                m_goRewardInfoNotOpen.SetActive(!open);
                // A closed event shows the not-open notice and skips the point animation.
                if (!open) { return; }

                // Started by name so that Close can stop it with StopCoroutine and the same
                // string.
                StartCoroutine("CoCountDown");
            }
        }

        public void OpenDbgResultAction()
        {
        }

        /// <summary>
        /// Animates the gain. First it waits 0.3 seconds and shows the point breakdown until the
        /// player closes it. Then it raises workBP by CountSpeed each frame and updates the
        /// distance label. When a threshold is passed, it opens the reward-get window and waits
        /// until it is closed.
        /// </summary>
        private IEnumerator CoCountDown()
        {
            m_isNextCheck = false;
            int beforeBP = m_NowBP - m_GetBP;
            int workBP = beforeBP;
            // Point total that the next threshold is looked up from. It moves to workBP only after
            // a reward window, so the target stays fixed while counting toward it.
            int nextGetBP = beforeBP;
            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            yield return new WaitForSeconds(0.3f);
            m_goRewardGetPointWin.SetActive(true);
            // Waits on activeInHierarchy, so the loop ends when CloseRewardGetPointView hides the
            // window or when an ancestor is hidden.
            while (m_goRewardGetPointWin.activeInHierarchy)
            {
                yield return wait;
            }
            while (workBP < m_NowBP)
            {
                yield return wait;
                workBP += CountSpeed;
                // Clamps the last step: 130 + 8 × 15 lands exactly on 250, but a target of 251
                // would be capped from 258.
                if (workBP >= m_NowBP)
                {
                    workBP = m_NowBP;
                }
                // Example with rows {300, 200, 100}, a start of 130 and a total of 250: the target
                // is 200, and on the step to 202 this gives -2, which triggers the reward.
                int nextBP = FindNextRewardBP(nextGetBP) - workBP;
                NextRewardBP = nextBP;
                if (nextBP <= 0)
                {
                    int rewardID = FindNextRewardID(nextGetBP);
                    // When no threshold lies above nextGetBP, there is no reward window to show
                    // and counting stops.
                    if (rewardID == -1) { break; }
                    OpenRewardGetView(rewardID);
                    // From 202 the next target becomes 300. The info window is refreshed only
                    // after the player closes the reward window.
                    nextGetBP = workBP;
                    while (m_goRewardGetWin.activeInHierarchy)
                    {
                        yield return wait;
                    }
                    NextRewardInfo = nextGetBP;
                }
                // After the last threshold, FindNextRewardBP falls back to the first row's value.
                // Going past it ends the loop early instead of counting on.
                if (workBP > FindNextRewardBP(nextGetBP))
                {
                    break;
                }
            }
            // Final state always uses the full total, even when the loop ended early. In the
            // example, 300 - 250 = 50 is shown.
            NextRewardBP = FindNextRewardBP(m_NowBP) - m_NowBP;
            NextRewardInfo = m_NowBP;
            m_isNextCheck = true;
            yield break;
        }

        private void SetPointGetData(int getPoint, int multiplePt)
        {
            UILabel LabelGetPoint = m_goRewardGetPointWin.transform.FindChild("GetPtLabel").GetComponent<UILabel>();
            UILabel LabelMultiple = m_goRewardGetPointWin.transform.FindChild("CalcPtLabel").GetComponent<UILabel>();
            LabelGetPoint.text = getPoint.ToString() + "pt";

            // Integer division gives the base points before the boost. For example, 120 gained
            // with a multiple of 2 is shown as "60pt x 2".
            int boosikPointAddValue = getPoint / multiplePt;
            LabelMultiple.text = boosikPointAddValue.ToString() + "pt" + " x " + multiplePt.ToString();
        }

        public void Close()
        {
            this.gameObject.SetActive(false);
            this.transform.FindChild("UI_EventRewardPopup").gameObject.SetActive(false);
            // Stopping here skips the end of CoCountDown, so input is re-enabled directly on the
            // next line.
            StopCoroutine("CoCountDown");
            m_isNextCheck = true;
        }

        /// <summary>
        /// Picks the first event, in EventIDs order, whose addTargetEvent is 1. If one is found, it
        /// fills the reward rows, title and timers. Returns whether an event was found.
        /// </summary>
        private bool SetEventData()
        {
            m_cBattleEventData = null;
            if (CCLConnect.Listener.EventBattleOpenList != null)
            {
                CEventBattleData eventBattleData = new CEventBattleData(CCLConnect.Listener.EventBattleOpenList);
                foreach (int key in eventBattleData.EventIDs)
                {
                    // Events with any other addTargetEvent value are skipped. With none matching,
                    // m_cBattleEventData stays null and the callers hide the info window.
                    if (eventBattleData.GetEventData(key).addTargetEvent == 1)
                    {
                        m_cBattleEventData = eventBattleData.GetEventData(key);
                        break;
                    }
                }
            }
            if (m_cBattleEventData != null)
            {
                SetEventRewardData(m_cBattleEventData.Reward_order, m_cBattleEventData.Reward_setID, m_cBattleEventData.EventBattlePoint, m_cBattleEventData.sEventName);
                SetLeftTimeData(m_cBattleEventData.EndDate, m_cBattleEventData.NextStartTime, m_cBattleEventData.NextEndTime);
            }
            return (m_cBattleEventData != null) ? true : false;
        }

        /// <summary>
        /// ブースト購入情報の設定
        /// </summary>
        /// <param name="ticks">現在時間 + 終了時間の+9時間、+ 30分(減算前の状態)</param>
        /// <param name="id">購入ブーストID</param>
        /// <param name="isStart">即時使用時のみTrue</param>
        public void SetPurchaseData(long ticks, int id, bool isStart = false)
        {
            // The ticks are stored as the boost timer's end time, and the remaining minutes in the
            // button text are read back from that timer.
            CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.EVENT_BOOSTTIME, ticks);

            // An id of 0 means no active boost.
            m_Boosting = id != 0;
            m_PurchaseTimeEffect.SetActive(m_Boosting);

            // ボタンの文言
            m_PurchaseBoostLabel.gameObject.SetActive(!m_Boosting);
            m_PurchaseBoostingLabel.gameObject.SetActive(m_Boosting);
            string buttonText;
            if (m_Boosting)
            {
                MBoostItemMasterData boostData;
                MBoostItemMaster.Instance.TryGetMasterData(id, out boostData);
                // Text 585 is formatted with the item's multiple and the timer's total minutes
                // left.
                buttonText = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 585), (int)boostData.Boost_item_multiple
                , CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.EVENT_BOOSTTIME].LeftTotalMinute);
                m_PurchaseBoostingLabel.text = buttonText;
                m_BoostMultiple = (int)boostData.Boost_item_multiple;
            }
            else
            {
                buttonText = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 584);
                m_PurchaseBoostLabel.text = buttonText;
                m_BoostMultiple = 1;
            }
            if (isStart)
            {
                // Turning the effect off and then on re-enables it from an inactive state, so
                // components that start on enable run again each time a boost begins.
                m_PurchaseBoostStartEffect.SetActive(false);
                m_PurchaseBoostStartEffect.SetActive(true);
            }
        }

        /// <summary>
        /// イベントの交換ボーナス情報を設定
        /// </summary>
        /// <param name="bp">交換ポイントの配列</param>
        /// <param name="rewardID">交換ポイントに対応するアイテムID</param>
        /// <param name="nowBP">現在ポイント</param>
        /// <param name="eventTitle">イベントタイトル名</param>
        public void SetEventRewardData(int[] bp, int[] rewardID, int nowBP, string eventTitle = "Test")
        {
            // BPはソート済みが渡ってくること
            ResetData();
            // Text 566 is formatted with the event name.
            EventTitle = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 566), eventTitle);
            SetRewardList(bp, rewardID);

            m_NowBP = nowBP;
            SetRewardListComplete(nowBP);

            // Example with rows {300, 200, 100} and a total of 150: the info window shows the
            // reward for 200, and the next line shows 200 - 150 = "50pt".
            NextRewardInfo = m_NowBP;

            int nextBP = FindNextRewardBP(nowBP) - nowBP;
            NextRewardBP = nextBP;
        }

        /// <summary>
        /// Scans from the last row and returns the reward id of the first row whose threshold is
        /// above nowBP. Returns -1 when no row qualifies. For rows {300, 200, 100}, 150 gives the
        /// reward of 200, and 300 gives -1.
        /// </summary>
        private int FindNextRewardID(int nowBP)
        {
            for (int i = m_cRewardDataList.Count - 1; i >= 0; --i)
            {
                CRewardData cNowData = m_cRewardDataList[i];
                if (nowBP < cNowData.GetBP)
                {
                    return cNowData.RewardID;
                }
            }
            return -1;
        }

        private int FindNextRewardBP(int nowBP)
        {
            // Uses the same backward scan as FindNextRewardID, so both always point at the same
            // entry: for {300, 200, 100} and nowBP 150 this gives 200. When nothing is left it
            // falls back to entry 0 instead of -1, or to 0 on an empty list.
            for (int i = m_cRewardDataList.Count - 1; i >= 0; --i)
            {
                CRewardData cNowData = m_cRewardDataList[i];
                if (nowBP < cNowData.GetBP) { return cNowData.GetBP; }
            }
            return (m_cRewardDataList.Count > 0) ? m_cRewardDataList[0].GetBP : 0;
        }

        private void SetRewardListComplete(int nowBP)
        {
            for (int i = 0; i < m_cRewardDataList.Count; ++i)
            {
                CRewardData cNowData = m_cRewardDataList[i];
                // A row counts as complete once the total reaches its threshold exactly; for
                // example, 200 points completes the 200 row.
                if (nowBP >= cNowData.GetBP)
                {
                    cNowData.goComplete.SetActive(true);
                }
                else
                {
                    cNowData.goComplete.SetActive(false);
                }
            }
        }

        private void SetRewardList(int[] bp, int[] rewardID)
        {
            // Rows from an earlier call are hidden rather than destroyed, so rows beyond the new
            // array length stay hidden.
            foreach (CRewardData cNowData in m_cRewardDataList)
            {
                cNowData.tItemRoot.gameObject.SetActive(false);
            }
            m_cRewardDataList.Clear();
            // Item00 must exist under the item root. It is reused as row 0 and is also the
            // template cloned for any missing ItemNN row.
            GameObject newItem = m_tListViewItemRoot.FindChild("Item00").gameObject;
            for (int i = 0; i < bp.Length; ++i)
            {
                Transform workTransform = null;
                // Rows are named Item00, Item01, and so on. An existing row is reused, and a
                // missing one is cloned from Item00 and added under that name.
                if (m_tListViewItemRoot.FindChild(string.Format("Item{0:D2}", i)) == null)
                {
                    GameObject insGO = GameObject.Instantiate(newItem);
                    CRenderDef.AddChild(m_tListViewItemRoot, insGO.transform, String.Format("Item{0:D2}", i));
                    workTransform = insGO.transform;
                }
                else
                {
                    workTransform = m_tListViewItemRoot.FindChild(String.Format("Item{0:D2}", i));
                }
                CRewardData cNowData = new CRewardData();
                cNowData.GetBP = bp[i];
                // rewardID is indexed with the same i as bp, so it needs at least as many entries.
                cNowData.RewardID = rewardID[i];
                cNowData.tItemRoot = workTransform;
                cNowData.tItemRoot.gameObject.SetActive(true);

                cNowData.goComplete = cNowData.tItemRoot.FindChild("Complete").gameObject;
                cNowData.GetBPLabel = cNowData.tItemRoot.FindChild("BPLabel").GetComponent<UILabel>();
                cNowData.GetBPLabel.text = cNowData.GetBP.ToString() + "pt";
                cNowData.ItemLabel = cNowData.tItemRoot.FindChild("ItemLabel").GetComponent<UILabel>();

                UILabel             srcLabelItem = cNowData.ItemLabel;
                UISprite            refspRewardIcon =   cNowData.tItemRoot.FindChild("Item/IconTexture").GetComponent<UISprite>();
                GameObject          refgoUnitIconObject = cNowData.tItemRoot.FindChild("Item/Unit").gameObject;

                SetRewardData(rewardID[i], ref srcLabelItem, ref refspRewardIcon, ref refgoUnitIconObject);

                m_cRewardDataList.Add(cNowData);
            }
            // Lays the grid out again so newly added rows take their positions.
            m_tListViewItemRoot.GetComponent<UIGrid>().Reposition();
        }

        /// <summary>
        /// Fills the info window's reward label and icon. Called through the NextRewardInfo setter.
        /// </summary>
        private void SetReawrdInfoData(int rewardID)
        {
            Transform transform = m_goRewardInfoWin.transform;
            UILabel labelItem= transform.FindChild("Label").GetComponent<UILabel>();
            UISprite spRewardIcon= transform.FindChild("Item/IconTexture").GetComponent<UISprite>();
            GameObject goUnitIcon = transform.FindChild("Item/Unit").gameObject;

            SetRewardData(rewardID, ref labelItem, ref spRewardIcon, ref goUnitIcon);
        }

        /// <summary>
        /// コードから情報を引っ張る処理
        /// </summary>
        /// <param name="rewardId">リワードコード</param>
        private void SetRewardData(int rewardId, ref UILabel labelItem, ref UISprite spRewardIcon,
                                                            ref GameObject goUnitIcon)
        {
            MRewardTableMasterData data;
            MRewardTableMasterData[] rewardMasterList;
            // Takes the first reward-table row whose Reward_id matches, then loads that row's
            // master data by its own ID.
            rewardMasterList = MRewardTableMaster.Instance.FindData(x => x.Reward_id == rewardId);
            MRewardTableMaster.Instance.TryGetMasterData(rewardMasterList[0].ID, out data);


            // 一旦隠す
            spRewardIcon.gameObject.SetActive(false);
            // Both icons are hidden first, so only the one chosen by the category is shown. A
            // category that is not listed leaves both hidden and the label unchanged.
            goUnitIcon.gameObject.SetActive(false);
            switch ((Ord.Common.Enum.eREWARD_CATEGORY)data.Categoly)
            {
                case Ord.Common.Enum.eREWARD_CATEGORY.USEABLE_ITEM:
                case Ord.Common.Enum.eREWARD_CATEGORY.KEYITEM:
                    spRewardIcon.gameObject.SetActive(true);
                    // Item rewards get their name and sprite from the item number in Name_reward,
                    // and their count from Num_rewards.
                    labelItem.text = CRenderDef.GetItemNo2ItemName(data.Name_reward) + " x " + data.Num_rewards.ToString();
                    spRewardIcon.spriteName = CRenderDef.GetItemNo2Name(data.Name_reward);
                    break;
                case Ord.Common.Enum.eREWARD_CATEGORY.ARC_BELLY:
                    spRewardIcon.gameObject.SetActive(true);
                    labelItem.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 325) + " x " + data.Num_rewards.ToString();
                    spRewardIcon.spriteName = "ArcBerry";
                    break;
                case Ord.Common.Enum.eREWARD_CATEGORY.SUMMON_STONE:
                    spRewardIcon.gameObject.SetActive(true);
                    labelItem.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 539) + " x " + data.Num_rewards.ToString();
                    spRewardIcon.spriteName = "Summon_Stone_001";
                    break;
                case Ord.Common.Enum.eREWARD_CATEGORY.EVENT_TOKEN:
                    spRewardIcon.gameObject.SetActive(true);
                    labelItem.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 487) + " x " + data.Num_rewards.ToString();
                    spRewardIcon.spriteName = "Token_Icon";
                    break;
                case Ord.Common.Enum.eREWARD_CATEGORY.SUB_TITLE:
                    {
                        MPlayerTitleMasterData titleData;
                        MPlayerTitleMaster.Instance.TryGetMasterData(data.Name_reward, out titleData);
                        // Titles use text 100 followed by the title name from the title master,
                        // with no count.
                        labelItem.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 100) + TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, titleData.ID);
                        spRewardIcon.gameObject.SetActive(true);
                        spRewardIcon.spriteName = "NickName_Icon";
                    }
                    break;
                case Ord.Common.Enum.eREWARD_CATEGORY.CARD:
                    labelItem.text = TextManager.Instance.GetText(eTEXT.UNIT_NAME, data.Name_reward);
                    goUnitIcon.gameObject.SetActive(true);
                    // Cards show the unit display instead of the sprite, filled from the unit
                    // number in Name_reward.
                    goUnitIcon.GetComponent<CUIUnitDisp>().SetUnitInfo(data.Name_reward , CUIUnitDetails.eDETAILSTYPE.ALLUNIT);
                    break;
                default:
                    break;
            }
        }

        public void SetLeftTimeData(long eventEndTimeUnixTime, long eventInStartTimeTicks, long eventInEndTicks)
        {
            // Seconds after the Unix epoch are turned into a local-time DateTime, and its ticks
            // are passed to the end timer.
            long eventEndTimeTicks = UnixEpoch.AddSeconds(eventEndTimeUnixTime).ToLocalTime().Ticks; // 秒からTickへ変換
            CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.EVENT_ALLENDTIME, eventEndTimeTicks);
            // The start-time value is passed on as ticks without conversion.
            CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.EVENT_STARTTIME, eventInStartTimeTicks);
            UpdateTimeLabel();
        }

        private void UpdateTimeLabel()
        {
            string leftDayText = string.Empty;
            // Unit choice: whole days when at least one day is left, otherwise hours when at least
            // one hour is left, otherwise total minutes. The same text goes to both the open and
            // not-open labels.
            if (CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.EVENT_ALLENDTIME].LeftDay > 0)
            {
                leftDayText = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 572),
                CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.EVENT_ALLENDTIME].LeftTotalDay);
            }
            else if (CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.EVENT_ALLENDTIME].LeftHour > 0)
            {
                leftDayText = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 573),
                CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.EVENT_ALLENDTIME].LeftHour);
            }
            else
            {
                leftDayText = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 574),
                CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.EVENT_ALLENDTIME].LeftTotalMinute);
            }
            m_LeftDayLabel.text = leftDayText;
            m_LeftDayNotOpenLabel.text = leftDayText;
            // Text 570 is formatted with the start timer's hours and minutes.
            m_LeftEventStartLabel.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 570),
                CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.EVENT_STARTTIME].LeftHour,
                CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.EVENT_STARTTIME].LeftMinute);
        }

        private void SetResultMode(bool isResult)
        {
            m_isResult = isResult;
            // Result mode shows the rematch and return buttons in place of the next button.
            this.transform.FindChild("UI_EventRewardPopup/Buttons/NextButton").gameObject.SetActive(!isResult);
            this.transform.FindChild("UI_EventRewardPopup/Buttons/RematchButton").gameObject.SetActive(isResult);
            // The info window's tween replay is turned off in result mode.
            m_goRewardInfoWin.GetComponent<CNGUITweenReplayer>().enabled = !isResult;
            m_goRewardInfoWin.GetComponent<CNGUITweenReplayer>().SetTweenEnable(!isResult);
        }

        private void OpenRewardListView()
        {
            // Ignored while the countdown is running.
            if (!m_isNextCheck) { return; }
            m_goRewardListWin.SetActive(true);
        }

        private void CloseRewardListView()
        {
            m_goRewardListWin.SetActive(false);
        }

        private void OpenRewardGetView(int rewardID)
        {
            // Reused for each reward crossed during the countdown. CoCountDown waits until this
            // window is inactive before it continues.
            m_goRewardGetWin.SetActive(true);

            Transform transform = m_goRewardGetWin.transform;
            UILabel labelItem = transform.FindChild("Label").GetComponent<UILabel>();
            UISprite spRewardIcon = transform.FindChild("Item/IconTexture").GetComponent<UISprite>();
            GameObject goUnitIcon = transform.FindChild("Item/Unit").gameObject;
            SetRewardData(rewardID, ref labelItem, ref spRewardIcon, ref goUnitIcon);
        }

        private void CloseRewardGetView()
        {
            m_goRewardGetWin.SetActive(false);
        }

        private void CloseRewardGetPointView()
        {
            m_goRewardGetPointWin.SetActive(false);
        }

        /// <summary>
        /// 背景ブラッククリック
        /// </summary>
        void OnClickBackBlack()
        {
            // Outside result mode, a click on the background closes the popup.
            if (!m_isResult)
            {
                Close();
            }
        }

        /// <summary>
        /// リマッチボタン押下
        /// </summary>
        void OnClickRematchButton()
        {
            // The click is forwarded by method name to the current menu section, and then the
            // popup closes.
            CMenuMan.Instance.CurrentSect.CallMethod("OnClickRematchButton");
            Close();
        }

        /// <summary>
        /// ホームタウンに戻るボタン押下
        /// </summary>
        void OnClickHomeTown()
        {
            CMenuMan.Instance.CurrentSect.CallMethod("OnClickHomeTown");
            Close();
        }

        /// <summary>
        /// リザルトから次へボタン押下
        /// </summary>
        void OnClickEventRewardNextButton()
        {
            CMenuMan.Instance.CurrentSect.CallMethod("OnClickEventRewardNextButton");
            Close();
        }

        void OnClickPurchaseBoostButton()
        {
            // Blocked during the countdown and while a boost is already active.
            if (!m_isNextCheck) { return; }
            if (m_Boosting) { return; }
            m_cEventBoostPurchase.Open();
        }

        public void OnPurchaseBoostBuyComplete()
        {
            // The purchase window closes first. Its PurchaseReadyMasterDataID is then read for the
            // bought boost.
            m_cEventBoostPurchase.Close();

            // The result is passed as ticks to SetPurchaseData, which stores it as the boost end
            // time. isStart is true so the start effect replays.
            DateTime dtNow = System.DateTime.UtcNow + TimeSpan.FromHours(9) + TimeSpan.FromMinutes(30);// 即時開始のため終了時間を30分伸ばす
            SetPurchaseData(dtNow.Ticks, m_cEventBoostPurchase.PurchaseReadyMasterDataID, true);
        }
    }
}
