/*
 * Runs the battle-mode menu over the hometown 3D scene. Button handlers in the table set flags or
 * start server connections. Update polls those flags, the connection state and flags on the
 * CBattleMode panel every frame. A jump runs in order: OnClickJumpAct hides the panel and arms a
 * short timer, Update then starts a fade-out and zooms the town camera toward the gate, the panel
 * raises m_bJump, and Update switches section. OnBind restores the camera and per-visit flags,
 * OnSeparate decides whether the hometown scene and its BGM stay on, and the purchase handlers
 * confirm, call the web API and report each result.
 */
namespace Ord.Client.Menu
{
  using Ord.Client.Network;
  using Ord.Client.Render;
  using Ord.Client.Render.UI.ShareParts;
  using Ord.Client.Sound;
    using Ord.Client.Common;
    using Ord.Common;

  using UnityEngine;
  using UnityStandardAssets.ImageEffects;

  /** Sect_BattleMode */
    [OrdMenuResist("CSect_BattleMode")]
    public class CSect_BattleMode : CSect_Base
    {
        /// <summary>
        /// When true, the help, bonus-time and daily-challenge handlers ignore clicks; nothing in
        /// this class changes it from false.
        /// </summary>
        private bool TUTORIALOFF = false;

        /// <summary>
        /// Name of the scene object whose "ZoomPoint" child supplies the camera target m_vTagetPos,
        /// looked up once in OnBind.
        /// </summary>
        private string m_sObjName = "Hometown_Gate";


        /// <summary>
        /// Camera target and camera local position are captured on the first OnBind; every later
        /// OnBind puts the camera back to them, which undoes the zoom left by an earlier jump.
        /// </summary>
        private Vector3 m_vTagetPos;
        private Vector3 m_vCameraPos;
        //カメラ制御
        private CViewerCameraCore m_cHomeTownCamera;

        /// <summary>
        /// Blur on the town camera, switched on when a jump starts and off again once the panel
        /// raises m_bJump.
        /// </summary>
        private MotionBlur m_cMotionBlur;

        //カメラ初期化用
        private float m_fCameralngBase;

        //移動系のアクション
        private bool m_bMoveAction;

        //ジャンプ先格納
        private string m_sJumpTarget;

        //ジャンプ待ち
        private bool m_bJumpWait;

        //画面暗くし待ち
        private bool m_bActWait;

        //マップをロード中
        private bool m_bMapLoading;

        //ジャンプする前の時間
        private float m_fTime;

        /// <summary>
        /// Seconds Update accumulates after OnClickJumpAct before it starts the fade-out and camera
        /// zoom.
        /// </summary>
        private float WAITTIME = 0.3f;

        //自分のMenuPanelまで持ってくる
        private CBattleMode m_cBattelMode;

        /// <summary>
        /// HomeTown component found as a sibling of the battle-mode panel; Update calls
        /// SetCompHometown on it when a delayed return fade finishes waiting.
        /// </summary>
        private CHomeTown m_cHometown;

        //クエストにつながったか
        private bool m_bQuestConnect;

        //セクション飛んだか
        private bool m_bGoSect;
        /// <summary>
        /// Set by OnBind when returning from a quest or group menu while CStartUpLoad exists;
        /// Update then holds the fade-in until the hometown download flag is set.
        /// </summary>
        private bool m_bFadeWait;

        /// <summary>
        /// True while the help tutorial runs; buttons stay disabled and most handlers return early
        /// until Update sees the tutorial has stopped.
        /// </summary>
        private bool m_bHelpMode;
        /// <summary>
        /// Set when group approval arrives; with m_bEventMode and m_bHomeTown it tells OnSeparate
        /// the next section still uses the hometown scene, so SetHomeTown(false) and the BGM stop
        /// are skipped.
        /// </summary>
        private bool m_isGroupPlayMode;
        /// <summary>
        /// Set by OnClickEventMode and kept across sections; OnBind clears it unless it is
        /// returning from the group menu, in which case it goes straight on to the event section.
        /// </summary>
        private bool m_bEventMode;

        /// <summary>
        /// Set by the back button so leaving for the main menu keeps the hometown scene and its BGM
        /// running.
        /// </summary>
        private bool m_bHomeTown;

        /// <summary>
        /// Limit the first-time commentary for quest and world battle to one showing per instance;
        /// OnBind does not reset them.
        /// </summary>
        private bool m_bOnceQuest;
        private bool m_bOnceWorldBattle;

        private bool m_WebRequestComp;

        public CSect_BattleMode() { }

        /// <summary>ボタンテーブル</summary>
        protected override void GUITable()
        {
            // Each entry gives a caption, the UI object path under the menu and, as a string, the
            // name of the handler in this class; renaming a handler needs its string here changed
            // too.
            this.m_pData = new CSect_Base.CUIPartsData[]
            {
                new CSect_Base.CUIPartsData( CTrs.T("戻る"), "BackButton", "OnClickJumpSect_Home", null ),
                new CSect_Base.CUIPartsData( CTrs.T("ヘルプ"), "HelpButton", "OnClickBattleModeHelp", null ),
                new CSect_Base.CUIPartsData( CTrs.T("世界大戦"), "MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite", "OnClickWorld", null ),
                new CSect_Base.CUIPartsData( CTrs.T("クエスト"), "MenuPanel/BattleMode/UI_Home_BattlemodeSelect/Quest_Sprite", "OnClickQuest", null ),
                new CSect_Base.CUIPartsData( CTrs.T("グループ"), "MenuPanel/BattleMode/UI_Home_BattlemodeSelect/GroupBattle_Sprite", "OnClickGroupPlayMode", null ),
                new CSect_Base.CUIPartsData( CTrs.T("イベント"), "MenuPanel/BattleMode/UI_Home_BattlemodeSelect/Challenge_Sprite", "OnClickEventMode",null ),
                new CSect_Base.CUIPartsData( CTrs.T("BONUS TIME"), "MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite/BONUS_TIME/Base", "OnClickBonusTime", null ),
                new CSect_Base.CUIPartsData( CTrs.T("DailyChallenge"), "MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite/DailyChallengeOpen/Button", "OnClickDailyChallenge", null ),
                new CSect_Base.CUIPartsData( CTrs.T("TankReward"), "MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite/GodRank/BG", "OnClickTankReward", null ),
            };

        }

        public override string Caption ()
        {
            // Caption comes from the HOMETOWN text table, entry 13, passed through CTrs.T.
            var str = TextManager.Instance.GetText( eTEXT.HOMETOWN, 13 );
            return CTrs.T( str );
        }

        public override string[] MyPrefabName()
        {
            // Index 0 is the selection panel that jumps and group approval hide; index 1 holds the
            // CBattleMode component that Update binds.
            return new string[] {
                    "MenuPanel/BattleMode/UI_Home_BattlemodeSelect",
                    "MenuPanel/BattleMode" 
            };
        }

        //通信中ならアメーバボタンを無効にする
        public override bool IsReadyUpdate()
        {
            // Returns false while CCLConnect is online, so the section reads as not ready during
            // any server exchange; otherwise the base check decides.
            if (CCLConnect.Instance.IsOnline)
                return false;


            return base.IsReadyUpdate();
        }

        public override void Update()
        {
            base.Update();
            // Everything below runs only on frames where the base update left m_bIsReadyUpdate
            // set.
            if (m_bIsReadyUpdate)
            {


                // m_cBattelMode is null on the first ready frame after each bind, because
                // OnSeparate clears it, so this block binds and initialises the panel once per
                // visit.
                if (m_cBattelMode == null)
                {
                    CLocalSaveData.SaveRelayPoint("BattleMode");

                    m_cBattelMode = m_oMyPrefabs[1].GetComponent<CBattleMode>();
                    // The hometown is found by name under the same parent as the battle-mode
                    // panel.
                    m_cHometown = m_oMyPrefabs[1].transform.parent.FindChild("HomeTown").GetComponent(typeof(CHomeTown)) as CHomeTown;

                    m_cBattelMode.SetEventInfo();

					// The commentary starts hidden; OnClickWorld and OnClickQuest open it, and
					// most mode handlers ignore clicks while it is active.
					if ( m_cBattelMode.m_oCommentary != null )
					{
						m_cBattelMode.m_oCommentary.SetActive( false );
					}

                    m_cBattelMode.TutorialCheck();
                    CheckOpen();
                    // The second argument is true only while the bonus-time timer's
                    // LeftTimeHourUnderMin is above zero.
                    m_cBattelMode.SetBonusTimeData(CCLConnect.Listener.ChallengeInfo.timely_open, 0 < CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_TIME].LeftTimeHourUnderMin);

                    // Bonus reward data goes to the panel and the shared guide window only when
                    // arriving from the hometown section.
                    if (CMenuMan.Instance.LastSect == "CSect_HomeTown")
                    {
                        // The reward count is tc_reward_kakin when tc_kakin is set, otherwise
                        // tc_reward.
                        int rewardNum = CCLConnect.Listener.ChallengeInfo.tc_kakin ? CCLConnect.Listener.ChallengeInfo.tc_reward_kakin : CCLConnect.Listener.ChallengeInfo.tc_reward;
                        m_cBattelMode.SetBonusRewardData(CCLConnect.Listener.ChallengeInfo.tc_count, CCLConnect.Listener.ChallengeInfo.tc_goal, rewardNum, CCLConnect.Listener.ChallengeInfo.tc_kakin, CCLConnect.Listener.ChallengeInfo.tc_start_time, CCLConnect.Listener.ChallengeInfo.tc_stock);
                        Ord.Client.Render.UI.SharePanel.CUIGuideWorldBattleWindow.Instance.SetBonusRewardData(CCLConnect.Listener.ChallengeInfo.tc_count, CCLConnect.Listener.ChallengeInfo.tc_goal, rewardNum, CCLConnect.Listener.ChallengeInfo.tc_kakin, CCLConnect.Listener.ChallengeInfo.tc_start_time, CCLConnect.Listener.ChallengeInfo.tc_stock);
                    }
                    // num_godlevel is nullable, so the god rank is shown only when it has a value.
                    if (CCLConnect.Listener.PlayerData.num_godlevel != null)
                    {
                        m_cBattelMode.SetNowGodRankData((int)CCLConnect.Listener.PlayerData.num_godlevel);
                    }

                }


                // After OnClickEventMode starts ConnectEventBattle, this waits until the
                // connection is no longer online and then moves to the event select section.
                if (m_bEventMode && !CCLConnect.Instance.IsOnline)
                {
                    CMenuMan.Instance.BattleMode = eBATTLEMODE.EVENT;
                    OnClickJumpSect("CSect_BattleMode_EventSelect");

                    return;
                }


                if (m_bFadeWait && CStartUpLoad.Instance.m_bDownloadCompHomeTown)
                {
                    // The hometown is completed before the 0.2 s fade-in so the scene is ready
                    // when it becomes visible.
                    m_cHometown.SetCompHometown();
                    m_bFadeWait = false;
                    CFadeManager.FadeIn(0.2f, null, null);
                }


                if (m_cBattelMode.m_bJump)
                {
                    // The panel raises m_bJump; here the zoom stops, blur is switched off, the
                    // camera distance is put back and the camera disabled, and m_bActWait hands
                    // over to the section switch below in the same frame.
                    m_bMoveAction = false;
                    m_cMotionBlur.enabled = false;
                    m_cHomeTownCamera.SetCameraDistance(m_fCameralngBase);
                    m_cHomeTownCamera.enabled = false;
                    m_cBattelMode.m_bJump = false;
                    m_bActWait = true;
                }

                //暗くする関係のやりとりは終わる
                if (m_bActWait)
                {
                    // A world battle switches at once; a quest also needs the panel's m_bGoQuest,
                    // so with m_bActWait still true this switch is retried every frame until it
                    // arrives.
                    switch (m_sJumpTarget)
                    {
                        case "CSect_BattleWorld":

                            CLocalSaveData.SaveRelayPoint("GoBattle");
                            OnClickJumpSect(m_sJumpTarget);
                            return;

                        case "CSect_BattleQuest":

                            if (m_cBattelMode.m_bGoQuest)
                            {
                                CRenderManager.FieldEffect.SetEffectQuality_High();

                                CLocalSaveData.SaveRelayPoint("GoQuest");

                                m_cBattelMode.m_bGoQuest = false;
                                OnClickJumpSect(m_sJumpTarget);                         //MenuSectを切り替えるために必要
                                return;
                            }
                            break;
                    }
                }

                //通信終わり
                if (m_bQuestConnect && !CCLConnect.Instance.IsOnline)
                {
                    // OnClickQuest started ConnectQuestMode; once it is offline again, counter 99
                    // is set to 1, which also stops OnClickQuest from showing the first-time
                    // commentary later.
                    CCLConnect.Instance.ScoreData.SetScore( Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 99, 1);
                    // Must be cleared before calling OnClickJumpAct, which returns early while a
                    // quest connection is flagged.
                    m_bQuestConnect = false;
                    OnClickJumpAct("CSect_BattleQuest");
                    return;
                }



                if (m_cBattelMode.m_bLobiApproval)
                {
                    // A world-battle approval from the panel starts the usual jump to the world
                    // battle section.
                    m_cBattelMode.m_bLobiApproval = false;
                    OnClickJumpAct("CSect_BattleWorld");
                }

                //グループのラビーワーウェイト
                if (m_cBattelMode.m_bLobiApprovalGroup)
                {
                    // A group approval skips the zoom: counter 109 is set, m_isGroupPlayMode keeps
                    // the hometown on in OnSeparate, m_bGoSect blocks other buttons, and panel 0
                    // is hidden before the switch.
                    m_cBattelMode.m_bLobiApprovalGroup = false;

                    CCLConnect.Instance.ScoreData.SetScore(Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 109, 1);
                    m_isGroupPlayMode = true;
                    m_bGoSect = true;

                    m_oMyPrefabs[0].SetActive(false);
                    OnClickJumpSect("CSect_GroupMenu");

                }

                //ジャンプを少し待つ
                if (m_bJumpWait)
                {
                    // Frame time accumulates until it reaches WAITTIME; at 60 fps that is about 18
                    // frames for 0.3 s.
                    m_fTime += Time.deltaTime;
                    if (m_fTime >= WAITTIME)
                    {
                        //シーン切り替え
                        m_bJumpWait = false;
                        // World and quest fade the panel object out with "FadeComp" or
                        // "QuestMapSet" as the completion name; any other target gets no fade, but
                        // the zoom still starts.
                        switch (m_sJumpTarget)
                        {
                            case "CSect_BattleWorld":

                                CFadeManager.FadeOut(0.2f, m_cBattelMode.gameObject, "FadeComp");
                                break;

                            case "CSect_BattleQuest":

                                CFadeManager.FadeOut(0.2f, m_cBattelMode.gameObject, "QuestMapSet");
                                break;

                                
                        }
                        //カメラを寄せる
                        m_bMoveAction = true;
                        // The camera was disabled by a previous m_bJump or stays enabled from
                        // OnBind; the zoom below needs it running.
                        m_cHomeTownCamera.enabled = true;

                        CSoundMan.Play("SE_c_0007");
                    }
                }

                if (m_bMoveAction)
                {

                    Vector3 CameraCv;

                    // Each frame moves the camera centre halfway toward m_vTagetPos, so a target 8
                    // units away is 4, then 2, then 1 unit away after three frames.
                    m_cHomeTownCamera.GetCameraCv(out CameraCv);

                    Vector3 vOffset = (m_vTagetPos - CameraCv) / 2;
                    m_cHomeTownCamera.SetCameraCv(CameraCv + vOffset);

                    // Half the gap between the minimum distance (30, set by OnClickJumpAct) and
                    // the current distance goes to AddLength; from 50 that is (30 - 50) / 2 = -10.
                    float fLength = (m_cHomeTownCamera.GetCameraDistanceMin() - m_cHomeTownCamera.GetCameraDistance()) / 2;

                    m_cHomeTownCamera.AddLength(fLength);

                }

                if ((m_bHelpMode && !CTutorial.Instance.m_bTutorialPlay))
                {
                    // Once the help tutorial has finished, buttons are re-enabled and CheckOpen
                    // runs again to reapply the unlock rules.
                    m_bHelpMode = false;
                    SetPartsArray(true);

                    CheckOpen();
                }

                // The bonus-time display is refreshed only on frames where its timer reports an
                // update.
                if (CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_TIME].UpdateFlag)
                {
                    m_cBattelMode.SetBonusTimeData(CCLConnect.Listener.ChallengeInfo.timely_open, 0 < CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_TIME].LeftTimeHourUnderMin);
                }
            }
        }

        public override void OnBind()
        {
            base.OnBind();
            // The flags and camera state set here make every visit start with no jump pending.
            CMenuMan.BackBlack = true;
            m_bGoSect = false;
            // The event id goes back to 1 on every visit; OnClickWorld also sets it to 1.
            CEventBattleMode.s_eventID = 1;
            m_bHelpMode = false;
			CMenuMan.Instance.Set3DCamera( CMenuMan.eCAMERATYPE.HOMETOWN );
			CMenuMan.Header.RootObj.SetActive(true);
            CMenuMan.Header.HelpButton.SetActive(true);

            // A return from a quest or the group menu needs the hometown rebuilt. With
            // CStartUpLoad, prefabs reload and Update fades in once the download completes;
            // without it, the hometown is completed and faded in immediately.
            if (CMenuMan.Instance.LastSect == "CSect_BattleQuest" || CMenuMan.Instance.LastSect == "CSect_GroupMenu")
            {
                if (CStartUpLoad.Instance != null)
                {
                    CStartUpLoad.Instance.SetHomeTownPrefabs();
                    m_bFadeWait = true;
                }
                else
                {
                    CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown").GetComponent<CHomeTown>().SetCompHometown();
                    CFadeManager.FadeIn(0.2f, null, null);
                    m_bFadeWait = false;
                }
            }
            else
            {
                m_bFadeWait = false;
            }

            m_isGroupPlayMode = false;

            // Camera references and the base pose are captured only on the first bind; later binds
            // reuse them.
            if (m_cHomeTownCamera == null)
            {
                m_cHomeTownCamera = GameObject.Find("TownCamera").GetComponent(typeof(CViewerCameraCore)) as CViewerCameraCore;
                m_vTagetPos = GameObject.Find(m_sObjName).transform.FindChild("ZoomPoint").position;

                m_cMotionBlur = m_cHomeTownCamera.GetComponent(typeof(MotionBlur)) as MotionBlur;

                m_vCameraPos = m_cHomeTownCamera.transform.localPosition;

                m_fCameralngBase = m_cHomeTownCamera.GetCameraDistance();
            }

            // Each bind re-enables the camera and restores its position, distance and centre,
            // undoing any zoom from a previous jump.
            m_cHomeTownCamera.enabled = true;
            
            m_cHomeTownCamera.transform.localPosition = m_vCameraPos;

            m_cHomeTownCamera.SetCameraDistance(m_fCameralngBase);
            m_cHomeTownCamera.SetCameraCv(m_vTagetPos);
            CMenuMan.Instance.SetHomeTown( true );

            m_bQuestConnect = false;

            CHomeTown.s_bNoFade = false;

            m_bActWait = false;

            m_sJumpTarget = null;

            CMenuMan.Header.HomeButton.SetActive(false);
            CHomeTown.HometownBGMOn();


            // Group play is marked finished whenever this menu is shown.
            if (CGroupPlayMode.Instance != null)
            {
                CGroupPlayMode.Instance.GroupPlaying = false;
            }

            // When event mode survived a trip through the group menu, the section continues to the
            // event section instead of clearing it; on any other bind the event and home flags
            // reset here.
            if (m_bEventMode && CMenuMan.Instance.LastSect == "CSect_GroupMenu")
            {
                CMenuMan.Instance.BattleMode = eBATTLEMODE.EVENT;
                OnClickJumpSect("CSect_BattleMode_Event");

                return;
            }

            m_bEventMode = false;
            m_bHomeTown = false;
        }

        public override void OnSeparate()
        {
            CMenuMan.BackBlack = false;
            m_bGoSect = false;

            // Buttons are re-enabled so a section left during help or a jump does not stay locked.
            SetPartsArray(true);

            // Clearing the panel reference makes Update bind and initialise it again on the next
            // visit.
            m_cBattelMode = null;
            m_cHomeTownCamera.SetCameraCanMoveFlag(false);
            // The hometown scene is switched off only when leaving for something other than group
            // play, events or the main menu.
            if (!m_isGroupPlayMode && !m_bEventMode && !m_bHomeTown)
            {
                CMenuMan.Instance.SetHomeTown(false);
            }
            base.OnSeparate();
            if (CMenuMan.Header.HomeButton != null)
            {
                CMenuMan.Header.HomeButton.SetActive(true);
            }
            if (!m_bHomeTown && !m_bEventMode && !m_isGroupPlayMode)
            {
                CHomeTown.HometownBGMOff();
            }
            // The tank reward list window is closed only when the shared parts panel exists.
            if (CMenuMan.Instance.GetGUIParts("SharePartsPanel") != null)
            {
				Ord.Client.Render.UI.SharePanel.CTankRewardListWindow.Instance.Close();
            }
        }

        private void CheckOpen()
        {
            // World battle is always enabled.
            m_cBattelMode.SetWorldBattle(true);

            if (CDebugParam.Instance.Tutorial.TutorialOn)
            {
                m_cBattelMode.CheckSingleMode();

                // With the tutorial on, the event title and group battle unlock only at tutorial
                // state 97 or above. With it off, the event title is enabled and group battle is
                // left unchanged.
                if (CCLConnect.Instance.m_iTutorialState >= 97)
                {
                    m_cBattelMode.SetEventBattleTitle(true);
                }
                else
                {
                    m_cBattelMode.SetEventBattleTitle(false);
                }

                if (CCLConnect.Instance.m_iTutorialState >= 97)
                {
                    m_cBattelMode.SetGroupBattle(true);
                }
                else
                {
                    m_cBattelMode.SetGroupBattle(false);
                }



            }
            else
            {
                m_cBattelMode.SetEventBattleTitle(true);
            }
        }

        public void OnClickJumpSect_Home()
        {
            // Back is ignored while a quest connection, a jump or an event connection is pending.
            if (m_bQuestConnect || m_bGoSect || m_bEventMode)
                return;

            m_bHomeTown = true;
            OnClickJumpSect(CSect_Base.Sect_MainMenu);
        }

        #region ===Action



        public void OnClickJumpAct(string sJumpClassName)
        {
            // The sound plays even when the jump is then refused.
            CSoundMan.Play("SE_c_0002");

            if (m_bHelpMode)
                return;

            if (m_bQuestConnect || m_bGoSect)
                return;

            // m_bGoSect locks out further jumps and most buttons until the next OnBind or
            // OnSeparate resets it.
            m_bGoSect = true;
            m_sJumpTarget = sJumpClassName;
            m_bJumpWait = true;
            m_cMotionBlur.enabled = true;
            // A minimum distance of 30 is the distance the per-frame zoom in Update closes in on.
            m_cHomeTownCamera.SetCameraDistanceMin(30);

            // The selection panel is hidden and the timer restarted; Update takes over from here.
            m_oMyPrefabs[0].SetActive(false);
            m_fTime = 0.0f;

            
        }


        //動作の開始
        #region ===World,Challenge
        public void OnClickWorld()
        {
            if (m_bHelpMode || m_cBattelMode.m_oCommentary.activeInHierarchy)
                return;

            if (m_bGoSect)
                return;

            // With the tutorial on, the first click while counter 26 is still zero only opens the
            // commentary, once per instance.
            if ( CDebugParam.Instance.Tutorial.TutorialOn && CCLConnect.Instance.ScoreData.GetScore(Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 26) == 0 && !m_bOnceWorldBattle)
            {
                m_cBattelMode.OpenCommentary(false);
                m_bOnceWorldBattle = true;
                return;
            }
            

            CMenuMan.Instance.BattleMode = eBATTLEMODE.WORLD;
            CEventBattleMode.s_eventID = 1;

            // With event data on the panel, the event reward popup comes first and its next button
            // leads to the guide window; otherwise the guide window opens directly.
            if ( m_cBattelMode.m_cBattleEventData != null )
            {
                m_cBattelMode.OpenEventRewardPopup();
            }
            else
            {
                m_cBattelMode.OpenGuideWorldBattleWindow();
            }
        }

        public void OnClickEventRewardNextButton()
        {
            m_cBattelMode.OpenGuideWorldBattleWindow();
        }


        public void OnClickEvent()
        {
            if (m_bHelpMode || m_cBattelMode.m_oCommentary.activeInHierarchy)
                return;

            if (m_bGoSect)
                return;

            // An event battle uses the world battle section, reached through the usual timed zoom
            // and fade.
            CMenuMan.Instance.BattleMode = eBATTLEMODE.EVENT;
            OnClickJumpAct("CSect_BattleWorld");
        }
        #endregion

        #region ===Quest,GroupHelp
        public void OnClickQuest()
        {
            if (m_bHelpMode || m_cBattelMode.m_oCommentary.activeInHierarchy)
                return;

            if (m_bQuestConnect || m_bGoSect)
                return;

            // With the tutorial on, the first click while counter 99 is still zero only opens the
            // commentary; Update sets that counter once a quest connection finishes.
            if (CDebugParam.Instance.Tutorial.TutorialOn && CCLConnect.Instance.ScoreData.GetScore(Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 99) == 0 && !m_bOnceQuest)
            {
                m_cBattelMode.OpenCommentary(true);
                m_bOnceQuest = true;
                return;
            }


            CMenuMan.Instance.BattleMode = eBATTLEMODE.SINGLE;

            if (!m_bQuestConnect)
            {               
                CCLConnect.Instance.ConnectQuestMode();                                        //マップデータを引っ張る接続処理
            }

            // While set, back, help, bonus and further quest clicks are ignored until Update sees
            // the connection end.
            m_bQuestConnect = true;
                                              //キャンセルで引き返すために必要
        }

        //ラビリンス・グループ
        public void OnClickGroupPlayMode()
        {
            if (m_bHelpMode || m_cBattelMode.m_oCommentary.activeInHierarchy)
                return;

            if (m_bGoSect)
                return;

            //始めたら誰かが入って来るのでチェック
            CSoundMan.Play("SE_c_0002");
            // Group play runs in WORLD mode; the panel's approval check later raises
            // m_bLobiApprovalGroup, which Update acts on.
            CMenuMan.Instance.BattleMode = eBATTLEMODE.WORLD;
            m_cBattelMode.CheckLobiApproval(true);
        }
        #endregion

        #region ===Event
        public void OnClickEventMode()
        {
            if (m_bHelpMode || m_cBattelMode.m_oCommentary.activeInHierarchy)
                return;

            if (m_bGoSect)
                return;

            // Repeat clicks are ignored while an event connection is pending or the flag survives
            // from an earlier visit.
            if (m_bEventMode)
                return;

            CSoundMan.Play("SE_c_0002");
            m_bEventMode = true;
            CCLConnect.Instance.ConnectEventBattle(); //流れ的にこっち
        }
        #endregion

        #endregion

        //ヘルプ
        public void OnClickBattleModeHelp()
        {
            if (m_bQuestConnect || m_bGoSect || TUTORIALOFF)
                return;

            // The help runs as a tutorial FSM; buttons stay disabled until Update sees it end.
            CTutorial.Instance.StartPlaymakerFSM("BattleModeHelp", null, true, true);

            SetPartsArray(false);

            m_bHelpMode = true;
        }

        public void OnClickBonusTime()
        {
            if (m_bQuestConnect || m_bGoSect || TUTORIALOFF)
                return;

            m_cBattelMode.OpenBonusTimeWindow();
        }

        public void OnClickDailyChallenge()
        {
            if (m_bQuestConnect || m_bGoSect || TUTORIALOFF || m_cBattelMode.m_oCommentary.activeInHierarchy)
                return;

            // Only the first entry of daily_challenge_id is passed, together with daily_count.
            m_cBattelMode.OpenDailyChallengeWindow(CCLConnect.Listener.ChallengeInfo.daily_challenge_id[0], CCLConnect.Listener.ChallengeInfo.daily_count);
        }

        public void OnClickTankReward()
        {
            // Blocked while any connection is online, not by this section's jump flags.
            if (CCLConnect.Instance.IsOnline || m_cBattelMode.m_oCommentary.activeInHierarchy)
                return;

            Ord.Client.Render.UI.SharePanel.CTankRewardListWindow.Instance.ReadDataAndOpen();
        }

        /// <summary>
        ///  報酬プッシュ購入ボタンが押された時
        /// </summary>
        public void OnClickBonusRewardPurchase()
        {
            // The event is tracked before the confirm dialog opens; only a yes calls
            // PurchaseArkBerry, whose result arrives in OnReceiveBonusRewardPurchase.
            MetapsAnalyticsScript.TrackEvent("ArcberryChallenge", "Open");

            CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(
                TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 434),     //タイトル
                TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 435),                //描写文
                CWebAPIAccess.Instance.m_SingleItem.arkBerryBoostPrice,
                (bool isYes) =>
                {
                    if (isYes)
                    {
                        CWebAPIAccess.Instance.PurchaseArkBerry(OnReceiveBonusRewardPurchase);

                    }
                },
                 TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 433),          //耐弾のこり
                string.Empty
                );
        }


        /// <summary>
        /// 報酬プッシュ購入ボタンから帰ってきたので結果を取る
        /// </summary>
        /// <param name="result"></param>
        public void OnReceiveBonusRewardPurchase(CWebAPIAccess.ePURCHASERESULT result)
        {
            // Success shows a message whose close starts the bonus reward animation on both the
            // panel and the shared guide window. NOT_ENOUGH_MONEY opens the shortage window.
            // OVER_LIMIT and any other result share message 428.
            switch (result)
            {
                case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
                    CUIYesNoOkWindow.Instance.OpenOk(
                            TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 434),     //タイトル
                            TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 438), //描写文
                            (bool isYes) =>
                            {
                                m_cBattelMode.PlayBonusRewardStart();
                                Ord.Client.Render.UI.SharePanel.CUIGuideWorldBattleWindow.Instance.PlayBonusRewardStart();
                            },
                            string.Empty
                            );
                    break;
                case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
                    CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
                    break;
                case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:
                default:
                    CUIYesNoOkWindow.Instance.OpenOk(
                            TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 434),     //タイトル
                            TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 428), //描写文
                            null,
                            string.Empty);
                    break;
            }
        }
      
        public void OnClickPurchaseBoostButton(int[] data)
        {
            // data holds the price at [0], the item id passed to PurchaseItem (count 1) at [1],
            // and the boost master key at [2]; the master entry's multiple is formatted into the
            // confirm text as an integer.
            Ord.Common.MBoostItemMasterData boostItem;
            Ord.Common.MBoostItemMaster.Instance.TryGetMasterData(data[2],out boostItem);

            CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(
                Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.COMMON_WINDOW, 589),
                string.Format( Ord.Common.TextManager.Instance.GetText( Ord.Common.eTEXT.COMMON_WINDOW, 586), (int)boostItem.Boost_item_multiple ),
                data[0],
                (bool isYes) =>
                {
                    if (isYes)
                    {                    
                        CWebAPIAccess.Instance.PurchaseItem(data[1], OnReceiveBoostPurchase, 1);

                    }
                },
                 TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 433),          //耐弾のこり
                string.Empty
                );

        }
        /// <summary>
        /// 購入の結果が返ってきた
        /// </summary>
        /// <param name="result"></param>
        public void OnReceiveBoostPurchase(CWebAPIAccess.ePURCHASERESULT result)
        {
            // Results map the same way as the bonus reward purchase: success message, shortage
            // window, or message 428 for limit and other results.
            switch (result)
            {
                case CWebAPIAccess.ePURCHASERESULT.SUCCESS:
                    CUIYesNoOkWindow.Instance.OpenOk(
                            TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 589),     //タイトル
                            TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 594), //描写文
                            (bool isYes) =>
                            {
                                Ord.Client.Render.UI.SharePanel.CUIEventRewardPopup.Instance.OnPurchaseBoostBuyComplete();
                            },
                            string.Empty
                            );
                    // ブースト購入直後にチャレンジ情報を再取得しておく
                    CCLConnect.Instance.ConnectUpdateChallengeInfo();
                    break;
                case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY:
                    CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
                    break;
                case CWebAPIAccess.ePURCHASERESULT.OVER_LIMIT:
                default:
                    CUIYesNoOkWindow.Instance.OpenOk(
                            TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 589),     //タイトル
                            TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 428), //描写文
                            null,
                            string.Empty);
                    break;
            }
        }

        protected override void CreateUIParts()
        {
            base.CreateUIParts();
            // Buttons start enabled every time the UI parts are created.
            SetPartsArray(true);
        }

        //ボタンの有効・無効を切り替える
        private void SetPartsArray(bool flg)
        {
            // Each part has its button flag, collider and component toggled together; the loop
            // returns at the first entry without a button, leaving later entries unchanged.
            foreach (CSect_Base.CUIPartsData parts in PartsArray())
            {
                if (parts.m_cButton == null)
                    return;

                parts.m_cButton.isEnabled = flg;
                parts.m_oObject.GetComponent<Collider>().enabled = flg;
                parts.m_cButton.enabled = flg;
            }
        }
    }
}
