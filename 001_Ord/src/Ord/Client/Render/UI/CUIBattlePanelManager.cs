/*
 * Finds the in-battle UI widgets under fixed child paths in Awake, exposes them as read-only
 * properties, and switches them on or off for each phase of a battle. The No… setters turn a hide
 * flag into whatever each widget uses: GameObject activation, a NoRender or Render flag, or the
 * minimap's own call. SetBattleStart restores the battle log's open state from local save data,
 * BattleJoinPlayer enables stamps and the emotion button and starts the victory gauge, and
 * SetBattleEnd writes the camera follow mode and the log state back and saves them.
 * SetBattleUIRender and SetBriefingRoomUIMode pick which widgets show on the current screen.
 */
using UnityEngine;

using Ord.Client.Render.UI;
using Ord.Client.Menu;

namespace Ord.Client.Render.UI
{
    /// <summary>
    /// バトル中のインゲームUIのパネルを管理するクラス
    /// </summary>
    public class CUIBattlePanelManager : MonoBehaviour
    {
        /// <summary>
        /// Taken from this same GameObject; the alpha set in SetBattleUIRender applies to this
        /// panel.
        /// </summary>
        private UIPanel m_UIBattlePanel;
        private CUITelop m_cUITelop;
        private CUIVictoryGuageManager m_cUIVictoryGuage;
        private CUIUnitSlotManager m_cUIUnitSlotManager;
        private CUIBattleLog m_cUIBattleLog;
        private CUIMinimapManager m_cUIMinimapManager;
        private CUIScoreBoard m_cUISCoreBoard;
        private CUIStampSelect m_cUIStampSelect;
        private CUICost m_cUICost;
        private CUITowerInformation m_cUITowerStatus;
        private CUIPlayerDetailPoint m_cUIDetailPoint;
        private CUIEmotionButton m_cUIEmotionButton;
        private CUICameraControllButton m_cUICameraControllButton;
        private CUILockOnUnitInfo m_cUILockOnUnitInfo;
        private CUIPauseMenu m_cUIPauseMenu;

        /// <summary>
        /// Most widgets sit under these anchors; Telop, StampSelect, ScoreBoard and PauseMenu are
        /// found directly under BattleUIObjects instead.
        /// </summary>
        private Transform m_AnchorBottom;
        private Transform m_AnchorCenter;
        private Transform m_AnchorLeft;
        private Transform m_AnchorRight;
        private Transform m_AnchorTop;

        //============================================================
        //プロパティ
        //============================================================
        public UIPanel BattlePanel
        { get{ return m_UIBattlePanel; } }

        public CUITelop Telop
        { get{ return m_cUITelop; } }

        public CUIVictoryGuageManager VictoryGuage
        { get{ return m_cUIVictoryGuage; } }

        public CUIUnitSlotManager UnitSlot
        { get{ return m_cUIUnitSlotManager; } }

        public CUIBattleLog BattleLog
        { get{ return m_cUIBattleLog; } }

        public CUIMinimapManager Minimap
        { get { return m_cUIMinimapManager; } }

        public CUIScoreBoard ScoreBoard
        { get { return m_cUISCoreBoard; } }

        public CUIStampSelect StampSelect
        { get { return m_cUIStampSelect; } }

        public CUICost Cost
        { get { return m_cUICost; } }

        public CUITowerInformation TowerStatus
        { get { return m_cUITowerStatus; } }

        public CUIPlayerDetailPoint DetailPoint
        { get { return m_cUIDetailPoint; } }

        public CUIEmotionButton EmotionButton
        { get { return m_cUIEmotionButton; } }

        public CUICameraControllButton CameraControllButton
        { get { return m_cUICameraControllButton; } }

        public CUILockOnUnitInfo LockOnUnitInfo
        { get { return m_cUILockOnUnitInfo; } }

        public CUIPauseMenu PauseMenu
        { get { return m_cUIPauseMenu; } }

        public Transform AnchorBottom
        { get { return m_AnchorBottom; } }
        public Transform AnchorCenter
        { get { return m_AnchorCenter; } }
        public Transform AnchorLeft
        { get { return m_AnchorLeft; } }
        public Transform AnchorRight
        { get { return m_AnchorRight; } }
        public Transform AnchorTop
        { get { return m_AnchorTop; } }


        /// <summary>
        /// 非表示フラグのプロパティ
        /// </summary>
        public bool NoMinimap{ set { Minimap.SetMapActive( !value ); } }
        /// <summary>
        /// Each flag is write-only and acts at once: true hides, false shows. NoBattleLog
        /// deactivates the log's GameObject, which stops its Update, so entries added meanwhile
        /// stay queued and start appearing once it is active again.
        /// </summary>
        public bool NoVictoryGuage{ set { VictoryGuage.gameObject.SetActive( !value ); } }
        /// <summary>
        /// NoUnitSlot and NoTelop set the widget's NoRender flag rather than deactivating it, so
        /// their objects stay active.
        /// </summary>
        public bool NoUnitSlot{ set { UnitSlot.NoRender = value; } }
        public bool NoTelop{ set { Telop.NoRender = value; } }
        public bool NoCost{ set { Cost.gameObject.SetActive( !value ); } }
        public bool NoTowerInfo { set { TowerStatus.gameObject.SetActive(!value); } }
        public bool NoStampSelect{ set { StampSelect.gameObject.SetActive( !value ); } }
        public bool NoEmotionButton { set { EmotionButton.gameObject.SetActive(!value); } }
        /// <summary>
        /// LockOnUnitInfo and ScoreBoard take the inverse of the flag in their Render property.
        /// </summary>
        public bool NoLockOnUnitInfo { set { LockOnUnitInfo.Render = !value; } }
        public bool NoScoreBoard{ set{ ScoreBoard.Render = !value; } }
        public bool NoPauseMenu { set { PauseMenu.gameObject.SetActive(!value); } }
        public bool NoCameraControllButton { set { CameraControllButton.gameObject.SetActive(!value); } }
        public bool NoBattleLog { set { BattleLog.gameObject.SetActive(!value); } }


        //============================================================
        //Unity message
        //============================================================
        void Awake()
        {
            // UIのオブジェクトを展開。
            // 子階層を「検索」するコードなので、汎用性が乏しく、更新に弱い。
            //====================================================

            m_UIBattlePanel = this.GetComponent<UIPanel>();

            // anchor群の参照を、展開している子階層から「検索」する
            m_AnchorBottom = this.transform.FindChild("BattleUIObjects/Anchor_Bottom").transform;
            // Every path must exist exactly as written; FindChild returns null for a missing
            // child, and the .transform or GetComponent access that follows then throws and stops
            // Awake.
            m_AnchorCenter = this.transform.FindChild("BattleUIObjects/Anchor_Center").transform;
            m_AnchorLeft   = this.transform.FindChild("BattleUIObjects/Anchor_Left").transform;
            m_AnchorRight  = this.transform.FindChild("BattleUIObjects/Anchor_Right").transform;
            m_AnchorTop    = this.transform.FindChild("BattleUIObjects/Anchor_Top").transform;

            // UIのオブジェクトの管理コンポーネントの取得
            m_cUIMinimapManager = m_AnchorTop.FindChild("UI_Minimap").GetComponent<CUIMinimapManager>();
            // Each widget is looked up under a specific anchor, so moving a widget to another
            // anchor in the hierarchy means changing its lookup here.
            m_cUIVictoryGuage   = m_AnchorTop.FindChild("UI_VictoryGuage").GetComponent<CUIVictoryGuageManager>();
            m_cUIUnitSlotManager = m_AnchorBottom.FindChild("UI_UnitSlot").GetComponent<CUIUnitSlotManager>();

            m_cUITelop          = this.transform.FindChild("BattleUIObjects/UI_Telop").GetComponent<CUITelop>();
            m_cUICost           = m_AnchorBottom.FindChild("UI_Cost").GetComponent<CUICost>();
            m_cUITowerStatus    = m_AnchorCenter.FindChild("UI_TowerStatus").GetComponent<CUITowerInformation>();

            m_cUIDetailPoint    = m_AnchorLeft.FindChild("UI_DetailPoint").GetComponent<CUIPlayerDetailPoint>();
            m_cUIStampSelect    = this.transform.FindChild("BattleUIObjects/UI_Battle_Stamp").GetComponent<CUIStampSelect>();
            // SetBattleStart and SetBattleEnd later read and write this widget's IsShow.
            m_cUIBattleLog      = m_AnchorLeft.FindChild("UI_BattleLog").GetComponent<CUIBattleLog>();

            m_cUISCoreBoard     = this.transform.FindChild("BattleUIObjects/UI_ScoreBoard").GetComponent<CUIScoreBoard>();

            m_cUIEmotionButton  =  m_AnchorRight.FindChild("UI_EmotionButton").GetComponent<CUIEmotionButton>();
            m_cUILockOnUnitInfo = m_AnchorLeft.FindChild("UI_LockOnUnitInfo").GetComponent<CUILockOnUnitInfo>();
            m_cUICameraControllButton = m_AnchorRight.FindChild("UI_CameraModeButton").GetComponent<CUICameraControllButton>();

            m_cUIPauseMenu      = this.transform.FindChild("BattleUIObjects/UI_PauseMenu").GetComponent<CUIPauseMenu>();

            // もし出したまま起動したら、消す。
            BattlePanel.transform.FindChild("BattleUIObjects").gameObject.SetActive(true);
            // Activating BattleUIObjects once before hiding it makes Unity run Awake on child
            // widgets that start inactive, so, for example, the battle log's queue exists before
            // anything calls AddBattleLog; the container then starts hidden whatever state it was
            // saved in.
            BattlePanel.transform.FindChild("BattleUIObjects").gameObject.SetActive(false);
        }


        /// <summary>
        /// 各部分のデータをリセットする
        /// </summary>
        public void ResetData(bool minimapReset)
        {
            // Each widget is null-checked, so this runs even when a widget object lacks its
            // component; the minimap is reset only when minimapReset is true.
            if(Telop != null){
                Telop.ResetData();
            }
            if(UnitSlot != null){
                UnitSlot.ResetData();
            }
            if(VictoryGuage != null){
                VictoryGuage.ResetData();
            }
            if(BattleLog != null){
                BattleLog.ResetData();
            }
            if(ScoreBoard != null){
                ScoreBoard.ResetData();
            }
            if(PauseMenu != null){
                PauseMenu.ResetData();
            }
            if(minimapReset && Minimap != null){
                Minimap.ResetData();
            }
        }


        void Start()
        {
        }


        void Update()
        {
        }


        /// <summary>
        /// バトル中のUIの表示・非表示状態を変更する
        /// </summary>
        /// <param name="isView">Is view.</param>
        public void SetBattleUIRender( bool isView, bool isVisible = false )
        {
            CLogMan.Log<string>( "// BattlePanelRender/View:" + isView, eLOGCOLOR.o ); 
            // Returns before changing anything if this object has no UIPanel.
            if ( BattlePanel == null ) {
                return;
            }

            // isVisible picks the fade mode. Example: (false, true) sets alpha to 0.001 and turns
            // particle emission and playOnAwake off; (false) with the default leaves alpha at 1
            // with particles on, and only the deactivation at the end hides the widgets.
            if(isVisible){
                BattlePanel.alpha = isView ? 1.0f : 0.001f;
                // The true argument includes particle systems on inactive children, so ones not
                // yet shown are set as well.
                var array = BattlePanel.GetComponentsInChildren<ParticleSystem>(true);
                foreach (var particleSys in array)
                { 
                    particleSys.enableEmission = isView;
                    particleSys.playOnAwake = isView;
                }
            }else{
                BattlePanel.alpha = 1.0f;//変な値を入れると、HUDなど他のUIも消えてしまう
                var array = BattlePanel.GetComponentsInChildren<ParticleSystem>(true);
                foreach ( var particleSys in array )
                {
                    particleSys.enableEmission = true;
                    particleSys.playOnAwake = true;
                }
            }

            // Flags are reapplied only when showing; hiding keeps the last flags and just
            // deactivates the container. Minimap, victory gauge, telop and score board follow
            // CRenderSetting, cost is always shown, and stamps, emotion button and lock-on info
            // are hidden; BattleJoinPlayer later turns the first two on.
            if(isView)
            {
                NoMinimap      = CRenderSetting.Instance.NoMiniMap;
                NoVictoryGuage = CRenderSetting.Instance.NoVictoryGuage;
                NoTelop        = CRenderSetting.Instance.NoTelop;

                NoCost         = false;
                NoStampSelect  = true;
                NoScoreBoard   = CRenderSetting.Instance.NoScoreBoard;
                NoEmotionButton= true;
                NoLockOnUnitInfo = true;
            }

            // Deactivating this container hides every widget under it, whatever their own flags
            // say.
            this.transform.FindChild("BattleUIObjects").gameObject.SetActive( isView );
        }//SetBattleUIRender()


        /// <summary>
        /// ブリーフィングルームでの非表示部分を設定する
        /// </summary>
        public void SetBriefingRoomUIMode(bool isBriefing)
        {
            // With isBriefing true, the battle widgets are hidden; with false, they are shown
            // again. Minimap, stamp selection, emotion button and lock-on info get the same values
            // in both cases.
            NoCost       = isBriefing;
            NoTelop      = isBriefing;
            NoVictoryGuage = isBriefing;
            NoUnitSlot   = isBriefing;
            NoScoreBoard = isBriefing;
            NoPauseMenu  = isBriefing;
            NoCameraControllButton = isBriefing;
            NoBattleLog = isBriefing;

            NoMinimap  = false;
            NoStampSelect = false;
            NoEmotionButton = true;
            NoLockOnUnitInfo = true;
        }//SetBriefingRoomUIMode()

        /// <summary>
        /// バトルス開始時呼ぶ
        /// </summary>
        public void SetBattleStart()
        {
            //広場では表示されないUIを初期化
            CGUIMan.Instance.ResetData();

            ScoreBoard.NoScoreBoardOpen = true; // Deprecated
            // The score board type and the BP lock mark both follow the current battle mode.
            ScoreBoard.SetBoardType(CMenuMan.Instance.BattleMode);

            switch (CMenuMan.Instance.BattleMode)
            {
                case eBATTLEMODE.SINGLE:
                    // Only SINGLE mode reads the quest setting; WORLD, EVENT, TRAINING and any
                    // other mode always pass false.
                    VictoryGuage.SetLockBPMark(CMenuMan.Instance.BattleMode, CMenuMan.Instance.QuestSetting.m_bBPGaugeNoAdd);
                    break;

                case eBATTLEMODE.WORLD:
                case eBATTLEMODE.EVENT:
                case eBATTLEMODE.TRAINING:
                default:
                    VictoryGuage.SetLockBPMark(CMenuMan.Instance.BattleMode, false);
                    break;
            }

            // Restores the open/closed log state saved by SetBattleEnd; the IsShow setter also
            // updates the rows and the toggle button.
            BattleLog.IsShow = CLocalSaveData.m_SaveData.Option.BattleLogView;
        }//SetBattleStart()

        /// <summary>
        /// バトルスタート終了時呼ぶ
        /// </summary>
        public void SetBattleEnd()
        {
            CGUIMan.Instance.ResetBattleEnd();
            
            ScoreBoard.NoScoreBoardOpen = false; // Deprecated
            
            // Both option values are copied before the single Save call writes the option data.
            CLocalSaveData.m_SaveData.Option.BattleCameraFollow = CameraControllButton.FollowMode;
            CLocalSaveData.m_SaveData.Option.BattleLogView = BattleLog.IsShow;
            CLocalSaveData.Save(CLocalSaveData.eDATATYPE.OPTION);
        }//SetBattleEnd()

        /// <summary>
        /// バトルに実際に参加した時、
        /// つまりカウントダウンが終わり、ユーザの操作を受けられるタイミングで呼ぶ
        /// </summary>
        public void BattleJoinPlayer()
        {
            //表示されないUIを初期化
            CGUIMan.Instance.ResetData();
            
            ScoreBoard.NoScoreBoardOpen = false; // Deprecated
            
            // Stamp selection and the emotion button, hidden by SetBattleUIRender when it shows
            // the UI, are enabled here once the player can act.
            NoStampSelect    = false;
            NoEmotionButton  = false;
            VictoryGuage.GameStart();
        }//BattleJoinPlayer()
    }//CUIBattlePanelManager
}
