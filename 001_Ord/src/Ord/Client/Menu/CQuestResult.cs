/*
 * Builds and plays the result screen for a finished quest. On enable it reads the challenged
 * quest's master data and the mission results in CMenuMan's quest setting. It totals a score from
 * battle points, difficulty, missions and a win bonus, places the rank markers on the gauge, picks
 * a rank, and starts coScoreDispAct to reveal each part in timed order. Update runs a tap-driven
 * sequence from SCORE through an optional REWARD step to END, but only after WaitTap has unlocked
 * taps. Static helpers hold per-event scores and mission-clear flags that all instances share.
 */
using Ord.Client.Render.UI.MenuParts;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ord.Client.Menu
{
    using Common = Ord.Common;
    public class CQuestResult : MonoBehaviour
    {
        /// <summary>
        /// Steps of the tap sequence in Update. SCORE lasts while the score reveal is on screen,
        /// REWARD while a reward window is shown, and END is where the next tap may set m_IsTap.
        /// </summary>
        public enum eQUESTRESULTSTATE
        {
            SCORE,
            REWARD,
            END,
        }

        public eQUESTRESULTSTATE m_eState;

        public bool m_bTimeUp;
        public bool m_bJump;
        public bool m_bGoBattle;
        public bool m_bTapLimit;

        private GameObject m_oUnitReward;
        private UITexture m_texUnitReward;
        private UISprite m_spUnitReward;
        private UILabel m_lUnitReward;

        /// <summary>
        /// One row of the main or bonus mission list. It wraps the row's GameObject and two labels,
        /// and remembers whether the row is shown and cleared so that CoAction can reveal it later.
        /// </summary>
        public class cMission
        {
            public bool m_bClear;
            public bool m_bDisp;
            public GameObject m_oMission;
            public UILabel m_lName;
            public UILabel m_lScore;

            public cMission()
            {
            }

            /// <summary>
            /// Expects children named MissionLabel and Score under tRoot. Awake calls this once for
            /// each of the six rows.
            /// </summary>
            public void SetInfo(Transform tRoot)
            {
                m_oMission = tRoot.gameObject;
                m_lName = tRoot.FindChild("MissionLabel").GetComponent<UILabel>();
                m_lScore = tRoot.FindChild("Score").GetComponent<UILabel>();
            }

            public void Hide()
            {
                m_oMission.SetActive(false);
            }

            /// <summary>
            /// Activates the row and sets its name text. The score text is written only for a
            /// cleared mission, and an uncleared mission is greyed out. Both labels stay disabled
            /// until CoAction turns them on.
            /// </summary>
            public void SetClearState(bool bClear, short iMissionNameID, string sScore)
            {
                m_oMission.SetActive(true);

                m_lName.text = Common.TextManager.Instance.GetText(Common.eTEXT.QUEST_MISSION_NAME, iMissionNameID);
                m_bClear = bClear;
                m_bDisp = true;

                if (bClear)
                {
                    m_lScore.text = sScore;
                    m_lName.color = Color.white;
                }
                else
                {
                    m_lName.color = Color.gray;
                }
            }

            /// <summary>
            /// OnEnable calls this before SetClearState, so a row that is not set this time keeps
            /// m_bDisp false and the reveal skips it.
            /// </summary>
            public void Init()
            {
                m_lScore.enabled = false;
                m_lName.enabled = false;
                m_bClear = false;
                m_bDisp = false;
            }

            /// <summary>
            /// Ends at once for a row that SetClearState did not mark. Otherwise, after 0.2 s it
            /// shows the name and shows the score only for a cleared mission.
            /// </summary>
            public IEnumerator CoAction()
            {
                if (!m_bDisp)
                {
                    yield break;
                }

                yield return new WaitForSeconds(0.2f);

                m_lName.enabled = true;
                m_lScore.enabled = m_bClear;
            }
        }

        /// <summary>
        /// Three slots each, matching the Mission_0 to Mission_2 children bound in Awake.
        /// </summary>
        private cMission[] m_arycMainMissionInfo;
        private cMission[] m_arycSubMissionInfo;

        private GameObject m_oQuestResult;

        public UILabel m_lStoryNo;
        public UILabel m_lStoryTitle;
        public UILabel m_lWinValue;
        public UILabel m_lWinScore;
        public GameObject m_oBPDetails;
        public UILabel m_lBPValue;
        public UISprite m_spRank;
        public GameObject m_oNewRecord;
        public UILabel m_lSumScore;

        private GameObject m_oNoneMainMission;
        private GameObject m_oNoneSubMission;

        /// <summary>
        /// Target fill for the rank gauge: the quest score divided by the quest's Max_gauge_point.
        /// The 30 steps in coScoreDispAct reach this value.
        /// </summary>
        private float m_fGaugeValue;

        public UISprite m_spGaugeSprite;
        public Transform m_tGaugeS;
        public Transform m_tGaugeA;
        public Transform m_tGaugeB;
        public Transform m_tGaugeC;
        /// <summary>
        /// The gauge spans 360 local units centred on zero. A marker's x therefore runs from -180
        /// at 0% to +180 at 100%.
        /// </summary>
        private readonly static float ScoreGaugeLength = 360.0f;
        private readonly static float ScoreGauge0 = -180.0f;

        private bool m_bNewRecord;

        public int m_iQuestScore;

        public bool m_bClear;
        public bool m_bNewClear;
        /// <summary>
        /// OnEnable reads these to choose between the victory path and the defeat path. s_iBP feeds
        /// the battle-point part of the score.
        /// </summary>
        public static bool s_bWin = false;
        public static bool s_bPerfect = false;

        public static int s_iBP;
        private readonly static int MISSION_NUM = 3;
        private readonly static int EVENTMAX = 6;
        /// <summary>
        /// Only the battle-point part of the score is multiplied by 1.1 on HARD. Mission points and
        /// the win bonus are not scaled.
        /// </summary>
        private readonly static float QUESTDIFFICULTYRATE_HARD = 1.1f;
        private readonly static float QUESTCLEARTIME_60 = 1.1f;
        private readonly static float QUESTCLEARTIME_90 = 1.05f;
        /// <summary>
        /// Battle points reach the full 3000 when s_iBP is QUESTBATTLEPOINT_MAX (150) or more, and
        /// scale linearly below that. The score of episode QUESTBATTLESTUDYNO is capped at 3000.
        /// </summary>
        private readonly static int QUESTBATTLEPOINT_BASE = 3000;
        private readonly static int QUESTBATTLEPOINT_MAX = 150;
        private readonly static int QUESTPERFECTBONUS = 500;
        private readonly static int QUESTWINBONUS = 100;
        private readonly static int QUESTBATTLESTUDYNO = 1;
        private readonly static int QUESTBATTLESTUDYMAXSCORE = 3000;

        /// <summary>
        /// Set when the timed reveal finishes, or at once on defeat. Update ignores SCORE and END
        /// taps until it is true.
        /// </summary>
        private bool m_bScoreDispComp;

        public class cQuestRewardCondition
        {
            public int RewardID;
            public List<int> listCondition;

            public cQuestRewardCondition()
            {
            }
        }

        private GameObject m_oMission;

        private GameObject m_oHeader;

        void Awake()
        {
            // Every reference is looked up by hierarchy path here, which overwrites any Inspector
            // value in the public UI fields. If a child is renamed, FindChild returns null and the
            // chained GetComponent throws.
            Transform tCanvas = CMenuMan.Instance.GetGUIParts("MenuPanel/QuestResult").transform;

            Transform tQuestResult = tCanvas.FindChild("UI_quest_result02");

            Transform tResult = tQuestResult.FindChild("Result");
            m_oQuestResult = tQuestResult.gameObject;
            
            m_lStoryNo          = tResult.FindChild("Name/Frame/wa"       ).GetComponent<UILabel>();
            m_lStoryTitle       = tResult.FindChild("Name/Frame/wa/wa"    ).GetComponent<UILabel>();
            m_lWinValue         = tResult.FindChild("WL/Value"            ).GetComponent<UILabel>();
            m_lWinScore         = tResult.FindChild("WL/Score"            ).GetComponent<UILabel>();
            m_lBPValue          = tResult.FindChild("BP/Score"            ).GetComponent<UILabel>();
            m_spRank            = tResult.FindChild("TotalRank/Rank_Character").GetComponent<UISprite>();
            m_lSumScore         = tResult.FindChild("TotalScore/Value"      ).GetComponent<UILabel>();
            m_oNoneMainMission  = tResult.FindChild("Mission/MissionMain/NoneMissionLabel").gameObject;
            m_oNoneSubMission   = tResult.FindChild("Mission/MissionBonus/NoneMissionLabel").gameObject;

            m_oBPDetails = tResult.FindChild("BP/UI_DetailPoint").gameObject;

            m_arycMainMissionInfo = new cMission[MISSION_NUM];
            m_arycSubMissionInfo = new cMission[MISSION_NUM];

            for (var i = 0; i < MISSION_NUM; ++i)
            {
                m_arycMainMissionInfo[i] = new cMission();
                m_arycSubMissionInfo[i] = new cMission();
            }

            m_arycMainMissionInfo[0].SetInfo(tResult.FindChild("Mission/MissionMain/Mission_0"));
            m_arycMainMissionInfo[1].SetInfo(tResult.FindChild("Mission/MissionMain/Mission_1"));
            m_arycMainMissionInfo[2].SetInfo(tResult.FindChild("Mission/MissionMain/Mission_2"));

            m_arycSubMissionInfo[0].SetInfo(tResult.FindChild("Mission/MissionBonus/Mission_0"));
            m_arycSubMissionInfo[1].SetInfo(tResult.FindChild("Mission/MissionBonus/Mission_1"));
            m_arycSubMissionInfo[2].SetInfo(tResult.FindChild("Mission/MissionBonus/Mission_2"));

            m_spGaugeSprite = tResult.FindChild("RankGauge/GuageFrame/GuageSprite").GetComponent<UISprite>();

            m_tGaugeA       = tResult.FindChild("RankGauge/RankA");
            m_tGaugeB       = tResult.FindChild("RankGauge/RankB");
            m_tGaugeC       = tResult.FindChild("RankGauge/RankC");
            m_tGaugeS       = tResult.FindChild("RankGauge/RankS");

            m_oNewRecord            = tResult.FindChild("TotalScore/NewRecord").gameObject;
            // The unit reward window lives outside the result panel. A click on its BackBlack
            // button hides it, and OnDisable hides it too.
            m_oUnitReward           = CMenuMan.Instance.GetGUIParts("MenuPanel/MenuParts/UnitGetWindow");
            Transform t             = m_oUnitReward.transform;
            m_texUnitReward         = t.FindChild("Window/Unit/Unit_Illust").GetComponent<UITexture>();
            m_spUnitReward          = t.FindChild("Window/Unit/Frame").GetComponent<UISprite>();
            m_lUnitReward           = t.FindChild("Window/Unit/Label_Name").GetComponent<UILabel>();
            
            EventDelegate.Set( t.FindChild("BackBlack").GetComponent<UIButton>().onClick, () => { m_oUnitReward.SetActive(false); } );
        }

        public void OnEnable()
        {
            // None of the setup runs unless CMenuMan.BootSection() returns true.
            if (!CMenuMan.BootSection())
            {
                return;
            }

            // Defeat skips the whole reveal. The result panel is hidden and m_IsTap and
            // m_bScoreDispComp are set at once, so no tap sequence follows.
            if (!s_bWin)
            {
                CLobiRecController.Instance.Meta.SetBattleResult(eBattleResult.DEFEAT);
                m_oQuestResult.SetActive(false);
                m_IsTap = true;
                m_bClear = false;
                m_bScoreDispComp = true;
                return;
            }

            // Everything the coroutine will reveal is hidden and reset first, so a re-enabled
            // screen always starts blank.
            m_bScoreDispComp = false;

            m_oQuestResult.SetActive(true);
            
            m_lWinValue.gameObject.SetActive(false);
            m_lWinScore.gameObject.SetActive(false);
            m_lBPValue.gameObject.SetActive(false);
            m_spRank.enabled = false;
            m_lSumScore.gameObject.SetActive(false);

            m_oBPDetails.SetActive(false);

            for (var i = 0; i < MISSION_NUM; ++i)
            {
                m_arycMainMissionInfo[i].Init();
                m_arycSubMissionInfo[i].Init();
            }


            m_oNewRecord.SetActive(false);
            m_bNewRecord = false;

            m_spGaugeSprite.fillAmount = 0.0f;

            m_bJump = false;
            m_bGoBattle = false;

            // Taps start locked, and WaitTap unlocks them 3 s later.
            m_eState = eQUESTRESULTSTATE.SCORE;

            m_IsTap = false;
            m_bTapLimit = false;

            StartCoroutine(WaitTap());

            Common.MQuestMasterData questData;
            Common.MQuestMaster.Instance.TryGetMasterData(CQuest.s_ChallengeQuestID, out questData);
            int episodeNo = 0;
            int storyNo = 0;

            // NORMAL shows Sub_title_id as the episode number, and HARD subtracts CQuest.STORYHARD
            // from it. NIGHTMARE or any other value leaves both the episode and story numbers at
            // 0.
            switch ((Common.Enum.eDIFFICULTY)questData.Difficulty)
            {
                case Common.Enum.eDIFFICULTY.NORMAL:
                    episodeNo = questData.Sub_title_id;
                    storyNo = questData.ID;
                    break;

                case Common.Enum.eDIFFICULTY.HARD:
                    episodeNo = questData.Sub_title_id - CQuest.STORYHARD;
                    storyNo = questData.ID;
                    break;

                case Common.Enum.eDIFFICULTY.NIGHTMARE:
                    break;

                default:
                    break;
            }


            m_lStoryNo.text = String.Format(Common.TextManager.Instance.GetText(Common.eTEXT.COMMON_WINDOW, 40), episodeNo.ToString());
            m_lStoryTitle.text = Common.TextManager.Instance.GetText(Common.eTEXT.QUEST_TITLE, storyNo);

            if (s_bWin)
            {
                if (s_bPerfect)
                {
                    m_lWinValue.text = "Perfect";
                    CLobiRecController.Instance.Meta.SetBattleResult(eBattleResult.PERFECT);
                }
                else
                {
                    m_lWinValue.text = "Victory";
                    CLobiRecController.Instance.Meta.SetBattleResult(eBattleResult.VICTORY);
                }

                int iMissionScore = 0;
                Int16 iMissionNameID = 0;
                string sMissionScore = string.Empty;
                
                // With no main missions, all three rows are hidden and the "none" label is shown
                // in their place.
                if (CMenuMan.Instance.QuestSetting.m_iMaxMission == 0)
                {
                    foreach(var mission in m_arycMainMissionInfo)
                    {
                        mission.Hide();
                    }

                    m_oNoneMainMission.SetActive(true);
                }
                else
                {
                    m_oNoneMainMission.SetActive(false);
                    // Row i takes the name and score of questData's mission i+1. The score appears
                    // on the row in every case but is added to iMissionScore only when the mission
                    // was achieved. Example: missions worth 100, 200 and 300, with the first and
                    // third achieved, add 400.
                    for (var i = 0; i < CMenuMan.Instance.QuestSetting.m_iMaxMission; ++i)
                    {
                        switch (i)
                        {
                            case 0:
                                iMissionNameID = questData.Main_mission_1_name;
                                sMissionScore = questData.Main_mission_1_score.ToString();
                                if(CMenuMan.Instance.QuestSetting.m_peMissions[i].m_bIsAchieved)
                                {
                                    iMissionScore += questData.Main_mission_1_score;
                                }
                                break;
                            case 1:
                                iMissionNameID = questData.Main_mission_2_name;
                                sMissionScore = questData.Main_mission_2_score.ToString();
                                if (CMenuMan.Instance.QuestSetting.m_peMissions[i].m_bIsAchieved)
                                {
                                    iMissionScore += questData.Main_mission_2_score;
                                }
                                break;
                            case 2:
                                iMissionNameID = questData.Main_mission_3_name;
                                sMissionScore = questData.Main_mission_3_score.ToString();
                                if (CMenuMan.Instance.QuestSetting.m_peMissions[i].m_bIsAchieved)
                                {
                                    iMissionScore += questData.Main_mission_3_score;
                                }
                                break;
                        }

                        m_arycMainMissionInfo[i].SetClearState(CMenuMan.Instance.QuestSetting.m_peMissions[i].m_bIsAchieved, iMissionNameID, sMissionScore);
                    }
                }

                if (CMenuMan.Instance.QuestSetting.m_iMaxSubMission == 0)
                {
                    foreach(var mission in m_arycSubMissionInfo)
                    {
                        mission.Hide();
                    }

                    m_oNoneSubMission.SetActive(true);
                }
                else
                {
                    m_oNoneSubMission.SetActive(false);
                    // Bonus missions follow the same pattern and add to the same iMissionScore
                    // total as the main missions.
                    for (var i = 0; i < CMenuMan.Instance.QuestSetting.m_iMaxSubMission; ++i)
                    {
                        switch (i)
                        {
                            case 0:
                                iMissionNameID = questData.Bonus_mission_1_name;
                                sMissionScore = questData.Bonus_mission_1_score.ToString();
                                if (CMenuMan.Instance.QuestSetting.m_peSubMissions[i].m_bIsAchieved)
                                {
                                    iMissionScore += questData.Bonus_mission_1_score;
                                }
                                break;
                            case 1:
                                iMissionNameID = questData.Bonus_mission_2_name;
                                sMissionScore = questData.Bonus_mission_2_score.ToString();
                                if (CMenuMan.Instance.QuestSetting.m_peSubMissions[i].m_bIsAchieved)
                                {
                                    iMissionScore += questData.Bonus_mission_2_score;
                                }
                                break;
                            case 2:
                                iMissionNameID = questData.Bonus_mission_3_name;
                                sMissionScore = questData.Bonus_mission_3_score.ToString();
                                if (CMenuMan.Instance.QuestSetting.m_peSubMissions[i].m_bIsAchieved)
                                {
                                    iMissionScore += questData.Bonus_mission_3_score;
                                }
                                break;
                        }

                        m_arycSubMissionInfo[i].SetClearState(CMenuMan.Instance.QuestSetting.m_peSubMissions[i].m_bIsAchieved, iMissionNameID, sMissionScore);
                    }
                }

                // The scale comes from CQuest.s_QuestDifficulty, not from the questData.Difficulty
                // used for the header. Only HARD changes it.
                float fDiffScale = 1.0f;

                switch((Common.Enum.eDIFFICULTY)CQuest.s_QuestDifficulty)
                {
                    case Common.Enum.eDIFFICULTY.HARD:
                        fDiffScale *= QUESTDIFFICULTYRATE_HARD;
                        break;
                }

                float fBP;
                // Example: s_iBP of 75 gives Ceil(3000 × 75 / 150) = 1500, and 150 or more gives
                // 3000.
                if (s_iBP >= QUESTBATTLEPOINT_MAX)
                {
                    fBP = QUESTBATTLEPOINT_BASE;
                }
                else
                {
                    fBP = (int)Mathf.Ceil(QUESTBATTLEPOINT_BASE * ((float)s_iBP / QUESTBATTLEPOINT_MAX));
                }

                m_lBPValue.text = fBP.ToString();

                // Example: HARD with 1500 BP, 400 mission points and a perfect win gives (int)(1.1
                // × 1500 + 400) + 500 = 2550.
                int iScore = (int)(fDiffScale * fBP + iMissionScore);

                if (s_bPerfect)
                {
                    iScore += QUESTPERFECTBONUS;
                    m_lWinScore.text = QUESTPERFECTBONUS.ToString();
                }
                else
                {
                    iScore += QUESTWINBONUS;
                    m_lWinScore.text = QUESTWINBONUS.ToString();
                }

                if(questData.Episode_id == QUESTBATTLESTUDYNO && iScore >= QUESTBATTLESTUDYMAXSCORE)
                {
                    iScore = QUESTBATTLESTUDYMAXSCORE;
                }

                m_lSumScore.text = iScore.ToString();
                m_iQuestScore = iScore;

                // A new record needs a score strictly higher than CQuest.s_QuestScore. The badge
                // only appears near the end of coScoreDispAct.
                if (iScore > CQuest.s_QuestScore)
                {
                    m_bNewRecord = true;
                }

                m_bClear = true;
            }
            else
            {
                m_lWinValue.text = "Defeat";
                m_lBPValue.text = "No Record";
                m_lSumScore.text = "No Record";
                m_iQuestScore = 0;
                m_spRank.spriteName = "Evaluation_C";
                m_bClear = false;
            }

            // Each marker goes to x = 360 × Line_bpN / Max_gauge_point − 180, and its y and z are
            // copied from the S marker. Example: Line_bp1 of 3000 with a 4000 maximum gives f =
            // 0.75 and x = 90.
            Vector3 vPos;

            vPos = m_tGaugeS.localPosition;
            float f = (float)questData.Line_bp1 / (float)questData.Max_gauge_point;

            Debug.Log(f);

            vPos.x = ScoreGaugeLength * f + -ScoreGaugeLength / 2;
            m_tGaugeS.localPosition = vPos;

            f = (float)questData.Line_bp2 / (float)questData.Max_gauge_point;

            Debug.Log(f);

            vPos.x = ScoreGaugeLength * f + -ScoreGaugeLength / 2;
            m_tGaugeA.localPosition = vPos;


            f = (float)questData.Line_bp3 / (float)questData.Max_gauge_point;

            Debug.Log(f);

            vPos.x = ScoreGaugeLength * f + -ScoreGaugeLength / 2;
            m_tGaugeB.localPosition = vPos;


            f = (float)questData.Line_bp4 / (float)questData.Max_gauge_point;

            Debug.Log(f);

            vPos.x = ScoreGaugeLength * f + -ScoreGaugeLength / 2;
            m_tGaugeC.localPosition = vPos;

            m_fGaugeValue = (float)m_iQuestScore / questData.Max_gauge_point;

            string sRankSprite = string.Empty;
            int rankNum = 0;

            if (questData.Line_bp1 <= m_iQuestScore)
            {
                rankNum = 0;
            }
            else if (questData.Line_bp2 <= m_iQuestScore)
            {
                rankNum = 1;
            }
            else if (questData.Line_bp3 <= m_iQuestScore)
            {
                rankNum = 2;
            }
            else if (questData.Line_bp4 <= m_iQuestScore)
            {
                rankNum = 3;
            }
            else
            {
                rankNum = 4;
            }

            // Each rank also stores its letter as the quest score in CLobiRecController's Meta.
            switch (rankNum)
            {
                case 0:
                    sRankSprite = "Evaluation_S";
                    CLobiRecController.Instance.Meta.SetQuestScore("S");
                    break;
                case 1:
                    sRankSprite = "Evaluation_A";
                    CLobiRecController.Instance.Meta.SetQuestScore("A");
                    break;
                case 2:
                    sRankSprite = "Evaluation_B";
                    CLobiRecController.Instance.Meta.SetQuestScore("B");
                    break;
                case 3:
                    sRankSprite = "Evaluation_C";
                    CLobiRecController.Instance.Meta.SetQuestScore("C");
                    break;
                case 4:
                    sRankSprite = "Evaluation_D";
                    CLobiRecController.Instance.Meta.SetQuestScore("D");
                    break;
            }


            // The sprite is chosen now, but it stays disabled until the end of coScoreDispAct.
            m_spRank.spriteName = sRankSprite;

            StartCoroutine(coScoreDispAct());
        }

        /// <summary>
        /// Reveals the result in a fixed order with pauses: the win row, battle points, each
        /// displayed mission, the rolling total, the new-record badge, the gauge fill and finally
        /// the rank. It then sets m_bScoreDispComp so that taps can advance.
        /// </summary>
        public IEnumerator coScoreDispAct()
        {
            yield return new WaitForSeconds(0.4f);

            m_lWinValue.gameObject.SetActive(true);
            m_lWinScore.gameObject.SetActive(true);

            // Before each replay of the tick sound, the previous instance is stopped, so only one
            // plays at a time.
            var se = Sound.CSoundMan.Play("SE_b_0071");

            yield return new WaitForSeconds(0.4f);

            m_oBPDetails.SetActive(true);

            m_lBPValue.gameObject.SetActive(true);

            se.Stop();
            se = Sound.CSoundMan.Play("SE_b_0071");

            yield return new WaitForSeconds(0.2f);

            // Only rows marked by SetClearState are waited on, 0.2 s each.
            for (var i = 0; i < m_arycMainMissionInfo.Length; ++i)
            {
                if(m_arycMainMissionInfo[i].m_bDisp)
                {
                    yield return StartCoroutine(m_arycMainMissionInfo[i].CoAction());
                    se.Stop();
                    se = Sound.CSoundMan.Play("SE_b_0071");
                }
            }

            for (var i = 0; i < m_arycSubMissionInfo.Length; ++i)
            {
                if (m_arycSubMissionInfo[i].m_bDisp)
                {
                    yield return StartCoroutine(m_arycSubMissionInfo[i].CoAction());
                    se.Stop();
                    se = Sound.CSoundMan.Play("SE_b_0071");
                }
            }

            yield return new WaitForSeconds(0.8f);

            se.Stop();

            m_lSumScore.gameObject.SetActive(true);
            m_lSumScore.text = "0";
            int iWork = 0;
            // The total counts up in 40 steps of 25 ms. Integer division can drop a remainder,
            // which the line after the loop restores. Example: 2550 / 40 = 63, the roll stops at
            // 2520, and the label is then set to 2550.
            int iAdd = m_iQuestScore / 40;

            // The roll sound runs alongside the count: 25 clicks of 0.05 s, about 1.25 s against
            // the 1 s count-up.
            StartCoroutine(CoSoundRoll());

            for (int i = 0; i < 40; ++i)
            {
                yield return new WaitForSeconds(0.025f);
                iWork += iAdd;
                m_lSumScore.text = iWork.ToString();
            }

            m_lSumScore.text = m_iQuestScore.ToString();

            if (m_bNewRecord)
            {
                yield return new WaitForSeconds(0.1f);
                se.Stop();
                se = Sound.CSoundMan.Play("SE_b_0071");

                m_oNewRecord.SetActive(true);
            }

            yield return new WaitForSeconds(0.4f);
            se.Stop();

            se = Sound.CSoundMan.Play("SE_b_0074");

            // Over 30 frames, each frame adds a thirtieth of m_fGaugeValue, so the fill ends at
            // score / Max_gauge_point.
            for (int i = 0; i < 30; ++i)
            {
                m_spGaugeSprite.fillAmount += m_fGaugeValue / 30;
                yield return 0;
            }

            se.Stop();

            yield return new WaitForSeconds(0.8f);
            m_spRank.enabled = true;

            Sound.CSoundMan.Play("SE_b_0072");

            yield return new WaitForSeconds(0.2f);

            m_bScoreDispComp = true;
        }

        private IEnumerator CoSoundRoll()
        {
            for (var i = 0; i < 25; ++i)
            {
                var se = Sound.CSoundMan.Play("SE_b_0073");

                yield return new WaitForSeconds(0.05f);

                se.Stop();
            }
        }

        /// <summary>
        /// Set at the END step of the tap sequence, or at once on defeat.
        /// </summary>
        public bool m_IsTap = false;

        /// <summary>
        /// Closes both reward windows whenever the screen is disabled.
        /// </summary>
        public void OnDisable()
        {
            Render.UI.MenuParts.CUIMaterialGetWindow.Instance.OnClickBackBlack();
            m_oUnitReward.SetActive(false);
            if (!CMenuMan.BootSection())
            {
                return;
            }
        }

        public void Update()
        {
            // Taps count only after WaitTap has set m_bTapLimit, and each tap advances at most one
            // state.
            if (CInputMan.Instance.IsTap(0) && m_bTapLimit)
            {
                switch (m_eState)
                {
                    case eQUESTRESULTSTATE.SCORE:

                        // SCORE advances only when offline and after the reveal has finished. A
                        // new clear with a non-empty reward list goes to REWARD and opens its
                        // window; any other case goes to END. SetRewardDispWord may itself switch
                        // to END when none of the IDs resolve.
                        if (!CCLConnect.Instance.IsOnline && m_bScoreDispComp)
                        {
                            if (m_bNewClear && CCLConnect.Listener.QuestReward != null && CCLConnect.Listener.QuestReward.Length > 0)
                            {
                                m_eState = eQUESTRESULTSTATE.REWARD;
                                SetRewardDispWord(CCLConnect.Listener.QuestReward);
                            }
                            else
                            {
                                m_eState = eQUESTRESULTSTATE.END;
                            }
                        }

                        break;

                    case eQUESTRESULTSTATE.REWARD:
                        m_eState = eQUESTRESULTSTATE.END;
                        break;

                    // END only sets m_IsTap, and the state stays END afterwards.
                    case eQUESTRESULTSTATE.END:
                        if (m_bScoreDispComp)
                        {
                            m_IsTap = true;
                        }
                        break;

                }

            }
        }

        public IEnumerator WaitTap()
        {
            yield return new WaitForSeconds(3.0f);
            m_bTapLimit = true;
        }

        /// <summary>
        /// FadeComp sets m_bJump and tells CLobiRecController that the battle has ended, while
        /// GoBattle only sets m_bGoBattle. OnEnable clears both flags.
        /// </summary>
        public void FadeComp()
        {
            m_bJump = true;
            CLobiRecController.Instance.OnBattleEnd();
        }

        public void GoBattle()
        {
            m_bGoBattle = true;
        }

        /// <summary>
        /// Resolves each reward ID and sums the amounts by category and reward. It then either
        /// shows the unit window, when any card was given, or opens the material window for fire,
        /// water and wind.
        /// </summary>
        public void SetRewardDispWord(int[] aryRewardID)
        {
            Common.MRewardTableMasterData rd;
            var aryNum = new Dictionary<int, Dictionary<int, int>>();


            foreach (int rewardID in aryRewardID)
            {
                Common.MRewardTableMaster.Instance.TryGetMasterData(rewardID, out rd);

                // IDs whose lookup yields a Reward_id of 0 are skipped.
                if (rd.Reward_id == 0)
                {
                    continue;
                }

                // Rewards are grouped by category, then by Name_reward, and duplicates add their
                // Num_rewards together. Example: two entries of 5 and 3 for the same material give
                // 8.
                if (aryNum.ContainsKey((int)rd.Categoly))
                {
                    if (aryNum[(int)rd.Categoly].ContainsKey(rd.Name_reward))
                    {
                        aryNum[(int)rd.Categoly][rd.Name_reward] += rd.Num_rewards;
                    }
                    else
                    {
                        aryNum[(int)rd.Categoly].Add(rd.Name_reward, rd.Num_rewards);
                    }
                }
                else
                {
                    var dic = new Dictionary<int, int>();

                    dic.Add(rd.Name_reward, rd.Num_rewards);

                    aryNum.Add((int)rd.Categoly, dic);
                }
            }

            // If no reward resolves, the REWARD step is dropped and the state goes straight to
            // END.
            if (aryNum.Count == 0)
            {
                m_eState = eQUESTRESULTSTATE.END;
                return;
            }

            // Indexes 0, 1 and 2 hold fire, water and wind materials.
            int[] aryNewNum = new int[3];
            int[] aryOwnNum = new int[3];

            bool bPopUnit = false;

            foreach (int iCategory in aryNum.Keys)
            {
                foreach (int iRewardID in aryNum[iCategory].Keys)
                {
                    switch ((Common.Enum.eREWARD_CATEGORY)iCategory)
                    {
                        case Common.Enum.eREWARD_CATEGORY.USEABLE_ITEM:
                            switch ((Common.Enum.eITEM)iRewardID)
                            {
                                case Common.Enum.eITEM.CRAFT_MATERIAL_FIRE:
                                    aryNewNum[0] = aryNum[iCategory][iRewardID];
                                    break;

                                case Common.Enum.eITEM.CRAFT_MATERIAL_WATER:
                                    aryNewNum[1] = aryNum[iCategory][iRewardID];
                                    break;

                                case Common.Enum.eITEM.CRAFT_MATERIAL_WIND:
                                    aryNewNum[2] = aryNum[iCategory][iRewardID];
                                    break;
                            }

                            break;

                        case Common.Enum.eREWARD_CATEGORY.EN_GACHA_MATZ:
                            break;

                        // Fills the unit window from the unit list and unit master data. With
                        // several cards, the last one visited is the one shown.
                        case Common.Enum.eREWARD_CATEGORY.CARD:

                            Common.MUnitListMasterData ulData;
                            Common.MUnitListMaster.Instance.TryGetMasterData(iRewardID, out ulData);

                            Common.MUnitMasterData uData;
                            Common.MUnitMaster.Instance.TryGetMasterData(ulData.Id_from_unit_status, out uData);

                            m_lUnitReward.text = Common.TextManager.Instance.GetText(Common.eTEXT.UNIT_NAME, iRewardID);
                            // The texture is set from the call's return value, and set again in
                            // the callback with whatever object the callback receives.
                            m_texUnitReward.mainTexture = (Texture)CAssetBundleManager.Instance.DownloadAndGetAsset(ulData.Id_card, ulData.Id_card, (UnityEngine.Object obj) =>
                            {
                                m_texUnitReward.mainTexture = (Texture)obj;
                            } , 100);

                            m_spUnitReward.spriteName = CUnitStoneUtil.GetUnitFrameName((Common.Enum.eUNIT_TYPE)uData.Type, (Common.Enum.eRARITY)uData.Rarity);

                            bPopUnit = true;

                            break;
                    }

                }
            }

            // A card reward takes precedence: the material window opens only when no card was
            // given.
            if (bPopUnit)
            {
                m_oUnitReward.SetActive(true);
            }
            else
            {
                var cid = new Client.PlayerData.CItemData();

                cid.SetPacket(CCLConnect.Listener.ItemData);

                // The owned count is the current inventory minus what was just gained, which is
                // the amount held before the reward. Example: 12 fire now with 5 gained shows 7
                // owned and 5 new.
                aryOwnNum[0] = cid.GetItemNumber(Common.Enum.eITEM.CRAFT_MATERIAL_FIRE) - aryNewNum[0];
                aryOwnNum[1] = cid.GetItemNumber(Common.Enum.eITEM.CRAFT_MATERIAL_WATER) - aryNewNum[1];
                aryOwnNum[2] = cid.GetItemNumber(Common.Enum.eITEM.CRAFT_MATERIAL_WIND) - aryNewNum[2];
                Render.UI.MenuParts.CUIMaterialGetWindow.Instance.Open(aryOwnNum, aryNewNum, true);
            }

            Sound.CSoundMan.Play("SE_b_0088");
        }

        /// <summary>
        /// Scores for up to EVENTMAX (6) events. A value of -1 marks an event with no score.
        /// </summary>
        private static int[] s_EventScore;

        /// <summary>
        /// Creates both static arrays on first use, then resets every score to -1 and every mission
        /// flag to false.
        /// </summary>
        public static void EventScoreClear()
        {
            if (s_EventScore == null)
            {
                s_EventScore = new int[EVENTMAX];
            }

            for (int i = 0; i < EVENTMAX; ++i)
            {
                s_EventScore[i] = -1;
            }

            if (s_aryMissionClear == null)
            {
                s_aryMissionClear = new bool[EVENTMAX];
            }

            for (int i = 0; i < EVENTMAX; ++i)
            {
                s_aryMissionClear[i] = false;
            }
        }

        /// <summary>
        /// Event numbers of 6 or more are ignored, and the arrays are created on first use.
        /// </summary>
        public static void EventScoreSet(int eventNo, int score)
        {
            if (eventNo >= EVENTMAX)
            {
                return;
            }

            if (s_EventScore == null)
            {
                EventScoreClear();
            }

            s_EventScore[eventNo] = score;
        }

        public static bool[] s_aryMissionClear;

        /// <summary>
        /// Lazy creation goes through EventScoreClear, which also resets every event score.
        /// </summary>
        public static void MissionComplete(int eventNo)
        {
            if (eventNo >= EVENTMAX)
            {
                return;
            }

            if (s_aryMissionClear == null)
            {
                EventScoreClear();
            }

            s_aryMissionClear[eventNo] = true;
        }

        public void WaitQuestFailed()
        {
            StartCoroutine(CoWaitQuestFailed());
        }

        /// <summary>
        /// Sets m_bTimeUp 10 s after WaitQuestFailed starts this coroutine.
        /// </summary>
        public IEnumerator CoWaitQuestFailed()
        {
            yield return new WaitForSeconds(10.0f);
            m_bTimeUp = true;
        }
    }
}
