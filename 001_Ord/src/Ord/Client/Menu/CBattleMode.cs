/*
 * Drives the battle mode selection menu, where the event, group battle, world battle and quest
 * cards are each shown bright and clickable or grayed out. Start caches UI parts, sets placeholder
 * texts and wires the commentary window's close button. The Set* and CheckSingleMode methods then
 * restyle each card from a display flag, bits of the server's function_disable_status and tutorial
 * progress. SetEventInfo must run before SetWorldBattle, whose enabled branch reads the event list
 * it builds once the tutorial is past. The remaining methods open popups and tutorial steps, or
 * set public flags that this class never reads.
 */
using UnityEngine;
using System.Collections;

namespace Ord.Client.Menu
{
    //*********************************************************************
    /// <summary>
    /// バトルモードシーン
    /// </summary>
    //*********************************************************************
    public class CBattleMode : MonoBehaviour
    {
        /// <summary>
        /// Cleared in OnEnable and set to true by FadeComp and QuestMapSet; no member of this class
        /// reads it.
        /// </summary>
        public bool m_bJump;
        /// <summary>
        /// Set to true by QuestMapSet at once when there is no CStartUpLoad instance, otherwise by
        /// coQuestMapSetWait after the quest download finishes.
        /// </summary>
        public bool m_bGoQuest;
        /// <summary>
        /// Set to true by CallBackApprovalWindow, the callback CheckLobiApproval passes when bGroup
        /// is false.
        /// </summary>
        public bool m_bLobiApproval;
        /// <summary>
        /// Set to true by CallBackApprovalWindowGroup, the callback CheckLobiApproval passes when
        /// bGroup is true.
        /// </summary>
        public bool m_bLobiApprovalGroup;
		/// <summary>
		/// Card transforms are cached lazily: each Set* method looks its part up on first use and
		/// returns with no change if the part is not found.
		/// </summary>
		private Transform	m_tEventModeName;
		private Transform	m_tEventButton;
		private Transform	m_tGroupBattle;
		private Transform	m_tWorldBattle;
        /// <summary>
        /// Assigned in Start, but SetBonusTimeData looks it up again by full path if it is still
        /// null, so that method does not depend on Start having run.
        /// </summary>
        private GameObject m_oBonusTime;
        private Ord.Client.Render.UI.CUIBonusReward m_cBonusReward;
		/// <summary>
		/// Initialized once in Start; nothing else in this class uses it.
		/// </summary>
		private CBattleEventMenu m_cBattleEventMenu;
        //--------------------------------------

        /// <summary>イベント情報</summary>
        private PlayerData.CEventBattleData m_cEventData;

        /// <summary>バトルモードで輝かせるイベント情報</summary>
        public PlayerData.CEventBattleData.cEventData m_cBattleEventData;

		/// <summary>
		/// Shown by OpenCommentary and hidden again by the close button handler wired in Start.
		/// </summary>
		public	GameObject	m_oCommentary;

        //--------------------------------------

        public bool OpenQuest;

        //*********************************************************************
        /// <summary>
        /// 初期化
        /// </summary>
        //*********************************************************************
        public void Start()
        {

            // Root of the selection screen; the card lookups below use paths relative to it.
            Transform obj = CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect").transform;

            // Lights the event card's frame and mode name at start; SetEventBattleTitle later
            // turns the ModeName children on or off by its flag.
            Transform _tChild = obj.FindChild("Challenge_Sprite/Event_Sprite/Framelight");
            _tChild.gameObject.SetActive(true);
            _tChild = obj.FindChild("Challenge_Sprite/Event_Sprite/ModeName");
            _tChild.gameObject.SetActive(true);

            //解説ウィンドウ
            m_oCommentary = CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeCommentary");
            // Clicking the close button runs OnClickCommentaryClose, which hides the window and
            // turns back on the header colliders that CoWaitTap turned off.
            _tChild = m_oCommentary.transform.FindChild("CloseButton");
            UIButton commButton = _tChild.GetComponent<UIButton>();
            commButton.onClick.Add(new EventDelegate(OnClickCommentaryClose));

			//イベントメニュー
			m_cBattleEventMenu = CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattleEventMenu").GetComponent<CBattleEventMenu>();
			// The event menu is initialized here once, before any card state is applied.
			m_cBattleEventMenu.Initialize();

            //ボーナスタイム
            m_oBonusTime = obj.FindChild("WorldBattle_Sprite/BONUS_TIME").gameObject;

            //連撃ボーナス
            m_cBonusReward = obj.FindChild("WorldBattle_Sprite/BonusReward").GetComponent<Ord.Client.Render.UI.CUIBonusReward>();

            //CC
            new Common.ConCommand(this, "OpenQuest", "openquest", "CC_OpenQuest", OpenQuest);

            // テキスト設定
            //グループバトル
            _tChild = obj.FindChild("GroupBattle_Sprite/CMText");
            // All three cards get the same placeholder message; the card state methods later
            // decide whether each CMText label is visible.
            _tChild.GetComponent<UILabel>().text = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.WARRING_MESSAGE, 23); //現在開催中のイベントはありません。
            //クエスト
            _tChild = obj.FindChild("Quest_Sprite/CMText");
            _tChild.GetComponent<UILabel>().text = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.WARRING_MESSAGE, 23); //現在開催中のイベントはありません。
            //ワールドバトル
            _tChild = obj.FindChild("WorldBattle_Sprite/CMText");
            _tChild.GetComponent<UILabel>().text = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.WARRING_MESSAGE, 23); //現在開催中のイベントはありません。
		}

        /// <summary>
        /// 全チャプター開放
        /// </summary>
        /// <param name="bValue">【共通】ConCommand引数</param>
        public void CC_OpenQuest(bool bValue)
        {
            // Marks every chapter in the CQuestMap under "3DUI_WorldMap" as AllOpen and not
            // hidden; nothing in the body reads bValue.
            Transform AllWorldMap = GameObject.Find("WorldMap Root").transform.FindChild("3DUI_WorldMap");
            if(AllWorldMap != null)
            {
                foreach (CQuestMap.cChapterInfo chapterInfo in AllWorldMap.GetComponent<CQuestMap>().m_ChapterInfo)
                {
                    chapterInfo.AllOpen = true;
                    chapterInfo.Hide = false;
                }
            }
        }

        //*********************************************************************
        /// <summary>
        /// 初期設定
        /// </summary>
        //*********************************************************************
        public void OnEnable()
        {
            // The same BootSection guard appears in OnDisable, so neither the enable nor the
            // disable work runs unless it returns true.
            if (CMenuMan.BootSection() == false) return;

            // Clears any jump request left from the last visit, since FadeComp and QuestMapSet set
            // it to true.
            m_bJump = false;

            CTutorial.Instance.CheckIconBattleMode();

            // Sends tutorial progress 40 on every enable that passes the guard.
            CCLConnect.Instance.ConnectTutorialProgressUpdate(40);
        }
        //
        //*********************************************************************
        public void OnDisable()
        {
            // Does nothing unless BootSection returns true; the CTutorial and CMenuMan checks
            // below also guard against instances that are already gone.
            if (CMenuMan.BootSection() == false) return;

            if (CTutorial.Instance != null)
            {
                CTutorial.Instance.DeleteIcon();
            }

            if( CMenuMan.Instance != null )
            {
                // Puts all three cards back in their display-on state on the way out. World battle
                // goes first; with the tutorial past, it reads m_cEventData, which must have been
                // built by SetEventInfo.
                SetWorldBattle(true);
                SetEventBattleTitle(true);
                SetGroupBattle(true);
            }
        }

		//*********************************************************************
		/// <summary>
		/// 解説ウィンドウ開く
		/// </summary>
		//*********************************************************************
		public	void OpenCommentary( bool bSingle )
		{
			// The window is activated before its tweens are collected, though
			// GetComponentsInChildren(true) also returns tweens on inactive children.
			m_oCommentary.SetActive(true);

			Transform _tChild = m_oCommentary.transform;
			UITweener[] lTweens = m_oCommentary.GetComponentsInChildren<UITweener>(true);
			for (int i=0; i<lTweens.Length; i++)
			{
				// Each tween is rewound and played forward, so the open animation restarts on
				// every call even if it played before.
				lTweens[i].ResetToBeginning();
				lTweens[i].PlayForward();
			}

			// bSingle true shows Quest_Sprite with texts 299 and 300 of COMMON_WINDOW; false shows
			// WorldBattle_Sprite with texts 297 and 298.
			if( bSingle == true )
			{
				Transform t2 = _tChild.FindChild("WorldBattle_Sprite");
				t2.gameObject.SetActive(false);
				t2 = _tChild.FindChild("Quest_Sprite");
				t2.gameObject.SetActive(true);

				//解説
				t2 = _tChild.FindChild("CommentaryTitle");
				t2.GetComponent<UILabel>().text = Ord.Common.TextManager.Instance.GetText( Ord.Common.eTEXT.COMMON_WINDOW, 299 );
				t2 = _tChild.FindChild("CommentaryText");
				t2.GetComponent<UILabel>().text = Ord.Common.TextManager.Instance.GetText( Ord.Common.eTEXT.COMMON_WINDOW, 300 );
			}
			else
			{
				Transform t2 = _tChild.FindChild("WorldBattle_Sprite");
				t2.gameObject.SetActive(true);
				t2 = _tChild.FindChild("Quest_Sprite");
				t2.gameObject.SetActive(false);

				//解説
				t2 = _tChild.FindChild("CommentaryTitle");
				t2.GetComponent<UILabel>().text = Ord.Common.TextManager.Instance.GetText( Ord.Common.eTEXT.COMMON_WINDOW, 297 );
				t2 = _tChild.FindChild("CommentaryText");
				t2.GetComponent<UILabel>().text = Ord.Common.TextManager.Instance.GetText( Ord.Common.eTEXT.COMMON_WINDOW, 298 );
			}

			// The close collider is enabled right away, and CoWaitTap enables it again after its
			// wait.
			_tChild = _tChild.FindChild("CloseButton");
			BoxCollider boxCollider = _tChild.GetComponent<BoxCollider>();
			boxCollider.enabled = true;
			StartCoroutine( CoWaitTap() );
		}

		//
		//*********************************************************************
		private void OnClickCommentaryClose()
		{
			m_oCommentary.SetActive(false);
			// Re-enables the header Help and Back colliders that CoWaitTap disabled while the
			// window was open.
			CMenuMan.Header.HelpButton.GetComponent<Collider>().enabled = true;
			CMenuMan.Header.BackButton.GetComponent<Collider>().enabled = true;
		}
		//
		//*********************************************************************
		private IEnumerator CoWaitTap()
		{
			// Blocks the header Help and Back buttons while the commentary is open; only
			// OnClickCommentaryClose turns them back on.
			CMenuMan.Header.HelpButton.GetComponent<Collider>().enabled = false;
			CMenuMan.Header.BackButton.GetComponent<Collider>().enabled = false;

			// Yields one frame at a time for as long as CCLConnect reports IsOnline as true.
			while( CCLConnect.Instance.IsOnline == true )
			{
				yield return 0;
			}

			// After the online wait, one more second passes before the close collider is set.
			yield return new WaitForSeconds(1.0f);
			Transform _tChild = m_oCommentary.transform.FindChild("CloseButton");
			BoxCollider boxCollider = _tChild.GetComponent<BoxCollider>();
			boxCollider.enabled = true;
		}

        /// <summary>
        /// イベント情報設定
        /// </summary>
        public void SetEventInfo()
        {
            // Rebuilds the event data from the listener's EventBattleOpenList. SetWorldBattle
            // scans this object to pick the event whose artwork to show.
            m_cEventData = new Ord.Client.PlayerData.CEventBattleData(CCLConnect.Listener.EventBattleOpenList);
        }

        /// <summary>
        /// イベントバトルのタイトル変更
        /// </summary>
        public void SetEventBattleTitle(bool bDisp)
        {


            if (m_tEventModeName == null)
            {
                // GetGUIParts is called twice with the same path, once to test through Unity's
                // object-to-bool conversion and once to read the transform. If the part is
                // missing, the method returns without changing anything.
                if (CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/Challenge_Sprite/Event_Sprite/ModeName"))
                {
                    m_tEventModeName = CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/Challenge_Sprite/Event_Sprite/ModeName").transform;
                }
                if (m_tEventModeName == null)
                {
                    return;
                }
            }

			// Every child of ModeName follows bDisp directly, whatever the disable bits say.
			for( int ii=0; ii<m_tEventModeName.childCount; ii++ )
			{
				m_tEventModeName.GetChild(ii).gameObject.SetActive( bDisp );
			}

			if( m_tEventButton == null )
			{
				m_tEventButton = CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/Challenge_Sprite").transform;
			}

            // During the tutorial (TutorialOn and state below 97), the event card's message stays
            // visible whatever bDisp is. Otherwise it is shown only when bDisp is false.
            if (CDebugParam.Instance.Tutorial.TutorialOn == true &&
                CCLConnect.Instance.m_iTutorialState < 97)
            {
                Transform _tChild = m_tEventButton.FindChild("Event_Sprite/CMText");
                _tChild.GetComponent<UILabel>().text = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.WARRING_MESSAGE, 23); //現在開催中のイベントはありません。
                _tChild.gameObject.SetActive(true);
            }
            else
            {
                Transform _tChild = m_tEventButton.FindChild("Event_Sprite/CMText");

                _tChild.GetComponent<UILabel>().text = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.WARRING_MESSAGE, 23); //現在開催中のイベントはありません。

                _tChild.gameObject.SetActive(!bDisp);
            }

			// The card is bright only when bDisp is true and the BATTLE_EVENT bit of
			// function_disable_status is clear. Example: bDisp true with the bit set falls to the
			// else branch, grays the card and turns the collider off.
			if (bDisp == true && (CCLConnect.Listener.ChallengeInfo.function_disable_status & (uint)QuanoTro.CHALLENGE_DISABLE_STATUS.BATTLE_EVENT) == 0)
			{
				m_tEventButton.GetComponent<UISprite>().color = Color.white;
                m_tEventButton.GetComponent<UIButton>().enabled = true;
				m_tEventButton.GetComponent<UIButton>().defaultColor = Color.white;
				m_tEventButton.FindChild("Event_Sprite/Framelight/light").gameObject.SetActive(true);

                // The "New" badge shows while score entry 37 in COUNT_ALL_SUM is zero.
                if (CCLConnect.Instance.ScoreData.GetScore(Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 37) == 0)
                {
                    m_tEventButton.FindChild("New").gameObject.SetActive(true);
                }
                else
                {
                    m_tEventButton.FindChild("New").gameObject.SetActive(false);
                }
            }
			else
			{
				// When the server disables the event, the message is forced visible even if the
				// branch above hid it because bDisp was true.
				if (((CCLConnect.Listener.ChallengeInfo.function_disable_status & (uint)QuanoTro.CHALLENGE_DISABLE_STATUS.BATTLE_EVENT) != 0))
				{
					Transform _tChild = m_tEventButton.FindChild("Event_Sprite/CMText");
					_tChild.gameObject.SetActive(true);
				}

				m_tEventButton.GetComponent<UISprite>().color = Color.gray;
                m_tEventButton.GetComponent<UIButton>().enabled = false;
                m_tEventButton.GetComponent<UIButton>().defaultColor = Color.gray;
                m_tEventButton.FindChild("Event_Sprite/Framelight/light").gameObject.SetActive(false);
                m_tEventButton.FindChild("New").gameObject.SetActive(false);

                // bDisp is overwritten so the final collider line turns the card's collider off in
                // every grayed case.
                bDisp = false;
            }
            	
			m_tEventButton.GetComponent<Collider>().enabled = bDisp;
        }

        /// <summary>
        /// Follows the same pattern as SetEventBattleTitle, but keyed on the BATTLE_GROUP bit and
        /// score entry 109. Unlike the event card, its CMText follows only !bDisp, and its collider
        /// is never touched here.
        /// </summary>
        public void SetGroupBattle(bool bDisp)
        {
            if( m_tGroupBattle == null )
            {
                if ( CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/GroupBattle_Sprite") )
                {
                    m_tGroupBattle = CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/GroupBattle_Sprite").transform;
                }
                if (m_tGroupBattle == null)
                {
                    return;
                }
            }

            // Bright only when bDisp is true and the BATTLE_GROUP bit is clear; otherwise the
            // sprite and button turn gray and the button is disabled.
            if(bDisp == true && (CCLConnect.Listener.ChallengeInfo.function_disable_status & (uint)QuanoTro.CHALLENGE_DISABLE_STATUS.BATTLE_GROUP ) == 0)
            {
                m_tGroupBattle.GetComponent<UISprite>().color = Color.white;
                m_tGroupBattle.GetComponent<UIButton>().enabled = true;
                m_tGroupBattle.GetComponent<UIButton>().defaultColor = Color.white;
                m_tGroupBattle.FindChild("ModeName").gameObject.SetActive(true);
                m_tGroupBattle.FindChild("Framelight/light").gameObject.SetActive(true);

                if (CCLConnect.Instance.ScoreData.GetScore(Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 109) == 0)
                {
                    m_tGroupBattle.FindChild("New").gameObject.SetActive(true);
                }
                else
                {
                    m_tGroupBattle.FindChild("New").gameObject.SetActive(false);
                }
            }
            else
            {
                m_tGroupBattle.GetComponent<UISprite>().color = Color.gray;
                m_tGroupBattle.GetComponent<UIButton>().enabled = false;
                m_tGroupBattle.GetComponent<UIButton>().defaultColor = Color.gray;
                m_tGroupBattle.FindChild("ModeName").gameObject.SetActive(false);
                m_tGroupBattle.FindChild("Framelight/light").gameObject.SetActive(false);
                
                m_tGroupBattle.FindChild("New").gameObject.SetActive(false);
            }

            // With bDisp true and BATTLE_GROUP set, the card is grayed but this line still hides
            // its message.
            m_tGroupBattle.FindChild("CMText").gameObject.SetActive(!bDisp);
        }

		/// <summary>
		/// Keyed on the WORKDBATTLE bit and score entry 26. This card's artwork is a UITexture
		/// loaded through CAssetBundleManager instead of a tinted sprite.
		/// </summary>
		public void SetWorldBattle(bool bDisp)
		{
			if( m_tWorldBattle == null )
			{
				if ( CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite") )
				{
					m_tWorldBattle = CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite").transform;
				}
				if (m_tWorldBattle == null)
				{
					return;
				}
			}

			if(bDisp == true && (CCLConnect.Listener.ChallengeInfo.function_disable_status & (uint)QuanoTro.CHALLENGE_DISABLE_STATUS.WORKDBATTLE) == 0 )
			{
				// Cleared first so an event picked on an earlier call does not stay after the list
				// or tutorial state changes.
				m_cBattleEventData = null;

                // The scan runs only once the tutorial is off or past state 97. It keeps the first
                // key in EventIDs whose data has addTargetEvent equal to 1.
                if (CDebugParam.Instance.Tutorial.TutorialOn == false ||
                    CCLConnect.Instance.m_iTutorialState >= 97)
                {
                    foreach (int iKey in m_cEventData.EventIDs)
                    {
                        if (m_cEventData.GetEventData(iKey).addTargetEvent == 1)
                        {
                            m_cBattleEventData = m_cEventData.GetEventData(iKey);
                            break;
                        }
                    }
                }

				// The event's own sSpriteID texture is used only when an event was picked and it
				// reports IsOpen; otherwise the default world battle texture is loaded.
				if (m_cBattleEventData != null && m_cBattleEventData.IsOpen)
				{
					// The call's return value is assigned at once, and the callback assigns the
					// texture again when it delivers one. A load that completes later still
					// updates the card.
					m_tWorldBattle.GetComponent<UITexture>().mainTexture = (Texture)CAssetBundleManager.Instance.DownloadAndGetAsset(m_cBattleEventData.sSpriteID, m_cBattleEventData.sSpriteID, tex =>
					{
						m_tWorldBattle.GetComponent<UITexture>().mainTexture = (Texture)tex;
					}, 100f, true);
				}
				else
				{
                    m_tWorldBattle.GetComponent<UITexture>().mainTexture = (Texture)CAssetBundleManager.Instance.DownloadAndGetAsset("worldbattletexture_000", "worldbattletexture_000", tex =>
                    {
                        m_tWorldBattle.GetComponent<UITexture>().mainTexture = (Texture)tex;
                    }, 100f, true);
                }

                // The enabled state is set the same way whichever texture was chosen: white tint,
                // active button, visible name and light, and hidden message.
                m_tWorldBattle.GetComponent<UITexture>().color = Color.white;
				m_tWorldBattle.GetComponent<UIButton>().defaultColor = Color.white;
				m_tWorldBattle.GetComponent<UIButton>().enabled = true;
				m_tWorldBattle.FindChild("ModeName").gameObject.SetActive(true);
				m_tWorldBattle.FindChild("Framelight/light").gameObject.SetActive(true);
				m_tWorldBattle.FindChild("CMText").gameObject.SetActive(false);

                // The "New" badge shows while score entry 26 is zero.
                if (CCLConnect.Instance.ScoreData.GetScore(Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 26) == 0)
                {
                    m_tWorldBattle.FindChild("New").gameObject.SetActive(true);
                }
                else
                {
                    m_tWorldBattle.FindChild("New").gameObject.SetActive(false);
                }
            }
			else
			{
				// The grayed state always loads the default texture, tints it gray, hides the
				// badge and light, and shows the message.
				m_tWorldBattle.GetComponent<UITexture>().mainTexture = (Texture)CAssetBundleManager.Instance.DownloadAndGetAsset("WorldBattleTexture_000", "WorldBattleTexture_000", tex =>
				{
					m_tWorldBattle.GetComponent<UITexture>().mainTexture = (Texture)tex;
				}, 100f, true);
				m_tWorldBattle.GetComponent<UITexture>().color = Color.gray;
				m_tWorldBattle.GetComponent<UIButton>().enabled = false;
				m_tWorldBattle.GetComponent<UIButton>().defaultColor = Color.gray;
				m_tWorldBattle.FindChild("ModeName").gameObject.SetActive(false);
				m_tWorldBattle.FindChild("Framelight/light").gameObject.SetActive(false);
				m_tWorldBattle.FindChild("New").gameObject.SetActive(false);
				m_tWorldBattle.FindChild("CMText").gameObject.SetActive(true);
			}
		}

        /// <summary>
        /// Restyles the quest card from tutorial state and the SINGLE disable bit. It takes no
        /// display flag and reads no cached field.
        /// </summary>
        public void CheckSingleMode()
        {
            Transform _tChild = CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/Quest_Sprite").transform;

            // The badge is first set from score entry 99, but the locked branch below hides it
            // again.
            if (CCLConnect.Instance.ScoreData.GetScore(Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, 99) == 0)
            {
                _tChild.FindChild("New").gameObject.SetActive(true);
            }
            else
            {
                _tChild.FindChild("New").gameObject.SetActive(false);
            }

            // Unlocking needs tutorial state 97 or higher whether or not TutorialOn is set, and
            // the SINGLE bit must be clear.
            if (CCLConnect.Instance.m_iTutorialState >= 97 &&
               (CCLConnect.Listener.ChallengeInfo.function_disable_status & (uint)QuanoTro.CHALLENGE_DISABLE_STATUS.SINGLE ) == 0)
            {
                _tChild.GetComponent<UIButton>().enabled = true;
                _tChild.FindChild("ModeName").gameObject.SetActive(true);
                _tChild.FindChild("Framelight/light").gameObject.SetActive(true);
                _tChild.FindChild("QuestLid").gameObject.SetActive(false);
                _tChild.FindChild("CMText").gameObject.SetActive(false);
            }
            else
            {
                _tChild.FindChild("New").gameObject.SetActive(false);
                _tChild.GetComponent<UIButton>().enabled = false;

                _tChild.FindChild("ModeName").gameObject.SetActive(false);
                _tChild.FindChild("Framelight/light").gameObject.SetActive(false);
                // The QuestLid overlay covers the card whenever it is locked.
                _tChild.FindChild("QuestLid").gameObject.SetActive(true);
                _tChild.FindChild("CMText").gameObject.SetActive(true);

                // When the server disables single play, the message is hidden again, so it stays
                // visible only when tutorial progress is what locks the card.
                if ((CCLConnect.Listener.ChallengeInfo.function_disable_status & (uint)QuanoTro.CHALLENGE_DISABLE_STATUS.SINGLE) != 0)
                {
                    _tChild.FindChild("CMText").gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// ボーナスタイムの設定
        /// </summary>
        public void SetBonusTimeData(bool isOpen, bool isRenderOn = true)
        {
            // The path lookup runs only when the field is still null.
            m_oBonusTime = m_oBonusTime ?? CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite/BONUS_TIME").gameObject;
            m_oBonusTime.SetActive(isRenderOn);

            // The clock text comes from GetLeftTimeStringTimely, passed the negation of isOpen.
            // CloseBlack shows while the bonus is closed and Flash while it is open.
            string sSetText = Client.Render.CRenderDef.GetLeftTimeStringTimely(!isOpen);
            m_oBonusTime.transform.FindChild("Bonus_Clock").GetComponent<UILabel>().text = sSetText;
            m_oBonusTime.transform.FindChild("CloseBlack").gameObject.SetActive(!isOpen);
            m_oBonusTime.transform.FindChild("Flash").gameObject.SetActive(isOpen);
        }

        /// <summary>
        /// ボーナスタイムの詳細ウインドウを開く
        /// </summary>
        public void OpenBonusTimeWindow()
        {
            // This overload always passes false and null; the overload with reward and point
            // arguments has an empty body.
            Render.UI.MenuParts.CUIChallengeWindow.Instance.OpenBonusTime(false, null);
        }

        public void OpenBonusTimeWindow(int tankReward, int currentPoint, int goalPoint)
        {
        }

        public void SetDailyChallengeData(bool isRenderOn = true)
        {
        }

        public void OpenDailyChallengeWindow(int challengeId, int[] count)
        {
        }

        /// <summary>
        /// 連撃連鎖ボーナスオブジェクトのデータ設定
        /// </summary>
		public void SetBonusRewardData(int nowCount, int maxCount, int bonusNum , bool isPurchase, long endTicks, int stackCount )
        {
			// Looked up by path only when Start has not already cached it; all six values are
			// passed through to CUIBonusReward.SetData unchanged.
			m_cBonusReward	= m_cBonusReward ?? CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite/BonusReward").GetComponent<Render.UI.CUIBonusReward>();

			m_cBonusReward.SetData(nowCount, maxCount, bonusNum , isPurchase, endTicks, stackCount );
		}

        /// <summary>
        /// 購入時スイッチのアニメーション設定
        /// </summary>
        public void PlayBonusRewardStart()
        {
			// Uses the same lazy lookup as SetBonusRewardData before starting the purchase
			// animation.
			m_cBonusReward	= m_cBonusReward ?? CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite/BonusReward").GetComponent<Render.UI.CUIBonusReward>();

			m_cBonusReward.PlayPurchaseModeStart();
        }

		public void SetNowGodRankData(int level)
		{
			// Looks the rank icon up on every call instead of caching it.
			CMenuMan.Instance.GetGUIParts("MenuPanel/BattleMode/UI_Home_BattlemodeSelect/WorldBattle_Sprite/GodRank/UI_GodRankIconBefore").GetComponent<Render.UI.CUIGodRankIcon>().SetGodRankIcon(level);
		}

		public void TutorialCheck()
		{
			// Advances progress only from state 73 to 74; any other state is left alone.
			if (CCLConnect.Instance.m_iTutorialState == 73)
			{
				CCLConnect.Instance.ConnectTutorialProgressUpdate(74);
			}
		}

		//リワードポップアップ開く
		public void OpenEventRewardPopup()
		{
			// The popup gets the boost end time and boost value from the listener's ChallengeInfo
			// before it is opened.
			Render.UI.SharePanel.CUIEventRewardPopup.Instance.SetPurchaseData(CCLConnect.Listener.ChallengeInfo.event_boost_end_time, CCLConnect.Listener.ChallengeInfo.event_boost, false );
			Render.UI.SharePanel.CUIEventRewardPopup.Instance.Open(true);
		}

		//
		//*********************************************************************
		public void OpenGuideWorldBattleWindow()
		{
			// Opens the yes/no guide with OnClickWorldBattleOK as its answer handler, then sends
			// progress 41 on every call.
			Render.UI.SharePanel.CUIGuideWorldBattleWindow.Instance.OpenYesNo(OnClickWorldBattleOK);
            CCLConnect.Instance.ConnectTutorialProgressUpdate(41);
            CTutorial.Instance.CheckIconBattleModeInfo();

            if (CDebugParam.Instance.Tutorial.TutorialOn == true)
            {
                // Before state 43 the "GODGAMEHelp" flow starts and progress 42 is sent. From
                // state 73 to 75 "GODGAME3WinHelp2" starts and progress 75 is sent. Other states
                // start no flow.
                if (CCLConnect.Instance.m_iTutorialState < 43)
                {
                    CTutorial.Instance.StartPlaymakerFSMTutorial("GODGAMEHelp", EndPanelSet);
					CCLConnect.Instance.ConnectTutorialProgressUpdate(42);

					// Raises every UIPanel under CUITheater by 900 while the tutorial flow runs.
					// EndPanelSet, passed as the flow's end callback, subtracts the same 900, so a
					// depth of 10 goes to 910 and back to 10.
					UIPanel[] panels = Render.UI.SharePanel.CUITheater.Instance.gameObject.GetComponentsInChildren<UIPanel>();
					for (int i = 0; i < panels.Length; i++)
					{
						panels[i].depth += 900;
					}
				}
                else if (CCLConnect.Instance.m_iTutorialState >= 73 && CCLConnect.Instance.m_iTutorialState <= 75)
                {
                    CTutorial.Instance.StartPlaymakerFSMTutorial("GODGAME3WinHelp2", EndPanelSet);
					CCLConnect.Instance.ConnectTutorialProgressUpdate(75);

					UIPanel[] panels = Render.UI.SharePanel.CUITheater.Instance.gameObject.GetComponentsInChildren<UIPanel>();
					for (int i = 0; i < panels.Length; i++)
					{
						panels[i].depth += 900;
					}
				}
            }

		}
		/// <summary>
		/// The battle mode tutorial icons are checked again on either answer; only a yes answer
		/// goes on to the approval request.
		/// </summary>
		public void OnClickWorldBattleOK(bool bOK)
		{
			CTutorial.Instance.CheckIconBattleMode();
			if (bOK == true)
			{
				CheckLobiApproval(false);
			}
		}
		public void EndPanelSet()
		{
            // Must run exactly once per raise in OpenGuideWorldBattleWindow; each extra or missing
            // call leaves the theater panels 900 off.
            UIPanel[] panels = Render.UI.SharePanel.CUITheater.Instance.gameObject.GetComponentsInChildren<UIPanel>();
			for (int i = 0; i < panels.Length; i++)
			{
				panels[i].depth -= 900;
			}
		}

        /// <summary>
        /// 認証リクエスト投げる
        /// </summary>
        public void CheckLobiApproval(bool bGroup = false)
        {
            // Only the callback differs: group requests set m_bLobiApprovalGroup and the others
            // set m_bLobiApproval.
            if (bGroup == true)
            {
                CLobiRecController.Instance.OpenApprovalWindow(CallBackApprovalWindowGroup);
            }
            else
            {
                CLobiRecController.Instance.OpenApprovalWindow(CallBackApprovalWindow);
            }
        }

        /// <summary>
        /// 認証リクエストのコールバック
        /// </summary>
        public void CallBackApprovalWindow()
        {
            m_bLobiApproval = true;
        }

        public void CallBackApprovalWindowGroup()
        {
            m_bLobiApprovalGroup = true;
        }

		//
		//*********************************************************************
		public void FadeComp()
		{
			//Destroyしていいオブジェクト削除
			if(CStartUpLoad.Instance != null )
			{
				// Hometown prefabs are removed only when a CStartUpLoad instance exists, but the
				// jump flag is set either way.
				CStartUpLoad.Instance.DeleteHometownPrefabs();
			}
			m_bJump = true;
		}

        //
        //*********************************************************************
        public void QuestMapSet()
        {
            // The jump flag is set before any loading starts; m_bGoQuest then marks when the quest
            // map is ready.
            m_bJump = true;

            //Destroyしていいオブジェクト削除
            if (CStartUpLoad.Instance != null)
            {
                CStartUpLoad.Instance.DeleteHometownPrefabs();

                // クエストマップのみのPrefabのセクションを起動
				CStartUpLoad.Instance.SetQuestPrefabs();

				StartCoroutine( coQuestMapSetWait() );
            }
            else
            {
				// With no CStartUpLoad instance there is nothing to wait for, so the quest flag is
				// raised at once.
				m_bGoQuest = true;
            }
        }
		//
		//*********************************************************************
		public IEnumerator coQuestMapSetWait()
		{
			// Polls once per frame until CStartUpLoad reports the quest download complete, then
			// raises m_bGoQuest.
			while( CStartUpLoad.Instance.m_bDownloadCompQuest == false )
			{
				//待機処理
				yield return 0;
			}

			m_bGoQuest = true;
		}
	}
}
