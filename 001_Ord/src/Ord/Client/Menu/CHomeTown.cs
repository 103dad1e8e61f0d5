/*
 * Runs the town hub screen. Awake caches the child UI and registers button handlers, and OnEnable
 * resets per-visit state and starts or defers the hometown info request. Update then waits for
 * that data, fills the header (name, title, ranks, god-rank icon, face icon), runs one-time setup,
 * and after setup turns taps on facility name plates into camera zooms. SetHomeTown starts the
 * WaitHometown coroutine, which waits for the town prefabs and runs tutorial steps, unlock banners
 * and reward, challenge and review windows keyed on the server tutorial state; CoCheckTutorial
 * ends it by setting m_bSetHomeTownComp. SetCompHometown uses SelectPreparation and SettingSelect
 * to choose how each facility plate is shown. Update, the coroutines and outside callers share
 * many flags, and CheckClickLimit reads several of them to block clicks while work is running.
 */
using Ord;
using Ord.Client;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.PlayerData;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.SystemPanel;
using Ord.Client.Sound;
using Ord.Common;
using Ord.Common.Enum;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

namespace Ord.Client.Menu
{
    using Component = UnityEngine.Component;
    /// <summary>
    /// Awake finds its children by fixed names and paths, so renaming any of those objects in the
    /// scene makes FindChild return null and the following .gameObject or GetComponent access
    /// throw.
    /// </summary>
    public class CHomeTown : MonoBehaviour
    {
        /// <summary>
        /// OnEnable sets this to true. The first Update after data loading runs the one-time setup
        /// (BGM, SetHomeTown or a plain fade-in), then clears it.
        /// </summary>
        [HideInInspector]
        public bool m_bFirstLoop = true;

        private const float ZOOMLNG = 60f;

        private const float ZOOMLNG_FACILITY = 150f;

        /// <summary>
        /// Number of halving steps used by the tap zoom. CoCameraReturnAct runs ZOOMCNT + 1 steps
        /// because its loop tests ZOOMCNT &gt;= iCnt with iCnt starting at 0.
        /// </summary>
        private const int ZOOMCNT = 10;

        /// <summary>
        /// Fade duration in seconds. WaitHometown also waits this long before playing the unlock
        /// banners.
        /// </summary>
        private const float FADETIME = 0.2f;

        private const float BEGINCAMERALNG = 400f;

        /// <summary>
        /// When true, tapping an Info marker still hides the UI and sets m_bWait, but returns
        /// before any help sequence starts.
        /// </summary>
        private static bool HELPOFF = false;

        /// <summary>
        /// Id passed to ConnectEventBattleRanking for the god-rank ranking; the daily ranking uses
        /// WORLDBATTLE_ID.
        /// </summary>
        private static int GODRANK_RANKING_ID = 0;

        private static int WORLDBATTLE_ID = 1;

        /// <summary>
        /// Names of the help sequences started from the shared header's help button while a ranking
        /// view is open.
        /// </summary>
        private static readonly string DAILYRANKING_HELP_NAME = "DailyRankHelp";

        private static readonly string GODRANKRANKING_HELP_NAME = "SeasonRankHelp";

        /// <summary>
        /// Camera centre for the town overview, set in Awake. Zoom-outs, returns and OnDisable all
        /// bring the camera back to this point.
        /// </summary>
        private Vector3 m_vInitPos;

        /// <summary>
        /// Target of the current CoMoveScaling. The camera is snapped to it at the end, which
        /// removes the small gap the halving steps leave.
        /// </summary>
        private Vector3 m_MoveTarget;

        private CViewerCameraCore m_cCameraCore;

        /// <summary>
        /// Kept disabled except while a facility zoom runs; FadeComp and the end of CoMoveScaling
        /// turn it off again.
        /// </summary>
        private MotionBlur m_cMotionBlur;

        /// <summary>
        /// Public static rotation that CoCameraReturnAct restores after returning from the Prize
        /// facility.
        /// </summary>
        public static float CAMERAROTEX = 36f;

        public static float CAMERAROTEY = 6f;

        /// <summary>
        /// Minimum camera distance captured in Awake, before the 350 and per-facility overrides.
        /// FadeComp restores it after a zoom that fades out.
        /// </summary>
        private float m_fCameralng_MinBase;

        /// <summary>
        /// Root of the 3D name plates under "Hometown Root". It stays null until SetCompHometown
        /// assigns it, which is why DispHomeTownUI, DispHomeTownNameUI, TankPreparation and
        /// SetBonusTimeLabel check it first.
        /// </summary>
        private GameObject m_oUI_HomeTown;

        /// <summary>
        /// Name of the parent of the last collider hit by a tap, which is the name plate. OnDisable
        /// and the zoom code branch on it, and OnEnable resets it to empty.
        /// </summary>
        public string m_sHitName;

        /// <summary>
        /// Update clears this at the start of every frame and sets it only in the frame a plate's
        /// Sprite is tapped, so readers see it true for that frame alone.
        /// </summary>
        public bool m_bHitFacility;

        [HideInInspector]
        public static bool s_bBeforeTitle = true;

        /// <summary>
        /// Static flag. OnEnable resets it to false; the first loop in Update reads it to choose
        /// between full SetHomeTown setup and a plain fade-in. ItemboxInit sets it.
        /// </summary>
        public static bool s_bNoFade = false;

        /// <summary>
        /// While true, Update pulls the camera out toward maximum distance. ResetHomeTown(false)
        /// sets it, and Update clears it once the distance reaches the maximum.
        /// </summary>
        private bool m_bFirstAction;

        /// <summary>
        /// Set when a zoom has finished, either by FadeComp or at the end of CoMoveScaling for the
        /// listed plates. OnEnable clears it.
        /// </summary>
        [HideInInspector]
        public bool m_bJump;

        /// <summary>
        /// Set by a tap on a plate or Info marker. CoMoveScaling does not start moving until this
        /// is cleared again.
        /// </summary>
        [HideInInspector]
        public bool m_bWait;

        /// <summary>
        /// CoMoveScaling checks this after its wait. If it is set, the zoom is abandoned and both
        /// it and m_bCoroutine are cleared.
        /// </summary>
        [HideInInspector]
        public bool m_bConnectError;

        /// <summary>
        /// True while CoMoveScaling runs, so Update ignores further taps until the zoom ends or is
        /// abandoned.
        /// </summary>
        private bool m_bCoroutine;

        /// <summary>
        /// Becomes true once two or more touches are down and false only when none are, so no tap
        /// is raycast until every finger has lifted after a multi-touch.
        /// </summary>
        private bool m_bNotHit;

        /// <summary>
        /// While true, Update only waits for the hometown info request and then fills the header
        /// from the listener packets.
        /// </summary>
        private bool m_bPlayerDataLoading;

        /// <summary>
        /// Set when OnEnable found another request already running. Update then waits for
        /// Listener.Disconnected before sending ConnectHometownInfoBase itself.
        /// </summary>
        public bool m_bConnectingOnEnable;

        /// <summary>
        /// Set when leaving for the config section, so the next OnEnable skips reloading hometown
        /// info unless the previous section was the game main.
        /// </summary>
        private bool m_bSectMoveConfig;

        /// <summary>
        /// Collider of the header face icon. It is disabled while a facility zoom starts and
        /// enabled again by OnEnable, OnDisable, SetFaceIconMode(false) and the web view opening.
        /// </summary>
        private SphereCollider m_ColliderIcon;

        /// <summary>
        /// True while an unlock banner plays. Update returns early and CheckClickLimit blocks
        /// clicks until it clears.
        /// </summary>
        private bool m_bFacilityOpenAct;

        private GameObject m_oFacilityOpen;

        /// <summary>
        /// Each m_NoSelect flag is true when that facility's plate is not selectable.
        /// SelectPreparation writes them; DispHomeTownUI reads them for the Info markers, and the
        /// non-tutorial branch of SetCompHometown reuses them.
        /// </summary>
        public bool m_NoSelectBattle;

        public bool m_NoSelectCastle;

        public bool m_NoSelectCollection;

        public bool m_NoSelectCommunity;

        public bool m_NoSelectCraft;

        public bool m_NoSelectTank;

        public bool m_NoSelectTroops;

        public bool m_NoSelectPrize;

        /// <summary>
        /// Each m_bClick flag records that its plate was tapped during this component's life.
        /// SetCompHometown uses them to hide the New badge even before the server score counter
        /// records the visit.
        /// </summary>
        private bool m_bClickBattle;

        private bool m_bClickCastle;

        private bool m_bClickCollection;

        private bool m_bClickCommunity;

        private bool m_bClickCraft;

        private bool m_bClickTank;

        private bool m_bClickTroops;

        private bool m_bClickPrize;

        /// <summary>
        /// Same idea for the support icon. It keeps SetCompHometown from showing that icon's New
        /// badge again after a click.
        /// </summary>
        private bool m_bClickSup;

        /// <summary>
        /// Zoom destination. The tapped collider's position is stored first and replaced by the
        /// facility's ZoomPoint when the plate is recognised; GoObject restarts a zoom toward it.
        /// </summary>
        private Vector3 m_vSetPosMove;

        /// <summary>
        /// Frames counted since OnEnable reset it. Taps are handled only after it exceeds
        /// CSect_HomeTown.TAPWAITTIME + 1, so a tap carried over from the previous section is not
        /// treated as a plate hit.
        /// </summary>
        private int m_iWaitcnt;

        private GameObject m_oPlayerInfoNew;

        private UILabel m_lPlayerName;

        private UILabel m_lMiddleName;

        private UILabel m_lRankingNow;

        private UILabel m_lRankingDifference;

        /// <summary>
        /// Current and previous daily rank shown in the header. UpdateHeaderRanking shifts the
        /// current value into the old one before storing the new rank, and computes the difference
        /// from the two.
        /// </summary>
        private int m_RankingDifferenceValue;

        private int m_RankingDifferenceValueOld;

        private UISprite m_spRankingArrowIcon;

        private UITexture m_texPlayerIcon;

        private UILabel m_lPlayerID;

        /// <summary>
        /// Colour used when the rank number went down (a better placing); m_RankingDownColor is
        /// used when it went up.
        /// </summary>
        [SerializeField]
        private Color m_RankingUpColor;

        [SerializeField]
        private Color m_RankingDownColor;

        [SerializeField]
        private eGOD_RANK_NAME m_RankingOutGodRank = eGOD_RANK_NAME.GOLD_4;

        /// <summary>
        /// Label in the quest theater's talk window under the global root GUI, filled with the
        /// player name in OnEnable.
        /// </summary>
        private UILabel m_lUserName;

        /// <summary>
        /// God level seen at the last review check. A value of 0 means no check has run yet, so the
        /// first check only records the level.
        /// </summary>
        private int m_iGodRank;

        /// <summary>
        /// True while the review window is open; CoCheckReview waits on it and both answer buttons
        /// clear it.
        /// </summary>
        private bool m_bReviewWindow;

        private GameObject m_oReviewWindow;

        /// <summary>
        /// Static, so every instance shares one BGM playback handle.
        /// </summary>
        private static CriAtomExPlayback s_cPlayback;

        /// <summary>
        /// Handle for the unlock banner sound, kept so that a tap can stop the sound early.
        /// </summary>
        private CriAtomExPlayback m_cPlaybackFacilityOpen;

        [SerializeField]
        public bool m_bPlayerPage;

        private GameObject m_oFaceIconMode;

        /// <summary>
        /// While true, Update returns before camera and tap handling.
        /// </summary>
        private bool m_bFaceIconMode;

        private CHomeTown_FaceIcon m_cHTFaceIcon;

        /// <summary>
        /// Face icon texture delivered by GetPlayerIconTex. Update copies it to the header texture
        /// when the names differ.
        /// </summary>
        private Texture2D m_texGetFaceIcon;

        [SerializeField]
        public bool m_bItemboxMode;

        private UIButton m_btItembox;

        private GameObject m_oItemboxNotice;

        /// <summary>
        /// Set by tapping the achievement icon and cleared by OnEnable; this class only writes it.
        /// </summary>
        public bool m_bAchievement;

        public GameObject m_oAchievementIcon;

        public GameObject m_oAchievementNotice;

        /// <summary>
        /// A daily ranking request is pending. Update opens the view on the first frame with no
        /// request running, and CheckClickLimit blocks clicks meanwhile.
        /// </summary>
        private bool m_bRankingConnect;

        /// <summary>
        /// True while the daily ranking view is open. Update skips camera and tap handling, and
        /// RetrunFromRanking clears it.
        /// </summary>
        [SerializeField]
        public bool m_bRankingMode;

        private EventDelegate m_delRetrunRanking;

        private EventDelegate m_delHelpRanking;

        [SerializeField]
        public bool m_bGodRankingMode;

        private CGodRankRanking m_cGodRankRanking;

        /// <summary>
        /// Keeps the login bonus from replaying while the server still reports get_login_bonus.
        /// CheckLoginBonus clears it when the server flag turns false.
        /// </summary>
        private bool m_bOpenedLoginBonus;

        /// <summary>
        /// m_bBannerGet marks that the banner request was sent. m_bBannerGetComp marks that data
        /// arrived, after which DispHomeTownUI reopens the banner from the cached list.
        /// </summary>
        public bool m_bBannerGet;

        public bool m_bBannerGetComp;

        /// <summary>
        /// God levels at or above which WaitHometown runs one-time actions. Score counters 110 and
        /// 111 record each so it happens only once.
        /// </summary>
        public int g_lvl_achive_1 = 10;

        public int g_lvl_achive_2 = 100;

        private CWebViewController WebViewController;

        /// <summary>
        /// True while the web view is open. Update returns early, and CheckClickLimit blocks clicks
        /// until WebViewClose clears it.
        /// </summary>
        private bool m_bWebViewOpen;

        private GameObject m_oHomeTownHead;

        private GameObject m_oHomeTownConfig;

        private GameObject m_oHomeTownItemBox;

        private GameObject m_oRivalIcon;

        private GameObject m_oFacebookSupportIcon;

        private GameObject m_oLoginBonusIcon;

        private GameObject m_oSupporterIcon;

        /// <summary>
        /// Set when a help sequence starts from an Info marker. Update then waits for the tutorial
        /// to finish before showing the UI again.
        /// </summary>
        private bool m_bHelpMode;

        /// <summary>
        /// False from OnEnable until CoCheckTutorial finishes setup. Taps are ignored, clicks are
        /// blocked and the supporter icon stays hidden while it is false.
        /// </summary>
        private bool m_bSetHomeTownComp;

        /// <summary>
        /// Reads the face icon helper created in Awake, so this is valid only after Awake has run.
        /// </summary>
        public int SelectedFaceIconId => m_cHTFaceIcon.m_NowSelectedIconId;

        /// <summary>
        /// Stops the shared BGM. OnDisable calls it when leaving by any plate other than those it
        /// lists.
        /// </summary>
        public static void HometownBGMOff()
        {
            CSoundMan.Stop(s_cPlayback, false);
        }

        /// <summary>
        /// Starts the home BGM unless it is playing (never started, or stopped by HometownBGMOff).
        /// </summary>
        public static void HometownBGMOn()
        {
            // A new playback starts only when the old handle's status is Removed, so calling this
            // on every first loop does not restart music that is still playing.
            if (s_cPlayback.status == CriAtomExPlayback.Status.Removed)
            {
                s_cPlayback = CSoundMan.Play("BGM_hometown_01");
            }
        }

        /// <summary>
        /// Caches child objects and labels by path, adds the face icon helper, and registers button
        /// callbacks. EventDelegate targets are method names given as strings, so renaming any of
        /// those methods breaks its button without a compile error.
        /// </summary>
        public void Awake()
        {
            m_iGodRank = 0;
            m_cGodRankRanking = new CGodRankRanking();

            Transform tRoot = base.transform;
            m_oFacilityOpen = tRoot.FindChild("UI_Hometown_FacilityOpen").gameObject;
            m_oHomeTownHead = tRoot.FindChild("UI_Hometown_head").gameObject;
            m_oHomeTownConfig = tRoot.FindChild("UI_ConfigIcon").gameObject;
            m_oHomeTownItemBox = tRoot.FindChild("UI_ItemBoxIcon").gameObject;
            m_oRivalIcon = tRoot.FindChild("UI_RivalIcon").gameObject;
            m_oFacebookSupportIcon = tRoot.FindChild("UI_SupportIcon").gameObject;
            m_oLoginBonusIcon = tRoot.FindChild("UI_LoginIcon").gameObject;
            m_oReviewWindow = tRoot.FindChild("UI_Review").gameObject;
            m_oSupporterIcon = tRoot.FindChild("UI_SupporterIcon").gameObject;

            Transform tHead = m_oHomeTownHead.transform;
            m_oPlayerInfoNew = tHead.FindChild("New").gameObject;
            m_lPlayerName = tHead.FindChild("Name").FindChild("PCName").GetComponent<UILabel>();
            m_lMiddleName = tHead.FindChild("Name").FindChild("MiddleName").GetComponent<UILabel>();
            m_texPlayerIcon = tHead.FindChild("FaceIcon").FindChild("Texture").GetComponent<UITexture>();
            // This label is found under CMenuMan's root GUI rather than under this object, so it
            // depends on that shared panel's hierarchy.
            m_lUserName = CMenuMan.Instance.RootGUI.transform.FindChild("SharePartsPanel/Theater/UI_QuestTheater/ReferenceTalk/User_Name").GetComponent<UILabel>();
            // The New badge starts hidden. Update shows it only after the nickname and collection
            // data are loaded.
            m_oPlayerInfoNew.SetActive(false);

            m_lRankingNow = tHead.FindChild("Ranking/Rank").GetComponent<UILabel>();
            m_lRankingDifference = tHead.FindChild("Ranking/Order_Change").GetComponent<UILabel>();
            m_spRankingArrowIcon = tHead.FindChild("Ranking/Order_Change/RankIcon").GetComponent<UISprite>();
            // The god-rank widgets live on the CGodRankRanking helper so its own update and open
            // code can reach them.
            m_cGodRankRanking.cGodRankIcon = tHead.FindChild("GodRanking/UI_GodRankIcon").GetComponent<CUIGodRankIcon>();
            m_cGodRankRanking.cRankingButton.lRankingNow = tHead.FindChild("GodRanking/Rank").GetComponent<UILabel>();
            m_cGodRankRanking.cRankingButton.lRankingDifference = tHead.FindChild("GodRanking/Order_Change").GetComponent<UILabel>();
            m_cGodRankRanking.cRankingButton.spRankingArrowIcon = tHead.FindChild("GodRanking/Order_Change/RankIcon").GetComponent<UISprite>();

            // GameObject.Find only finds active objects, so the TownCamera object must be active
            // when this Awake runs.
            m_cCameraCore = GameObject.Find("TownCamera").GetComponent<CViewerCameraCore>();
            m_cMotionBlur = m_cCameraCore.GetComponent<MotionBlur>();
            m_cMotionBlur.enabled = false;

            // Captured before Update and WaitHometown set their own minimums, so FadeComp can
            // restore the scene's original value.
            m_fCameralng_MinBase = m_cCameraCore.GetCameraDistanceMin();

            // Fixed home camera centre used by every return to the overview.
            m_vInitPos = new Vector3(-1.6f, -13.3f, -50f);
            m_oFaceIconMode = tRoot.FindChild("UI_Hometown_IconChange").gameObject;
            // The helper is added at runtime and given its scroll view, grid and template item
            // here. SetFaceIconListData and ResetFaceIconListData rely on these references.
            m_cHTFaceIcon = base.gameObject.AddComponent<CHomeTown_FaceIcon>();
            m_cHTFaceIcon.m_ScrollView = m_oFaceIconMode.transform.FindChild("Scroll/Scroll View").GetComponent<UIScrollView>();
            m_cHTFaceIcon.m_UIGrid = m_oFaceIconMode.transform.FindChild("Scroll/Scroll View/FaceIconGrid").GetComponent<UIGrid>();
            m_cHTFaceIcon.goFaceIconItem = m_oFaceIconMode.transform.FindChild("Scroll/Scroll View/FaceIconGrid/FaceIcon_000").gameObject;
            m_lPlayerID = tHead.FindChild("Event_ID").GetComponent<UILabel>();
            m_ColliderIcon = m_oHomeTownHead.transform.FindChild("FaceIcon").GetComponent<SphereCollider>();

            m_oAchievementIcon = tRoot.FindChild("UI_MissionIcon").gameObject;
            m_oAchievementIcon.SetActive(true);
            m_oAchievementNotice = m_oAchievementIcon.transform.FindChild("NoticeIcon").gameObject;
            m_oAchievementNotice.SetActive(false);

            // The Contains check adds the ranking handler only if an equal delegate is not already
            // registered on the button.
            EventDelegate delRankingInit = new EventDelegate(this, "RankingInit");
            UIButton btRanking = tHead.FindChild("Ranking").GetComponent<UIButton>();
            if (!btRanking.onClick.Contains(delRankingInit))
            {
                btRanking.onClick.Add(delRankingInit);
            }
            // The back and help delegates are created once here. OpenDailyRanking adds these exact
            // instances to the shared header buttons and RetrunFromRanking removes them, so both
            // must use the same objects.
            m_delRetrunRanking = new EventDelegate(this, "RetrunFromRanking");
            m_delHelpRanking = new EventDelegate(this, "HelpFromRanking");
            delRankingInit = new EventDelegate(this, "GodRankingInit");
            btRanking = tHead.FindChild("GodRanking").GetComponent<UIButton>();
            if (!btRanking.onClick.Contains(delRankingInit))
            {
                btRanking.onClick.Add(delRankingInit);
            }
            // The god-rank back and help delegates are stored on the helper and follow the same
            // add-on-open and remove-on-return rule.
            m_cGodRankRanking.delRetrunGodRanking = new EventDelegate(this, "ReturnFromGodRanking");
            m_cGodRankRanking.delHelpGodRanking = new EventDelegate(this, "HelpFromGodRanking");

            m_btItembox = m_oHomeTownItemBox.transform.FindChild("Sprite").GetComponent<UIButton>();
            m_oItemboxNotice = m_oHomeTownItemBox.transform.FindChild("NoticeIcon").gameObject;

            EventDelegate delOnClick;

            // Unlike the ranking buttons, these handlers are added without a Contains check.
            delOnClick = new EventDelegate(this, "OnClickJumpConfig");
            m_oHomeTownConfig.transform.FindChild("Sprite").GetComponent<UIButton>().onClick.Add(delOnClick);
            delOnClick = new EventDelegate(this, "OnClickFaceIcon");
            m_oHomeTownHead.transform.FindChild("FaceIcon").GetComponent<UIButton>().onClick.Add(delOnClick);
            delOnClick = new EventDelegate(this, "OnClickItemBox");
            m_oHomeTownItemBox.transform.FindChild("Sprite").GetComponent<UIButton>().onClick.Add(delOnClick);
            delOnClick = new EventDelegate(this, "OnClickFacebookSupport");
            m_oFacebookSupportIcon.transform.FindChild("Sprite").GetComponent<UIButton>().onClick.Add(delOnClick);
            delOnClick = new EventDelegate(this, "OnClickAchievementIcon");
            m_oAchievementIcon.transform.FindChild("Sprite").GetComponent<UIButton>().onClick.Add(delOnClick);
            delOnClick = new EventDelegate(this, "OnClickLoginBonusButton");
            m_oLoginBonusIcon.transform.FindChild("Sprite").GetComponent<UIButton>().onClick.Add(delOnClick);

            delOnClick = new EventDelegate(this, "OnClickReviewYES");
            m_oReviewWindow.transform.FindChild("Buttons/Select_Yes").GetComponent<UIButton>().onClick.Add(delOnClick);
            delOnClick = new EventDelegate(this, "OnClickReviewNO");
            m_oReviewWindow.transform.FindChild("Buttons/Select_No").GetComponent<UIButton>().onClick.Add(delOnClick);

            // Zero starting ranks make the first header update hide the difference arrow, because
            // an old rank of 0 or less counts as unknown.
            m_RankingDifferenceValue = 0;
            m_RankingDifferenceValueOld = 0;
            m_cGodRankRanking.cRankingButton.NowRank = 0;
            m_cGodRankRanking.cRankingButton.OldRank = 0;
        }

        /// <summary>
        /// Returns true, meaning block the click, while any of these holds: web view open, a server
        /// request running, an unlock banner playing, town setup unfinished, a ranking request
        /// pending, a tutorial playing or the quest story open. The click handlers and
        /// DispHomeTownUI's supporter icon check use it.
        /// </summary>
        public bool CheckClickLimit()
        {
            if (m_bWebViewOpen || CCLConnect.Instance.IsOnline || m_bFacilityOpenAct || !m_bSetHomeTownComp || m_bRankingConnect || CTutorial.Instance.m_bTutorialPlay || CUIQuestStoryOpen.Instance.m_bOpen || m_cGodRankRanking.bGodRankingConnect)
            {
                return true;
            }
            return false;
        }

        public void OnClickFaceIcon()
        {
            // A set bit of value 1 in function_disable_status disables this button; the other
            // handlers each test their own bit the same way.
            if (CheckClickLimit() || (CCLConnect.Listener.ChallengeInfo.function_disable_status & 1) != 0)
            {
                return;
            }

            // The name plates are hidden and the camera is put back to the home centre at maximum
            // distance before switching to the my-page section.
            DispHomeTownNameUI(false);
            m_bPlayerPage = true;
            CSoundMan.Play("SE_c_0002");
            CLocalSaveData.SaveRelayPoint("GoFaceIcon");
            m_cCameraCore.SetCameraCv(m_vInitPos);
            m_cCameraCore.SetCameraDistance(m_cCameraCore.GetCameraDistanceMax());
            CMenuMan.Instance.CurrentSect.OnClickJumpSect("CSect_MyPage");
            m_oPlayerInfoNew.SetActive(false);
        }

        public void OnClickJumpConfig()
        {
            if (CheckClickLimit())
            {
                return;
            }
            CSoundMan.Play("SE_c_0002");
            // Recorded so the next OnEnable does not reload hometown info when coming back from
            // config.
            m_bSectMoveConfig = true;
            CLocalSaveData.SaveRelayPoint("GoConfig");
            CMenuMan.Instance.CurrentSect.OnClickJumpSect("CSect_Config");
        }

        public void OnClickItemBox()
        {
            if (CheckClickLimit() || (CCLConnect.Listener.ChallengeInfo.function_disable_status & 2) != 0)
            {
                return;
            }
            CSoundMan.Play("SE_c_0002");
            // Routes to the same item box setup that outside callers can use.
            ItemboxInit();
        }

        public void OnClickFacebookSupport()
        {
            if (CheckClickLimit() || (CCLConnect.Listener.ChallengeInfo.function_disable_status & 262144) != 0)
            {
                return;
            }
            CSoundMan.Play("SE_c_0002");
            DispHomeTownNameUI(false);
            // The flash and New badge are hidden, and m_bClickSup stops SetCompHometown from
            // showing the badge again later in this component's life.
            SetFacebookSupportAlert(false);
            CMenuMan.Instance.CurrentSect.OnClickJumpSect("CSect_FacebookSupport");
            CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_SupportIcon/New").gameObject.SetActive(false);
            m_bClickSup = true;
        }

        public void OnClickLoginBonusButton()
        {
            if (CheckClickLimit())
            {
                return;
            }
            CSoundMan.Play("SE_c_0002");
            // Passes the server's login bonus count so the window can show the matching day.
            CUILoginBonus.Instance.OpenLoginBonus(CCLConnect.Listener.ChallengeInfo.num_login_bonus);
        }

        public void OnClickAchievementIcon()
        {
            if (CheckClickLimit() || (CCLConnect.Listener.ChallengeInfo.function_disable_status & 524288) != 0)
            {
                return;
            }
            CSoundMan.Play("SE_c_0002");
            // Only raises the flag; nothing else in this class reacts to it.
            m_bAchievement = true;
        }

        /// <summary>
        /// Runs every time the town section becomes active. It returns at once unless
        /// CMenuMan.BootSection() is true; otherwise it resets per-visit flags, starts or defers
        /// the hometown info request, and leaves the icons hidden until Update and the setup
        /// coroutines show them.
        /// </summary>
        public void OnEnable()
        {
            if (!CMenuMan.BootSection())
            {
                return;
            }
            // UI events that hit no widget are sent to this object, where OnPress forwards them to
            // CInputMan; OnDisable clears this again.
            UICamera.fallThrough = base.gameObject;
            m_bJump = false;
            m_bCoroutine = false;
            m_bAchievement = false;
            m_sHitName = string.Empty;
            // Bloom is turned on for the town; OnDisable turns it off unless the camera is left in
            // place for Castle or Gate.
            m_cCameraCore.isFastBloomMode(true);
            if (CMenuMan.Instance.WorldMapModel != null)
            {
                CMenuMan.Instance.WorldMapModel.SetActive(false);
            }
            if (CStartUp.Instance != null)
            {
                CStartUpLoad.Instance.DeleteUnitBookPrefabs();
            }
            // Both flags are consumed here, so every enable that passes BootSection leaves them
            // false.
            if (s_bNoFade || CConnectionErrorScreen.s_bError)
            {
                s_bNoFade = false;
                CConnectionErrorScreen.s_bError = false;
            }

            CMenuMan.Header.HomeButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(false);
            // Hides any unlock banner left active from an earlier visit, including one that ended
            // on its 2-second timeout.
            m_oFacilityOpen.SetActive(false);

            if (s_bBeforeTitle)
            {
                s_bBeforeTitle = false;
            }

            m_bFirstLoop = true;
            m_bHelpMode = false;
            // Hometown info is reloaded after the game main or on any entry that did not come from
            // config. If another request is running, the reload is deferred through
            // m_bConnectingOnEnable and Update sends it later.
            if (CMenuMan.Instance.LastSect == "CSect_GameMain" || !m_bSectMoveConfig)
            {
                if (!CCLConnect.Instance.IsOnline)
                {
                    CCLConnect.Instance.ConnectHometownInfoBase();
                    m_bPlayerDataLoading = true;
                    m_bConnectingOnEnable = false;
                }
                else
                {
                    m_bConnectingOnEnable = true;
                }
                m_oPlayerInfoNew.SetActive(false);
            }
            else
            {
                m_bConnectingOnEnable = false;
            }
            m_bSectMoveConfig = false;

            // Names come from the cached player packet, so the labels show something before the
            // new data arrives.
            CProfileDetail cProfileDetail = new CProfileDetail();
            cProfileDetail.SetPacket(CCLConnect.Listener.PlayerData);
            m_lUserName.text = cProfileDetail.PlayerName;
            m_lMiddleName.text = TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, cProfileDetail.NickName);
            m_ColliderIcon.enabled = true;

            CMenuMan.Instance.SetMapRoot(false);
            CMenuMan.Instance.SetFacilityRoot(false, true);
            // Restarts the tap delay counted by m_iWaitcnt.
            m_iWaitcnt = 0;
            m_bItemboxMode = false;
            m_bRankingConnect = false;
            m_cGodRankRanking.bGodRankingConnect = false;
            m_bRankingMode = false;
            // Name plates on, overlay icons off, and setup marked unfinished, so the first taps
            // and clicks wait for WaitHometown and CoCheckTutorial.
            DispHomeTownNameUI(true);
            DispHomeTownUI(false);
            m_bSetHomeTownComp = false;
        }

        /// <summary>
        /// Stops any running tutorial and, unless the last hit was Castle or Gate, resets the
        /// camera. These steps run even when BootSection is false. The rest runs only past that
        /// check and stops the BGM unless the hit name is in the allowed list.
        /// </summary>
        public void OnDisable()
        {
            if (CTutorial.Instance != null)
            {
                if (CTutorial.Instance.m_bTutorialPlay)
                {
                    CTutorial.Instance.EndPlayMaker();
                }
                CTutorial.Instance.m_bTutorialPlay = false;
                CTutorial.Instance.DeleteIcon();
            }
            // After a Castle or Gate zoom the camera keeps its zoomed position and bloom stays on.
            // Any other hit name resets the camera to the home centre at maximum distance.
            if (m_sHitName != "UI_NamePlate_Castle" && m_sHitName != "UI_NamePlate_Gate" && m_cCameraCore != null)
            {
                m_cCameraCore.SetCameraCv(m_vInitPos);
                m_cCameraCore.SetCameraDistance(m_cCameraCore.GetCameraDistanceMax());
                m_cCameraCore.isFastBloomMode(false);
            }
            if (!CMenuMan.BootSection())
            {
                return;
            }
            UICamera.fallThrough = null;
            DispHomeTownNameUI(false);

            // Music keeps playing for the listed plates, an Info tap and an empty hit name; any
            // other hit name stops it.
            if (m_sHitName != "UI_NamePlate_Gate" && m_sHitName != "UI_NamePlate_Spring" && m_sHitName != string.Empty && m_sHitName != "Info" && m_sHitName != "UI_NamePlate_Temple" && m_sHitName != "UI_NamePlate_Tank" && m_sHitName != "UI_NamePlate_Prize" && m_sHitName != "UI_NamePlate_Castle" && m_sHitName != "UI_NamePlate_Library")
            {
                HometownBGMOff();
            }
            // The face icon collider was disabled by a plate tap, so it is enabled again for the
            // next visit.
            m_ColliderIcon.enabled = true;
            if (CUIInitialTroops.Instance != null)
            {
                CUIInitialTroops.Instance.Close();
            }
        }

        /// <summary>
        /// Used both as the asset download callback and directly when the asset is returned at
        /// once. The (Texture2D)(object) cast throws InvalidCastException if the asset is not a
        /// texture.
        /// </summary>
        public void GetPlayerIconTex(UnityEngine.Object obj)
        {
            m_texGetFaceIcon = (Texture2D)(object)obj;
            CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").GetComponent<CHomeTown_PlayerPage>().UpdateFaceIcon();
        }

        public void SetAnotherName(int no)
        {
            // Same text lookup as OnEnable and the data load use, so a title chosen elsewhere
            // appears in the header at once.
            m_lMiddleName.text = TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, no);
        }

        /// <summary>
        /// Per-frame state machine whose order matters. The early returns (banner, story, tutorial,
        /// deferred request, web view, data loading) come first, then the pending ranking open and
        /// one-time setup, then, outside the modal views, the camera pull-out or tap handling.
        /// </summary>
        public void Update()
        {
            // The counter also runs during early returns, so time spent loading counts toward the
            // tap delay.
            m_iWaitcnt++;
            m_bHitFacility = false;
            if (m_bFacilityOpenAct || CUIQuestStoryOpen.Instance.m_bOpen)
            {
                return;
            }
            if (CTutorial.Instance.m_bTutorialPlay)
            {
                return;
            }
            // Comparing texture names avoids reassigning the same texture every frame.
            if (m_texGetFaceIcon != null && m_texGetFaceIcon.name != m_texPlayerIcon.name)
            {
                m_texPlayerIcon.mainTexture = m_texGetFaceIcon;
            }
            // While deferred, nothing else in Update runs. The request is sent once the listener
            // reports it is disconnected, and loading then continues in the next branch.
            if (m_bConnectingOnEnable)
            {
                if (CCLConnect.Listener.Disconnected)
                {
                    CCLConnect.Instance.ConnectHometownInfoBase();
                    m_bPlayerDataLoading = true;
                    m_bConnectingOnEnable = false;
                }
                return;
            }
            if (m_bWebViewOpen)
            {
                ConsoleInput.AddText("m_bWebViewOpen");
                return;
            }
            // While loading, an error resends the request, and the first frame with no request
            // running fills the header and clears the flag. DispHomeTownUI(true) runs on every
            // loading frame that gets past the error check.
            if (m_bPlayerDataLoading)
            {
                if (CCLConnect.Instance.m_bConnectError)
                {
                    CCLConnect.Instance.ConnectHometownInfoBase();
                    return;
                }
                if (!CCLConnect.Instance.IsOnline)
                {
                    // The item box button is enabled only when the server list is not empty.
                    if (CCLConnect.Listener.ItemboxList.list_number.Length != 0)
                    {
                        ItemboxOnOff(true);
                    }
                    else
                    {
                        ItemboxOnOff(false);
                    }
                    CheckItemBoxNotice(false);

                    CNickNameData nickNameData = new CNickNameData();
                    nickNameData.SetPacket(CCLConnect.Listener.NickNameData);
                    CCollectionData collectionData = new CCollectionData();
                    collectionData.SetPacket(CCLConnect.Listener.CollectionData);
                    // The header New badge shows when local save data reports either more
                    // nicknames or more collected units than it has recorded.
                    if (CLocalSaveData.m_SaveData.MyPage.isNewAnotherName(nickNameData.NickNameList.Length) || CLocalSaveData.m_SaveData.MyPage.isNewIcon(collectionData.UnitCollection.Length))
                    {
                        m_oPlayerInfoNew.SetActive(true);
                    }
                    else
                    {
                        m_oPlayerInfoNew.SetActive(false);
                    }

                    CProfileDetail profile = new CProfileDetail();
                    profile.SetPacket(CCLConnect.Listener.PlayerData);
                    m_lPlayerName.text = profile.PlayerName;
                    m_lMiddleName.text = TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, profile.NickName);
                    int godLevel = profile.GodLevel;
                    // A god level of 0 is shown with the level-1 icon.
                    if (godLevel == 0)
                    {
                        godLevel = 1;
                    }
                    m_cGodRankRanking.cGodRankIcon.SetGodRankIcon(godLevel);
                    m_lPlayerID.text = Utility.UserId2PlayerId(profile.UserID, "01", 2);
                    // Rank entry 0 feeds the daily ranking header and entry 1 the god-rank header;
                    // either value may be -1, which hides that header.
                    UpdateHeaderRanking(CCLConnect.Listener.EventRank.list_rank[0]);
                    UpdateHeaderGodRanking(CCLConnect.Listener.EventRank.list_rank[1]);
                    // Starts the bonus reward countdown from the server's tc_start_time.
                    CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.BONUS_REWARD, CCLConnect.Listener.ChallengeInfo.tc_start_time);

                    MUnitListMasterData unitData;
                    MUnitListMaster.Instance.TryGetMasterData(profile.FaceIcon, out unitData);
                    // Id_card serves as both the bundle name and the asset name. A non-null return
                    // is applied at once, and GetPlayerIconTex is also passed as the callback for
                    // a later download.
                    UnityEngine.Object iconObj = CAssetBundleManager.Instance.DownloadAndGetAsset(unitData.Id_card, unitData.Id_card, GetPlayerIconTex, 100f);
                    if (iconObj != null)
                    {
                        GetPlayerIconTex(iconObj);
                    }
                    if (CCLConnect.Instance.AchivementData.ExistsNew())
                    {
                        m_oAchievementNotice.SetActive(true);
                    }
                    else
                    {
                        m_oAchievementNotice.SetActive(false);
                    }
                    CheckAchivementData();
                    m_bPlayerDataLoading = false;
                }
                if (CCLConnect.Instance.m_bConnectError)
                {
                    m_bPlayerDataLoading = false;
                }
                DispHomeTownUI(true);
                return;
            }
            // Opens the daily ranking on the first frame after the request finishes;
            // OpenDailyRanking clears m_bRankingConnect on success or error.
            if (m_bRankingConnect && !CCLConnect.Instance.IsOnline)
            {
                OpenDailyRanking();
            }
            if (m_bFirstLoop)
            {
                CheckAchivementData();
                HometownBGMOn();
                if (!s_bNoFade)
                {
                    SetHomeTown();
                }
                else
                {
                    // After a connection error screen the full setup runs again. Otherwise the
                    // town is treated as already built: it only fades in, refreshes timers and the
                    // login bonus, and marks setup complete directly.
                    if (CConnectionErrorScreen.s_bError)
                    {
                        SetHomeTown();
                        CConnectionErrorScreen.s_bError = false;
                    }
                    else
                    {
                        CFadeManager.FadeIn(FADETIME);
                        CSect_Prize.ChangeTextureMipMap(-3f);
                        SetChallengeTimeData();
                        CheckLoginBonus();
                        m_bSetHomeTownComp = true;
                    }
                    m_bFirstAction = false;
                    s_bNoFade = true;
                }
                m_oFaceIconMode.SetActive(false);
                m_bFirstLoop = false;
                // After the first loop the zoom-out limit becomes 350, the same value
                // CoCameraReturnAct sets.
                m_cCameraCore.SetCameraDistanceMin(350f);
            }
            // Camera and taps freeze while the face icon, daily ranking or god ranking view is
            // open; the bonus label update below is skipped too.
            if (m_bFaceIconMode || m_bRankingMode || m_bGodRankingMode)
            {
                return;
            }
            if (m_bFirstAction)
            {
                // Moves half the remaining gap to maximum distance each frame. With distance 400
                // and maximum 500: 400 -> 450 -> 475 -> 487.5, stopping when the distance reaches
                // the maximum.
                float fAddScaling = (m_cCameraCore.GetCameraDistance() - m_cCameraCore.GetCameraDistanceMax()) / 2f;
                m_cCameraCore.AddLength(-fAddScaling);
                if (m_cCameraCore.GetCameraDistance() >= m_cCameraCore.GetCameraDistanceMax())
                {
                    m_bFirstAction = false;
                }
            }
            else
            {
                // Taps are handled only after CoCheckTutorial has set m_bSetHomeTownComp.
                if (!m_bSetHomeTownComp)
                {
                    return;
                }
                // For a beginner, the first frame with no tutorial playing reports tutorial
                // progress 18 and ends the tutorial through CTitle.
                if (CTitle.ISBeginner())
                {
                    if (!CTutorial.Instance.m_bTutorialPlay)
                    {
                        CCLConnect.Instance.ConnectTutorialProgressUpdate(18);
                        CTitle.TutorialEnd();
                    }
                }
                else if (m_bHelpMode)
                {
                    // Help mode ends when its tutorial sequence stops. The UI comes back here
                    // because the Info tap hid it.
                    if (!CTutorial.Instance.m_bTutorialPlay)
                    {
                        m_bHelpMode = false;
                        DispHomeTownUI(true);
                    }
                }
                else if (!CCLConnect.Instance.IsOnline && CMenuMan.Instance.NowSect == "CSect_HomeTown" && m_iWaitcnt > CSect_HomeTown.TAPWAITTIME + 1 && CInputMan.Instance.IsTap(3) && !m_bCoroutine && !m_bNotHit)
                {
                    // The ray starts 10 pixels below the cursor, since Unity screen coordinates
                    // grow upward.
                    Ray ray = Camera.main.ScreenPointToRay(CInputMan.Instance.CursorPosition() - new Vector3(0f, 10f, 0f));
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        // The collider's own name picks the action (Info marker or Sprite plate),
                        // and its parent's name identifies the facility. m_sHitName is overwritten
                        // by any hit, even one that is neither.
                        string colliderName = hit.collider.name;
                        m_sHitName = hit.collider.transform.parent.name;
                        if (colliderName == "Info")
                        {
                            // UI is hidden and m_bWait set before the HELPOFF check, so they
                            // change even when help is off.
                            DispHomeTownUI(false);
                            m_bWait = true;
                            if (HELPOFF)
                            {
                                return;
                            }
                            CSoundMan.Play("SE_c_0002");
                            switch (m_sHitName)
                            {
                                case "UI_NamePlate_Castle":
                                    CTutorial.Instance.StartPlaymakerFSM("CastleHelp", null);
                                    break;
                                case "UI_NamePlate_Facility":
                                    CTutorial.Instance.StartPlaymakerFSM("FacilityHelp", null);
                                    break;
                                case "UI_NamePlate_Gate":
                                    CTutorial.Instance.StartPlaymakerFSM("GateHelp", null);
                                    break;
                                case "UI_NamePlate_Library":
                                    CTutorial.Instance.StartPlaymakerFSM("LibraryHelp", null);
                                    break;
                                case "UI_NamePlate_Spring":
                                    CTutorial.Instance.StartPlaymakerFSM("SpringHelp", null);
                                    break;
                                case "UI_NamePlate_Tank":
                                    CTutorial.Instance.StartPlaymakerFSM("TankHelp", null);
                                    break;
                                case "UI_NamePlate_Temple":
                                    CTutorial.Instance.StartPlaymakerFSM("TempleHelp", null);
                                    break;
                                case "UI_NamePlate_Prize":
                                    CTutorial.Instance.StartPlaymakerFSM("PrizeHelp", null);
                                    break;
                            }
                            // Help mode makes later frames wait for the tutorial to end, and the
                            // theater window stops taking input meanwhile.
                            m_bHelpMode = true;
                            CMenuMan.Instance.QuestRoot.GetComponent<CTheaterWindow>().SetTheaterInput(false, false);
                        }
                        else if (colliderName == "Sprite")
                        {
                            // Starts a facility tap. The face icon collider is disabled and the
                            // collider's position is kept as a fallback target until a ZoomPoint
                            // replaces it.
                            m_bHitFacility = true;
                            DispHomeTownUI(false);
                            m_bWait = true;
                            m_ColliderIcon.enabled = false;
                            m_vSetPosMove = hit.collider.transform.position;
                            if (m_sHitName == "UI_NamePlate_Prize")
                            {
                                // The Prize bird switches to its mini model before the camera
                                // starts moving.
                                CMenuMan.Instance.HomeTown.transform.FindChild("Hometown_Prize/BirdModel").GetComponent<CHomeTown_Prize_ModelController>().ChangeModeltoMiniModel();
                            }

                            string facilityName = null;
                            switch (m_sHitName)
                            {
                                case "UI_NamePlate_Spring":
                                    m_bClickCommunity = true;
                                    // Score counters record visits. Counters 100 and 102 are the
                                    // ones SetCompHometown later checks for the Library and Spring
                                    // New badges.
                                    CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 102, 1);
                                    facilityName = "Hometown_Spring";
                                    break;
                                case "UI_NamePlate_Castle":
                                    m_bClickCastle = true;
                                    CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 101, 1);
                                    facilityName = "Hometown_Castle";
                                    break;
                                case "UI_NamePlate_Facility":
                                    m_bClickTroops = true;
                                    facilityName = "Hometown_Facility";
                                    break;
                                case "UI_NamePlate_Gate":
                                    m_bClickBattle = true;
                                    facilityName = "Hometown_Gate";
                                    break;
                                case "UI_NamePlate_Library":
                                    m_bClickCollection = true;
                                    CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 100, 1);
                                    facilityName = "Hometown_Library";
                                    break;
                                case "UI_NamePlate_Tank":
                                    m_bClickTank = true;
                                    facilityName = "Hometown_Tank";
                                    break;
                                case "UI_NamePlate_Temple":
                                    m_bClickCraft = true;
                                    CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 103, 1);
                                    facilityName = "Hometown_Temple";
                                    break;
                                case "UI_NamePlate_Prize":
                                    m_bClickPrize = true;
                                    facilityName = "Hometown_Prize";
                                    break;
                            }
                            // Only recognised plates start a zoom. The tapped plate's New badge is
                            // hidden at once, and the camera heads to that facility's ZoomPoint
                            // over ZOOMCNT steps.
                            if (facilityName != null)
                            {
                                m_oUI_HomeTown.transform.FindChild(m_sHitName + "/New").gameObject.SetActive(false);
                                m_vSetPosMove = CMenuMan.Instance.HomeTown.transform.FindChild(facilityName + "/ZoomPoint").position;
                                StartCoroutine(CoMoveScaling(m_vSetPosMove, ZOOMCNT));
                            }
                        }
                    }
                }
                // Runs after tap handling, so a second finger blocks taps from the next frame on.
                int touchCount = Input.touchCount;
                if (touchCount >= 2)
                {
                    m_bNotHit = true;
                }
                if (touchCount == 0)
                {
                    m_bNotHit = false;
                }
            }
            // Refreshes the Gate plate's bonus timer whenever the bonus timer reports an update,
            // including during the pull-out phase.
            if (CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_TIME].UpdateFlag)
            {
                SetBonusTimeLabel();
            }
        }

        /// <summary>
        /// Shows the achievement notice while the achievement data has new entries.
        /// </summary>
        public void CheckAchivementData()
        {
            if (CCLConnect.Instance.AchivementData.ExistsNew())
            {
                m_oAchievementNotice.SetActive(true);
            }
            else
            {
                m_oAchievementNotice.SetActive(false);
            }
        }

        /// <summary>
        /// With true, finds the web view controller the first time it is needed, registers
        /// WebViewClose as its close callback, and opens it. With false, clears the web view state
        /// at once. The town UI is shown in both cases.
        /// </summary>
        private void CallBack_TryOpenLobi(bool b)
        {
            if (b)
            {
                if (WebViewController == null)
                {
                    WebViewController = CMenuMan.Instance.GetGUIParts("SharePartsPanel/WebView/WebViewController").GetComponent<CWebViewController>();
                }
                WebViewController.SetOnCloseFunc(WebViewClose);
                WebViewController.gameObject.SetActive(true);
                WebViewController.OpenLobi();
                m_ColliderIcon.enabled = true;
            }
            else
            {
                WebViewClose();
            }
            DispHomeTownUI(true);
        }

        /// <summary>
        /// Banner request callback. A null list leaves m_bBannerGetComp false, so later
        /// DispHomeTownUI calls neither request again nor reopen while m_bBannerGet stays true.
        /// </summary>
        private void OnBannerDataGet(List<CWebAPIAccess.CBannerData> webData)
        {
            if (webData == null)
            {
                return;
            }

            m_bBannerGetComp = true;

            // Opens only if the banner is not already showing, the town is still current, and no
            // ranking request or god ranking view is active.
            if (!CUIInformationBanner.Instance.gameObject.activeInHierarchy && CMenuMan.Instance.NowSect == "CSect_HomeTown" && !m_bRankingConnect && !m_bGodRankingMode)
            {
                // The second argument is true only while the tutorial is on and the state is below
                // 97.
                CUIInformationBanner.Instance.Open(webData, (CDebugParam.Instance.Tutorial.TutorialOn && CCLConnect.Instance.m_iTutorialState < 97), true);
            }
        }

        /// <summary>
        /// Shows or hides the overlay icons and the Info markers, and in the town section also
        /// opens or closes the information banner. The banner is requested once while m_bBannerGet
        /// stays true, then reopened from the cached list.
        /// </summary>
        public void DispHomeTownUI(bool flg)
        {
            if (CMenuMan.Instance.NowSect == "CSect_HomeTown")
            {
                if (flg)
                {
                    // Tutorial off, or tutorial past state 96, uses the normal banner flow; the
                    // else branch covers the tutorial before state 97.
                    if (!CDebugParam.Instance.Tutorial.TutorialOn || (CDebugParam.Instance.Tutorial.TutorialOn && CCLConnect.Instance.m_iTutorialState >= 97))
                    {
                        // While the battle-result banner jump flag is set, the banner is left
                        // alone; WaitHometown clears the flag and performs the jump.
                        if (!CSect_BattleResultBase.BattleResultBannerJump)
                        {
                            if (!m_bBannerGet)
                            {
                                m_bBannerGet = true;
                                CWebAPIAccess.Instance.RequestBannerData(OnBannerDataGet);
                            }
                            else if (m_bBannerGetComp && !CUIInformationBanner.Instance.gameObject.activeInHierarchy)
                            {
                                CUIInformationBanner.Instance.Open(CWebAPIAccess.Instance.m_ListBannerData, (CDebugParam.Instance.Tutorial.TutorialOn && CCLConnect.Instance.m_iTutorialState < 97), true);
                            }
                        }
                    }
                    else
                    {
                        // During the tutorial before state 97, every show reopens the banner from
                        // the cached list with the tutorial argument true and clears the jump
                        // flag.
                        CUIInformationBanner.Instance.Open(CWebAPIAccess.Instance.m_ListBannerData, (CDebugParam.Instance.Tutorial.TutorialOn && CCLConnect.Instance.m_iTutorialState < 97), true);
                        CSect_BattleResultBase.BattleResultBannerJump = false;
                    }
                }
                else
                {
                    CUIInformationBanner.Instance.Close();
                }
            }
            if (m_oHomeTownConfig != null)
            {
                m_oHomeTownConfig.SetActive(flg);
            }
            if (m_oHomeTownHead != null)
            {
                m_oHomeTownHead.SetActive(flg);
            }
            if (m_oHomeTownItemBox != null)
            {
                m_oHomeTownItemBox.SetActive(flg);
            }
            if (m_oRivalIcon != null)
            {
                // Bit 131072 keeps the rival icon hidden whatever flg is. ChallengeInfo is
                // null-checked here before the bit test.
                if (CCLConnect.Listener.ChallengeInfo != null && (CCLConnect.Listener.ChallengeInfo.function_disable_status & 131072) != 0)
                {
                    m_oRivalIcon.SetActive(false);
                }
                else
                {
                    m_oRivalIcon.SetActive(flg);
                }
            }
            if (m_oFacebookSupportIcon != null)
            {
                // The support icon is set inactive for both values of flg.
                m_oFacebookSupportIcon.SetActive(false);
            }
            if (m_oAchievementIcon != null)
            {
                m_oAchievementIcon.SetActive(flg);
            }
            if (m_oLoginBonusIcon != null)
            {
                m_oLoginBonusIcon.SetActive(flg);
            }
            if (m_oSupporterIcon != null)
            {
                // The supporter icon appears only when clicks are allowed and the tutorial state
                // is at least 99. Because m_bSetHomeTownComp is part of CheckClickLimit,
                // CoCheckTutorial sets it before calling this with true.
                if (CheckClickLimit() || CCLConnect.Instance.m_iTutorialState < 99)
                {
                    m_oSupporterIcon.SetActive(false);
                }
                else
                {
                    m_oSupporterIcon.SetActive(flg);
                }
            }
            if (m_oUI_HomeTown != null)
            {
                if (flg)
                {
                    // On show, each known plate's Info marker follows its m_NoSelect flag;
                    // children with other names are left as they are.
                    for (int i = 0; i < m_oUI_HomeTown.transform.childCount; i++)
                    {
                        Transform child = m_oUI_HomeTown.transform.GetChild(i);
                        switch (child.name)
                        {
                            case "UI_NamePlate_Castle":
                                child.FindChild("Info").gameObject.SetActive(!m_NoSelectCastle);
                                break;
                            case "UI_NamePlate_Facility":
                                child.FindChild("Info").gameObject.SetActive(!m_NoSelectTroops);
                                break;
                            case "UI_NamePlate_Gate":
                                child.FindChild("Info").gameObject.SetActive(!m_NoSelectBattle);
                                break;
                            case "UI_NamePlate_Library":
                                child.FindChild("Info").gameObject.SetActive(!m_NoSelectCollection);
                                break;
                            case "UI_NamePlate_Spring":
                                child.FindChild("Info").gameObject.SetActive(!m_NoSelectCommunity);
                                break;
                            case "UI_NamePlate_Tank":
                                child.FindChild("Info").gameObject.SetActive(!m_NoSelectTank);
                                break;
                            case "UI_NamePlate_Temple":
                                child.FindChild("Info").gameObject.SetActive(!m_NoSelectCraft);
                                break;
                            case "UI_NamePlate_Prize":
                                child.FindChild("Info").gameObject.SetActive(!m_NoSelectPrize);
                                break;
                        }
                    }
                }
                else
                {
                    // On hide, every child's Info is deactivated. Every child of the plate root
                    // must therefore have an Info child, or FindChild returns null and .gameObject
                    // throws.
                    for (int j = 0; j < m_oUI_HomeTown.transform.childCount; j++)
                    {
                        Transform child = m_oUI_HomeTown.transform.GetChild(j);
                        child.FindChild("Info").gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Toggles the whole 3D name plate root; does nothing before SetCompHometown has found it.
        /// </summary>
        public void DispHomeTownNameUI(bool flg)
        {
            if (m_oUI_HomeTown != null)
            {
                m_oUI_HomeTown.SetActive(flg);
            }
        }

        public void GoObject()
        {
            // Restarts the zoom toward the last stored target with 10 steps, the same count as
            // ZOOMCNT.
            StartCoroutine(CoMoveScaling(m_vSetPosMove, 10));
        }

        public void WebViewClose()
        {
            // Also unlocks camera movement, which the web view does not restore itself.
            m_bWebViewOpen = false;
            m_cCameraCore.SetCameraCanMoveFlag(true);
        }

        private void OnPress(bool pressed)
        {
            // Receives presses that fell through the UI, because OnEnable made this object
            // UICamera.fallThrough.
            CInputMan.Instance.OnPressFallThrough(pressed);
        }

        // set home town
        public void SetHomeTown()
        {
            // Locks the camera, asks the startup loader to build the town prefabs, and starts
            // WaitHometown, which unlocks the camera again near its end.
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
            CLocalSaveData.SaveRelayPoint("SetHomeTownPrefabs");
            if (CStartUpLoad.Instance != null)
            {
                CStartUpLoad.Instance.SetHomeTownPrefabs();
            }
            StartCoroutine(WaitHometown());
        }

        ////// wait for home town setting complete

        private IEnumerator WaitHometown()
        {
            // The sequence: wait for the town download, build plates, fade in, run tutorial steps
            // keyed on the tutorial state, wait for tutorials and requests, show the login bonus
            // and unlock banners, refresh the plates again, set timers, and show the reward,
            // challenge and review windows one at a time. SetCompHometown runs three times because
            // the tutorial state can change between steps.
            m_bSetHomeTownComp = false;
            if (CStartUpLoad.Instance != null)
            {
                // Without a startup loader instance there is nothing to wait for, and setup goes
                // on at once.
                while (!CStartUpLoad.Instance.m_bDownloadCompHomeTown)
                {
                    yield return 0;
                }
            }
            SetCompHometown();

            // CChildObjActiveOff is disabled before the plate root is activated and faded in.
            m_oUI_HomeTown.GetComponent<CChildObjActiveOff>().enabled = false;
            m_oUI_HomeTown.SetActive(true);
            CFadeManager.FadeIn( FADETIME );

            CLogMan.Log(CCLConnect.Instance.m_iTutorialState);

            if (CCLConnect.Instance.m_iTutorialState < 36)
            {
                CTutorial.Instance.StartPlaymakerFSMTutorial("NewTutorial03", null);
                CCLConnect.Instance.ConnectTutorialProgressUpdate(35);
            }

            // The numeric tutorial state is cast to eFIRST_LANCH_FLAG here and in the later
            // switches, so the server values and the enum members must stay aligned.
            switch ((eFIRST_LANCH_FLAG)CCLConnect.Instance.m_iTutorialState)
            {
                case eFIRST_LANCH_FLAG.GODRANKUP1:
                case eFIRST_LANCH_FLAG.GODGAME_HOME:
                case eFIRST_LANCH_FLAG.OPEKO_6_START:
                    CTutorial.Instance.StartPlaymakerFSMTutorial("GodRankUpHelp", null);
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(47);
                    break;
                case eFIRST_LANCH_FLAG.OPEKO_7_START:
                case eFIRST_LANCH_FLAG.OPEKO_7_FINISH:
                    // These cases only change the local state value; no progress update is sent.
                    CCLConnect.Instance.m_iTutorialState = 50;
                    break;
                case eFIRST_LANCH_FLAG.GET_FIRST_GACHA:
                case eFIRST_LANCH_FLAG.OPEKO_16_START:
                    CCLConnect.Instance.m_iTutorialState = 88;
                    break;
            }

            // Waits for any tutorial started above, then for its progress request, before plates
            // are refreshed.
            while (CTutorial.Instance.m_bTutorialPlay)
            {
                yield return null;
            }

            while (CCLConnect.Instance.IsOnline)
            {
                yield return 0;
            }

            // The login bonus is checked here only at exactly 99; CheckLoginBonus itself also
            // accepts higher states.
            if (CCLConnect.Instance.m_iTutorialState == 99)
            {
                CheckLoginBonus();
                while (CUILoginBonus.Instance.gameObject.activeInHierarchy)
                {
                    yield return null;
                }
            }

            SetCompHometown();

            ConsoleInput.AddText("m_iTutorialState = " + CCLConnect.Instance.m_iTutorialState.ToString());
            List<int> listOpenAct = new List<int>();

            CProfileDetail profile = new CProfileDetail();
            profile.SetPacket(CCLConnect.Listener.PlayerData);
            // Each threshold is checked against a score counter that is then set to 1, so each
            // level action is queued at most once per account score record.
            if (profile.GodLevel >= g_lvl_achive_1 && CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 110) == 0)
            {
                listOpenAct.Add(1);
                CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 110, 1);
            }
            if (profile.GodLevel >= g_lvl_achive_2 && CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 111) == 0)
            {
                listOpenAct.Add(2);
                CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 111, 1);
            }

            yield return new WaitForSeconds(FADETIME);

            // Queued levels run in order. Entry 1 queues no banner, entry 2 plays one, and the
            // inner loop waits for any banner still active before the next entry.
            foreach (int level in listOpenAct)
            {
                switch (level)
                {
                    case 1:
                        break;
                    case 2:
                        yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 265)));
                        break;
                }
                while (m_bFacilityOpenAct)
                {
                    yield return 0;
                }
            }

            // Each tutorial stage plays its unlock banners in order, each awaited by yield return
            // StartCoroutine, then reports the next stage. The growth stage plays five banners
            // before reporting 97.
            switch ((eFIRST_LANCH_FLAG)CCLConnect.Instance.m_iTutorialState)
            {
                case eFIRST_LANCH_FLAG.OPEKO_3_START:
                case eFIRST_LANCH_FLAG.OPEKO_3_FINISH:
                    yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.MODE_NAME, 2)));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(37);
                    break;
                case eFIRST_LANCH_FLAG.OPEKO_6_START:
                case eFIRST_LANCH_FLAG.OPEKO_6_FINISH:
                    yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.MODE_NAME, 8)));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(49);
                    break;
                case eFIRST_LANCH_FLAG.OPEKO_8_START:
                case eFIRST_LANCH_FLAG.OPEKO_8_FINISH:
                    yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.MODE_NAME, 10)));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(56);
                    break;
                case eFIRST_LANCH_FLAG.OPEKO_10_FINISH:
                    yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.MODE_NAME, 6)));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(65);
                    break;
                case eFIRST_LANCH_FLAG.OPEKO_12_FINISH:
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(71);
                    break;
                case eFIRST_LANCH_FLAG.BERRY3_COMPLATE:
                    yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.MODE_NAME, 41)));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(80);
                    break;
                case eFIRST_LANCH_FLAG.OPEKO_16_FINISH:
                    yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 244)));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(89);
                    break;
                case eFIRST_LANCH_FLAG.GROWTH_FIRST_UNIT:
                case eFIRST_LANCH_FLAG.OPEKO_19_START:
                case eFIRST_LANCH_FLAG.OPEKO_19_FINISH:
                    yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.MODE_NAME, 12)));
                    yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.MODE_NAME, 9)));
                    yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 239)));
                    yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 235)));
                    yield return StartCoroutine(CoFacilityOpenAction(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 233)));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(97);
                    break;
            }

            // Waits for the progress request before the last refresh, so the plates reflect the
            // updated state.
            while (CCLConnect.Instance.IsOnline)
            {
                yield return 0;
            }

            SetCompHometown();
            CTutorial.Instance.CheckIconHomeTown();
            SetChallengeTimeData();
            CheckLoginBonus();
            SetTypeChallengeData();

            // Season reward, daily challenge and review windows appear one after another, never
            // together.
            yield return StartCoroutine(CoCheckSeasonReward());
            yield return StartCoroutine(CoCheckTypeChallengeWindow());
            yield return StartCoroutine(CoCheckReview());

            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            CLocalSaveData.SaveRelayPoint("HomeTown");
            // CoCheckTutorial is started without waiting; it finishes setup by setting
            // m_bSetHomeTownComp and showing the UI.
            StartCoroutine(CoCheckTutorial());
            // A jump requested from a battle result banner runs only after setup, through the
            // current section's OnJumpResultBanner.
            if( CSect_BattleResultBase.BattleResultBannerJump )
            {
                CSect_BattleResultBase.BattleResultBannerJump = false;
                CMenuMan.Instance.CurrentSect.CallMethod<int[]>("OnJumpResultBanner", CSect_BattleResultBase.BannerJumpProductID);
            }
        }

        /// <summary>
        /// Shows the guide window once per calendar day after the tutorial. It compares the saved
        /// LastLoginDay string with DateTime.Today.ToString() and locks the camera until the window
        /// closes.
        /// </summary>
        private IEnumerator CoCheckGuideWorldBattleWindow()
        {
            if (CCLConnect.Instance.m_iTutorialState >= 99)
            {
                // This shares LastLoginDay with CoCheckTypeChallengeWindow, so whichever runs
                // first on a day uses up that day for both.
                if (CLocalSaveData.m_SaveData.Other.LastLoginDay != DateTime.Today.ToString())
                {
                    CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
                    CUIGuideWorldBattleWindow.Instance.SetBonusRewardData(CCLConnect.Listener.ChallengeInfo);
                    CUIGuideWorldBattleWindow.Instance.OpenOk(null);
                    CLocalSaveData.m_SaveData.Other.LastLoginDay = DateTime.Today.ToString();
                    CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OTHER);
                    while (CUIGuideWorldBattleWindow.Instance.gameObject.activeInHierarchy)
                    {
                        yield return null;
                    }
                    CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
                }
            }
        }

        /// <summary>
        /// Once per calendar day after the tutorial, opens the type challenge window and waits for
        /// it to close. It then opens the supporter panel and waits for any tutorial that started.
        /// </summary>
        private IEnumerator CoCheckTypeChallengeWindow()
        {
            if (CCLConnect.Instance.m_iTutorialState >= 99)
            {
                if (CLocalSaveData.m_SaveData.Other.LastLoginDay != DateTime.Today.ToString())
                {
                    CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
                    CUITypeAchivementWindow.Instance.OpenTypeChallenge(true, null);
                    // The day is saved before the window closes, so leaving the screen early still
                    // counts as shown for today.
                    CLocalSaveData.m_SaveData.Other.LastLoginDay = DateTime.Today.ToString();
                    CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OTHER);
                    while (CUITypeAchivementWindow.Instance.gameObject.activeInHierarchy)
                    {
                        yield return null;
                    }
                    CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
                    CSupporterIcon.GetInstance().OpenSupporter();

                    while (CTutorial.Instance.m_bTutorialPlay)
                    {
                        yield return null;
                    }
                }
            }
        }

        private IEnumerator CoCheckSeasonReward()
        {
            // Waits for the login bonus window to close first, so the two never overlap.
            while (CUILoginBonus.Instance.gameObject.activeInHierarchy)
            {
                yield return null;
            }
            //報酬受け取り待ちをしてるプレイヤーが居たら開く
            if (CCLConnect.Listener.ChallengeInfo.season_reward_level != 0)
            {
                // The reward level is cast to eGOD_RANK_NAME, and the camera stays locked until
                // the window closes.
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
                CSeasonRewardWindow.Instance.Open((eGOD_RANK_NAME)CCLConnect.Listener.ChallengeInfo.season_reward_level);
                while (CSeasonRewardWindow.Instance.gameObject.activeInHierarchy)
                {
                    yield return null;
                }
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            }
        }

        private IEnumerator CoCheckReview()
        {
            // The prompt appears when the god level rose since the last check and is at least 4,
            // unless the last section was the error display or score 112 shows an earlier yes.
            // Example: last seen 3, now 4 shows it; the first check only records the level because
            // m_iGodRank is 0.
            m_bReviewWindow = false;
            if (!(CMenuMan.Instance.LastSect == "CSect_ErrorDisplay") && CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM,112) == 0)
            {
                CProfileDetail profile = new CProfileDetail();
                profile.SetPacket(CCLConnect.Listener.PlayerData);
                if (m_iGodRank != 0 && m_iGodRank < profile.GodLevel && profile.GodLevel >= 4)
                {
                    m_bReviewWindow = true;
                    m_oReviewWindow.SetActive(true);
                }
                m_iGodRank = profile.GodLevel;
            }
            // Holds WaitHometown until one of the two review buttons clears the flag.
            while (m_bReviewWindow)
            {
                yield return 0;
            }
        }

        public void OnClickReviewYES()
        {
            // Score 112 is set to 1, so the prompt never appears again. Application.OpenURL then
            // hands the fixed store address to the platform.
            CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM,112, 1);
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.garnorex.godgames");
            m_bReviewWindow = false;
            m_oReviewWindow.SetActive(false);
        }

        public void OnClickReviewNO()
        {
            // No score is recorded, so the prompt can return at the next god level rise.
            m_bReviewWindow = false;
            m_oReviewWindow.SetActive(false);
        }

        /// <summary>
        /// Runs only when the tutorial is on. It plays the sound, shows the facility name in the
        /// banner, restarts its effects and tweens, then holds up to 2 seconds or until a push,
        /// which also stops the sound and hides the banner.
        /// </summary>
        private IEnumerator CoFacilityOpenAction(string facilityName)
        {
            if (CDebugParam.Instance.Tutorial.TutorialOn)
            {
                m_cPlaybackFacilityOpen = CSoundMan.Play("SE_m_0017");
                m_bFacilityOpenAct = true;
                m_oFacilityOpen.transform.FindChild("FacilityOpen/Label").GetComponent<UILabel>().text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW , 262 ) , facilityName);
                UITweener[] tween = m_oFacilityOpen.GetComponentsInChildren<UITweener>(true);
                // The banner is off for 0.1 seconds and then on again, so it reactivates even if
                // it was still active.
                m_oFacilityOpen.SetActive(false);
                yield return new WaitForSeconds(0.1f);
                m_oFacilityOpen.SetActive(true);
                // Each off/on pair reactivates these effect objects in the same frame so they
                // start again.
                m_oFacilityOpen.transform.FindChild("FacilityOpen/hikari").gameObject.SetActive(false);
                m_oFacilityOpen.transform.FindChild("FacilityOpen/hikari").gameObject.SetActive(true);
                m_oFacilityOpen.transform.FindChild("FacilityOpen/kiraB").gameObject.SetActive(false);
                m_oFacilityOpen.transform.FindChild("FacilityOpen/kiraB").gameObject.SetActive(true);
                // The tween list was gathered with inactive children included, and each tween is
                // reset and played from the start.
                for (int i = 0; i < tween.Length; i++)
                {
                    tween[i].ResetToBeginning();
                    tween[i].PlayForward();
                }

                float requestTime = Time.time;
                while (m_bFacilityOpenAct)
                {
                    // Within 2 seconds a push ends the banner at once. After 2 seconds only the
                    // flag clears and the banner stays active until OnEnable hides it.
                    if (Time.time - requestTime < 2f)
                    {
                        if (CInputMan.Instance.IsJustPush(0))
                        {
                            m_cPlaybackFacilityOpen.Stop();
                            m_oFacilityOpen.SetActive(false);
                            m_bFacilityOpenAct = false;
                        }
					}
					else
					{
						m_bFacilityOpenAct = false;
					}

					yield return 0;
				}
			}
		}

        public void CBTutorialEnd()
        {
            // Completion callback given to the tutorials that CoCheckTutorial starts.
            StartCoroutine(CoTutorialEnd());
        }

        private IEnumerator CoTutorialEnd()
        {
            // Waits for the tutorial's progress request, then refreshes plates, timers, login
            // bonus and tutorial icons for the new state.
            while (CCLConnect.Instance.IsOnline)
            {
                yield return 0;
            }
            SetCompHometown();
            SetChallengeTimeData();
            CheckLoginBonus();
            CTutorial.Instance.CheckIconHomeTown();
        }

        private IEnumerator CoCheckTutorial()
        {
            // Starts the tutorial for the current stage with CBTutorialEnd as its completion, and
            // reports the next stage to the server.
            switch ((eFIRST_LANCH_FLAG)CCLConnect.Instance.m_iTutorialState)
            {
                case eFIRST_LANCH_FLAG.DISPLAY_HOMETOWN_1:
                case eFIRST_LANCH_FLAG.OPEKO_4_START:
                    CTutorial.Instance.StartPlaymakerFSMTutorial("Tutorial03", new Action(CBTutorialEnd));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(38);
                    break;
                case eFIRST_LANCH_FLAG.DISPLAY_HOMETOWN_3:
                case eFIRST_LANCH_FLAG.OPEKO_9_START:
                    CTutorial.Instance.StartPlaymakerFSMTutorial("GoCraftIanHelp", new Action(CBTutorialEnd));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(57);
                    break;
                case eFIRST_LANCH_FLAG.DISPLAY_HOMETOWN_4:
                case eFIRST_LANCH_FLAG.OPEKO_11_START:
                    CTutorial.Instance.StartPlaymakerFSMTutorial("GoIanDeckHelp", new Action(CBTutorialEnd));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(66);
                    break;
                case eFIRST_LANCH_FLAG.DISPLAY_HOMETOWN_5:
                case eFIRST_LANCH_FLAG.OPEKO_13_START:
                    CTutorial.Instance.StartPlaymakerFSMTutorial("GODGAME3WinHelp", new Action(CBTutorialEnd));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(72);
                    break;
                case eFIRST_LANCH_FLAG.DISPLAY_HOMETOWN_6:
                case eFIRST_LANCH_FLAG.OPEKO_14_START:
                    CTutorial.Instance.StartPlaymakerFSMTutorial("B_Tutorial01", new Action(CBTutorialEnd));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(81);
                    break;
                case eFIRST_LANCH_FLAG.DISPLAY_HOMETOWN_7:
                case eFIRST_LANCH_FLAG.OPEKO_17_START:
                    CTutorial.Instance.StartPlaymakerFSMTutorial("B_Tutorial03", new Action(CBTutorialEnd));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(90);
                    break;
                case eFIRST_LANCH_FLAG.DISPLAY_HOMETOWN_8:
                case eFIRST_LANCH_FLAG.OPEKO_20_START:
                    CTutorial.Instance.StartPlaymakerFSMTutorial("B_Tutorial04", new Action(CBTutorialEnd));
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(98);
                    break;
            }
            CSect_Prize.ChangeTextureMipMap(-3f);
            // Setup is marked complete and the UI shown without waiting for the tutorial; Update's
            // tutorial check keeps taps off while it plays.
            m_bSetHomeTownComp = true;
            DispHomeTownUI(true);
            yield return 0;
        }

        public void SetCompHometown()
        {
            // Sets each plate's label and visibility. With the tutorial on, a facility's plate
            // type comes from tutorial-state ranges, its own disable bit and its visit flags;
            // otherwise every plate uses ANOTHER with the m_NoSelect flags as they stand.
            // "Hometown Root" must be active for GameObject.Find to find it.
            Transform tHomeTown = CMenuMan.Instance.HomeTown.transform;
            // The support badge shows only while it has not been clicked in this component's life
            // and score 96 is still 0.
            if( !m_bClickSup && CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 96) == 0 )
            {
                CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_SupportIcon/New").gameObject.SetActive(true);
            }
            else
            {
                CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_SupportIcon/New").gameObject.SetActive(false);
            }
            m_oUI_HomeTown = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown").gameObject;
            Transform tUIHomeTown = m_oUI_HomeTown.transform;
            // Labels are set from the text table first. SelectPreparation then replaces the label
            // of any plate that is not selectable.
            tUIHomeTown.FindChild("UI_NamePlate_Castle/Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 9 );
            tUIHomeTown.FindChild("UI_NamePlate_Facility/Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 6 );
            tUIHomeTown.FindChild("UI_NamePlate_Library/Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 12 );
            tUIHomeTown.FindChild("UI_NamePlate_Tank/Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 8 );
            tUIHomeTown.FindChild("UI_NamePlate_Spring/Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 11 );
            tUIHomeTown.FindChild("UI_NamePlate_Temple/Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 10 );
            tUIHomeTown.FindChild("UI_NamePlate_Gate/Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 2 );
            tUIHomeTown.FindChild("UI_NamePlate_Prize/Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 41 );
            if (CDebugParam.Instance.Tutorial.TutorialOn)
            {
                GameObject oSetMesh = tHomeTown.FindChild("Hometown_Temple").gameObject;
                eFACILITYPLATETYPE eplateType;
                bool bSelect;
                bool bNewIcon = false;
                int iTutorialState = CCLConnect.Instance.m_iTutorialState;
                // Temple plate ranges. State 60 passes on to the bit check, state 66 hides the
                // plate, and state 80 hides it again. Bit 8192 gives WAIT; otherwise the plate is
                // selectable, with New following CCraft.CheckNewEpic.
                if (iTutorialState < 56 || (iTutorialState >= 65 && iTutorialState < 71) || (iTutorialState >= 79 && iTutorialState < 89))
                {
                    eplateType = eFACILITYPLATETYPE.NONE;
                    bSelect = false;
                }
                else if ((CCLConnect.Listener.ChallengeInfo.function_disable_status & 8192) != 0)
                {
                    eplateType = eFACILITYPLATETYPE.WAIT;
                    bSelect = false;
                    bNewIcon = false;
                }
                else
                {
                    eplateType = eFACILITYPLATETYPE.NAME;
                    bSelect = true;
                    bNewIcon = CCraft.CheckNewEpic();
                }
                SelectPreparation(oSetMesh, bSelect, bNewIcon, eplateType);
                oSetMesh = tHomeTown.FindChild("Hometown_Facility").gameObject;
                // Facility plate: hidden below 65 and from 79 to 95. Bit 4096 gives WAIT;
                // otherwise it is selectable, with New until it is tapped or score 95 is set.
                if (iTutorialState < 65 || (iTutorialState >= 79 && iTutorialState < 96))
                {
                    eplateType = eFACILITYPLATETYPE.NONE;
                    bSelect = false;
                }
                else if (CCLConnect.Instance.m_iTutorialState >= 39)
                {
                    if ((CCLConnect.Listener.ChallengeInfo.function_disable_status & 4096) != 0)
                    {
                        eplateType = eFACILITYPLATETYPE.WAIT;
                        bSelect = false;
                        bNewIcon = false;
                    }
                    else
                    {
                        eplateType = eFACILITYPLATETYPE.NAME;
                        bSelect = true;
                        if (!m_bClickTroops && CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 95) == 0)
                        {
                            bNewIcon = true;
                        }
                        else
                        {
                            bNewIcon = false;
                        }
                    }
                }
                else
                {
                    eplateType = eFACILITYPLATETYPE.NONE;
                    bSelect = false;
                }
                SelectPreparation(oSetMesh, bSelect, bNewIcon, eplateType);

                oSetMesh = tHomeTown.FindChild("Hometown_Gate").gameObject;
                // Gate plate: hidden up to 36, from 49 to 69 and from 79 to 95. Bit 128 gives
                // WAIT; New shows only before state 40 and before a tap.
                if (iTutorialState <= 36 || (iTutorialState > 48 && iTutorialState < 70) || (iTutorialState >= 79 && iTutorialState < 96))
                {
                    eplateType = eFACILITYPLATETYPE.NONE;
                    bSelect = false;
                }
                else if ((CCLConnect.Listener.ChallengeInfo.function_disable_status & 128) != 0)
                {
                    eplateType = eFACILITYPLATETYPE.WAIT;
                    bSelect = false;
                    bNewIcon = false;
                }
                else
                {
                    eplateType = eFACILITYPLATETYPE.NAME;
                    bSelect = true;
                    if (!m_bClickBattle && CCLConnect.Instance.m_iTutorialState < 40)
                    {
                        bNewIcon = true;
                    }
                    else
                    {
                        bNewIcon = false;
                    }
                }
                SelectPreparation(oSetMesh, bSelect, bNewIcon, eplateType);
                // The Tank plate has its own method so it can also be refreshed outside this pass.
                TankPreparation();
                oSetMesh = tHomeTown.FindChild("Hometown_Library").gameObject;
                // Library plate: hidden below 96, WAIT under bit 64. When selectable, New follows
                // the tap flag and score 100, and the notice icon shows when unit training has a
                // reward to collect.
                if (iTutorialState < 96)
                {
                    eplateType = eFACILITYPLATETYPE.NONE;
                    bSelect = false;
                }
                else if (CCLConnect.Instance.m_iTutorialState >= 53)
                {
                    if ((CCLConnect.Listener.ChallengeInfo.function_disable_status & 64) != 0)
                    {
                        eplateType = eFACILITYPLATETYPE.WAIT;
                        bSelect = false;
                        bNewIcon = false;
                    }
                    else
                    {
                        eplateType = eFACILITYPLATETYPE.NAME;
                        bSelect = true;
                        if (!m_bClickCollection && CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 100) == 0)
                        {
                            bNewIcon = true;
                        }
                        else
                        {
                            bNewIcon = false;
                        }
                        CUnitTrainingData.Instance.ReflectServerData();
                        m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Library/NoticeIcon").gameObject.SetActive(CUnitTrainingData.Instance.CanGetReward());
                    }
                }
                else
                {
                    eplateType = eFACILITYPLATETYPE.WAIT;
                    bSelect = false;
                }
                SelectPreparation(oSetMesh, bSelect, bNewIcon, eplateType);
                oSetMesh = tHomeTown.FindChild("Hometown_Castle").gameObject;
                // Castle plate: hidden below 96 and WAIT under bit 8; it never shows the New
                // badge.
                if (iTutorialState < 96)
                {
                    eplateType = eFACILITYPLATETYPE.NONE;
                    bSelect = false;
                }
                else if (CCLConnect.Instance.m_iTutorialState >= 53)
                {
                    if ((CCLConnect.Listener.ChallengeInfo.function_disable_status & 8) != 0)
                    {
                        eplateType = eFACILITYPLATETYPE.WAIT;
                        bSelect = false;
                        bNewIcon = false;
                    }
                    else
                    {
                        eplateType = eFACILITYPLATETYPE.NAME;
                        bSelect = true;
                        bNewIcon = false;
                    }
                }
                else
                {
                    eplateType = eFACILITYPLATETYPE.WAIT;
                    bSelect = false;
                }
                SelectPreparation(oSetMesh, bSelect, bNewIcon, eplateType);

                oSetMesh = tHomeTown.FindChild("Hometown_Spring").gameObject;
                // Spring plate: hidden below 96 and WAIT under bit 16. New follows the tap flag
                // and score 102, the counter that a Spring tap increments.
                if (iTutorialState < 96)
                {
                    eplateType = eFACILITYPLATETYPE.NONE;
                    bSelect = false;
                }
                else if (CCLConnect.Instance.m_iTutorialState < 45)
                {
                    eplateType = eFACILITYPLATETYPE.WAIT;
                    bSelect = false;
                }
                else if ((CCLConnect.Listener.ChallengeInfo.function_disable_status & 16) != 0)
                {
                    eplateType = eFACILITYPLATETYPE.WAIT;
                    bSelect = false;
                    bNewIcon = false;
                }
                else
                {
                    eplateType = eFACILITYPLATETYPE.NAME;
                    if (!m_bClickCommunity && CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 102) == 0)
                    {
                        bNewIcon = true;
                    }
                    else
                    {
                        bNewIcon = false;
                    }
                    bSelect = true;
                }
                SelectPreparation(oSetMesh, bSelect, bNewIcon, eplateType);
                oSetMesh = tHomeTown.FindChild("Hometown_Prize").gameObject;
                // Prize plate: hidden below 80 and from 88 to 95. Bit 4 gives WAIT; New follows
                // the tap flag and score 97.
                if (CCLConnect.Instance.m_iTutorialState < 80 || (iTutorialState >= 88 && iTutorialState < 96))
                {
                    eplateType = eFACILITYPLATETYPE.NONE;
                    bSelect = false;
                }
                else if (CCLConnect.Instance.m_iTutorialState >= 45)
                {
                    if ((CCLConnect.Listener.ChallengeInfo.function_disable_status & 4) != 0)
                    {
                        eplateType = eFACILITYPLATETYPE.WAIT;
                        bSelect = false;
                        bNewIcon = false;
                    }
                    else
                    {
                        eplateType = eFACILITYPLATETYPE.NAME;
                        if (!m_bClickPrize && CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 97) == 0)
                        {
                            bNewIcon = true;
                        }
                        else
                        {
                            bNewIcon = false;
                        }
                        bSelect = true;
                    }
                }
                else
                {
                    eplateType = eFACILITYPLATETYPE.OPENCONDITION;
                    bSelect = false;
                }
                SelectPreparation(oSetMesh, bSelect, bNewIcon, eplateType);
            }
            else
            {
                // Outside the tutorial, selectability comes from the current m_NoSelect flags and
                // no New badge is shown.
                SelectPreparation(tHomeTown.FindChild("Hometown_Castle").gameObject, !m_NoSelectCastle, false, eFACILITYPLATETYPE.ANOTHER);
                SelectPreparation(tHomeTown.FindChild("Hometown_Facility").gameObject, !m_NoSelectTroops, false, eFACILITYPLATETYPE.ANOTHER);
                SelectPreparation(tHomeTown.FindChild("Hometown_Library").gameObject, !m_NoSelectCollection, false, eFACILITYPLATETYPE.ANOTHER);
                SelectPreparation(tHomeTown.FindChild("Hometown_Tank").gameObject, !m_NoSelectTank, false, eFACILITYPLATETYPE.ANOTHER);
                SelectPreparation(tHomeTown.FindChild("Hometown_Spring").gameObject, !m_NoSelectCommunity, false, eFACILITYPLATETYPE.ANOTHER);
                SelectPreparation(tHomeTown.FindChild("Hometown_Temple").gameObject, !m_NoSelectCraft, false, eFACILITYPLATETYPE.ANOTHER);
                SelectPreparation(tHomeTown.FindChild("Hometown_Gate").gameObject, !m_NoSelectBattle, false, eFACILITYPLATETYPE.ANOTHER);
                SelectPreparation(tHomeTown.FindChild("Hometown_Prize").gameObject, !m_NoSelectPrize, false, eFACILITYPLATETYPE.ANOTHER);
                CUnitTrainingData.Instance.ReflectServerData();
                m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Library/NoticeIcon").gameObject.SetActive(CUnitTrainingData.Instance.CanGetReward());
            }
        }

        public void TankPreparation()
        {
            // Does nothing outside the tutorial or before the plate root exists. The Tank plate is
            // hidden up to 48 and from 56 to 95, WAIT under bit 32, and otherwise selectable with
            // New until a tap or score 98.
            if (CDebugParam.Instance.Tutorial.TutorialOn)
            {
                if (m_oUI_HomeTown == null)
                {
                    return;
                }
                bool bSelect;
                bool bNewIcon = false;
                eFACILITYPLATETYPE eplateType;
                GameObject oSetMesh = CMenuMan.Instance.HomeTown.transform.FindChild("Hometown_Tank").gameObject;
                int iTutorialState = CCLConnect.Instance.m_iTutorialState;
                if (iTutorialState <= 48 || (iTutorialState < 96 && iTutorialState >= 56))
                {
                    eplateType = eFACILITYPLATETYPE.NONE;
                    bSelect = false;
                }
                else if ((CCLConnect.Listener.ChallengeInfo.function_disable_status & 32) != 0)
                {
                    eplateType = eFACILITYPLATETYPE.WAIT;
                    bSelect = false;
                    bNewIcon = false;
                }
                else
                {
                    eplateType = eFACILITYPLATETYPE.NAME;
                    bSelect = true;
                    if (!m_bClickTank && CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 98) == 0)
                    {
                        bNewIcon = true;
                    }
                    else
                    {
                        bNewIcon = false;
                    }
                }
                SelectPreparation(oSetMesh, bSelect, bNewIcon, eplateType);
            }
        }

        public void DeleteHometown()
        {
            // Asks the startup loader to remove the town prefabs when it exists.
            if (CStartUpLoad.Instance != null)
            {
                CStartUpLoad.Instance.DeleteHometownPrefabs();
            }
        }

        public void SetFaceIconMode(bool flg)
        {
            // Turning the mode off re-enables the face icon collider and clears m_bCoroutine;
            // turning it on hides the name plates.
            m_bFaceIconMode = flg;
            m_oFaceIconMode.SetActive(flg);
            if (!flg)
            {
                m_ColliderIcon.enabled = true;
                m_bCoroutine = false;
            }
            else
            {
                DispHomeTownNameUI(false);
            }
        }

        public void SetFaceIconIllust(string iconName = "")
        {
            // An empty name does nothing. Setting m_bPlayerDataLoading makes Update run its
            // loading branch again, which reloads the header from the listener packets once no
            // request is running.
            if (iconName != string.Empty)
            {
                m_bPlayerDataLoading = true;
                UnityEngine.Object oIcon = CAssetBundleManager.Instance.DownloadAndGetAsset(iconName, iconName, GetPlayerIconTex, 100f);
                if (oIcon != null)
                {
                    GetPlayerIconTex(oIcon);
                    CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").GetComponent<CHomeTown_PlayerPage>().UpdateFaceIcon();
                }
            }
        }

        public void SetFaceIconListData(int num, string[] texs)
        {
            // Passes the name of the texture shown in the header along with the list.
            m_cHTFaceIcon.SetItemNum(num);
            m_cHTFaceIcon.SetFaceIconTexture(texs, m_texPlayerIcon.mainTexture.name);
        }

        public void ResetFaceIconListData()
        {
            m_cHTFaceIcon.OpenFaceIconMode();
        }

        public void ItemboxInit()
        {
            // Sets s_bNoFade and hides both the overlay and the name plates while the item box is
            // open.
            m_bItemboxMode = true;
            s_bNoFade = true;
            DispHomeTownUI(false);
            DispHomeTownNameUI(false);
            if (CCLConnect.Listener.ItemboxList.list_number.Length != 0)
            {
                ItemboxOnOff(true);
            }
            else
            {
                ItemboxOnOff(false);
            }
        }

        public void ItemboxOnOff(bool On)
        {
            // An empty list leaves the button grey and disabled.
            if (On)
            {
                m_btItembox.defaultColor = Color.white;
                m_btItembox.enabled = true;
            }
            else
            {
                m_btItembox.defaultColor = Color.gray;
                m_btItembox.enabled = false;
            }
        }

        public void CheckItemBoxNotice(bool AbsoluteOff = false)
        {
            // The notice shows when the server list is longer than the count saved locally; for
            // example 5 entries against a saved 3 shows it. AbsoluteOff hides it regardless.
            if (!AbsoluteOff && CCLConnect.Listener.ItemboxList.list_number.Length > CLocalSaveData.m_SaveData.Other.ItemBoxOld)
            {
                m_oItemboxNotice.SetActive(true);
            }
            else
            {
                m_oItemboxNotice.SetActive(false);
            }
        }

        public void SetFacebookSupportAlert(bool On)
        {
            m_oFacebookSupportIcon.transform.FindChild("Flash").gameObject.SetActive(On);
        }

        public void SetChallengeTimeData()
        {
            // The timer first targets the start time so the push is scheduled for the next bonus
            // window; any earlier push with the same id is cancelled first to avoid duplicates.
            CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.BONUS_TIME, CCLConnect.Listener.ChallengeInfo.timely_start_time);
            CPushNotify.CancelLocalPush("BonusTimeNext");
            string notifyText = string.Empty;
            // Picks the notification text by language, falling back to the English text for other
            // languages.
            switch (CLocalSaveData.m_SaveData.Other.UseLanguage)
            {
                case eLANGUAGE.JAPANESE:
                    notifyText = "時間限定のエナジー獲得チャンス。対戦ごとに誰かに当たる！";
                    break;
                case eLANGUAGE.ENGLISH:
                    notifyText = "Time-limited Energy Chance. Somebody gets it in every match!";
                    break;
                case eLANGUAGE.CHINESE_TRADITIONAL:
                    notifyText = "獲得能量石的限時良機。只要對戰，就有機會中獎！";
                    break;
                default:
                    notifyText = "Time-limited Energy Chance. Somebody gets it in every match!";
                    break;
            }
            CPushNotify.LocalPush(notifyText, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_TIME].LeftTotalSecond, "BonusTimeNext");
            // When a window is open, the same timer is retargeted to its end time, which the Gate
            // plate countdown then shows.
            if (CCLConnect.Listener.ChallengeInfo.timely_open)
            {
                CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.BONUS_TIME, CCLConnect.Listener.ChallengeInfo.timely_end_time);
            }

            // m_oUI_HomeTown is used here without a null check, so this must run after
            // SetCompHometown has set it.
            if (CCLConnect.Listener.ChallengeInfo.timely_open)
            {
                m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Gate/BonusTime").gameObject.SetActive(true);
                SetBonusTimeLabel();
            }
            else
            {
                m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Gate/BonusTime").gameObject.SetActive(false);
            }
        }

        private void SetBonusTimeLabel()
        {
            if (m_oUI_HomeTown == null)
            {
                return;
            }
            // The label text depends on whether the bonus timer has ended, and the Gate plate's
            // BonusTime object is hidden once it has.
            string leftTimeStringTimely = CRenderDef.GetLeftTimeStringTimely(CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_TIME].isEnded);
            m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Gate/BonusTime").FindChild("Bonus_Clock").GetComponent<UILabel>().text = leftTimeStringTimely;
            if (CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_TIME].isEnded)
            {
                m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Gate/BonusTime").gameObject.SetActive(false);
            }
        }

        public void OpenBonusTimeComplete()
        {
        }

        public void OpenDeilyChallengeComplete()
        {
        }

        public void SetTypeChallengeData()
        {
            // daily_start_time must hold at least three entries. Each challenge's next-open time
            // is its start time plus one minute of ticks.
            CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_TANK, CCLConnect.Listener.ChallengeInfo.daily_start_time[0] + (long)CLeftTimeMan.Instance.m_OneMinuteTimeSpan.Ticks);
            CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_ASSIST, CCLConnect.Listener.ChallengeInfo.daily_start_time[1] + (long)CLeftTimeMan.Instance.m_OneMinuteTimeSpan.Ticks);
            CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_STRIKE, CCLConnect.Listener.ChallengeInfo.daily_start_time[2] + (long)CLeftTimeMan.Instance.m_OneMinuteTimeSpan.Ticks);

            string notifyText = string.Empty;
            switch (CLocalSaveData.m_SaveData.Other.UseLanguage)
            {
                case eLANGUAGE.JAPANESE:
                    notifyText = "「召喚石」獲得チャンス到来！新たな試練が解放されました。";
                    break;
                case eLANGUAGE.ENGLISH:
                    notifyText = "Chance to get Summon Stone! New trial released.";
                    break;
                case eLANGUAGE.CHINESE_TRADITIONAL:
                    notifyText = "獲得「召喚石」的好機會！新試煉已解放。";
                    break;
                default:
                    notifyText = "Chance to get Summon Stone! New trial released.";
                    break;
            }

            // A push is scheduled only for challenges whose timer has not ended, each under its
            // own id so cancelling one leaves the others in place.
            if (!CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_TANK].isEnded)
            {
                CPushNotify.CancelLocalPush("TypeChallengeNextTank");
                CPushNotify.LocalPush(notifyText, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_TANK].LeftTotalSecond, "TypeChallengeNextTank");
            }

            if (!CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_ASSIST].isEnded)
            {
                CPushNotify.CancelLocalPush("TypeChallengeNextAssist");
                CPushNotify.LocalPush(notifyText, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_ASSIST].LeftTotalSecond, "TypeChallengeNextAssist");
            }

            if (!CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_STRIKE].isEnded)
            {
                CPushNotify.CancelLocalPush("TypeChallengeNextStrike");
                CPushNotify.LocalPush(notifyText, CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_STRIKE].LeftTotalSecond, "TypeChallengeNextStrike");
            }

            // The same three not-ended states, in tank, assist, strike order, are handed to the
            // challenge window.
            bool[] Open_NextChallenge = new bool[3] {
    !CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_TANK].isEnded,
    !CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_ASSIST].isEnded,
    !CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TYPECHALLENGENEXT_STRIKE].isEnded
};
            CUITypeAchivementWindow.Instance.SetTypeChallengeData(CCLConnect.Listener.ChallengeInfo.daily_challenge_id, CCLConnect.Listener.ChallengeInfo.daily_count, Open_NextChallenge);
        }

        private void CheckLoginBonus()
        {
            // The bonus plays once per server grant. The local flag stays set while the server
            // keeps get_login_bonus true, and resets when the server reports false.
            if (CCLConnect.Instance.m_iTutorialState >= 99)
            {
                if (CCLConnect.Listener.ChallengeInfo.get_login_bonus && !m_bOpenedLoginBonus)
                {
                    m_bOpenedLoginBonus = true;
                    CUILoginBonus.Instance.PlayLoginBonus(CCLConnect.Listener.ChallengeInfo.num_login_bonus);
                }
                else if (!CCLConnect.Listener.ChallengeInfo.get_login_bonus)
                {
                    m_bOpenedLoginBonus = false;
                }
            }
        }

        public void RankingInit()
        {
            // Bit 1048576 disables the button. Otherwise the request is sent and Update opens the
            // view once it finishes.
            if (CheckClickLimit() || (CCLConnect.Listener.ChallengeInfo.function_disable_status & 1048576) != 0)
            {
                return;
            }
            m_bRankingConnect = true;
            CCLConnect.Instance.ConnectEventBattleRanking(WORLDBATTLE_ID);
        }

        private void UpdateHeaderRanking(int nowRank)
        {
            CLogMan.Log("RankingNo:" + nowRank, eLOGCOLOR.r);
            // A rank of -1 hides the ranking header entirely.
            if (nowRank == -1)
            {
                m_lRankingNow.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                m_RankingDifferenceValueOld = m_RankingDifferenceValue;
                m_RankingDifferenceValue = nowRank;
                m_lRankingNow.transform.parent.gameObject.SetActive(true);
                m_lRankingNow.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 231), m_RankingDifferenceValue);
                // Example: old 12, new 9 gives -3, so the label shows 3 with a flipped arrow in
                // the up colour. An old rank of 0 or less, or no change, hides the difference.
                int iRankDiff = m_RankingDifferenceValue - m_RankingDifferenceValueOld;
                m_lRankingDifference.text = Mathf.Abs(iRankDiff).ToString();
                CLogMan.Log("--RankingDiff:" + iRankDiff.ToString() + ":--RankingDiffOld:" + m_RankingDifferenceValueOld.ToString(), eLOGCOLOR.g);
                if (iRankDiff == 0 || m_RankingDifferenceValueOld <= 0)
                {
                    m_lRankingDifference.gameObject.SetActive(false);
                }
                else if (iRankDiff < 0)
                {
                    m_lRankingDifference.gameObject.SetActive(true);
                    m_spRankingArrowIcon.flip = UIBasicSprite.Flip.Vertically;
                    m_lRankingDifference.color = m_RankingUpColor;
                    m_spRankingArrowIcon.color = m_RankingUpColor;
                }
                else if (iRankDiff > 0)
                {
                    m_lRankingDifference.gameObject.SetActive(true);
                    m_spRankingArrowIcon.flip = UIBasicSprite.Flip.Nothing;
                    m_lRankingDifference.color = m_RankingDownColor;
                    m_spRankingArrowIcon.color = m_RankingDownColor;
                }
            }
        }

        private void OpenDailyRanking()
        {
            // On a connection error nothing opens, but the pending flag is still cleared.
            if (!CCLConnect.Instance.m_bConnectError)
            {
                CMenuMan.Instance.InformationText = TextManager.Instance.GetText(eTEXT.MODE_NAME, 44);
                m_bRankingMode = true;
                DispHomeTownUI(false);

                CHomeRanking.CHomeRankingData data;
                //現在のランキングを取得
                {
                    // Both ranks stay -1 unless the callback runs, which hides the header. nowRank
                    // is the list index plus close_start_rank: index 2 with start 40 gives 42.
                    // lastRank is the index plus 1.
                    int nowRank = -1;
                    int lastRank = -1;
                    CHomeRankingUtil.GetRankingRank(
                        CCLConnect.Listener.EventRank.user_id
                        , CCLConnect.Listener.EventRanking.close_user
                        , CCLConnect.Listener.EventRanking.last_top_user
                        ,  (int _nowRank , int _lastRank )=>
                        {
                            nowRank = _nowRank + CCLConnect.Listener.EventRanking.close_start_rank;
                            lastRank = _lastRank + 1 ;
                        }
                    );
                    UpdateHeaderRanking(nowRank);
                    data = new CHomeRanking.CHomeRankingData();
                    data.SetRank(nowRank, lastRank);
                }
                data.SetPacket(CCLConnect.Listener.EventRanking);
                CHomeRanking.RankingOpen(data, FieldMode.LOCAL, true);
                CMenuMan.Header.RootObj.SetActive(true);
                // The shared header's back and help buttons now call this view's delegates.
                // RetrunFromRanking removes them, and home is hidden until then.
                SetButtonEvent(CMenuMan.Header.BackButtonUI, m_delRetrunRanking);
                SetButtonEvent(CMenuMan.Header.HelpButtonUI, m_delHelpRanking);
                CMenuMan.Header.BackButton.SetActive(true);
                CMenuMan.Header.HelpButton.SetActive(true);
                CMenuMan.Header.HomeButton.SetActive(false);
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
            }
            m_bRankingConnect = false;
        }

        public void GodRankingInit()
        {
            // Bit 2097152 disables the button. The coroutine opens the view once the request
            // finishes, and CheckClickLimit blocks clicks in the meantime.
            if (CheckClickLimit() || (CCLConnect.Listener.ChallengeInfo.function_disable_status & 2097152) != 0)
            {
                return;
            }
            m_cGodRankRanking.bGodRankingConnect = true;
            StartCoroutine(ConnectGodRankRanking());
        }

        private IEnumerator ConnectGodRankRanking()
        {
            CCLConnect.Instance.ConnectEventBattleRanking(GODRANK_RANKING_ID);
            while (CCLConnect.Instance.IsOnline)
            {
                yield return null;
            }
            OpenGodRanking();
        }

        private void UpdateHeaderGodRanking(int nowRank)
        {
            CLogMan.Log("GodRankingNo:" + nowRank, eLOGCOLOR.r);
            if (nowRank == -1)
            {
                m_cGodRankRanking.cRankingButton.lRankingNow.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                // Same diff rules as the daily header, with the ranks kept on cRankingButton. The
                // season reward push is recalculated when the reward window instance exists.
                m_cGodRankRanking.cRankingButton.OldRank = m_cGodRankRanking.cRankingButton.NowRank;
                m_cGodRankRanking.cRankingButton.NowRank = nowRank;
                m_cGodRankRanking.cRankingButton.lRankingNow.transform.parent.gameObject.SetActive(true);
                m_cGodRankRanking.cRankingButton.lRankingNow.text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 231), m_cGodRankRanking.cRankingButton.NowRank);
                int iRankDiff = m_cGodRankRanking.cRankingButton.NowRank - m_cGodRankRanking.cRankingButton.OldRank;
                m_cGodRankRanking.cRankingButton.lRankingDifference.text = Mathf.Abs(iRankDiff).ToString();
                CLogMan.Log("--GodRankingDiff:" + iRankDiff.ToString() + ":--GodRankingDiffOld:" + m_cGodRankRanking.cRankingButton.OldRank.ToString(), eLOGCOLOR.g);
                if (iRankDiff == 0 || m_cGodRankRanking.cRankingButton.OldRank <= 0)
                {
                    m_cGodRankRanking.cRankingButton.lRankingDifference.gameObject.SetActive(false);
                }
                else if (iRankDiff < 0)
                {
                    m_cGodRankRanking.cRankingButton.lRankingDifference.gameObject.SetActive(true);
                    m_cGodRankRanking.cRankingButton.spRankingArrowIcon.flip = UIBasicSprite.Flip.Vertically;
                    m_cGodRankRanking.cRankingButton.lRankingDifference.color = m_RankingUpColor;
                    m_cGodRankRanking.cRankingButton.spRankingArrowIcon.color = m_RankingUpColor;
                }
                else if (iRankDiff > 0)
                {
                    m_cGodRankRanking.cRankingButton.lRankingDifference.gameObject.SetActive(true);
                    m_cGodRankRanking.cRankingButton.spRankingArrowIcon.flip = UIBasicSprite.Flip.Nothing;
                    m_cGodRankRanking.cRankingButton.lRankingDifference.color = m_RankingDownColor;
                    m_cGodRankRanking.cRankingButton.spRankingArrowIcon.color = m_RankingDownColor;
                }
                if (CSeasonRewardWindow.Instance != null)
                {
                    CSeasonRewardWindow.Instance.CalcLocalPush();
                }
            }
        }

        private void OpenGodRanking()
        {
            // Mirrors OpenDailyRanking for the god-rank view and clears bGodRankingConnect in
            // every case.
            if (!CCLConnect.Instance.m_bConnectError)
            {
                CMenuMan.Instance.InformationText = TextManager.Instance.GetText(eTEXT.MODE_NAME, 56);
                m_bGodRankingMode = true;
                DispHomeTownUI(false);
                CUIGodRankRanking.ArgData data;
                {
                    int nowRank = -1;
                    int lastRank = -1;
                    CHomeRankingUtil.GetRankingRank(
                        CCLConnect.Listener.EventRank.user_id
                        , CCLConnect.Listener.EventRanking.close_user
                        , CCLConnect.Listener.EventRanking.last_top_user
                        , (int _nowRank, int _lastRank) =>
                        {
                            nowRank = _nowRank + CCLConnect.Listener.EventRanking.close_start_rank;
                            lastRank = _lastRank + 1;
                        }
                    );
                    UpdateHeaderGodRanking(nowRank);
                    data = new CUIGodRankRanking.ArgData();
                    data.Init(nowRank, lastRank, CCLConnect.Listener.EventRanking);
                }
                CUIGodRankRanking.RankingOpen(data);
                CMenuMan.Header.RootObj.SetActive(true);
                SetButtonEvent(CMenuMan.Header.BackButtonUI, m_cGodRankRanking.delRetrunGodRanking);
                SetButtonEvent(CMenuMan.Header.HelpButtonUI, m_cGodRankRanking.delHelpGodRanking);
                CMenuMan.Header.BackButton.SetActive(true);
                CMenuMan.Header.HelpButton.SetActive(true);
                CMenuMan.Header.HomeButton.SetActive(false);
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
            }
            m_cGodRankRanking.bGodRankingConnect = false;
        }

        private void SetButtonEvent(UIButton bt, EventDelegate del)
        {
            // The Contains check keeps repeated opens from stacking the same delegate on a shared
            // header button.
            if (!bt.onClick.Contains(del))
            {
                bt.onClick.Add(del);
            }
        }

        public void ResetHomeTown(bool flg)
        {
            // With false the camera jumps to distance 400 at the home centre, and Update then
            // pulls it out through m_bFirstAction. With true the animated return coroutine runs
            // instead.
            m_bFirstAction = !flg;
            if (!flg)
            {
                if (CMenuMan.Instance.LastSect != "CSect_GameMain")
                {
                    CSoundMan.Play("SE_c_0008");
                }
                m_cCameraCore.SetCameraDistance(400f);
                m_cCameraCore.SetCameraCv(m_vInitPos);
            }
            else
            {
                StartCoroutine(CoCameraReturnAct());
            }
        }

        private IEnumerator CoCameraReturnAct()
        {
            // Normal return: 11 steps, each halving the gap to the home centre and to maximum
            // distance. Example: distance 150, maximum 500 gives 325, then 412.5, and so on. The
            // sound plays only when at least 1 unit of distance remains.
            m_cCameraCore.SetCameraDistanceMin(350f);
            int iCnt = 0;
            float fAddScaling;
            Vector3 vCameraCv;
            Vector3 vAddPos;
            if (CMenuMan.Instance.LastSect != "CSect_Prize" && CMenuMan.Instance.LastSect != "CSect_GachaSelect")
            {
                fAddScaling = (m_cCameraCore.GetCameraDistanceMax() - m_cCameraCore.GetCameraDistance()) / 2f;
                if (fAddScaling >= 1f)
                {
                    CSoundMan.Play("SE_c_0008");
                }
                while (ZOOMCNT >= iCnt)
                {
                    yield return new WaitForEndOfFrame();
                    m_cCameraCore.GetCameraCv(out vCameraCv);
                    vAddPos = (m_vInitPos - vCameraCv) / 2f;
                    m_cCameraCore.SetCameraCv(vCameraCv + vAddPos);
                    fAddScaling = (m_cCameraCore.GetCameraDistanceMax() - m_cCameraCore.GetCameraDistance()) / 2f;
                    m_cCameraCore.AddLength(fAddScaling);
                    iCnt++;
                }
            }
            else
            {
                // Return from Prize or gacha select moves over SCALECNT steps toward the initial
                // distance. Rotation moves from the stored target back toward the stored old
                // rotation by iCnt / SCALECNT (3 of 6 is halfway), then is set to CAMERAROTEX and
                // CAMERAROTEY.
                int SCALECNT = 6;
                CSoundMan.Play("SE_c_0008");
                while (SCALECNT >= iCnt)
                {
                    yield return new WaitForEndOfFrame();
                    fAddScaling = (CMenuMan.Instance.ViewController.m_cameraDistance_Initial - CMenuMan.Instance.ViewController.GetCameraDistance()) / 2f;
                    CMenuMan.Instance.ViewController.GetCameraCv(out vCameraCv);
                    vAddPos = (m_vInitPos - vCameraCv) / 2f;
                    CMenuMan.Instance.ViewController.AddLength(fAddScaling);
                    CMenuMan.Instance.ViewController.SetCameraCv(vCameraCv + vAddPos);
                    iCnt++;

                    var zoomParam = GameObject.Find("Hometown_Prize").transform.FindChild("ZoomPoint").GetComponent<CCameraParam>();
                    float newRotateVectorX = zoomParam.fTargetXRotate + (zoomParam.fOldXRotate - zoomParam.fTargetXRotate) * (1f * iCnt / SCALECNT);
                    float newRotateVectorY = zoomParam.fTargetYRotate + (zoomParam.fOldYRotate - zoomParam.fTargetYRotate) * (1f * iCnt / SCALECNT);
                    CMenuMan.Instance.ViewController.SetTargetRotateVector(newRotateVectorX, newRotateVectorY);
                }
                CHomeTown_Prize.s_instance.OnHometownSect();
                CMenuMan.Instance.ViewController.SetRotateVector( CAMERAROTEX , CAMERAROTEY );
                CMenuMan.Instance.ViewController.SetTargetRotateVector(CAMERAROTEX, CAMERAROTEY);
                CMenuMan.Instance.ViewController.InitCamera();
            }
            // The final snap removes the gap the halving steps leave.
            CMenuMan.Instance.ViewController.SetCameraCv(m_vInitPos);
        }

        public void RetrunFromRanking()
        {
            // Removes the view's delegates from the shared header buttons and turns the help and
            // home buttons back on before closing.
            CMenuMan.Header.RootObj.SetActive(false);
            RemoveButtonEvent(CMenuMan.Header.BackButtonUI, m_delRetrunRanking);
            RemoveButtonEvent(CMenuMan.Header.HelpButtonUI, m_delHelpRanking);
            CMenuMan.Header.HelpButton.SetActive(true);
            CMenuMan.Header.HomeButton.SetActive(true);
            CHomeRanking.RankingClose();
            DispHomeTownUI(true);
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            m_bRankingMode = false;
        }

        public void ReturnFromGodRanking()
        {
            // Same restore steps as RetrunFromRanking, using the god-rank delegates.
            CMenuMan.Header.RootObj.SetActive(false);
            RemoveButtonEvent(CMenuMan.Header.BackButtonUI, m_cGodRankRanking.delRetrunGodRanking);
            RemoveButtonEvent(CMenuMan.Header.HelpButtonUI, m_cGodRankRanking.delHelpGodRanking);
            CMenuMan.Header.HelpButton.SetActive(true);
            CMenuMan.Header.HomeButton.SetActive(true);
            CUIGodRankRanking.RankingClose();
            DispHomeTownUI(true);
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            m_bGodRankingMode = false;
        }

        private void RemoveButtonEvent(UIButton bt, EventDelegate del)
        {
            if (bt.onClick.Contains(del))
            {
                bt.onClick.Remove(del);
            }
        }

        public void HelpFromRanking()
        {
            CTutorial.Instance.StartPlaymakerFSM(DAILYRANKING_HELP_NAME , null);
        }

        public void HelpFromGodRanking()
        {
            CTutorial.Instance.StartPlaymakerFSM(GODRANKRANKING_HELP_NAME, null);
        }

        /// <summary>
        /// Maps a facility object to its plate by name, records selectability in the matching
        /// m_NoSelect flag and relabels a plate that is not selectable. Unknown names are logged
        /// and ignored. ePlate then sets which plate children show, and SettingSelect tints the
        /// model.
        /// </summary>
        private void SelectPreparation(GameObject oFacility, bool bSelect, bool bNewIcon = false, eFACILITYPLATETYPE ePlate = eFACILITYPLATETYPE.ANOTHER)
        {
            Transform tPlate;
            switch (oFacility.name)
            {
                case "Hometown_Castle":
                    tPlate = m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Castle");
                    m_NoSelectCastle = !bSelect;
                    if (!bSelect)
                    {
                        tPlate.FindChild("Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 23 );
                    }
                    break;
                case "Hometown_Facility":
                    tPlate = m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Facility");
                    m_NoSelectTroops = !bSelect;
                    if (!bSelect)
                    {
                        tPlate.FindChild("Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 23 ); ;
                    }
                    break;
                case "Hometown_Library":
                    tPlate = m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Library");
                    m_NoSelectCollection = !bSelect;
                    if (!bSelect)
                    {
                        tPlate.FindChild("Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 23 ); ;
                    }
                    break;
                case "Hometown_Tank":
                    tPlate = m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Tank");
                    m_NoSelectTank = !bSelect;
                    if (!bSelect)
                    {
                        tPlate.FindChild("Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 289).Replace("\n", string.Empty);
                    }
                    break;
                case "Hometown_Spring":
                    tPlate = m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Spring");
                    m_NoSelectCommunity = !bSelect;
                    if (!bSelect)
                    {
                        tPlate.FindChild("Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 23 ); ;
                    }
                    break;
                case "Hometown_Temple":
                    tPlate = m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Temple");
                    m_NoSelectCraft = !bSelect;
                    if (!bSelect)
                    {
                        tPlate.FindChild("Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 23 ); ;
                    }
                    break;
                case "Hometown_Gate":
                    tPlate = m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Gate");
                    m_NoSelectBattle = !bSelect;
                    if (!bSelect)
                    {
                        tPlate.FindChild("Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 23 ); ;
                    }
                    break;
                case "Hometown_Prize":
                    tPlate = m_oUI_HomeTown.transform.FindChild("UI_NamePlate_Prize");
                    m_NoSelectPrize = !bSelect;
                    if (!bSelect)
                    {
                        tPlate.FindChild("Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 336);
                    }
                    break;
                default:
                    tPlate = null;
                    Debug.Log("DefaultValue = " + oFacility.name);
                    return;
            }

            // NAME and ANOTHER show the plate with the New badge and the Sprite following the
            // arguments. OPENCONDITION shows only the condition sprite, and NONE hides the plate.
            switch (ePlate)
            {
                case eFACILITYPLATETYPE.NAME:
                case eFACILITYPLATETYPE.ANOTHER:
                    tPlate.FindChild("New").gameObject.SetActive(bNewIcon);
                    tPlate.gameObject.SetActive(true);
                    tPlate.FindChild("OpenConditionSprite").gameObject.SetActive(false);
                    tPlate.FindChild("Sprite").gameObject.SetActive(bSelect);
                    break;
                case eFACILITYPLATETYPE.NONE:
                    tPlate.gameObject.SetActive(false);
                    break;
                case eFACILITYPLATETYPE.OPENCONDITION:
                    tPlate.FindChild("New").gameObject.SetActive(false);
                    tPlate.gameObject.SetActive(true);
                    tPlate.FindChild("OpenConditionSprite").gameObject.SetActive(true);
                    tPlate.FindChild("Sprite").gameObject.SetActive(false);
                    break;
                // WAIT uses the MODE_NAME 23 label for every facility, which replaces the specific
                // Tank and Prize labels set above.
                case eFACILITYPLATETYPE.WAIT:
                    tPlate.FindChild("New").gameObject.SetActive(false);
                    tPlate.gameObject.SetActive(true);
                    tPlate.FindChild("OpenConditionSprite").gameObject.SetActive(false);
                    tPlate.FindChild("Sprite").gameObject.SetActive(false);
                    tPlate.FindChild("Name").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.MODE_NAME, 23 );
                    break;
            }
            // Info follows bSelect even for NONE, where the plate itself is already inactive.
            tPlate.FindChild("Info").gameObject.SetActive(bSelect);
            SettingSelect(oFacility, !bSelect, tPlate);
        }

        /// <summary>
        /// Tints a facility grey when it is not selectable and white when it is. Reading
        /// Renderer.materials gives each renderer its own material instances, so one facility's
        /// tint does not reach others that share a material.
        /// </summary>
        private void SettingSelect(GameObject oFacility, bool bNoSelect, Transform tUI)
        {
            Color color;
            if (bNoSelect)
            {
                color = Color.gray;
            }
            else
            {
                color = Color.white;
            }
            switch (oFacility.name)
            {
                case "Hometown_Tank":
                    // At tutorial state 49 the Tank stays white and its C_100p part is shown even
                    // when not selectable. Otherwise C_ parts are hidden while it is not
                    // selectable.
                    if( CCLConnect.Instance.m_iTutorialState == 49 )
                    {
                        color = Color.white;
                    }
                    int iChild = 0;
                    while (iChild < oFacility.transform.childCount)
                    {
                        Transform child = oFacility.transform.GetChild(iChild);
                        if (child.childCount != 0)
                        {
                            for( int i=0; i<child.GetChild(0).childCount; i++ )
                            {
                                Transform grandChild = child.GetChild(0).GetChild(i);
                                if ( bNoSelect && grandChild.name.Contains("C_"))
                                {
                                    grandChild.gameObject.SetActive(false);
                                }
                                if( grandChild.name.Contains("C_100p") && CCLConnect.Instance.m_iTutorialState == 49 )
                                {
                                    grandChild.gameObject.SetActive( true );
                                }

                                MeshRenderer cGrandChildRenderer = grandChild.GetComponent<MeshRenderer>();
                                if (cGrandChildRenderer != null)
                                {
                                    Material[] materials = cGrandChildRenderer.materials;
                                    foreach (Material material in materials)
                                    {
                                        material.color = color;
                                    }
                                }
                            }
                        }
                        iChild++;
                    }
                    break;
                // The Gate model gets no tint or child toggling; only its collider is disabled
                // below.
                case "Hometown_Gate":
                    break;
                default:
                    MeshRenderer cRenderer = oFacility.GetComponent<MeshRenderer>();
                    if (cRenderer != null)
                    {
                        Material[] materials = cRenderer.materials;
                        foreach (Material material in materials)
                        {
                            material.color = color;
                        }
                    }
                    for (int k = 0; k < oFacility.transform.childCount; k++)
                    {
                        Transform child = oFacility.transform.GetChild(k);
                        MeshRenderer cChildRenderer = child.GetComponent<MeshRenderer>();
                        // Children with "Mesh" in their name are tinted. Other children are shown
                        // or hidden with selectability, except PrizeExchangeEffect.
                        if (child.name.IndexOf("Mesh") != -1 && cChildRenderer != null)
                        {
                            Material[] materials = cChildRenderer.materials;
                            foreach (Material material in materials)
                            {
                                material.color = color;
                            }
                        }
                        else if (child.name != "PrizeExchangeEffect")
                        {
                            child.gameObject.SetActive(!bNoSelect);
                        }
                    }
                    break;
            }
            // Every branch ends by disabling the facility's own collider, so taps only reach the
            // plate colliders.
            oFacility.GetComponent<Collider>().enabled = false;
        }

        private IEnumerator CoMoveScaling(Vector3 endVec, int cnt)
        {
            // Waits for m_bWait to clear, then moves the camera toward endVec over cnt frames,
            // halving the remaining offset each frame. Example: an offset of 80 goes to 40, 20,
            // 10, leaving about 0.08 after 10 steps before the final snap.
            m_bCoroutine = true;
            m_cCameraCore.SetCameraCanMoveFlag(false);
            while (m_bWait)
            {
                yield return null;
            }

            if (m_bConnectError)
            {
                m_bConnectError = false;
                m_bCoroutine = false;
                yield break;
            }

            if (m_sHitName != "UI_NamePlate_Gate" || m_sHitName != "UI_NamePlate_Temple" || m_sHitName != "UI_NamePlate_Tank" || m_sHitName != "UI_NamePlate_Prize" || m_sHitName != "UI_NamePlate_Library")
            {
                m_cMotionBlur.enabled = true;
            }
            DispHomeTownNameUI(false);
            m_MoveTarget = endVec;

            // Gate zooms to 150 and sets field effect quality from the saved option, using middle
            // quality for unknown values.
            if (m_sHitName == "UI_NamePlate_Gate")
            {
                m_cCameraCore.SetCameraCanMoveFlag(false);
                m_cCameraCore.SetCameraDistanceMin(150f);
                switch (CLocalSaveData.m_SaveData.Option.Effect)
                {
                    case COption.eLEVEL.HIGHLEVEL:
                        CRenderManager.FieldEffect.SetEffectQuality_High();
                        break;
                    case COption.eLEVEL.MIDLEVEL:
                        CRenderManager.FieldEffect.SetEffectQuality_Middle();
                        break;
                    case COption.eLEVEL.LOWLEVEL:
                        CRenderManager.FieldEffect.SetEffectQuality_Low();
                        break;
                    default:
                        CRenderManager.FieldEffect.SetEffectQuality_Middle();
                        break;
                }
            }
            else if (m_sHitName == "UI_NamePlate_Temple" || m_sHitName == "UI_NamePlate_Library" || m_sHitName == "UI_NamePlate_Castle" || m_sHitName == "UI_NamePlate_Spring")
            {
                // Temple, Library, Castle and Spring share the 150 limit; Tank and Prize read
                // theirs from their ZoomPoint's CCameraParam.
                m_cCameraCore.SetCameraDistanceMin(150f);
            }
            else if (m_sHitName == "UI_NamePlate_Tank")
            {
                m_cCameraCore.SetCameraDistanceMin(CMenuMan.Instance.HomeTown.transform.Find("Hometown_Tank").transform.FindChild("ZoomPoint").GetComponent<CCameraParam>().fCameraDistance);
                m_cCameraCore.SetDisableCameraAutoMove(true);
            }
            else if (m_sHitName == "UI_NamePlate_Prize")
            {
                m_cCameraCore.SetCameraDistanceMin(CMenuMan.Instance.HomeTown.transform.Find("Hometown_Prize").transform.FindChild("ZoomPoint").GetComponent<CCameraParam>().fCameraDistance);
                CSect_Prize.ChangeTextureMipMap(-3f);

                // Stores the current rotation as the old rotation, so CoCameraReturnAct can rotate
                // back to it later.
                CMenuMan.Instance.HomeTown.transform.Find("Hometown_Prize").transform.FindChild("ZoomPoint").GetComponent<CCameraParam>().fOldXRotate = m_cCameraCore.GetRotateVector().x;
                CMenuMan.Instance.HomeTown.transform.Find("Hometown_Prize").transform.FindChild("ZoomPoint").GetComponent<CCameraParam>().fOldYRotate = m_cCameraCore.GetRotateVector().y;
            }
            else
            {
                // Any other plate zooms to 60 and fades out below, so FadeComp finishes its move.
                m_cCameraCore.SetCameraDistanceMin(60f);
            }
            int moveCnt = 0;
            CSoundMan.Play("SE_c_0007");

            if (m_sHitName != "UI_NamePlate_Gate" && m_sHitName != "UI_NamePlate_Temple" && m_sHitName != "UI_NamePlate_Tank" && m_sHitName != "UI_NamePlate_Prize" && m_sHitName != "UI_NamePlate_Library" && m_sHitName != "UI_NamePlate_Castle" && m_sHitName != "UI_NamePlate_Spring")
            {
                // The fade manager is given this object and the method name FadeComp, which runs
                // when the fade-out completes.
                CFadeManager.FadeOut( FADETIME, base.gameObject, "FadeComp" );
            }
            while (moveCnt < cnt)
            {
                m_cCameraCore.GetCameraCv(out Vector3 cameraCV);
                Vector3 vDistance = (endVec - cameraCV) / 2f;
                m_cCameraCore.GetCameraCv(out cameraCV);
                m_cCameraCore.SetCameraCv(cameraCV + vDistance);
                // The distance also halves toward the new minimum each step: from 400 with minimum
                // 150, 275, then 212.5.
                float fAddScaling = (m_cCameraCore.GetCameraDistanceMin() - m_cCameraCore.GetCameraDistance()) / 2f;
                m_cCameraCore.AddLength(fAddScaling);

                moveCnt++;

                if (m_sHitName == "UI_NamePlate_Prize")
                {
                    var param = CMenuMan.Instance.HomeTown.transform.Find("Hometown_Prize").transform.FindChild("ZoomPoint").GetComponent<CCameraParam>();
                    // Prize rotation moves from the old rotation to the target by moveCnt / cnt
                    // and reaches the target on the last step.
                    float newRotateVectorX = param.fOldXRotate + (param.fTargetXRotate - param.fOldXRotate) * ( 1f * moveCnt / cnt );
                    float newRotateVectorY = param.fOldYRotate + (param.fTargetYRotate - param.fOldYRotate) * (1f * moveCnt / cnt);
                    m_cCameraCore.SetTargetRotateVector(newRotateVectorX, newRotateVectorY);
                }
            
                yield return new WaitForEndOfFrame();
            }
            // The listed plates mark the jump here; other plates get it from FadeComp.
            if (m_sHitName == "UI_NamePlate_Gate" || m_sHitName == "UI_NamePlate_Temple" || m_sHitName == "UI_NamePlate_Tank" || m_sHitName == "UI_NamePlate_Prize" || m_sHitName == "UI_NamePlate_Library" || m_sHitName == "UI_NamePlate_Castle" || m_sHitName == "UI_NamePlate_Spring")
            {
                m_cMotionBlur.enabled = false;
                m_bJump = true;
            }
            m_bCoroutine = false;
            m_cCameraCore.SetCameraCv(m_MoveTarget);
        }

        private void FadeComp()
        {
            // Finishes a fade-out zoom. The listed plates keep the 150 limit; any other hit
            // restores maximum distance and the base minimum from Awake before recentring.
            m_cMotionBlur.enabled = false;
            m_bJump = true;
            if (m_sHitName == "UI_NamePlate_Gate" || m_sHitName == "UI_NamePlate_Temple" || m_sHitName == "UI_NamePlate_Tank" || m_sHitName == "UI_NamePlate_Prize" || m_sHitName == "UI_NamePlate_Library" || m_sHitName == "UI_NamePlate_Castle" || m_sHitName == "UI_NamePlate_Spring")
            {
                m_cCameraCore.SetCameraDistanceMin(150f);
            }
            else
            {
                m_cCameraCore.SetCameraDistance(m_cCameraCore.GetCameraDistanceMax());
                m_cCameraCore.SetCameraDistanceMin(m_fCameralng_MinBase);
            }
            m_cCameraCore.SetCameraCv(m_vInitPos);
        }

        /// <summary>
        /// Plate display modes used by SelectPreparation: NAME and ANOTHER show the plate,
        /// OPENCONDITION shows the condition sprite, WAIT shows a grey waiting label, and NONE
        /// hides the plate.
        /// </summary>
        private enum eFACILITYPLATETYPE
        {
            NAME,
            OPENCONDITION,
            WAIT,
            NONE,
            ANOTHER
        }

        /// <summary>
        /// Groups the god-rank header widgets, the connection flag and the back and help delegates,
        /// so that state stays apart from the daily ranking fields.
        /// </summary>
        public class CGodRankRanking
        {
            public CRankingButton cRankingButton;

            public bool bGodRankingConnect;

            public EventDelegate delRetrunGodRanking;

            public EventDelegate delHelpGodRanking;

            public CUIGodRankIcon cGodRankIcon;

            public CGodRankRanking()
            {
                cRankingButton = new CRankingButton();
                bGodRankingConnect = false;
                delRetrunGodRanking = null;
                delHelpGodRanking = null;
                cGodRankIcon = null;
            }
        }

        /// <summary>
        /// Header widgets for one ranking plus its last two ranks. NowRank moves to OldRank on each
        /// update, and an OldRank of 0 or less hides the difference.
        /// </summary>
        public class CRankingButton
        {
            public UILabel lRankingNow;

            public UILabel lRankingDifference;

            public int OldRank;

            public int NowRank;

            public UISprite spRankingArrowIcon;

            public CRankingButton()
            {
            }
        }
    }
}
