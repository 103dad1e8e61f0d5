/*
 * Shows one mission group as a panel. SetMissionGroupdata stores the group and SetMissionData
 * draws its current level: title, objective text, progress bar, reward icons and text, stars,
 * button handlers, complete label and get button. Tapping the get button sends a reward request
 * and sets a wait flag. Update polls CCLConnect and, when IsOnline is false without a connection
 * error, calls TryNextLevel. TryNextLevel either draws the next level or switches to the completed
 * state. ReCalcProgress refreshes only the bar and the get button from the group's current data.
 */
using UnityEngine;
using Ord;
using Ord.Client;
using Ord.Client.Sound;
using Ord.Client.Render;
using Ord.Common;
using System;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
    public class CMissionView : MonoBehaviour
    {
        /// <summary>
        /// Set when a reward request is sent and cleared by Update, SetMissionData or
        /// FinalizeMission. While it is set, further taps on the get button are ignored.
        /// </summary>
        private bool m_bWaitGetReward = false;
        /// <summary>
        /// True while the objective text is shown in place of the stars and title.
        /// </summary>
        private bool bDetail;
        /// <summary>
        /// ReCalcProgress, TryNextLevel, SetMissionData and the get button all read this group, so
        /// it must be set through SetMissionGroupdata first.
        /// </summary>
        private CCollectionMission.MissionGroupData missiongroupData;

        // Use this for initialization
        void Start()
        {
            bDetail = false;
        }

        // Update is called once per frame
        void Update()
        {
            // While a reward request is pending, the first frame with IsOnline false ends the
            // wait. After a connection error the screen stays as it is; otherwise the view
            // advances with TryNextLevel.
            if (m_bWaitGetReward == true)
            {
                if (CCLConnect.Instance.IsOnline == false)
                {
                    if (CCLConnect.Instance.m_bConnectError == true)
                    {
                        m_bWaitGetReward = false;
                    }
                    else
                    {
                        this.TryNextLevel();
                        m_bWaitGetReward = false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns to the summary view, with stars and title shown and the objective hidden, and
        /// each child optional. Unity also calls a MonoBehaviour method named Reset in the editor
        /// when the component is added or reset.
        /// </summary>
        void Reset()
        {
            if (transform.FindChild("Objective") != null)
            {
                transform.FindChild("Objective").gameObject.SetActive(false);
            }
            if (transform.FindChild("Stars") != null)
            {
                transform.FindChild("Stars").gameObject.SetActive(true);
            }
            if (transform.FindChild("Title") != null)
            {
                transform.FindChild("Title").gameObject.SetActive(true);
            }
            bDetail = false;
        }

        /// <summary>
        /// Toggles between the summary and the objective text and plays a different sound each way.
        /// Unlike Reset, it looks up all three children without a null check.
        /// </summary>
        void OnClickDetail()
        {
            if (bDetail == false)
            {
                transform.FindChild("Objective").gameObject.SetActive(true);
                transform.FindChild("Stars").gameObject.SetActive(false);
                transform.FindChild("Title").gameObject.SetActive(false);
                bDetail = true;
                CSoundMan.Play("SE_c_0002");
            }
            else
            {
                transform.FindChild("Objective").gameObject.SetActive(false);
                transform.FindChild("Stars").gameObject.SetActive(true);
                transform.FindChild("Title").gameObject.SetActive(true);
                bDetail = false;
                CSoundMan.Play("SE_c_0003");
            }
        }

        /// <summary>
        /// Entry point for a group: stores it, then draws its current mission level.
        /// </summary>
        public void SetMissionGroupdata(CCollectionMission.MissionGroupData missiongroup)
        {
            missiongroupData = missiongroup;
            SetMissionData(missiongroupData.GetNowMissionData());
        }
        public void ReCalcProgress()
        {
            // Category 4 with ids 25 or 27 divides both values by 3600 with integer truncation.
            // For example, nowPoint 7200 and objectivePoint 36000 become 2 and 10, and 5400
            // becomes 1.
            int totalPoint = missiongroupData.GetNowMissionData().objectivePoint;
            int displayNow = missiongroupData.nowPoint;
            if (missiongroupData.Refer_Category == 4)
            {
                switch (missiongroupData.Refer_Category_id)
                {
                    case 25:
                    case 27:
                        displayNow /= 3600;
                        totalPoint /= 3600;
                        break;
                }
            }
            // Clamped so the label never shows more than the goal; for example, 12 of 10 is shown
            // as 10/10.
            int now2 = displayNow;
            if (now2 > totalPoint)
            {
                now2 = totalPoint;
            }
            transform.FindChild("ProgressBar").GetComponent<CProgressBar>().setData(now2, totalPoint);

            if (missiongroupData.bCanGetReward == true)
            {
                ViewGetButton(true);
            }
            else
            {
                ViewGetButton(false);
            }
        }

        /// <summary>
        /// CompleteLabel is optional, so a panel without it simply shows nothing.
        /// </summary>
        public void ViewComplete(bool b)
        {
            if (transform.FindChild("CompleteLabel") != null)
            {
                transform.FindChild("CompleteLabel").gameObject.SetActive(b);
            }
        }

        public void ViewGetButton(bool b)
        {
            transform.FindChild("GetButton").gameObject.SetActive(b);
        }
        /// <summary>
        /// Requests the current mission's reward. The tap is ignored while IsOnline is true or a
        /// request is already pending, and the result is picked up in Update.
        /// </summary>
        void OnClickGetButton()
        {
            CLogMan.Log("OnClickGetButton,nowMission:" + missiongroupData.GetNowMissionData().name);

            if (CCLConnect.Instance.IsOnline == true)
            {
                return;
            }

            if (m_bWaitGetReward == true)
            {
                return;
            }
            m_bWaitGetReward = true;
            CCollectionMission.RequestMissionReward(missiongroupData.GetNowMissionData().missionID);
        }
        /// <summary>
        /// Runs after a reward is received. When the group has a next level, that level is drawn;
        /// otherwise the panel shows stars at clearLevel and the complete label, and hides the get
        /// button.
        /// </summary>
        public void TryNextLevel()
        {
            CCollectionMission.MissionData nextData = missiongroupData.GetNextLevelMissionData();
            if (nextData != null)
            {
                SetMissionData(nextData);

                // For unit experience missions, the title label is overwritten with text 554
                // formatted with nowMissionLevel + 1.
                if (missiongroupData.GetNowMissionData().type == eACHIEVEMENT.UNIT_EXP)
                {
                    int nowLevel = missiongroupData.nowMissionLevel;
                    transform.FindChild("Title/Label").GetComponent<UILabel>().text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 554), nowLevel + 1);
                }
            }
            else
            {
                if (missiongroupData.GetNowMissionData().type == eACHIEVEMENT.UNIT_EXP)
                {
                    // At the last level the same title format is used with a fixed 4. If the aura
                    // object and component exist, the aura's flag is reset and its enable action
                    // replayed; otherwise the missing piece is logged.
                    transform.FindChild("Title/Label").GetComponent<UILabel>().text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 554), 4);
                    Transform tAura = transform.FindChild("UI_UnitStone_Template/Unit_Illust/UnitAura");
                    if (tAura != null)
                    {
                        CUnitAura cAura = tAura.GetComponent<CUnitAura>();
                        if (cAura != null)
                        {
                            cAura.ResetFlag();
                            cAura.OnEnableAction();
                        }
                        else
                        {
                            CLogMan.Log("cAura == null");
                        }
                    }
                    else
                    {
                        CLogMan.Log("tAura == null");
                    }
                }
                if (transform.FindChild("Stars") != null)
                {
                    transform.FindChild("Stars").GetComponent<CStarsControll>().now = missiongroupData.clearLevel;
                }

                ViewComplete(true);
                ViewGetButton(false);
            }
        }

        /// <summary>
        /// Redraws everything for one mission level. It also reads missiongroupData for points,
        /// category, stars and flags, so the group must already be set. It ends by returning to the
        /// summary view and activating the object.
        /// </summary>
        public void SetMissionData(CCollectionMission.MissionData missionData)
        {
            // Clearing the wait here means that, if a new level is drawn while a request is
            // pending, Update will not advance again when the reply arrives.
            m_bWaitGetReward = false;
            transform.FindChild("Title").GetComponent<CLabelSprite>().SetText(missionData.name);
            string infoText = TextManager.Instance.GetText(eTEXT.BMISSION_JISEKI_INFO, missionData.missionID);

            //マスターデータから達成数の情報を取り出す
            int key = missionData.missionID;
            MMissionMasterData missionMData;
            // Achievement_number from the master data fills the {0} placeholder of the info text.
            MMissionMaster.Instance.TryGetMasterData(key, out missionMData);
            int need = missionMData.Achievement_number;
            int needReplace = need;
            // As in the progress code, ids 25 and 27 of category 4 are divided by 3600.
            if (missiongroupData.Refer_Category == 4)
            switch (missiongroupData.Refer_Category_id)
            {
                case 25:
                case 27:
                    needReplace /= 3600;
                    break;
            }
            // For example, category 4, id 25 and Achievement_number 36000 write 10 into {0}.
            infoText = infoText.Replace("{0}", needReplace.ToString());


            if (transform.FindChild("Objective") != null)
            {
                transform.FindChild("Objective").GetComponent<CLabelSprite>().SetText(infoText);
            }

            // Same scaling and clamp as ReCalcProgress, but the goal comes from the mission passed
            // in rather than the group's current mission.
            int totalPoint = missionData.objectivePoint;
            int displayNow = missiongroupData.nowPoint;
            if (missiongroupData.Refer_Category == 4)
            {
                switch (missiongroupData.Refer_Category_id)
                {
                    case 25:
                    case 27:
                        displayNow /= 3600;
                        totalPoint /= 3600;
                        break;
                }
            }
            int now = displayNow;
            if (now > totalPoint)
            {
                now = totalPoint;
            }

            transform.FindChild("ProgressBar").GetComponent<CProgressBar>().setData(now, totalPoint);

            //　ミッション報酬の文字列
            if (transform.FindChild("Reward/Icons/GP") != null)
            {
                // Every reward icon is hidden first, so only the icons switched on by the loop
                // below are visible.
                transform.FindChild("Reward/Icons/GP").gameObject.SetActive(false);
            }
            if (transform.FindChild("Reward/Icons/Mat1") != null)
            {
                transform.FindChild("Reward/Icons/Mat1").gameObject.SetActive(false);
            }
            if (transform.FindChild("Reward/Icons/Mat2") != null)
            {
                transform.FindChild("Reward/Icons/Mat2").gameObject.SetActive(false);
            }
            if (transform.FindChild("Reward/Icons/Mat3") != null)
            {
                transform.FindChild("Reward/Icons/Mat3").gameObject.SetActive(false);
            }
            if (transform.FindChild("Reward/Icons/AssistR") != null)
            {
                transform.FindChild("Reward/Icons/AssistR").gameObject.SetActive(false);
            }
            if (transform.FindChild("Reward/Icons/AssistSR") != null)
            {
                transform.FindChild("Reward/Icons/AssistSR").gameObject.SetActive(false);
            }
            if (transform.FindChild("Reward/Icons/TankR") != null)
            {
                transform.FindChild("Reward/Icons/TankR").gameObject.SetActive(false);
            }
            if (transform.FindChild("Reward/Icons/TankSR") != null)
            {
                transform.FindChild("Reward/Icons/TankSR").gameObject.SetActive(false);
            }
            if (transform.FindChild("Reward/Icons/StrikeSR") != null)
            {
                transform.FindChild("Reward/Icons/StrikeSR").gameObject.SetActive(false);
            }
            if (transform.FindChild("Reward/Icons/StrikeR") != null)
            {
                transform.FindChild("Reward/Icons/StrikeR").gameObject.SetActive(false);
            }
            string rewardText = string.Empty;
            // An empty reward list leaves a no-reward marker as the text.
            if (missionData.rewardList.Count == 0)
            {
                rewardText = "★報酬無し";
            }
            // Each reward either switches on an icon with an "×count" label or appends text.
            // Categories without a case add nothing.
            foreach (Ord.Common.MRewardTableMasterData rewardData in missionData.rewardList)
            {
                switch (rewardData.Categoly)
                {
                    case (int)Ord.Common.Enum.eREWARD_CATEGORY.USEABLE_ITEM:
                        {

                            MItemMasterData itemData;
                            MItemMaster.Instance.TryGetMasterData(rewardData.Name_reward, out itemData);

                            // An item id with no master data appends an error text with that id
                            // instead of showing an icon.
                            if (itemData == null)
                            {
                                rewardText += "★マスターデータが存在しない:" + rewardData.Name_reward.ToString();
                            }
                            else
                            {
                                // The Icons parent is enabled before its matching child, or the
                                // child would stay invisible.
                                transform.FindChild("Reward/Icons/").gameObject.SetActive(true);
                                {
                                    switch (itemData.ID)
                                    {
                                        case (int)eITEM.CRAFT_MATERIAL_FIRE:
                                            transform.FindChild("Reward/Icons/Mat1").gameObject.SetActive(true);
                                            transform.FindChild("Reward/Icons/Mat1/Label").GetComponent<UILabel>().text = "×" + rewardData.Num_rewards;
                                            break;
                                        case (int)eITEM.CRAFT_MATERIAL_WATER:
                                            transform.FindChild("Reward/Icons/Mat2").gameObject.SetActive(true);
                                            transform.FindChild("Reward/Icons/Mat2/Label").GetComponent<UILabel>().text = "×" + rewardData.Num_rewards;
                                            break;
                                        case (int)eITEM.CRAFT_MATERIAL_WIND:
                                            transform.FindChild("Reward/Icons/Mat3").gameObject.SetActive(true);
                                            transform.FindChild("Reward/Icons/Mat3/Label").GetComponent<UILabel>().text = "×" + rewardData.Num_rewards;
                                            break;
                                        case (int)eITEM.GROW_MATZ_ASSIST_R:
                                            transform.FindChild("Reward/Icons/AssistR").gameObject.SetActive(true);
                                            transform.FindChild("Reward/Icons/AssistR/Label").GetComponent<UILabel>().text = "×" + rewardData.Num_rewards;
                                            break;
                                        case (int)eITEM.GROW_MATZ_ASSIST_SR:
                                            transform.FindChild("Reward/Icons/AssistSR").gameObject.SetActive(true);
                                            transform.FindChild("Reward/Icons/AssistSR/Label").GetComponent<UILabel>().text = "×" + rewardData.Num_rewards;
                                            break;
                                        case (int)eITEM.GROW_MATZ_STRIKE_R:
                                            transform.FindChild("Reward/Icons/StrikeR").gameObject.SetActive(true);
                                            transform.FindChild("Reward/Icons/StrikeR/Label").GetComponent<UILabel>().text = "×" + rewardData.Num_rewards;
                                            break;
                                        case (int)eITEM.GROW_MATZ_STRIKE_SR:
                                            transform.FindChild("Reward/Icons/StrikeSR").gameObject.SetActive(true);
                                            transform.FindChild("Reward/Icons/StrikeSR/Label").GetComponent<UILabel>().text = "×" + rewardData.Num_rewards;
                                            break;
                                        case (int)eITEM.GROW_MATZ_TANK_R:
                                            transform.FindChild("Reward/Icons/TankR").gameObject.SetActive(true);
                                            transform.FindChild("Reward/Icons/TankR/Label").GetComponent<UILabel>().text = "×" + rewardData.Num_rewards;
                                            break;
                                        case (int)eITEM.GROW_MATZ_TANK_SR:
                                            transform.FindChild("Reward/Icons/TankSR").gameObject.SetActive(true);
                                            transform.FindChild("Reward/Icons/TankSR/Label").GetComponent<UILabel>().text = "×" + rewardData.Num_rewards;
                                            break;

                                        // Items without a dedicated icon append their enum name to
                                        // the reward text.
                                        default:
                                            rewardText += ((eITEM)itemData.ID).ToString();
                                            break;
                                    }
                                }
                            }
                            break;
                        }
                    // Achievement and synchronize-rate rewards add neither an icon nor text.
                    case (int)Ord.Common.Enum.eREWARD_CATEGORY.eREWARD_ACHIEVEMENT:
                        break;
                    case (int)Ord.Common.Enum.eREWARD_CATEGORY.UNIT_AURA:
                        rewardText += TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 558);
                        break;
                    case (int)Ord.Common.Enum.eREWARD_CATEGORY.eREWARD_SYNCHRONIZE_RATE_UP:
                        break;
                    // Title rewards append text 100 followed by the player title's name text; a
                    // missing master entry appends an error text.
                    case (int)Ord.Common.Enum.eREWARD_CATEGORY.SUB_TITLE:
                        {
                            int playerTitleID = rewardData.Name_reward;
                            MPlayerTitleMasterData masterTitle;
                            MPlayerTitleMaster.Instance.TryGetMasterData(playerTitleID, out masterTitle);
                            if (masterTitle == null)
                            {
                                rewardText += "★マスターデータに不備";
                            }
                            else
                            {
                                rewardText += TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 100) +
                                    TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, masterTitle.ID);
                            }
                            break;
                        }
                    // God power rewards show the GP icon with its count.
                    case (int)Ord.Common.Enum.eREWARD_CATEGORY.GOD_POWER:
                        transform.FindChild("Reward/Icons/GP").gameObject.SetActive(true);
                        transform.FindChild("Reward/Icons/GP/Label").GetComponent<UILabel>().text = "×" + rewardData.Num_rewards;
                        break;
                    default:
                        break;
                }
            }

            // With two or more rewards, the whole text is replaced by a warning, discarding what
            // the loop appended. Icons switched on in the loop stay visible.
            if (missionData.rewardList.Count >= 2)
            {
                rewardText = "過剰なマスターデータ。";
            }

            transform.FindChild("Reward").GetComponent<CLabelSprite>().SetText(rewardText);

            // CStarsControll redraws in its own Update, so setting max and now is enough here.
            if (transform.FindChild("Stars") != null)
            {
                transform.FindChild("Stars").GetComponent<CStarsControll>().max = missiongroupData.maxLevel;
                transform.FindChild("Stars").GetComponent<CStarsControll>().now = missiongroupData.clearLevel;
            }

            // EventDelegate.Set replaces the existing handlers, so calling SetMissionData again
            // does not stack click callbacks.
            if (transform.FindChild("Detail/BG") != null)
            {
                EventDelegate.Set(transform.FindChild("Detail/BG").GetComponent<UIButton>().onClick, OnClickDetail);
            }
            if (transform.FindChild("Objective/Sprite") != null)
            {
                EventDelegate.Set(transform.FindChild("Objective/Sprite").GetComponent<UIButton>().onClick, OnClickDetail);
            }

            EventDelegate.Set(transform.FindChild("GetButton/BG").GetComponent<UIButton>().onClick, OnClickGetButton);

            // These flags come from the group, not from the mission passed in.
            if (missiongroupData.bCompleted == true)
            {
                ViewComplete(true);
            }
            else
            {
                ViewComplete(false);
            }

            if (missiongroupData.bCanGetReward == true)
            {
                ViewGetButton(true);
            }
            else
            {
                ViewGetButton(false);
            }

            // Reset runs last, so the panel always opens in summary mode whatever the detail
            // toggle was before.
            Reset();
            this.gameObject.SetActive(true);
        }
        /// <summary>
        /// Drops a pending reward wait, so Update will not advance to the next level.
        /// </summary>
        public void FinalizeMission()
        {
            m_bWaitGetReward = false;
        }
    }

}
