/*
 * Builds the mission and achievement screen and keeps static tables of mission groups, which are
 * built from the mission master data the first time any static getter runs. CreateDicMissionGroup
 * fills the tables. Each group's ReflectServerData then reads cleared flags and scores and sets
 * its current level, point totals, texts and reward flag. Initialize looks up the UI parts, counts
 * cleared entries, syncs the groups and opens the type-challenge view; the tab buttons clear the
 * list and spawn rows for the chosen table. A reward request sets a static wait flag, and Update
 * polls that flag to show the reward window and raise the cleared counts.
 */
using UnityEngine;
using System.Collections.Generic;
using Ord.Client.Render.UI.SharePanel;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
    public class CCollectionMission : MonoBehaviour
    {
        /// <summary>
        /// Mission ID whose reward was last requested; UpdateWaitMissionReward looks up this ID's
        /// reward list when the wait ends.
        /// </summary>
        public static int s_iWaitMissionID = 0;
        /// <summary>
        /// Groups of master type 5 entries, keyed by Ref_status; each group holds every mission
        /// that shares that key.
        /// </summary>
        private static Dictionary<int, MissionGroupData> s_dicUnitTrainingGroup;
        /// <summary>
        /// Groups of master type 2 entries, keyed by Ref_status, shown under the battle mission
        /// tab.
        /// </summary>
        private static Dictionary<int, MissionGroupData> s_dicMissionGroup;
        /// <summary>
        /// Groups of master type 3 entries, keyed by Ref_status, shown under the achievement tab.
        /// </summary>
        private static Dictionary<int, MissionGroupData> s_dicAchievementGroup;
        /// <summary>
        /// Every built mission, keyed by mission ID rather than by Ref_status, so a single reward
        /// can be looked up directly.
        /// </summary>
        private static Dictionary<int, MissionData> s_dicMissionData;
        /// <summary>
        /// Set only after the tables are fully built and sorted; once true, CreateDicMissionGroup
        /// returns at once and the tables are never rebuilt.
        /// </summary>
        private static bool s_bDicCreated;
        /// <summary>
        /// Chooses which list is shown; the tab handlers read it to skip repeat clicks and to close
        /// the type window when leaving that mode.
        /// </summary>
        private ViewMode m_eViewMode;
        /// <summary>
        /// Cleared and total counts for types 2 and 3, shown as "cleared/total" on the tab labels
        /// and summed for the whole label.
        /// </summary>
        private int m_iBattleMissionCleardNum;
        private int m_iBattleMissionNum;
        private int m_iAchievementCleardNum;
        private int m_iAchievementNum;
        private Transform m_tUIRoot;
        private GameObject m_g_MissionLabel;
        private GameObject m_g_AchievementLabel;
        private UIScrollBar m_c_ScrollBar;
        private Transform m_t_Scroll;
        private Transform m_t_ScrollView;
        private GameObject m_g_Scroll;
        private UISprite m_c_ScrollViewSprite;
        private GameObject m_g_MissionOriginal;
        /// <summary>
        /// Vertical spacing of spawned rows and unit height of the scroll background;
        /// ViewMissionGroup multiplies it by the row count.
        /// </summary>
        public int MissionHeight = 110;
        public int MissionWidth = 400;
        /// <summary>
        /// True between a reward request being sent and its handling in UpdateWaitMissionReward;
        /// static so the static request method can set it.
        /// </summary>
        public static bool s_bWaitMissionReward = false;
        private GameObject m_g_MissionBlackPlate;
        private GameObject m_g_AchievementBlackPlate;
        private GameObject m_g_TypeChallengeBlackPlate;
        private GameObject m_gNoticeMissionReward;
        private GameObject m_gNoticeAchivementReward;

        /// <summary>
        /// Closes the type window only when that mode is active, and drops any pending reward wait
        /// so UpdateWaitMissionReward stops acting on it.
        /// </summary>
        public void FinalizeCollectionMission()
        {
            if (m_eViewMode == ViewMode.TYPE_CHALLENGE)
            {
                CloseTypeChallenge();
            }
            s_bWaitMissionReward = false;
        }

        /// <summary>
        /// The order matters: GetUIParts must run before ViewAchievementRate writes to the labels,
        /// and CreateDicMissionGroup must run before the private ReflectServerData, which loops
        /// over the dictionaries without a null check.
        /// </summary>
        public void Initialize()
        {
            CMissionRewardGetWindow.InitializeEnergyNum();
            s_bWaitMissionReward = false;

            GetUIParts();
            ViewAchievementRate();
            m_tUIRoot.gameObject.SetActive(true);
            CreateDicMissionGroup();
            // Only the mission and achievement groups are synced here; the type 5 groups are
            // synced only through the static refresh methods.
            ReflectServerData(s_dicMissionGroup);
            ReflectServerData(s_dicAchievementGroup);
            ClearMission();
            ResetScroll();
            m_g_MissionBlackPlate.SetActive(true);
            m_g_AchievementBlackPlate.SetActive(true);
            if (m_g_TypeChallengeBlackPlate != null)
            {
                m_g_TypeChallengeBlackPlate.SetActive(false);
            }
            //ボタンのラベルを操作
            {
                m_g_AchievementLabel.SetActive(true);
                m_g_MissionLabel.SetActive(true);
            }

            // The mode is set before the window opens so a later tab click sees TYPE_CHALLENGE and
            // closes that window first.
            m_eViewMode = ViewMode.TYPE_CHALLENGE;
            OpenTypeChallenge();
            // Notice icons are lit when any group in the matching table has bCanGetReward set by
            // the sync above.
            NoticeAchivementReward(CanGetAchievementReward());
            NoticeMissionReward(CanGetMissionReward());
        }

        /// <summary>
        /// Resolves every UI reference once; the early return makes repeated Initialize calls reuse
        /// them. TypeButton parts are null-checked, but the other paths are expected to exist.
        /// EventDelegate.Set replaces the click handlers rather than adding to them, so binding
        /// them again does not stack calls.
        /// </summary>
        public void GetUIParts()
        {
            if (m_tUIRoot != null)
            {
                return;
            }
            m_tUIRoot = transform.FindChild("UI_CollectionMission");

            m_g_MissionLabel = m_tUIRoot.FindChild("BattleMissionButton/AchievementLabel").gameObject;
            m_g_AchievementLabel = m_tUIRoot.FindChild("AchievementButton/AchievementLabel").gameObject;
            m_c_ScrollBar = m_tUIRoot.FindChild("ScrollView/ScrollBarHeight_Base").GetComponent<UIScrollBar>();
            m_t_Scroll = m_tUIRoot.FindChild("ScrollView/Scroll");
            m_g_Scroll = m_tUIRoot.FindChild("ScrollView/Scroll").gameObject;
            GameObject g = m_tUIRoot.FindChild("ScrollView").gameObject;
            g.SetActive(true);
            m_t_ScrollView = m_tUIRoot.FindChild("ScrollView/Scroll/ScrollView");
            m_c_ScrollViewSprite = m_tUIRoot.FindChild("ScrollView/Scroll/ScrollView").GetComponent<UISprite>();
            // The template row stays hidden; ViewMissionGroup clones it for each group, and the
            // clones are shown.
            m_g_MissionOriginal = m_tUIRoot.Find("ScrollView/Mission").gameObject;
            m_g_MissionOriginal.SetActive(false);

            m_g_MissionBlackPlate = m_tUIRoot.FindChild("BattleMissionButton/BlackPlate").gameObject;
            m_g_AchievementBlackPlate = m_tUIRoot.FindChild("AchievementButton/BlackPlate").gameObject;
            if (m_tUIRoot.FindChild("TypeButton/BlackPlate") != null)
            {
                m_g_TypeChallengeBlackPlate = m_tUIRoot.FindChild("TypeButton/BlackPlate").gameObject;
            }
            if (m_tUIRoot.FindChild("TypeButton/NoticeIcon") != null)
            {
                m_tUIRoot.FindChild("TypeButton/NoticeIcon").gameObject.SetActive(false);
            }

            m_gNoticeAchivementReward = m_tUIRoot.FindChild("AchievementButton/NoticeIcon").gameObject;
            m_gNoticeMissionReward = m_tUIRoot.FindChild("BattleMissionButton/NoticeIcon").gameObject;


            EventDelegate.Set(m_tUIRoot.FindChild("BattleMissionButton").GetComponent<UIButton>().onClick, this.ChangeToChallenge);
            EventDelegate.Set(m_tUIRoot.FindChild("AchievementButton").GetComponent<UIButton>().onClick, this.ChangeToAchievement);
            if (m_tUIRoot.FindChild("TypeButton") != null)
            {
                EventDelegate.Set(m_tUIRoot.FindChild("TypeButton").GetComponent<UIButton>().onClick, this.ChangeToTypeChallenge);
            }
        }

        void NoticeMissionReward(bool b)
        {
            m_gNoticeMissionReward.SetActive(b);
        }
        void NoticeAchivementReward(bool b)
        {
            m_gNoticeAchivementReward.SetActive(b);
        }


        public void ResetScroll()
        {
            m_c_ScrollBar.value = 0.0f;
        }

        /// <summary>
        /// Counts master entries of type 2 and type 3 and how many of each CheckAchievement reports
        /// as cleared. For example, 12 of 40 missions and 5 of 20 achievements cleared show
        /// "12/40", "5/20" and "17/60" on the whole label.
        /// </summary>
        private void ViewAchievementRate()
        {
            m_iBattleMissionNum = 0;
            m_iBattleMissionCleardNum = 0;
            m_iAchievementNum = 0;
            m_iAchievementCleardNum = 0;

            MMissionMaster m = MMissionMaster.Instance;
            foreach (int id in m.GetIDs())
            {
                MMissionMasterData md;
                m.TryGetMasterData(id, out md);
                if (md.Type == 2)
                {
                    m_iBattleMissionNum++;
                    if (CCLConnect.Instance.AchivementData.CheckAchievement(md.ID) == true)
                    {
                        m_iBattleMissionCleardNum++;
                    }
                }
                if (md.Type == 3)
                {
                    m_iAchievementNum++;
                    if (CCLConnect.Instance.AchivementData.CheckAchievement(md.ID) == true)
                    {
                        m_iAchievementCleardNum++;
                    }
                }
            }
            m_g_MissionLabel.GetComponent<UILabel>().text = m_iBattleMissionCleardNum.ToString() + "/" + m_iBattleMissionNum.ToString();
            m_g_AchievementLabel.GetComponent<UILabel>().text = m_iAchievementCleardNum.ToString() + "/" + m_iAchievementNum.ToString();
            m_tUIRoot.FindChild("Whole/AchievementLabel").GetComponent<UILabel>().text = (m_iBattleMissionCleardNum + m_iAchievementCleardNum).ToString() + "/" + (m_iBattleMissionNum + m_iAchievementNum).ToString();

            // Score ids 30 and 31 of COUNT_ALL_SUM hold the cleared counts; they are only raised
            // here, never lowered, when the fresh count is higher.
            int oldCount = CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 30);
            if (m_iBattleMissionCleardNum > oldCount)
            {
                CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 30, m_iBattleMissionCleardNum);
            }
            int oldCount2 = CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 31);
            if (m_iAchievementCleardNum > oldCount2)
            {
                CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 31, m_iAchievementCleardNum);
            }
        }

        void Start()
        {

        }

        /// <summary>
        /// Polls the reward wait every frame because the request is sent without a callback.
        /// </summary>
        void Update()
        {
            UpdateWaitMissionReward();
        }

        /// <summary>
        /// Builds the tables if needed, then syncs every group in all three tables with the server
        /// data.
        /// </summary>
        public static void ReflectServerData()
        {
            CreateDicMissionGroup();

            ReflectServerData(s_dicAchievementGroup);
            ReflectServerData(s_dicMissionGroup);
            ReflectServerData(s_dicUnitTrainingGroup);
        }

        public static void ReflectServerData_UnitTraining()
        {
            CreateDicMissionGroup();
            ReflectServerData(s_dicUnitTrainingGroup);
        }
        /// <summary>
        /// Delegates to each group's own ReflectServerData; the dictionary must not be null, which
        /// CreateDicMissionGroup ensures.
        /// </summary>
        static void ReflectServerData(Dictionary<int, MissionGroupData> MGD)
        {
            foreach (var a in MGD.Keys)
            {
                MissionGroupData m = MGD[a];

                m.ReflectServerData();
            }
        }

        public static Dictionary<int, MissionGroupData> GetDicMissionGroup()
        {
            CreateDicMissionGroup();
            return s_dicMissionGroup;
        }

        public static Dictionary<int, MissionGroupData> GetDicAchievementGroup()
        {
            CreateDicMissionGroup();
            return s_dicAchievementGroup;
        }

        public static Dictionary<int, MissionGroupData> GetDicUnitTrainingGroup()
        {
            CreateDicMissionGroup();
            return s_dicUnitTrainingGroup;
        }

        //報酬を受け取れるステータスがあるか。
        public static bool CanGetMissionReward()
        {
            // Returns true at the first group flagged claimable and false for an empty table;
            // building first means callers need no setup.
            CreateDicMissionGroup();
            foreach (var a in s_dicMissionGroup)
            {
                if (a.Value.bCanGetReward == true)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool CanGetAchievementReward()
        {
            CreateDicMissionGroup();
            foreach (var a in s_dicAchievementGroup)
            {
                if (a.Value.bCanGetReward == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The key is the Ref_status of the master entry, not a mission ID; an unknown key gives
        /// null rather than throwing.
        /// </summary>
        public static MissionGroupData GetMissionGroup(int referStatus)
        {
            CreateDicMissionGroup();
            if (s_dicMissionGroup.ContainsKey(referStatus))
            {
                return s_dicMissionGroup[referStatus];
            }
            return null;
        }

        public static MissionGroupData GetAchievementGroup(int referStatus)
        {
            CreateDicMissionGroup();
            if (s_dicAchievementGroup.ContainsKey(referStatus))
            {
                return s_dicAchievementGroup[referStatus];
            }
            return null;
        }

        public static MissionGroupData GetUnitTrainingGroup(int referStatus)
        {
            CreateDicMissionGroup();

            if (s_dicUnitTrainingGroup.ContainsKey(referStatus))
            {
                return s_dicUnitTrainingGroup[referStatus];
            }
            return null;
        }

        /// <summary>
        /// Looks up by mission ID in the flat table; returns null when the ID was never built,
        /// including for type 1 entries skipped during the build.
        /// </summary>
        public static MissionData GetMissionData(int id)
        {
            CreateDicMissionGroup();
            if (s_dicMissionData.ContainsKey(id))
            {
                return s_dicMissionData[id];
            }
            return null;
        }

        /// <summary>
        /// The ID is always stored, but the wait flag is set and the request sent only while
        /// IsOnline is false; otherwise nothing is queued.
        /// </summary>
        public static void RequestMissionReward(int missionID)
        {
            s_iWaitMissionID = missionID;
            if (!CCLConnect.Instance.IsOnline)
            {
                s_bWaitMissionReward = true;
                CCLConnect.Instance.ConnectRequestMissionReward(missionID);
            }
        }

        /// <summary>
        /// Does nothing until a request is pending and IsOnline is false; it then summarizes the
        /// mission's rewards, opens one window, clears the flag and updates counts, labels and
        /// icons, so each request is handled once.
        /// </summary>
        private void UpdateWaitMissionReward()
        {
            if (s_bWaitMissionReward == false)
            {
                return;
            }

            if (CCLConnect.Instance.IsOnline)
            {
                return;
            }

            {
                MissionData md = GetMissionData(s_iWaitMissionID);
                // Starts as EX_POINT so that a list with no title or item entry opens no window;
                // when both kinds are present, the last matching entry decides which window opens.
                eREWARD_CATEGORY reward_category = eREWARD_CATEGORY.EX_POINT;
                string title = string.Empty;
                int iron = 0;
                int wood = 0;
                int stone = 0;

                foreach (var m in md.rewardList)
                {
                    if (m.Categoly == (int)eREWARD_CATEGORY.SUB_TITLE)
                    {
                        //称号獲得
                        reward_category = eREWARD_CATEGORY.SUB_TITLE;
                        int id = m.Name_reward;

                        MPlayerTitleMasterData md2;
                        MPlayerTitleMaster.Instance.TryGetMasterData(id, out md2);
                        if (md2 != null)
                        {
                            // The title text is looked up by the title master ID; when the lookup
                            // fails, the title stays empty.
                            title = TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, md2.ID);
                        }
                    }

                    if (m.Categoly == (int)eREWARD_CATEGORY.USEABLE_ITEM)
                    {
                        //アイテム獲得
                        reward_category = eREWARD_CATEGORY.USEABLE_ITEM;

                        MItemMasterData md2;
                        MItemMaster.Instance.TryGetMasterData(m.Name_reward, out md2);

                        int itemid = md2.ID;
                        // Item IDs 2, 3 and 4 fill iron, wood and stone; any other item ID adds
                        // nothing to the material window. A repeated ID replaces the amount rather
                        // than adding to it.
                        switch (itemid)
                        {
                            case 2:
                                iron = m.Num_rewards;
                                break;
                            case 3:
                                wood = m.Num_rewards;
                                break;
                            case 4:
                                stone = m.Num_rewards;
                                break;

                        }
                    }
                }

                if (CMissionRewardGetWindow.Instance != null)
                {
                    switch (reward_category)
                    {
                        case eREWARD_CATEGORY.SUB_TITLE:
                            CMissionRewardGetWindow.Instance.OpenGetAnotherName(title);
                            break;
                        case eREWARD_CATEGORY.USEABLE_ITEM:
                            CMissionRewardGetWindow.Instance.OpenGetMaterial(iron, wood, stone);
                            break;
                    }
                }
                // The flag is cleared before the counts change, so a later frame cannot apply the
                // same reward a second time.
                s_bWaitMissionReward = false;

                // Only the CHALLENGE and ACHIEVEMENT modes raise a count and its stored score; in
                // TYPE_CHALLENGE both are left unchanged. The score is raised from its stored
                // value, so 12 becomes 13 even when it differs from the local count.
                switch (m_eViewMode)
                {
                    case ViewMode.CHALLENGE:
                        int oldCount = CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 30);
                        m_iBattleMissionCleardNum++;
                        CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 30, oldCount + 1);
                        break;

                    case ViewMode.ACHIEVEMENT:
                        int oldCount2 = CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 31);
                        m_iAchievementCleardNum++;
                        CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 31, oldCount2 + 1);
                        break;
                }

                // Refreshes the labels in the same "cleared/total" format that ViewAchievementRate
                // uses, since the counts changed above.
                m_g_MissionLabel.GetComponent<UILabel>().text = m_iBattleMissionCleardNum.ToString() + "/" + m_iBattleMissionNum.ToString();
                m_g_AchievementLabel.GetComponent<UILabel>().text = m_iAchievementCleardNum.ToString() + "/" + m_iAchievementNum.ToString();
                m_tUIRoot.FindChild("Whole/AchievementLabel").GetComponent<UILabel>().text = (m_iBattleMissionCleardNum + m_iAchievementCleardNum).ToString() + "/" + (m_iBattleMissionNum + m_iAchievementNum).ToString();


                NoticeAchivementReward(CanGetAchievementReward());
                NoticeMissionReward(CanGetMissionReward());
            }
        }

        /// <summary>
        /// Builds all tables once. RewardTableManager.Calc must run first because the reward lookup
        /// below indexes its rewardData. Missing dictionaries are created rather than replaced.
        /// </summary>
        private static void CreateDicMissionGroup()
        {
            if (s_bDicCreated == true)
            {
                return;
            }

            RewardTableManager.Calc();

            MMissionMaster m = MMissionMaster.Instance;

            if (s_dicUnitTrainingGroup == null)
            {
                s_dicUnitTrainingGroup = new Dictionary<int, MissionGroupData>();
            }

            if (s_dicMissionGroup == null)
            {
                s_dicMissionGroup = new Dictionary<int, MissionGroupData>();
            }

            if (s_dicAchievementGroup == null)
            {
                s_dicAchievementGroup = new Dictionary<int, MissionGroupData>();
            }

            if (s_dicMissionData == null)
            {
                s_dicMissionData = new Dictionary<int, MissionData>();
            }

            foreach (int id in m.GetIDs())
            {
                MMissionMasterData md;
                m.TryGetMasterData(id, out md);
                // Type 1 entries are logged and skipped entirely; any other type gets a
                // MissionData in the flat table, but only types 2, 3 and 5 are placed into groups.
                if (md.Type == 1)
                {
                    CLogMan.Log("MissionTypeError  " + id);
                    continue;
                }

                MissionData mission = new MissionData();

                mission.missionID = id;
                mission.type = (eACHIEVEMENT)md.Type;

                mission.referstatus = md.Ref_status;

                //　ミッショ名

                mission.name = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.BMISSION_JISEKI, id);
                mission.objectivePoint = md.Achievement_number;

                //報酬えアイテム、称号ＩＤのリストを作る
                foreach (int reward in RewardTableManager.rewardData[md.Reward1])
                {
                    // md.Reward1 must be a key of rewardData, or the indexer throws. Every reward
                    // ID is kept in rewardIDList, but only rows found in the master go into
                    // rewardList, so the two lists can differ in length.
                    mission.rewardIDList.Add(reward);
                    MRewardTableMasterData rewardMaster;
                    MRewardTableMaster.Instance.TryGetMasterData(reward, out rewardMaster);

                    if (rewardMaster == null)
                    {
                        CLogMan.Log("★★マスターデータが存在しない:" + reward.ToString());
                    }
                    else
                    {
                        mission.rewardList.Add(rewardMaster);
                    }

                }


                // Add throws on a repeated ID; the s_bDicCreated guard keeps this loop to a single
                // full run.
                s_dicMissionData.Add(id, mission);


                // A new group is made for every mission, but it is stored only when its Ref_status
                // is not yet a key. Later missions join the stored group, so the category values
                // come from the first mission seen for that key.
                MissionGroupData group = new MissionGroupData();
                MReferStatusMasterData refera;
                MReferStatusMaster.Instance.TryGetMasterData(md.Ref_status, out refera);
                group.Refer_Category = refera.Refer_category;
                group.Refer_Category_id = refera.Refer_category_id;


                if (md.Type == 2) //Mission
                {
                    if (s_dicMissionGroup.ContainsKey(md.Ref_status) == false)
                    {
                        s_dicMissionGroup.Add(md.Ref_status, group);
                    }
                    s_dicMissionGroup[md.Ref_status].AddMissionData(mission);
                }

                if (md.Type == 3) //achievement
                {
                    if (s_dicAchievementGroup.ContainsKey(md.Ref_status) == false)
                    {
                        s_dicAchievementGroup.Add(md.Ref_status, group);
                    }
                    s_dicAchievementGroup[md.Ref_status].AddMissionData(mission);
                }

                if (md.Type == 5) //UnitTraining
                {
                    if (s_dicUnitTrainingGroup.ContainsKey(md.Ref_status) == false)
                    {
                        s_dicUnitTrainingGroup.Add(md.Ref_status, group);
                    }
                    s_dicUnitTrainingGroup[md.Ref_status].AddMissionData(mission);
                }

            }

            // Sorting by target puts the smallest Achievement_number at index 0, which
            // ReflectServerData treats as the first level.
            foreach (int key in s_dicMissionGroup.Keys)
            {
                MissionGroupData MGD = s_dicMissionGroup[key];
                MGD.MissionDataSort();
            }

            foreach (int key in s_dicAchievementGroup.Keys)
            {
                MissionGroupData MGD = s_dicAchievementGroup[key];
                MGD.MissionDataSort();
            }

            foreach (int key in s_dicUnitTrainingGroup.Keys)
            {
                MissionGroupData MGD = s_dicUnitTrainingGroup[key];
                MGD.MissionDataSort();
            }

            s_bDicCreated = true;
        }

        /// <summary>
        /// Ignored while either connection flag is set or when this tab is already shown; leaving
        /// TYPE_CHALLENGE closes its window before the list is rebuilt.
        /// </summary>
        private void ChangeToChallenge()
        {
            if (CCLConnect.Instance.IsOnline) { return; }
            if (CCLConnect.Instance.IsOnline2) { return; }
            if (m_eViewMode == ViewMode.CHALLENGE) { return; }
            if (m_eViewMode == ViewMode.TYPE_CHALLENGE)
            {
                CloseTypeChallenge();
            }

            m_t_ScrollView.gameObject.SetActive(true);
            m_c_ScrollBar.gameObject.SetActive(true);

            // Old rows are removed before SetChallenge spawns new ones, so rows from the other tab
            // never mix with these.
            ClearMission();
            SetChallenge();
            CSoundMan.Play("SE_c_0002");

        }

        private void ChangeToAchievement()
        {
            if (CCLConnect.Instance.IsOnline) { return; }
            if (CCLConnect.Instance.IsOnline2) { return; }
            if (m_eViewMode == ViewMode.ACHIEVEMENT) { return; }
            if (m_eViewMode == ViewMode.TYPE_CHALLENGE)
            {
                CloseTypeChallenge();
            }

            m_t_ScrollView.gameObject.SetActive(true);
            m_c_ScrollBar.gameObject.SetActive(true);

            ClearMission();
            SetAchievement();

            CSoundMan.Play("SE_c_0002");

        }

        /// <summary>
        /// Hides the scroll list and bar because the type window takes their place; ClearMission
        /// still removes the old rows so none remain when a list tab is opened again.
        /// </summary>
        private void ChangeToTypeChallenge()
        {
            if (CCLConnect.Instance.IsOnline) { return; }
            if (CCLConnect.Instance.IsOnline2) { return; }
            if (m_eViewMode == ViewMode.TYPE_CHALLENGE) { return; }

            m_t_ScrollView.gameObject.SetActive(false);
            m_c_ScrollBar.gameObject.SetActive(false);

            this.m_eViewMode = ViewMode.TYPE_CHALLENGE;

            ClearMission();

            CSoundMan.Play("SE_c_0002");


            m_g_MissionLabel.SetActive(true);
            m_g_AchievementLabel.SetActive(true);

            // The black plate is hidden only on the active tab, so here both list tabs are covered
            // and the type tab plate is turned off.
            m_g_MissionBlackPlate.SetActive(true);
            m_g_AchievementBlackPlate.SetActive(true);
            if (m_g_TypeChallengeBlackPlate != null)
            {
                m_g_TypeChallengeBlackPlate.SetActive(false);
            }

            OpenTypeChallenge();
        }


        /// <summary>
        /// Opens the type window with false and null; CloseTypeChallenge is the matching call used
        /// when the mode is left.
        /// </summary>
        private void OpenTypeChallenge()
        {
            CUITypeAchivementWindow.Instance.OpenTypeChallenge(false, null);
        }
        private void CloseTypeChallenge()
        {
            CUITypeAchivementWindow.Instance.CloseWindow();
        }


        /// <summary>
        /// Children are first collected into a list and destroyed afterwards, so the transform's
        /// children are not changed while they are being enumerated. The child named ScrollView is
        /// kept because it is the background that ViewMissionGroup resizes.
        /// </summary>
        private void ClearMission()
        {
            m_c_ScrollBar.value = 0.0f;
            List<GameObject> delete = new List<GameObject>();

            foreach (Transform t in m_t_Scroll)
            {
                if (t.name != "ScrollView")
                {
                    delete.Add(t.gameObject);
                }
            }

            foreach (GameObject g in delete)
            {
                // Rows go back through the prefab loader when it exists, which matches
                // ViewMissionGroup spawning through it; otherwise they are destroyed.
                if (CPrefabLoader.Instance != null)
                {
                    CPrefabLoader.Instance.Despawn(g.gameObject);
                }
                else
                {
                    Destroy(g.gameObject);
                }
            }
        }

        /// <summary>
        /// Sets the mode first, then uncovers this tab and covers the others before spawning rows
        /// from the mission table.
        /// </summary>
        private void SetChallenge()
        {
            this.m_eViewMode = ViewMode.CHALLENGE;
            m_g_MissionLabel.SetActive(true);
            m_g_MissionBlackPlate.SetActive(false);
            m_g_AchievementBlackPlate.SetActive(true);

            if (m_g_TypeChallengeBlackPlate != null)
            {
                m_g_TypeChallengeBlackPlate.SetActive(true);
            }


            CreateDicMissionGroup();
            ViewMissionGroup(s_dicMissionGroup);
        }

        private void SetAchievement()
        {
            this.m_eViewMode = ViewMode.ACHIEVEMENT;
            m_g_AchievementLabel.SetActive(true);
            m_g_MissionBlackPlate.SetActive(true);
            m_g_AchievementBlackPlate.SetActive(false);

            if (m_g_TypeChallengeBlackPlate != null)
            {
                m_g_TypeChallengeBlackPlate.SetActive(true);
            }
            CreateDicMissionGroup();
            ViewMissionGroup(s_dicAchievementGroup);
        }

        /// <summary>
        /// Spawns one row per group and stacks them downward by MissionHeight, in the order the
        /// dictionary enumerates its keys. With a height of 110 and three groups, rows sit at 0,
        /// -110 and -220, the background is 330 tall and is centered at -110.
        /// </summary>
        void ViewMissionGroup(Dictionary<int, MissionGroupData> MGD)
        {
            int i = 0;
            foreach (int key in MGD.Keys)
            {
                MissionGroupData mgd = MGD[key];

                GameObject mission;
                if (CPrefabLoader.Instance != null)
                {
                    mission = CPrefabLoader.Instance.Spawn(m_g_MissionOriginal);
                }
                else
                {
                    mission = Instantiate(m_g_MissionOriginal);
                }

                // The parent is set before the local scale and position so that both are taken
                // relative to the scroll root.
                mission.transform.parent = m_t_Scroll;
                mission.transform.localScale = new Vector3(1, 1, 1);
                mission.transform.localPosition = new Vector3(0.0f, -MissionHeight * i, 0.0f);

                mission.GetComponent<CMissionView>().SetMissionGroupdata(mgd);

                i++;
            }

            m_c_ScrollViewSprite.height = MissionHeight * i;
            m_c_ScrollViewSprite.width = MissionWidth;

            // Centers the background over the rows. With no groups, i is 0, the height becomes 0
            // and the center is at +55 for a height of 110.
            m_t_ScrollView.localPosition = new Vector3(0.0f, -MissionHeight * (i - 1) / 2, 0.0f);
            m_c_ScrollViewSprite.ResizeCollider();
            // Turning the scroll root off and on again makes Unity run the disable and enable
            // handlers of its components after the resize.
            m_g_Scroll.gameObject.SetActive(false);
            m_g_Scroll.gameObject.SetActive(true);
        }

        /// <summary>
        /// One mission built from a master row; nowPoint stays 0 until its group's
        /// ReflectServerData fills it from the score data.
        /// </summary>
        public class MissionData
        {
            public int missionID;
            public List<int> rewardIDList;
            public List<MRewardTableMasterData> rewardList;
            public eACHIEVEMENT type;
            public int referstatus;
            public string name;
            public int nowPoint;
            public int objectivePoint;

            public MissionData()
            {
                rewardIDList = new List<int>();
                rewardList = new List<MRewardTableMasterData>();
            }
        }

        /// <summary>
        /// Holds the missions that share one Ref_status, sorted by target, and tracks progress
        /// through them: nowMissionLevel indexes the current mission, clearLevel counts the cleared
        /// ones, and bCompleted marks that the last mission is cleared.
        /// </summary>
        public class MissionGroupData
        {
            private bool bFakeNowPoint100 = false;
            public int maxLevel = 0;
            public int nowMissionLevel = 0;
            public int clearLevel = 0;
            public int nowPoint = 0;
            public int objectivePoint = 0;
            public string TitleText = string.Empty;
            public string ObjectiveText = string.Empty;
            public int Refer_Category;
            public int Refer_Category_id = -1;

            List<MissionData> missionDatas;

            public bool bCompleted = false;
            public bool bCanGetReward = false;

            public MissionGroupData()
            {
                missionDatas = new List<MissionData>();

            }

            /// <summary>
            /// The reward rows of the current mission; it depends on GetNowMissionData returning a
            /// mission.
            /// </summary>
            public List<MRewardTableMasterData> nowRewardList
            {
                get
                {
                    return this.GetNowMissionData().rewardList;
                }
            }
            public void AddMissionData(MissionData mission)
            {
                missionDatas.Add(mission);
            }

            public void MissionDataSort()
            {
                missionDatas.Sort(MissionIDSort);
            }

            /// <summary>
            /// Orders by Achievement_number rather than by ID; subtracting the targets gives a
            /// negative value when a has the smaller target, so the sort is ascending.
            /// </summary>
            static int MissionIDSort(MissionData a, MissionData b)
            {
                MMissionMaster m = MMissionMaster.Instance;

                MMissionMasterData mdA;
                m.TryGetMasterData(a.missionID, out mdA);

                MMissionMasterData mdB;
                m.TryGetMasterData(b.missionID, out mdB);

                return mdA.Achievement_number - mdB.Achievement_number;
            }

            /// <summary>
            /// Returns null for a negative level; otherwise it indexes the list at nowMissionLevel.
            /// </summary>
            public MissionData GetNowMissionData()
            {
                if (nowMissionLevel < 0)
                {
                    return null;
                }
                else if (missionDatas.Count < nowMissionLevel)
                {
                    return null;
                }
                return missionDatas[nowMissionLevel];
            }
            /// <summary>
            /// Advances both counters by one. Past the last mission, it marks the group completed,
            /// steps the level back and returns null: with three missions, level 2 becomes 3 and
            /// then returns to 2. Otherwise it flags a reward when the stored nowPoint meets the
            /// new target, without rereading the score.
            /// </summary>
            public MissionData GetNextLevelMissionData()
            {
                clearLevel += 1;
                nowMissionLevel += 1;

                if (nowMissionLevel < 0)
                {
                    return null;
                }

                if (missionDatas.Count <= nowMissionLevel)
                {
                    bCanGetReward = false;
                    bCompleted = true;
                    nowMissionLevel -= 1;
                    return null;
                }

                if (nowPoint >= GetNowMissionData().objectivePoint)
                {
                    bCanGetReward = true;
                }
                else
                {
                    bCanGetReward = false;
                }

                return missionDatas[nowMissionLevel];
            }

            /// <summary>
            /// Counts the cleared missions from the start of the sorted list and stops at the first
            /// uncleared one. If missions 0 and 1 are cleared but mission 2 is not, the level is 2.
            /// When all are cleared, the level is set to the last index and the group is marked
            /// completed.
            /// </summary>
            public void ReflectServerData()
            {
                nowMissionLevel = 0;
                clearLevel = 0;
                for (int i = 0; i < missionDatas.Count; i++)
                {
                    if (CCLConnect.Instance.AchivementData.CheckAchievement(missionDatas[i].missionID) == true)
                    {
                        nowMissionLevel += 1;
                        clearLevel += 1;
                    }
                    else
                    {
                        break;
                    }
                }

                if (nowMissionLevel >= missionDatas.Count)
                {
                    nowMissionLevel -= 1;
                    bCompleted = true;
                    bCanGetReward = false;
                }



                maxLevel = missionDatas.Count;
                // Points come from the score named by the current mission's referstatus, so an
                // empty group would fail here since there is no current mission.
                nowPoint = CCLConnect.Instance.ScoreData.GetScore(GetNowMissionData().referstatus);

                TitleText = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.BMISSION_JISEKI, GetNowMissionData().missionID);
                ObjectiveText = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.BMISSION_JISEKI_INFO, GetNowMissionData().missionID);
                MMissionMaster m = MMissionMaster.Instance;
                MMissionMasterData md;
                m.TryGetMasterData(GetNowMissionData().missionID, out md);
                // The target is read again from the master row of the current mission, matching
                // the objectivePoint stored on its MissionData.
                this.objectivePoint = md.Achievement_number;

                int hyoji = objectivePoint;

                // Ids 25 and 27 of category 4 keep their target in seconds; the text shows hours,
                // so 7200 is shown as 2. Integer division drops part hours, so 5400 is also shown
                // as 1.
                if (Refer_Category == 4)
                switch (Refer_Category_id)
                {
                    case 25: //ログインタイム秒刻み　日時
                    case 27:
                        hyoji /= 3600;
                        break;
                }

                // Fills the {0} placeholder in the objective text with the target, after any
                // conversion to hours above.
                ObjectiveText = ObjectiveText.Replace("{0}", hyoji.ToString());

                if (bFakeNowPoint100)
                {
                    nowPoint = 1000;
                }
                // A reward is claimable when the points meet the target and the group is not
                // completed; a completed group keeps bCanGetReward false.
                if (this.objectivePoint <= this.nowPoint && bCompleted == false)
                {
                    bCanGetReward = true;
                }
            
                // Every mission in the group gets its own score, not only the current one, so each
                // row can show its own progress.
                foreach (MissionData md2 in missionDatas)
                {
                    md2.nowPoint = CCLConnect.Instance.ScoreData.GetScore(md2.referstatus);
                }
            }


        }

        /// <summary>
        /// Groups reward table rows by Reward_id once, giving each reward set the list of its row
        /// IDs.
        /// </summary>
        public static class RewardTableManager
        {
            static bool calced = false;
            public static Dictionary<int, List<int>> rewardData = null;

            public static void Calc()
            {
                if (calced)
                {
                    return;
                }

                rewardData = new Dictionary<int, List<int>>();

                MRewardTableMaster m = Ord.Common.MRewardTableMaster.Instance;

                foreach (int id in MRewardTableMaster.Instance.GetIDs())
                {
                    MRewardTableMasterData md;
                    m.TryGetMasterData(id, out md);

                    // The key is added before the EX_POINT check, so a set made only of EX_POINT
                    // rows maps to an empty list instead of being missing, and the indexer in
                    // CreateDicMissionGroup still finds it.
                    if (rewardData.ContainsKey(md.Reward_id) == false)
                    {
                        rewardData.Add(md.Reward_id, new List<int>());
                    }

                    if (md.Categoly == (int)eREWARD_CATEGORY.EX_POINT)
                    {
                        continue;
                    }
                    else
                    {
                        rewardData[md.Reward_id].Add(md.ID);
                    }
                }

                // Set only after every row is grouped; later calls return at once and keep the
                // same dictionary.
                calced = true;
            }
        }
        /// <summary>
        /// The three views the screen can show; Initialize starts in TYPE_CHALLENGE, and each tab
        /// handler switches to its own mode.
        /// </summary>
        enum ViewMode
        {
            CHALLENGE,
            ACHIEVEMENT,
            TYPE_CHALLENGE,
        }
    }


}
