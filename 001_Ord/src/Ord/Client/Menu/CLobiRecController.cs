/*
 * Drives in-game video recording through the LobiRecBridge SDK wrapper and attaches searchable
 * metadata to each video. One scene object, found by name through Instance, owns the record button
 * and option panel through LobiRecButton. It keeps panel choices in the _Temp flags until the
 * player confirms, then starts capture either at once (all-play mode) or around battles (battle
 * mode). Stopping a capture leads to the SDK post view, and the message sent when that view closes
 * decides whether a reward is requested. The nested MetaData gathers player, scene and battle
 * facts during a recording and turns them into a JSON-style meta string and a title.
 */
namespace Ord.Client.Menu
{
    using Kayac.Lobi.SDK;
    using Ord.Client;
    using Ord.Client.PlayerData;
    using Ord.Client.Render.UI.SharePanel;
    using Ord.Common;
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using UnityEngine;

    public class CLobiRecController : MonoBehaviour
    {
        /// <summary>
        /// When set, PresentLobiPost posts a fresh empty MetaData (meta "{}" and an empty title)
        /// instead of the data gathered during recording.
        /// </summary>
        private bool bDebug_ForceMeta;
        /// <summary>
        /// OnPushOffButton does nothing unless this is true.
        /// </summary>
        private bool bEnableOpenMenuButton = false;
        /// <summary>
        /// Master switch set by SetEnable, usually from LoadOptionData; OnBattleStart and
        /// OpenApprovalWindow check it.
        /// </summary>
        private bool bEnable;
        /// <summary>
        /// Pending choices edited in the option panel and drawn by LobiRecButton.RefleshButton.
        /// They become the live modes only in OnStartButton, and OnCancelButton and Initialize
        /// reset them from the live modes.
        /// </summary>
        public bool bRecAll_Temp;
        public bool bRecBattle_Temp;
        public bool bRecVoice_Temp;
        /// <summary>
        /// Committed modes: all-play capture starts in OnStartButton, battle capture in
        /// OnBattleStart, and the voice mode decides mic input in StartCapturing.
        /// </summary>
        private bool bRecAll;
        private bool bRecBattle;
        private bool bRecVoice;
        /// <summary>
        /// True only between a successful StartCapturing and the next StopCapturing.
        /// </summary>
        private bool bRecNow;
        /// <summary>
        /// Seconds since capture started, added up in Update and shown as the on-screen timer.
        /// </summary>
        private float fPassedTime;
        /// <summary>
        /// Keeps the post view from opening for the current recording; StartCapturing clears it.
        /// </summary>
        private bool bNoPost;
        /// <summary>
        /// Set when backgrounding stopped an all-play recording, so the post view opens when the
        /// app returns.
        /// </summary>
        private bool bWaitForeground;
        /// <summary>
        /// Filled lazily by Instance.
        /// </summary>
        private static CLobiRecController s_instance = null;
        private GameObject gRoot;
        private GameObject gUIRec;
        private LobiRecButton cUIRec;
        private GameObject gUIRecButton;
        private GameObject gUIRecButtonOn;
        private GameObject gUIRecButtonOff;
        /// <summary>
        /// Replaced at every StartCapturing, so facts about a video must be added through Meta
        /// after capture has started.
        /// </summary>
        private MetaData m_cMetaData;
        /// <summary>
        /// Holds the caller's callback while the approval window is open; onCloseApproval runs it
        /// once and then clears it.
        /// </summary>
        private Action onCloseApprovalAction;

        /// <summary>
        /// These six setters change only the pending _Temp flags; nothing starts until
        /// OnStartButton commits them.
        /// </summary>
        public void AllRecOff()
        {
            this.bRecAll_Temp = false;
        }

        public void AllRecOn()
        {
            this.bRecAll_Temp = true;
        }

        public void BattleRecOff()
        {
            this.bRecBattle_Temp = false;
        }

        public void BattleRecOn()
        {
            this.bRecBattle_Temp = true;
        }

        public void CastOff()
        {
            this.bRecVoice_Temp = false;
        }

        public void CastOn()
        {
            this.bRecVoice_Temp = true;
        }

        private void CloseOptionView()
        {
            this.cUIRec.CloseOptionView();
        }

        public void CloseFreeRecordButton()
        {
            this.gUIRecButton.SetActive(false);
            this.gRoot.SetActive(false);
        }

        /// <summary>
        /// The SDK delivers the post-view close message here by method name, as registered in
        /// PresentLobiPost. The lazy group captures the text between "try_post":" and the next ","
        /// so the value must be followed by another key. For example, {"try_post":"1","x":...}
        /// yields "1" and triggers the reward request, while no match yields an empty value and
        /// nothing happens.
        /// </summary>
        private void DismissingPostVideoViewCallback(string message)
        {
            CLogMan.Log(message);
            string pattern = "\"try_post\":\"(?<target>.*?)\",";
            Match match = new Regex(pattern).Match(message);
            CLogMan.Log("TryPost:" + match.Groups["target"].Value);
            if (match.Groups["target"].Value == "1")
            {
                this.RequestLobiReward();
            }
        }

        /// <summary>
        /// Stops a running recording without showing the post view; it does nothing when no
        /// recording is running.
        /// </summary>
        public void ForceQuit()
        {
            if (this.bRecNow)
            {
                this.bNoPost = true;
                this.StopCapturing();
            }
        }

        /// <summary>
        /// Resets the pending options to the committed ones and looks up the UI objects only on the
        /// first call, while gUIRec is still null. It then redraws the panel toggles. It must run
        /// before any method that touches the button objects; Instance runs it on first access.
        /// </summary>
        public void Initialize()
        {
            this.bRecAll_Temp = this.bRecAll;
            this.bRecBattle_Temp = this.bRecBattle;
            this.bRecVoice_Temp = this.bRecVoice;
            if (this.gUIRec == null)
            {
                this.gRoot = CMenuMan.Instance.GetGUIParts("SharePartsPanel/LobiRec");
                this.gUIRec = CMenuMan.Instance.GetGUIParts("SharePartsPanel/LobiRec/UI_Rec");
                this.cUIRec = this.gUIRec.GetComponent<LobiRecButton>();
                // The LobiRecButton stores this controller and binds its panel buttons to it,
                // which RefleshButton needs before it can read the _Temp flags.
                this.cUIRec.Initialize(base.GetComponent<CLobiRecController>());
                this.gUIRecButton = this.gUIRec.transform.FindChild("Rec_Button").gameObject;
                this.gUIRecButtonOn = this.gUIRecButton.transform.FindChild("Rec_On").gameObject;
                this.gUIRecButtonOff = this.gUIRecButton.transform.FindChild("Rec_Off").gameObject;
            }
            this.cUIRec.RefleshButton();
        }

        /// <summary>
        /// Discards any earlier metadata; it runs on first Instance access and at every
        /// StartCapturing.
        /// </summary>
        private void InitializeMetaData()
        {
            this.m_cMetaData = new MetaData();
            CLogMan.Log("InitializeMetaData");
        }

        /// <summary>
        /// EventDelegate.Set replaces the click lists, so repeated calls do not stack handlers. The
        /// idle state shows the Off face and hides the On face.
        /// </summary>
        private void InitRecButton()
        {
            EventDelegate.Set(this.gUIRecButtonOn.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnPushOnButton));
            EventDelegate.Set(this.gUIRecButtonOff.GetComponent<UIButton>().onClick, new EventDelegate.Callback(this.OnPushOffButton));
            this.gUIRecButtonOn.SetActive(false);
            this.gUIRecButtonOff.SetActive(true);
        }

        public bool IsSupported()
        {
            return LobiRecBridge.IsSupported();
        }

        /// <summary>
        /// Only a stored LobiRecMode of 1 enables recording; any other value disables it.
        /// </summary>
        public void LoadOptionData()
        {
            CLocalSaveData.Load(CLocalSaveData.eDATATYPE.SNS);
            if (CLocalSaveData.m_SaveData.SNS.LobiRecMode == 1)
            {
                this.SetEnable(true);
            }
            else
            {
                this.SetEnable(false);
            }
        }

        /// <summary>
        /// Unity passes true when the app goes to the background and false when it returns.
        /// Backgrounding always stops a running capture. In all-play mode the post view is put off
        /// until the return. In battle mode the video is marked as not to be posted, and because
        /// bWaitForeground stays false nothing opens on return; OnBattleEnd then also finds bRecNow
        /// false.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                if (this.bRecNow)
                {
                    this.StopCapturing();
                    if (this.bRecAll)
                    {
                        this.bWaitForeground = true;
                    }
                    else if (this.bRecBattle)
                    {
                        this.bNoPost = true;
                    }
                }
            }
            else
            {
                CLogMan.Log("バックグランドから復帰したよ");
                // Only an all-play recording stopped by backgrounding reaches the post view here.
                // Both flags are cleared, so a later resume does nothing.
                if (this.bWaitForeground)
                {
                    if (!this.bNoPost)
                    {
                        this.PresentLobiPost();
                    }
                    this.bNoPost = false;
                    this.bWaitForeground = false;
                }
            }
        }

        /// <summary>
        /// Only a battle capture that is still running is stopped and offered for posting. A
        /// capture already stopped by backgrounding or ForceQuit is skipped.
        /// </summary>
        public void OnBattleEnd()
        {
            if (this.bRecNow && this.bRecBattle)
            {
                this.StopCapturing();
                this.PresentLobiPost();
            }
        }

        /// <summary>
        /// StartCapturing may still only log and return when the device is unsupported.
        /// </summary>
        public void OnBattleStart()
        {
            if (this.bEnable && this.bRecBattle)
            {
                this.StartCapturing();
            }
        }

        /// <summary>
        /// Throws away the panel edits by restoring the committed values.
        /// </summary>
        public void OnCancelButton()
        {
            this.bRecAll_Temp = this.bRecAll;
            this.bRecBattle_Temp = this.bRecBattle;
            this.bRecVoice_Temp = this.bRecVoice;
            this.CloseOptionView();
        }

        public void OnClickWatchVideoButton()
        {
            this.OpenMovieList();
        }

        /// <summary>
        /// Copies the approval window's battle and voice choices into the committed modes, then
        /// runs the stored callback once.
        /// </summary>
        private void onCloseApproval()
        {
            this.bRecBattle = CUIRecApproval.Instance.GetOptionRecBattle();
            this.bRecVoice = CUIRecApproval.Instance.GetOptionRecVoice();
            if (this.onCloseApprovalAction != null)
            {
                this.onCloseApprovalAction();
                this.onCloseApprovalAction = null;
            }
        }

        /// <summary>
        /// Opens the option panel only when bEnableOpenMenuButton is set and the current section's
        /// type name is the hometown section. Anywhere else the press is ignored.
        /// </summary>
        private void OnPushOffButton()
        {
            if (this.bEnableOpenMenuButton)
            {
                CLogMan.Log("Push OffButton");
                if (CMenuMan.Instance.CurrentSect.ToString() == "Ord.Client.Menu.CSect_HomeTown")
                {
                    this.OpenOptionView();
                }
            }
        }

        /// <summary>
        /// In all-play mode the On face works as a stop button: it stops the capture and opens the
        /// post view. During a battle-mode capture the press does nothing, so that recording ends
        /// only through OnBattleEnd, pausing or ForceQuit.
        /// </summary>
        private void OnPushOnButton()
        {
            CLogMan.Log("Push OnButton");
            CLogMan.Log("bRecNow:" + this.bRecNow);
            if (this.bRecNow && this.bRecAll)
            {
                this.StopCapturing();
                this.PresentLobiPost();
            }
        }

        /// <summary>
        /// Commits the panel choices. Only all-play mode starts capture here; battle mode waits for
        /// OnBattleStart.
        /// </summary>
        public void OnStartButton()
        {
            this.bRecAll = this.bRecAll_Temp;
            this.bRecBattle = this.bRecBattle_Temp;
            this.bRecVoice = this.bRecVoice_Temp;
            CLogMan.Log("OptionYes");
            if (this.bRecAll)
            {
                this.StartCapturing();
            }
            this.CloseOptionView();
        }

        public void OnTestButton()
        {
            this.OpenMovieList();
        }

        /// <summary>
        /// When recording is disabled, battle recording is forced off and onClickOk runs at once.
        /// Otherwise onClickOk runs only after the approval window closes, through onCloseApproval.
        /// A second call while the window is open replaces the stored callback.
        /// </summary>
        public void OpenApprovalWindow(Action onClickOk = null)
        {
            if (!this.bEnable)
            {
                this.bRecBattle = false;
                if (onClickOk != null)
                {
                    onClickOk();
                }
            }
            else
            {
                this.onCloseApprovalAction = onClickOk;
                CUIRecApproval.Instance.OpenWindow(new Action(this.onCloseApproval));
            }
        }

        /// <summary>
        /// Shows the record button in its idle state; Initialize must already have found the button
        /// objects.
        /// </summary>
        public void OpenFreeRecordButton()
        {
            this.gUIRecButton.SetActive(true);
            this.gRoot.SetActive(true);
            this.InitRecButton();
        }

        private void OpenMovieList()
        {
            CLogMan.Log("OpenMovieList");
            LobiRecBridge.PresentLobiPlay();
        }

        /// <summary>
        /// metaText is passed to the video list as its search filter; OnTestButton builds one with
        /// MetaData.
        /// </summary>
        public void OpenMovieList_MetaSearch(string metaText)
        {
            CLogMan.Log("Search:" + metaText);
            LobiRecBridge.PresentLobiPlay(string.Empty, string.Empty, false, metaText);
        }

        /// <summary>
        /// Builds a search filter from the quest name plus a Victory result. For example, quest "Q"
        /// gives {"result":["Victory"],"quest":"Q"}, because result is written before quest.
        /// </summary>
        private void OpenMovieList_QuestSearch(string questName)
        {
            MetaData data = new MetaData();
            data.SetQuestName(questName);
            data.SetBattleResult(eBattleResult.VICTORY);
            string str = data.BuildMetaString();
            LobiRecBridge.PresentLobiPlay(string.Empty, string.Empty, false, str);
        }

        private void OpenOptionView()
        {
            this.cUIRec.OpenOptionView();
        }

        public void PresentLobiPlay()
        {
            LobiRecBridge.PresentLobiPlay();
        }

        /// <summary>
        /// Registers this GameObject's name and the callback's method name with the SDK so the
        /// close message reaches DismissingPostVideoViewCallback; renaming either one breaks that
        /// link. m_cMetaData must not be null here, and Instance and StartCapturing make sure of
        /// that.
        /// </summary>
        public void PresentLobiPost()
        {
            LobiRecBridge.RegisterDismissingPostVideoViewNotification(base.name, "DismissingPostVideoViewCallback");
            string metaString;
            string titleString;
            if (this.bDebug_ForceMeta)
            {
                MetaData data = new MetaData();
                metaString = data.BuildMetaString();
                titleString = data.BuildTitleString();
            }
            else
            {
                metaString = this.m_cMetaData.BuildMetaString();
                titleString = this.m_cMetaData.BuildTitleString();
            }
            CLogMan.Log(metaString);
            LobiRecBridge.PresentLobiPost(titleString, string.Empty, 0L, string.Empty, metaString);
        }

        /// <summary>
        /// The reward request is sent only when CCLConnect.Instance.IsOnline2 is false.
        /// </summary>
        private void RequestLobiReward()
        {
            CLogMan.Log("RequestLobiReward");
            if (!CCLConnect.Instance.IsOnline2)
            {
                CCLConnect.Instance.RequestLobiReward();
            }
        }

        /// <summary>
        /// Only on Android: shows a yes/no window built from texts 378, 382 and 383 of the
        /// common-window table, and opens the quest search only on yes. On other platforms the call
        /// does nothing.
        /// </summary>
        public void Select_SearchQuest(string questName)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                string text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 378);
                string strYesText = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 382);
                string strNoText = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 383);
                CUIYesNoOkWindow.Instance.OpenYesNo(text, delegate (bool state) {
                    if (state)
                    {
                        this.OpenMovieList_QuestSearch(questName);
                    }
                }, strYesText, strNoText);
            }
        }

        /// <summary>
        /// Enabling shows the record button. Disabling clears the battle and voice modes but leaves
        /// bRecAll and any running capture as they are.
        /// </summary>
        public void SetEnable(bool enable)
        {
            this.bEnable = enable;
            if (this.bEnable)
            {
                this.OpenFreeRecordButton();
            }
            if (!this.bEnable)
            {
                this.bRecBattle = false;
                this.bRecVoice = false;
            }
        }

        /// <summary>
        /// Metadata is reset before the support check, so even an unsupported device gets a fresh
        /// MetaData. On such a device only a log line is written and bRecNow stays false.
        /// </summary>
        public void StartCapturing()
        {
            this.InitializeMetaData();
            if (!this.IsSupported())
            {
                CLogMan.Log("録画に対応してない環境です");
            }
            else
            {
                // Seeds the new metadata with the login player id, the profile user id, and the
                // god-level text looked up by the profile's GodLevel.
                this.Meta.SetPlayerID(CCLConnect.Instance.LoginPlayerID);
                CProfileDetail detail = new CProfileDetail();
                detail.SetPacket(CCLConnect.Listener.PlayerData);
                int userID = detail.UserID;
                this.Meta.SetUserID(userID);
                int godLevel = detail.GodLevel;
                this.Meta.SetGodRank(TextManager.Instance.GetText(eTEXT.GOD_LEVEL, godLevel));
                // Resetting these for each recording keeps a no-post or deferred-post flag from an
                // earlier capture from carrying over.
                this.bRecNow = true;
                this.bNoPost = false;
                this.bWaitForeground = false;
                this.fPassedTime = 0f;
                this.cUIRec.ViewTimer();
                // The capture frame setting 2 and game sound volume 0.2 are applied before every
                // start. The mic is enabled at full volume only when voice mode is committed.
                LobiRecBridge.SetCapturePerFrame(2);
                LobiRecBridge.SetGameSoundVolume(0.2f);
                if (this.bRecVoice)
                {
                    LobiRecBridge.SetMicVolume(1f);
                    LobiRecBridge.SetMicEnable(true);
                }
                else
                {
                    LobiRecBridge.SetMicEnable(false);
                }
                LobiRecBridge.StartCapturing();
                this.gUIRecButtonOn.SetActive(true);
                this.gUIRecButtonOff.SetActive(false);
            }
        }

        /// <summary>
        /// The mic is turned off even when nothing is recording. The rest runs only while bRecNow
        /// is true, so a second call does nothing more.
        /// </summary>
        private void StopCapturing()
        {
            LobiRecBridge.SetMicEnable(false);
            if (this.bRecNow)
            {
                this.bRecNow = false;
                LobiRecBridge.StopCapturing();
                this.gUIRecButtonOn.SetActive(false);
                this.gUIRecButtonOff.SetActive(true);
                this.cUIRec.HideTimer();
            }
        }

        /// <summary>
        /// Adds Time.deltaTime every frame while recording and pushes the total to the timer label;
        /// cUIRec is null before Initialize.
        /// </summary>
        private void Update()
        {
            if (this.bRecNow)
            {
                this.fPassedTime += Time.deltaTime;
                if (this.cUIRec != null)
                {
                    this.cUIRec.SetTime(this.fPassedTime);
                }
            }
        }

        /// <summary>
        /// Metadata of the current recording; callers add scene, battle and quest facts here. It is
        /// null until InitializeMetaData has run.
        /// </summary>
        public MetaData Meta
        {
            get
            {
                return this.m_cMetaData;
            }
        }

        /// <summary>
        /// On first use, finds the GameObject named "LobiRecController", caches its component and
        /// runs Initialize and InitializeMetaData once. While no such object exists it returns null
        /// without caching, so later calls try again.
        /// </summary>
        public static CLobiRecController Instance
        {
            get
            {
                if (s_instance == null)
                {
                    GameObject target = GameObject.Find("LobiRecController");
                    if (target == null)
                    {
                        return null;
                    }
                    s_instance = target.GetComponent<CLobiRecController>();
                    s_instance.Initialize();
                    s_instance.InitializeMetaData();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// Collects facts about one recording. Lists drop duplicates on add, and empty strings and
        /// -1 mark unset values. BuildMetaString leaves out every unset field.
        /// </summary>
        public class MetaData
        {
            private bool bSearchMode;
            private string PlayerID;
            private int UserID;
            private eLobiCategory Category = eLobiCategory.NONE;
            private eBattleResult BattleResult;
            private string ChapterName;
            private string QuestName;
            private string QuestScore;
            private string MapName;
            private int Rank;
            private int BattlePoint;
            private string GodRank;
            private List<string> SceneList;
            private List<string> FlagList;
            private List<string> PrizeNameList;
            private List<string> GachaNameList;
            private List<string> GachaModeList;
            private List<string> UnitNameList;

            public MetaData()
            {
                this.bSearchMode = false;
                this.UnitNameList = new List<string>();
                this.BattleResult = eBattleResult.NONE;
                this.ChapterName = string.Empty;
                this.QuestName = string.Empty;
                this.MapName = string.Empty;
                this.Rank = -1;
                this.QuestScore = string.Empty;
                this.BattlePoint = -1;
                this.GodRank = string.Empty;
                this.PrizeNameList = new List<string>();
                this.GachaNameList = new List<string>();
                this.GachaModeList = new List<string>();
                this.SceneList = new List<string>();
                this.FlagList = new List<string>();
                this.Category = eLobiCategory.NONE;
                this.PlayerID = string.Empty;
                this.UserID = -1;
            }

            /// <summary>
            /// Each Add method ignores a name that is already present, so list order is the order
            /// of first insertion.
            /// </summary>
            public void AddFlag(string name)
            {
                if (!this.FlagList.Contains(name))
                {
                    this.FlagList.Add(name);
                }
            }

            public void AddGachaMode(string name)
            {
                if (!this.GachaModeList.Contains(name))
                {
                    this.GachaModeList.Add(name);
                }
            }

            public void AddGachaName(string name)
            {
                if (!this.GachaNameList.Contains(name))
                {
                    this.GachaNameList.Add(name);
                }
            }

            public void AddPrizeName(string name)
            {
                if (!this.PrizeNameList.Contains(name))
                {
                    this.PrizeNameList.Add(name);
                }
            }

            private void AddScene(string name)
            {
                if (!this.SceneList.Contains(name))
                {
                    this.SceneList.Add(name);
                }
            }

            /// <summary>
            /// Records the category, where the last call wins, and adds its scene label once.
            /// Categories not listed here set Category but add no scene.
            /// </summary>
            public void AddScene(eLobiCategory eCategory)
            {
                this.Category = eCategory;
                switch (eCategory)
                {
                    case eLobiCategory.GODGAME:
                        this.AddScene("GODGAME");
                        break;

                    case eLobiCategory.GROUP:
                        this.AddScene("グループ");
                        break;

                    case eLobiCategory.EVENT:
                        this.AddScene("EVENTMODE");
                        break;

                    case eLobiCategory.STORYMODE:
                        this.AddScene("STORYMODE");
                        break;

                    case eLobiCategory.TANK:
                        this.AddScene("エナジータンク");
                        break;

                    case eLobiCategory.CRAFT:
                        this.AddScene("祭壇");
                        break;

                    case eLobiCategory.GACHA:
                        this.AddScene("クリキヨの庭");
                        break;
                }
            }

            /// <summary>
            /// Builds a JSON object by joining strings in a fixed key order. flag records whether a
            /// key has been written yet, so commas appear only between keys. Values are inserted
            /// exactly as given. Empty metadata gives "{}"; PlayerID "P1" outside search mode gives
            /// {"playerid":{"value":"P1","is_public":0}}.
            /// </summary>
            public string BuildMetaString()
            {
                bool flag = false;
                string str = "{";
                if (this.PlayerID != string.Empty)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"playerid\":";
                    // Search mode writes ids as one-element arrays, such as
                    // {"playerid":["TESTPL01"]} from OnTestButton2, so the string can serve as a
                    // search filter.
                    if (this.bSearchMode)
                    {
                        str = str + "[\"";
                        str = str + this.PlayerID;
                        str = str + "\"]";
                    }
                    else
                    {
                        str = str + "{";
                        str = str + "\"value\":";
                        str = str + "\"";
                        str = str + this.PlayerID;
                        str = str + "\"";
                        str = str + ",";
                        str = str + "\"is_public\":";
                        str = str + "0";
                        str = str + "}";
                    }
                    flag = true;
                }
                if (this.UserID != -1)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"userid\":";
                    if (this.bSearchMode)
                    {
                        str = str + "[\"";
                        str = str + this.UserID.ToString();
                        str = str + "\"]";
                    }
                    else
                    {
                        str = str + "{";
                        str = str + "\"value\":";
                        str = str + "\"";
                        str = str + this.UserID.ToString();
                        str = str + "\"";
                        str = str + ",";
                        str = str + "\"is_public\":";
                        str = str + "0";
                        str = str + "}";
                    }
                    flag = true;
                }
                // godrank is written only for the GODGAME category, even when GodRank was set for
                // another one.
                if (this.Category == eLobiCategory.GODGAME)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"godrank\":";
                    str = str + "\"";
                    str = str + this.GodRank;
                    str = str + "\"";
                    flag = true;
                }
                if (this.SceneList.Count > 0)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"scenes\":[";
                    for (int i = 0; i < this.SceneList.Count; i++)
                    {
                        if (i != 0)
                        {
                            str = str + ",";
                        }
                        str = str + "\"";
                        str = str + this.SceneList[i];
                        str = str + "\"";
                    }
                    str = str + "]";
                    flag = true;
                }
                if (this.UnitNameList.Count > 0)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"units\":[";
                    for (int j = 0; j < this.UnitNameList.Count; j++)
                    {
                        if (j != 0)
                        {
                            str = str + ",";
                        }
                        str = str + "\"";
                        str = str + this.UnitNameList[j];
                        str = str + "\"";
                    }
                    str = str + "]";
                    flag = true;
                }
                if (this.GachaNameList.Count > 0)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"gachanames\":[";
                    for (int k = 0; k < this.GachaNameList.Count; k++)
                    {
                        if (k != 0)
                        {
                            str = str + ",";
                        }
                        str = str + "\"";
                        str = str + this.GachaNameList[k];
                        str = str + "\"";
                    }
                    str = str + "]";
                    flag = true;
                }
                if (this.GachaModeList.Count > 0)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"gachamodes\":[";
                    for (int m = 0; m < this.GachaModeList.Count; m++)
                    {
                        if (m != 0)
                        {
                            str = str + ",";
                        }
                        str = str + "\"";
                        str = str + this.GachaModeList[m];
                        str = str + "\"";
                    }
                    str = str + "]";
                    flag = true;
                }
                if (this.PrizeNameList.Count > 0)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"prizes\":[";
                    for (int n = 0; n < this.PrizeNameList.Count; n++)
                    {
                        if (n != 0)
                        {
                            str = str + ",";
                        }
                        str = str + "\"";
                        str = str + this.PrizeNameList[n];
                        str = str + "\"";
                    }
                    str = str + "]";
                    flag = true;
                }
                // VICTORY gives ["Victory"], and PERFECT gives two entries: ["Perfect","Victory"].
                if (this.BattleResult != eBattleResult.NONE)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"result\":[";
                    str = str + "\"";
                    switch (this.BattleResult)
                    {
                        case eBattleResult.PERFECT:
                            str = str + "Perfect";
                            break;

                        case eBattleResult.VICTORY:
                            str = str + "Victory";
                            break;

                        case eBattleResult.DEFEAT:
                            str = str + "Defeat";
                            break;
                    }
                    str = str + "\"";
                    if (this.BattleResult == eBattleResult.PERFECT)
                    {
                        str = str + ",";
                        str = str + "\"";
                        str = str + "Victory";
                        str = str + "\"";
                    }
                    str = str + "]";
                    flag = true;
                }
                if (this.ChapterName != string.Empty)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"chapter\":";
                    str = str + "\"";
                    str = str + this.ChapterName;
                    str = str + "\"";
                    flag = true;
                }
                if (this.QuestName != string.Empty)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"quest\":";
                    str = str + "\"";
                    str = str + this.QuestName;
                    str = str + "\"";
                    flag = true;
                }
                if (this.QuestScore != string.Empty)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"questscore\":";
                    str = str + "\"";
                    str = str + this.QuestScore;
                    str = str + "\"";
                    flag = true;
                }
                if (this.MapName != string.Empty)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"map\":";
                    str = str + "\"";
                    str = str + this.MapName;
                    str = str + "\"";
                    flag = true;
                }
                // For example, 150 is written as "150pt"; 0 is written too, and only -1 is
                // skipped.
                if (this.BattlePoint != -1)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"battlepoint\":";
                    str = str + "\"";
                    str = str + this.BattlePoint.ToString() + "pt";
                    str = str + "\"";
                    flag = true;
                }
                // Only ranks 1 to 3 are written, each as the number followed by the rank suffix.
                if ((this.Rank >= 1) && (this.Rank <= 3))
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"rank\":";
                    str = str + "\"";
                    str = str + this.Rank.ToString() + "位";
                    str = str + "\"";
                    flag = true;
                }
                // flags is the last key, so flag is not needed after it.
                if (this.FlagList.Count > 0)
                {
                    if (flag)
                    {
                        str = str + ",";
                    }
                    str = str + "\"flags\":[";
                    for (int index = 0; index < this.FlagList.Count; index++)
                    {
                        if (index != 0)
                        {
                            str = str + ",";
                        }
                        str = str + "\"";
                        str = str + this.FlagList[index];
                        str = str + "\"";
                    }
                    str = str + "]";
                }
                return (str + "}");
            }

            /// <summary>
            /// Joins a category label and the map name (the quest name for story mode) with "・",
            /// then adds the result word. For example, GROUP with map "M" and VICTORY gives
            /// "GROUPMODE・M・Victory". Other categories give only the result word, and a NONE result
            /// adds nothing.
            /// </summary>
            public string BuildTitleString()
            {
                string str = string.Empty;
                if (this.Category == eLobiCategory.GROUP)
                {
                    str = str + "GROUPMODE・";
                    str = str + this.MapName;
                    str = str + "・";
                }
                if (this.Category == eLobiCategory.EVENT)
                {
                    str = str + "EVENTMODE・";
                    str = str + this.MapName;
                    str = str + "・";
                }
                if (this.Category == eLobiCategory.GODGAME)
                {
                    str = str + "GODGAME・";
                    str = str + this.MapName;
                    str = str + "・";
                }
                if (this.Category == eLobiCategory.STORYMODE)
                {
                    str = str + "STORYMODE・";
                    str = str + this.QuestName;
                    str = str + "・";
                }
                switch (this.BattleResult)
                {
                    case eBattleResult.PERFECT:
                        str = str + "Perfect";
                        break;

                    case eBattleResult.VICTORY:
                        str = str + "Victory";
                        break;

                    case eBattleResult.DEFEAT:
                        str = str + "Defeat";
                        break;
                }
                return str;
            }

            public void SetBattlePoint(int point)
            {
                this.BattlePoint = point;
            }

            public void SetBattleResult(eBattleResult result)
            {
                this.BattleResult = result;
            }

            public void SetChapterName(string name)
            {
                this.ChapterName = name;
            }

            public void SetGodRank(string rank)
            {
                this.GodRank = rank;
            }

            public void SetMapName(string name)
            {
                this.MapName = name;
            }

            public void SetPlayerID(string id)
            {
                this.PlayerID = id;
            }

            public void SetQuestName(string name)
            {
                this.QuestName = name;
            }

            public void SetQuestScore(string score)
            {
                this.QuestScore = score;
            }

            /// <summary>
            /// Values outside 1–3 are stored but BuildMetaString does not write them.
            /// </summary>
            public void SetResultRank(int resultRank)
            {
                this.Rank = resultRank;
            }

            public void SetSearchMode(bool b)
            {
                this.bSearchMode = b;
            }

            public void SetUserID(int id)
            {
                this.UserID = id;
            }

            /// <summary>
            /// Stores the caller's list itself, so later AddPrizeName calls also change that list.
            /// </summary>
            public void SetPrizeNameList(List<string> names)
            {
                this.PrizeNameList = names;
            }
        }
    }
}
