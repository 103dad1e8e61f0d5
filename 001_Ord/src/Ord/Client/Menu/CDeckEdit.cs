/*
 * Runs a deck-editing screen as a Unity component. The deck cards sit in a horizontal grid and the
 * player's other owned units sit on a zoomable table; both are kept in the static dictionaries
 * s_dtInDeck and s_dtOnTable (plus s_dtAll) on CDeckEditDragDropItem, which most methods here read
 * and rebuild. Awake looks up the UI parts, and OnEnable resets state. The first Update then
 * starts the card-base texture load, whose wait coroutine fades in and calls SetPlayerTroopsData,
 * which hands off to TroopsSetting to spawn the cards. From then on, Update runs auto-scroll,
 * arrow visibility, sound effects and a one-time deck layout each frame. The sort, team change,
 * reset, training and help handlers use the public static m_bActionFlg and the card colliders to
 * block dragging while a panel or dialog is open. When the player leaves, TroopsReport or
 * TroopsReportFavorite sends the changes, and Update fades out once the connection goes offline.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Ord.Common;
using Ord.Common.PlayerData;
using Ord.Common.Enum;
using Ord.Client.Common;
using Ord.Client.Render;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.ShareParts;
using Ord.Client.Render.UI.SystemPanel;
using Ord.Client.Sound;
using Ord.Client.PlayerData;

namespace Ord.Client.Menu
{
    /// <summary>
    /// Awake gives CDeckEditDragDropItem and CDeckEditDetailsFlic a static reference to this
    /// component, so those classes see only the instance whose Awake ran last.
    /// </summary>
    public class CDeckEdit : MonoBehaviour
    {
        /// <summary>
        /// When true, ClickHelp returns at once, without changing the graph, the colliders or the
        /// action lock.
        /// </summary>
        private bool TUTORIALOFF;

        //------------------------------------------------------------
        /* 数値設定 */
        //------------------------------------------------------------
        // 味方のカード一枚の幅
        public static int TROOPSSCROLLUNIT = 5;

        // デッキ枠間隔
        public static int DECKINTERVAL_X = 80;

        // テーブルのツルの部分 Z
        public static int DESKPOS_Z = 2000;

        // テーブルの倍率
        public static Vector3 DESKSCALE_MIN = new Vector3(0.5f, 0.5f, 1f);
        /// <summary>
        /// These are the two target scales of the table root: half size when zoomed out and full
        /// size when zoomed in. The zoom coroutines stop animating just past 0.55 or 0.96 and then
        /// set these exact values.
        /// </summary>
        public static Vector3 DESKSCALE_MAX = new Vector3(1f, 1f, 1f);

        // テーブルに配置可能な兵数
        public static int TROOPSUNIT_MAX = 15;

        // テーブル配置幅
        public static int TABLELINE_MAX = 8;
        /// <summary>
        /// Cards per table row: TABLELINE_MAX (8) when zoomed out and TABLELINE_MAX_ENLARGE (4)
        /// when zoomed in. Every layout loop uses index % columns as the column and index / columns
        /// + 1 as the row, so index 9 when zoomed in goes to column 1 of row 3.
        /// </summary>
        public static int TABLELINE_MAX_ENLARGE = 4;

        // テーブル配置間隔
        public static int SORTINTERVAL_X = 100;
        /// <summary>
        /// Slot spacing on the table. Together with DESKSETBASE_X, a slot is at x = left-up x +
        /// column*100 + 170 and y = left-up y - row*120, where row is already offset by one.
        /// </summary>
        public static int SORTINTERVAL_Y = 120;

        // テーブル最強値
        public static int DESKSETBASE_X = 170;

        // テーブル統括エリア左上仮設置
        private static Vector2 AREASCROLL_BASEPOS = new Vector2(0f, -1.0f);

        // グラフ描画切り替え時のエフェクト
        private static float GRAPHEFFECTBASE_ALPHA = 0.10f;

        // 自動スクロールのスクロール量の限界
        private static float GRABSCROLL_MAX = 0.028f;

        // 配置エリア上下矢印のスクロール量限界
        private static float SCROLL_MAX_DESKAREA = 0.015f;

        // テーブルにセットしたカードのZ値
        private static float SETUNITPOSZ = -20f;

        /* データ類 */
        public static Texture s_texCardBase = null;

        // テーブルズームイン、アウト状態保存用
        public static bool s_bZoomDesk = false;

        /// <summary>
        /// Public static lock. It is set while the sort panel, team picker, a yes/no dialog or the
        /// tutorial is open. ChangeGraph, PutOutAllFromDeck and the sort and team toggles do
        /// nothing while it is set, and each of their close paths clears it.
        /// </summary>
        public static bool m_bActionFlg = false;
        /// <summary>
        /// Set by BackHomeError so BackHomeButton can tell that the yes/no dialog came from leaving
        /// the screen and not from a team switch. BackHomeButton clears it after every answer.
        /// </summary>
        public static bool s_bEndFlg = false;


        /// <summary>
        /// Filter type of each team, read from the local save's FilterType array by team number in
        /// TroopsSetting and written back in AutoSave; nothing else here uses it.
        /// </summary>
        private eDECKFILTER m_eFilterType;
        /// <summary>
        /// Graph currently shown. ChangeGraph steps it BAR, CIRCLE, PENTAGON and back to BAR; it is
        /// stored per team in the save's GraphType array.
        /// </summary>
        private eDECKGRAPH m_eGraphType;
        /// <summary>
        /// Main key of the last table sort. SortDesignation turns it into a full chain of tie-break
        /// keys, and SortButtonTap stores it in the save's SortType.
        /// </summary>
        private eDECKSORT m_eSortType;

        /* トランスフォーム系 */
        public static BoxCollider s_GridCollider;

        /// <summary>
        /// DetailsDisp adds the local offsets of this container, the scroll view and the grid root
        /// to a deck card's local position to get where the detail panel opens.
        /// </summary>
        private Transform m_tDeckContainer;
        /// <summary>
        /// Parent of every table card. Its scale switches between DESKSCALE_MIN and DESKSCALE_MAX,
        /// and its position is recomputed on zoom and in TroopsSetting.
        /// </summary>
        private Transform m_tTableRoot;
        /// <summary>
        /// Grid parent of the deck cards. UnitDicSorting scans its children to fill s_dtInDeck and
        /// skips a child named Dummy.
        /// </summary>
        private Transform m_tGridRoot;
        /// <summary>
        /// Update moves the frame and the deck base sprite to follow the grid every frame, so they
        /// scroll together with the deck cards.
        /// </summary>
        private Transform m_tStartingMemberFrame;
        private Transform m_tDeckBase;

        /// <summary>
        /// Grid layout component on the grid root. TroopsSetting adds cards to it with smooth
        /// animation turned off and then calls Reposition.
        /// </summary>
        private CDeckEditGrid m_cDeckEdit;
        /// <summary>
        /// Horizontal bar of the deck strip and vertical bar of the table area, both with values
        /// from 0 to 1. Update's auto-scroll moves them, and Update hides the arrows when a bar is
        /// at an end.
        /// </summary>
        private UIScrollBar m_cScrollBar;
        private UIScrollBar m_cScrollBarDeskArea;

        /// <summary>
        /// Number of owned units passed to CTableMoveLimit.SetTableLimit. TroopsSetting sets it,
        /// and the zoom coroutines pass it again.
        /// </summary>
        private int m_iPossessionUnitNum;

        /// <summary>
        /// Roots of the three graphs. The visible one has scale one and the others scale zero; they
        /// are never deactivated.
        /// </summary>
        private Transform m_tGraphBar;
        private Transform m_tGraphCircle;
        private Transform m_tGraphPentagon;

        /// <summary>
        /// Ripple objects and their first materials. InitGraphEffect sets the alpha to 0.10 and
        /// Update lowers it by 0.01 each frame, so the ripples fade and hide after about ten
        /// frames.
        /// </summary>
        private GameObject m_oGraphRipple1;
        private GameObject m_oGraphRipple2;
        private Material m_matGraphRipple1;
        private Material m_matGraphRipple2;

        /// <summary>
        /// Effect container. GraphDisp turns it off and on again to restart its children, and
        /// PriorityObjectActive shows or hides it with the main UI.
        /// </summary>
        private GameObject m_oGraphEffect;

        // 同関数連続使用防止
        private bool m_bGraphEffect;

        /// <summary>
        /// Set by coWaitBaseMatTex once the card-base texture has been missing for 10 seconds.
        /// OnEnable clears it.
        /// </summary>
        public bool m_bAssetLoadFalse;

        /// <summary>
        /// Sort-mode panel. While it is open its UIPanel sortingOrder is 1, and every close path
        /// sets it back to 0.
        /// </summary>
        private Transform m_tSortMode;
        /// <summary>
        /// True while the sort panel is open. Together with m_bActionFlg it decides whether
        /// Sort_Button opens or closes the panel.
        /// </summary>
        private bool m_bSortUseFlg;

        /* ユニットが使えないフォーム */
        private Transform m_tUnitError;

        /* チーム変更系 */
        private int m_iChangeTeamNo;
        /// <summary>
        /// Team number that was current when the server data was last loaded. TroopsCheck and
        /// TroopsReport compare the current team with it to detect a team switch that must be sent.
        /// </summary>
        private int m_iFirstTeamNo;
        /// <summary>
        /// Team picker panel, visible while m_bTeamChangeUseFlg is true.
        /// </summary>
        private Transform m_tTeamChangeMode;
        private bool m_bTeamChangeUseFlg;

        /// <summary>
        /// Label with the current team's name. TroopsSetting fills it from text ids 8 to 17 for
        /// team numbers 0 to 9.
        /// </summary>
        private UILabel m_lTeamName;

        /// <summary>
        /// Set by AutoSave when the deck order differs from the server copy. It makes TroopsCheck
        /// return false and makes TroopsReport send the full troop packet.
        /// </summary>
        private bool m_bServerSend;

        #region マナブースト関連
        /* マナ表示窓 */
        private GameObject m_oManaBoost;
        /// <summary>
        /// Mana boost badge: its level label, every UITweener on the badge, and the level shown
        /// last time. The last level is kept so the tweens replay only when the level changes.
        /// </summary>
        private UILabel m_lManaBoost;
        private UITweener[] m_aryTweenerManaBoost;
        private int m_iManaBoostLevelOld;
        #endregion

        /// <summary>
        /// Card whose detail panel DetailsDisp opened last.
        /// </summary>
        private CDeckEditDragDropItem m_cDetailsUnit;

        // 選手変更時の配置をやり直すための処理
        private bool m_bTroopsChangeFirst;

        /// <summary>
        /// Public flag for a fade or send in progress. OnEnable sets it, a started send or fade-out
        /// sets it, and FadeInComp or a connection error clears it.
        /// </summary>
        public bool m_bFadeNow;

        #region UIScrollStuff
        /// <summary>
        /// Scroll view that holds the grid. Its local position is added when the deck base is
        /// placed and when the detail panel position is worked out.
        /// </summary>
        private Transform m_tScrollView;
        /// <summary>
        /// Deck count label, for example "12 / 15"; Update colors it with the maximum-parameter
        /// color when the count is over 15.
        /// </summary>
        private UILabel m_lUnitCount;
        #endregion

        /// <summary>
        /// Number of teams the player owns, or 1 in debug mode. The team button at this index
        /// becomes the button for buying one more team.
        /// </summary>
        public int m_MaxTroopsNum;

        /// <summary>
        /// OnEnable clears this. The first Update after that starts the BGM and the texture load
        /// and sets it again, so this happens once per enable.
        /// </summary>
        public bool m_bDataGetFlg;

        /// <summary>
        /// Set after a report is sent. While it is set, Update waits for CCLConnect to go offline
        /// and then fades out, or waits for the error dialog.
        /// </summary>
        private bool m_bServerConnect;

        /// <summary>
        /// Set by the FadeCompBackHome fade callback and read through BackHome().
        /// </summary>
        private bool m_bBackHome;

        /// <summary>
        /// Favorite flag of each unit ID as currently edited. It is refreshed from the cards before
        /// any report.
        /// </summary>
        private Dictionary<int, bool> m_dicUnitFavorite;

        /// <summary>
        /// Favorite flags as loaded from the server. The report methods send only the IDs whose
        /// current flag differs from this.
        /// </summary>
        private Dictionary<int, bool> m_dicUnitFavoriteFirst;

        /// <summary>
        /// Troop data being edited. Team switches, AutoSave and the spawn code all read and write
        /// this manager.
        /// </summary>
        private CTroopsOrganizedDataManager m_TroopsOrganizedDataManager;
        /// <summary>
        /// Manager kept across a training trip. SetPlayerTroopsData uses it in place of fresh
        /// server data on return, so edits made before training survive.
        /// </summary>
        private CTroopsOrganizedDataManager m_cTroopsManagerTraning;
        /// <summary>
        /// Copy rebuilt from the server packets on every SetPlayerTroopsData. TroopsCheck and
        /// AutoSave compare the deck order with it, and AutoSave takes unit data from it.
        /// </summary>
        private CTroopsOrganizedDataManager m_cTroopsManagerServer;

        /// <summary>
        /// Set when the connection ends with an error. The next Update that is not blocked by the
        /// error display shows the main UI and the header again.
        /// </summary>
        private bool m_bErrorFirst;

        /// <summary>
        /// Last local position of the grabbed card. Each frame it is compared with the current one
        /// to tell whether the drag is still moving, for the drag sound.
        /// </summary>
        private Vector3 m_vOldDragPos = Vector3.zero;

        /// <summary>
        /// One row of the table sort. In table mode it holds the card transform and card name. In
        /// ID mode it holds the unit ID as text and a null transform.
        /// </summary>
        private class cDeskSortData
        {
            public UnityEngine.Transform m_Trans;
            public string m_sUnitName;
            /// <summary>
            /// Key value for the current pass. It is a long so CreateDate ticks fit, and each
            /// SortType pass overwrites it.
            /// </summary>
            public long m_Value;

            // コンストラクタ
            public cDeskSortData()
            {
            }
        }

        /* デバッグ系 */
        private CDeckEditUnitDebug m_cDebug;

        /* ドラッグ系 */
        private UIDragScrollView m_cDragScrollView;

        /* テーブルズーム系 */
        private UIButton m_buttonZoomIcon;
        /// <summary>
        /// True while a zoom coroutine is animating. DeskZoom, PutOutAllFromDeck and SortButtonTap
        /// do nothing while it is set.
        /// </summary>
        public bool m_bZoomAct;

        /* SE */
        private CriAtomExPlayback m_cPlayback;
        /// <summary>
        /// Drag sound state. The sound starts when the grabbed card moves and stops after the card
        /// has stayed still for DRAGSE_STOPSECOND of summed frame time, or when the card is
        /// released.
        /// </summary>
        private CriAtomExPlayback m_cPlaybackDrag;
        private bool m_bDragSE;
        private float m_fDragStop;
        // この秒数が過ぎた時、ドラッグを止めた事にしてSEを止める
        private static float DRAGSE_STOPSECOND = 1f;
        /// <summary>
        /// Scroll sound state. m_fOldScrollValue starts at 999 so the first check only records a
        /// value. The bar size is compared too, so a value change caused by a bar resize does not
        /// play the sound.
        /// </summary>
        private CriAtomExPlayback m_cPlaybackScroll;
        private bool m_bScrollSE;
        private float m_fOldScrollValue;
        private float m_fOldScrollSize;

        /* セーブボタン */
        private UIButton m_buttonSave;
        /// <summary>
        /// Whether saving is allowed. It keeps its value across OnEnable only when the screen is
        /// coming back from training.
        /// </summary>
        private UISprite m_spSave;
        private bool m_bSaveOK;

        /* 全員呼び出し */
        private GameObject m_oAllMemberUnit;
        /// <summary>
        /// Objects spawned for the all-members view. They are removed from s_dtAll and despawned
        /// when the view closes.
        /// </summary>
        private List<Transform> m_listAllMemberTrans;
        /// <summary>
        /// Maps each spawned copy's name to the name of the deck card it shows. It is cleared each
        /// time the view opens.
        /// </summary>
        private Dictionary<string, string> m_dicAllMemberName;

        /* トレーニングモード */
        public bool m_bGoTraining;
        // ボタン
        private UIButton m_btTraining;
        private UISprite m_spTraining;
        // 窓
        private GameObject m_oTraining;
        // NPC難易度
        private UIButton m_btNPCLevel1;
        private UIButton m_btNPCLevel2;
        private UIButton m_btNPCLevel3;
        // マナ回復状態
        private UIButton m_btManaDefault;
        private UIButton m_btManaLimitless;
        // デリゲート渡してボタンを押したときは解除
        public GameObject m_oReturn;
        /// <summary>
        /// Shared return button. Each panel adds its own handler as an EventDelegate, and every
        /// close path clears onClick so handlers from earlier panels do not stay attached.
        /// </summary>
        public UIButton m_btReturn;
        // トレーニング状態
        public static bool s_bManaDefault;
        /// <summary>
        /// Public static training options: NPC level index 0 to 2 set by LevelChange, and the mana
        /// choice set by ManaChange.
        /// </summary>
        public static int s_iNPCLevel;
        /// <summary>
        /// Map number passed to ReloadMap or to the map master lookup when training starts.
        /// </summary>
        private static int TRAINING_MAPNO = 28;

        //------------------------------------------------------------
        /* デッキ統括エリア上下矢印スクロール */
        //------------------------------------------------------------
        private enum ePRESSEDARROW
        {
            /// <summary>
            /// The long-press callbacks set this, and Update resets it to NONE after each
            /// auto-scroll pass, so scrolling goes on only while a button keeps calling back.
            /// </summary>
            NONE = 0,

            RIGHT,

            LEFT,

            UP,

            BELOW,
        };

        /// <summary>
        /// Only NONE and MAX. The value is stored in the local save as a short and read back as
        /// this enum.
        /// </summary>
        public enum eDECKFILTER : int
        {
            NONE = 0,
            MAX,
        }

        /// <summary>
        /// Byte-based so it can go straight into the save's GraphType array. MAX is where
        /// ChangeGraph wraps back to BAR.
        /// </summary>
        public enum eDECKGRAPH : byte
        {
            BAR = 0,
            CIRCLE,
            PENTAGON,
            MAX,
        }

        /// <summary>
        /// In SortType, ACQUISITION, LOW_COST, TYPE, TRIBE and UNITNO sort from small to large, and
        /// ATTACK, HIGH_COST, HP, RARE and UPBRINGING from large to small. SortDesignation treats
        /// NONE as TYPE.
        /// </summary>
        public enum eDECKSORT : byte
        {
            ACQUISITION = 0,
            ATTACK,
            HIGH_COST,
            HP,
            LOW_COST,
            RARE,
            TYPE,
            UPBRINGING,
            UNITNO,
            TRIBE,
            NONE,
            MAX,
        }

        /// <summary>
        /// Arrow held during the current frame, consumed by the auto-scroll block in Update.
        /// </summary>
        private ePRESSEDARROW m_ePressedArrowState;

        /// <summary>
        /// Each arrow's sprite and collider are turned off together when its bar is within 0.01 of
        /// that end, so a hidden arrow can't be pressed.
        /// </summary>
        private UISprite m_spArrowUp;
        private Collider m_colArrowUp;
        private UISprite m_spArrowBelow;
        private Collider m_colArrowBelow;
        private UISprite m_spArrowRight;
        private Collider m_colArrowRight;
        private UISprite m_spArrowLeft;
        private Collider m_colArrowLeft;

        /// <summary>
        /// Enumerator of the table spawn coroutine. It is kept so it can be stopped before a new
        /// one starts, and AfterResetSort passes the same enumerator to StartCoroutine again.
        /// </summary>
        private System.Collections.IEnumerator m_corMakeUnit;

        /// <summary>
        /// Scroll step per frame. Its sign gives the direction, it grows each frame while a scroll
        /// condition holds, and it drops to 0 otherwise.
        /// </summary>
        private float m_fGrabScroll;

        /// <summary>
        /// Becomes true only after the fade-out that follows a finished report.
        /// </summary>
        public bool BackHome()
        {
            return this.m_bBackHome;
        }

        /// <summary>
        /// Creates the dictionaries before the BootSection check, so they exist even when the rest
        /// of setup is skipped. All UI lookups use fixed child paths, so renaming a prefab child
        /// breaks setup here.
        /// </summary>
        public void Awake()
        {
            this.m_dicUnitFavorite = new Dictionary<int, bool>();
            this.m_dicUnitFavoriteFirst = new Dictionary<int, bool>();
            this.m_dicAllMemberName = new Dictionary<string, string>();

            // When the boot section check fails, none of the transforms below are looked up.
            if (!CMenuMan.BootSection())
            {
                return;
            }

            Transform tSetTmp = this.transform;
            Transform tDeckEdit = CMenuMan.Instance.GetGUIParts("MenuPanel/DeckEdit/UI_DeckEdit").transform;

            // スクリプトの取得
            CDeckEditDragDropItem.s_cDeckEdit = this.gameObject.GetComponent<CDeckEdit>();
            // Both helper classes get a static reference to this component.
            CDeckEditDetailsFlic.s_cDeckEdit = this.gameObject.GetComponent<CDeckEdit>();
            

            /* 各リストの取得 */
            this.m_tGridRoot = tSetTmp.FindChild("Obj_DeckContainer/Obj_ScrollView/Obj_UnitGrid");
            // The grid collider is static so other classes can reach it; OnEnable turns it off.
            CDeckEdit.s_GridCollider = this.m_tGridRoot.GetComponent<BoxCollider>();

            this.m_tTableRoot = tSetTmp.FindChild("Obj_TableRoot");

            this.m_cDeckEdit = this.m_tGridRoot.GetComponent<CDeckEditGrid>();

            this.m_cScrollBar = tDeckEdit.FindChild("UI_Edit/UI_Edit_base/scroll_bar_base").GetComponent<UIScrollBar>();

            this.m_tStartingMemberFrame = tSetTmp.FindChild("Obj_DeckContainer/Obj_ScrollView/Obj_StartingMemberFrame");
            this.m_tDeckBase = tDeckEdit.FindChild("UI_Edit/UI_Edit_base/Card_20base");
            // The deck base is shown and widened to 14.5 card spacings, 80*14 + 40 = 1160, with a
            // left pivot so it grows to the right from the start of the grid.
            m_tDeckBase.gameObject.SetActive(true);
            UISprite m_spBase = m_tDeckBase.GetComponent<UISprite>();
            m_spBase.width = CDeckEdit.DECKINTERVAL_X * 14 + CDeckEdit.DECKINTERVAL_X/2;
            m_spBase.pivot = UIWidget.Pivot.Left;

            this.m_buttonZoomIcon = tDeckEdit.FindChild("UI_Edit/BoxArea_Sprite/Zoom_Button").GetComponent<UIButton>();

            Transform tGraph = tDeckEdit.FindChild("UI_Edit/UI_Graph");
            this.m_tGraphBar = tGraph.FindChild("Graph_1");
            this.m_tGraphCircle = tGraph.FindChild("Graph_2");
            this.m_tGraphPentagon = tGraph.FindChild("Graph_3");

            Transform tEffect = tGraph.FindChild("Graph_Effect");
            this.m_oGraphEffect = tEffect.gameObject;
            this.m_oGraphRipple1 = tEffect.FindChild("graph_ripple1").gameObject;
            this.m_oGraphRipple2 = tEffect.FindChild("graph_ripple2").gameObject;
            // Renderer.materials returns per-renderer material instances, so the alpha changes
            // made later affect only these two ripples.
            this.m_matGraphRipple1 = this.m_oGraphRipple1.GetComponent<MeshRenderer>().materials[0];
            this.m_matGraphRipple2 = this.m_oGraphRipple2.GetComponent<MeshRenderer>().materials[0];
            // 水面のスケール値変更
            tEffect.FindChild("Graph_water2").localScale = new Vector3(100f, 100f, 100f);
            tEffect.FindChild("Graph_water1").localScale = new Vector3(100f, 100f, 100f);

            this.m_tSortMode = tDeckEdit.FindChild("UI_sort_mode");

            this.m_tUnitError = tDeckEdit.FindChild("UI_Unit_error");

            this.m_tTeamChangeMode = tDeckEdit.FindChild("UI_TeamChangeMode");

            // 残り枚数表示
            this.m_lUnitCount = tDeckEdit.Find("UI_Edit/UI_Edit_base/num_base").GetComponent<UILabel>();

            // 変更ボタンのチーム名表示用
            this.m_lTeamName = tDeckEdit.Find("UI_Edit/UI_Edit_base/unit_name").GetComponent<UILabel>();

            this.m_oAllMemberUnit = tDeckEdit.FindChild("UI_UnitAllList").gameObject;

            #region Init Text
            // テキスト入れ
            tGraph.FindChild("Auto_Sprite/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 4);
            tGraph.FindChild("Reset_Sprite/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 5);
            tGraph.FindChild("Team_Change/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 6);
            m_tTeamChangeMode.FindChild("Title/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 7);
            m_tTeamChangeMode.FindChild("Return_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 29);

            m_tSortMode.FindChild("Acquisition_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 18);
            m_tSortMode.FindChild("Type_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 19);
            m_tSortMode.FindChild("Upbringing_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 20);
            m_tSortMode.FindChild("Rare_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 21);
            m_tSortMode.FindChild("High_cost_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 22);
            m_tSortMode.FindChild("Low_cost_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 23);
            m_tSortMode.FindChild("Attack_point_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 24);
            m_tSortMode.FindChild("HP_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 25);
            m_tSortMode.FindChild("Upbringing_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 20);
            m_tSortMode.FindChild("Return_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 29);

            m_oAllMemberUnit.transform.FindChild("Return_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 29);
            // One delegate closes the all-members view both from its return button and from a tap
            // on the panel itself.
            EventDelegate OnBackAllMember = new EventDelegate(this, "BackAllMember");
            m_oAllMemberUnit.transform.FindChild("Return_button").GetComponent<UIButton>().onClick.Add(OnBackAllMember);
            m_oAllMemberUnit.transform.GetComponent<UIButton>().onClick.Add(OnBackAllMember);
            #endregion

            #region Scroll Init
            // ドラッグスクロール
            m_tDeckContainer = transform.FindChild("Obj_DeckContainer");
            m_tScrollView = m_tDeckContainer.FindChild("Obj_ScrollView");
            // 端まで掴んでいるとき用にスクロールビューをもってくる
            UIScrollView tScrollView = m_tScrollView.gameObject.GetComponent<UIScrollView>();
            // Connects the deck scroll bar to the scroll view so dragging the view and moving the
            // bar stay in step, including when a card is held at the edge.
            UIScrollBar tBar = CMenuMan.Instance.GetGUIParts("MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Edit_base/scroll_bar_base").GetComponent<UIScrollBar>();
            tScrollView.horizontalScrollBar = tBar;

            //下のエリアのスクロールバー
            m_cScrollBarDeskArea = CMenuMan.Instance.GetGUIParts("MenuPanel/DeckEdit/DeckArea/Obj_DispTableArea/ScrollBarHeight_Base").GetComponent<UIScrollBar>();

            // Kept so ClickHelp can turn off drag scrolling during the tutorial and EndHelp can
            // turn it on again.
            m_cDragScrollView = transform.FindChild("Obj_DeckContainer").GetComponent<UIDragScrollView>();
            
            #endregion

            m_buttonSave = tGraph.FindChild("Save_Change/Label").GetComponent<UIButton>();
            m_spSave = tGraph.FindChild("Save_Change").GetComponent<UISprite>();

            this.m_oManaBoost = tGraph.FindChild("ManaBoost").gameObject;
            this.m_lManaBoost = m_oManaBoost.transform.FindChild("BoostLevel").GetComponent<UILabel>();
            // Collects every tweener on the badge once, so CheckTroopsAreaType can restart them
            // all together. The badge stays hidden until a boost level applies.
            List<UITweener> tempList = new List<UITweener>();
            m_oManaBoost.GetComponents<UITweener>(tempList);
            m_aryTweenerManaBoost = tempList.ToArray();
            m_oManaBoost.SetActive(false);

            Transform oTS = tDeckEdit.FindChild("UI_Training");
            m_oTraining = oTS.gameObject;
            m_spTraining = tGraph.FindChild("Training_Sprite").GetComponent<UISprite>();
            m_btTraining = tGraph.FindChild("Training_Sprite/Label").GetComponent<UIButton>();
            m_btNPCLevel1 = oTS.FindChild("NPCLevel1").GetComponent<UIButton>();
            m_btNPCLevel2 = oTS.FindChild("NPCLevel2").GetComponent<UIButton>();
            m_btNPCLevel3 = oTS.FindChild("NPCLevel3").GetComponent<UIButton>();
            m_btManaDefault = oTS.FindChild("ManaDefault").GetComponent<UIButton>();
            m_btManaLimitless = oTS.FindChild("ManaLimitless").GetComponent<UIButton>();
            // The shared return overlay starts hidden. Each panel that opens shows it and attaches
            // its own close handler.
            m_oReturn = tDeckEdit.FindChild("UI_Return").gameObject;
            m_btReturn = m_oReturn.transform.FindChild("BG").GetComponent<UIButton>();
            m_oReturn.SetActive(false);

            // バーの当たり判定を設定する
            tGraph.GetComponent<UISprite>().ResizeCollider();
            // Colliders are resized to the sprites so taps on the graph panel and the edit base
            // hit them.
            tDeckEdit.FindChild("UI_Edit/UI_Edit_base").GetComponent<UISprite>().ResizeCollider();


            // デッキ統括エリア上下スクロール矢印
            m_spArrowRight = tDeckEdit.FindChild("UI_Edit/BoxArea_Sprite/MoveArrow/ArrowRight").GetComponent<UISprite>();
            // Each arrow gets a long-press checker whose callback only records which arrow is
            // held. The down arrow is set up with 0.1 as the third argument instead of 0.
            m_colArrowRight = m_spArrowRight.GetComponent<Collider>();
            CNGUIButtonLongPressedChecker cButtonChecker = m_spArrowRight.gameObject.AddComponent<CNGUIButtonLongPressedChecker>();
            cButtonChecker.SetCallBack( this.PressedRightArrow, false, 0f, true );

            m_spArrowLeft = tDeckEdit.FindChild("UI_Edit/BoxArea_Sprite/MoveArrow/ArrowLeft").GetComponent<UISprite>();
            m_colArrowLeft = m_spArrowLeft.GetComponent<Collider>();
            cButtonChecker = m_spArrowLeft.gameObject.AddComponent<CNGUIButtonLongPressedChecker>();
            cButtonChecker.SetCallBack( this.PressedLeftArrow, false, 0f, true );

            m_spArrowUp = tDeckEdit.FindChild("UI_Edit/BoxArea_Sprite/MoveArrow/ArrowUp").GetComponent<UISprite>();
            m_colArrowUp = m_spArrowUp.GetComponent<Collider>();
            cButtonChecker = m_spArrowUp.gameObject.AddComponent<CNGUIButtonLongPressedChecker>();
            cButtonChecker.SetCallBack( this.PressedUpArrow, false, 0f, true );

            m_spArrowBelow = tDeckEdit.FindChild("UI_Edit/BoxArea_Sprite/MoveArrow/ArrowBelow").GetComponent<UISprite>();
            m_colArrowBelow = m_spArrowBelow.GetComponent<Collider>();
            cButtonChecker = m_spArrowBelow.gameObject.AddComponent<CNGUIButtonLongPressedChecker>();
            cButtonChecker.SetCallBack( this.PressedBelowArrow, false, 0.1f, true );
        }
        
        /// <summary>
        /// Runs every time the screen opens. It resets the flags, starts zoomed in, creates an
        /// empty troop manager and loads the local troop save. The server data is loaded later,
        /// through Update and the texture wait.
        /// </summary>
        public void OnEnable()
        {
            CDeckEdit.s_GridCollider.enabled = false;

            this.m_bAssetLoadFalse = false;
            this.PriorityObjectActive(false);

            // The zoom state always restarts as zoomed in, with the icon that offers zooming out.
            this.m_buttonZoomIcon.normalSprite = "Icon_ZoomS";
            CDeckEdit.s_bZoomDesk = true;
            this.m_bZoomAct = false;
            this.m_TroopsOrganizedDataManager = new CTroopsOrganizedDataManager();
            // The local troop save is loaded here so TroopsSetting can read the filter, graph and
            // sort type for each team.
            CLocalSaveData.Load(CLocalSaveData.eDATATYPE.TROOPS);

            
            this.m_cDebug = this.GetComponent<CDeckEditUnitDebug>();
            this.m_bDataGetFlg = false;
            // In debug mode the local save data is reset to its initial values.
            if (this.m_cDebug.b_DebugFlg)
            {
                CLocalSaveData.InitSaveData();
            }
            this.m_bSortUseFlg = false;
            CDeckEdit.m_bActionFlg = false;
            this.m_bTeamChangeUseFlg = false;
            m_bServerSend = false;
            s_bEndFlg = false;
            m_bBackHome = false;
            m_bServerConnect = false;
            this.m_fOldScrollValue = 999f;
            this.m_bTroopsChangeFirst = false;

            // The save button always starts disabled and greyed.
            this.m_buttonSave.GetComponent<Collider>().enabled = false;
            this.m_buttonSave.enabled = false;
            this.m_spSave.color = Color.gray;

            m_bFadeNow = true;

            // When coming back from training, the save button gets back the state it had before
            // leaving; otherwise saving stays disabled.
            if( m_bGoTraining == true )
            {
                SaveButtonActive( m_bSaveOK );
            }
            else
            {
                m_bSaveOK = false;
            }

            CCLConnect.Instance.ConnectTutorialProgressUpdate(68);
        }

        public void OnDisable()
        {
            // Stops the coroutine by name before the BootSection check, so it is stopped even when
            // Awake skipped setup.
            StopCoroutine("CoDownloadAndGetAsset");

            if (!CMenuMan.BootSection())
            {
                return;
            }

            this.m_tUnitError.gameObject.SetActive(false);
            CLocalSaveData.Save(CLocalSaveData.eDATATYPE.TROOPS);
            foreach (CDeckEditDragDropItem cObject in CDeckEditDragDropItem.s_dtAll.Values)
            {
                // Unity's null check also skips cards whose objects were already destroyed.
                if (cObject == null || cObject.gameObject == null)
                {
                    continue;
                }
                cObject.gameObject.SetActive(false);
            }
            // After hiding every card, all cards are despawned and the three dictionaries cleared,
            // so the next OnEnable starts with no cards.
            CDeckEditDragDropItem.DespawnAllItem();
            CDeckEditDragDropItem.s_dtAll.Clear();
            CDeckEditDragDropItem.s_dtInDeck.Clear();
            CDeckEditDragDropItem.s_dtOnTable.Clear();
            CDeckEditDragDropItem.DeskUnitCleanUp();
            // All three sound handles are stopped so no BGM, drag or scroll sound keeps playing
            // after the screen closes.
            CSoundMan.Stop(this.m_cPlayback, false);
            CSoundMan.Stop(this.m_cPlaybackDrag, false);
            CSoundMan.Stop(this.m_cPlaybackScroll, false);

            this.m_bServerConnect = false;
            this.m_bFadeNow = false;

            //全員表示中はデッキ用の所持数に0が保存されないように（999のまま）
            m_oAllMemberUnit.SetActive(false);
            // The list is created on first use in DispAllMember and may still be null here.
            if (m_listAllMemberTrans != null)
            {
                m_listAllMemberTrans.Clear();
            }
            Ord.Client.Render.UI.SharePanel.CUIUnitDetails.Instance.Close();
            
        }

        /// <summary>
        /// Orders items by local x from small to large, for use as a Comparison.
        /// </summary>
        private static int SortByPosX(CDeckEditDragDropItem a, CDeckEditDragDropItem b)
        {
            if (a.m_MyTrans.localPosition.x > b.m_MyTrans.localPosition.x)
            {
                return 1;
            }
            else if (a.m_MyTrans.localPosition.x < b.m_MyTrans.localPosition.x)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// With true, spawns a view-only copy of each deck card under the all-members panel, in the
        /// deck's left-to-right order, five per row. With false, takes those copies out of s_dtAll
        /// and despawns them. The copies are added to s_dtAll under their own names so DetailsDisp
        /// can find them by name.
        /// </summary>
        public void DispAllMember( bool flg )
        {
            //編成ユニットにあるユニットを全部表示する(ソート完了時に処理)
            if( m_listAllMemberTrans ==  null )
            {
                m_listAllMemberTrans = new List<Transform>();
            }
            if( flg == true )
            {
                m_dicAllMemberName.Clear();

                Transform trans = m_oAllMemberUnit.transform;
                Vector3 vSetPos;
                vSetPos.z = 0;

                int Count = 0;

                GameObject oSetUnit;
                CDeckEditDragDropItem cBase;
                List< CDeckEditDragDropItem > sort_list = new List<CDeckEditDragDropItem>();
                foreach (CDeckEditDragDropItem cDeckItem in CDeckEditDragDropItem.s_dtInDeck.Values)
                {
                    sort_list.Add( cDeckItem );
                }
                // Dictionary order does not follow screen order, so the cards are sorted by x to
                // match what the deck strip shows.
                sort_list.Sort( new System.Comparison<CDeckEditDragDropItem>( SortByPosX ) );

                foreach ( CDeckEditDragDropItem cDeckItem in sort_list )
                {
                    // Five columns 80 apart from x -160 and rows 130 apart from y 130. Copy 7 goes
                    // to (-160+80*2, 130-130*1) = (0, 0).
                    vSetPos.x = -160 + 80 * ( Count % 5 );
                    vSetPos.y =  130 - 130 * ( Count / 5 );
                    oSetUnit = CDeckEditDragDropItem.SpawnOneItem(vSetPos, trans, (eUNIT_TYPE)(int)cDeckItem.m_UnitStatus.m_UnitData.masterdata.Type);
                    // Turning it off and on again runs the item's enable callbacks again after it
                    // has been spawned and placed.
                    oSetUnit.SetActive(false);
                    oSetUnit.SetActive(true);
                    cBase = oSetUnit.GetComponent<CDeckEditDragDropItem>();
                    // m_bView marks the copy as view-only; DetailsDisp then opens a panel that
                    // can't be flicked.
                    cBase.m_bView = true;
                    cBase.m_sViewTarget = cDeckItem.name;
                    cBase.m_UnitStatus = oSetUnit.GetComponent<CUnitStatusData>();
                    cBase.m_UnitStatus.SetStatus( cDeckItem.m_UnitStatus.m_UnitData );
                    // お気に入り窓表示(外枠・ハート)
                    cBase.m_UnitStatus.FavoriteDisp( cDeckItem.m_UnitStatus.m_bFavorite );
                    Count++;
                    // Spawned copies are keyed by their own names. Two copies with the same name
                    // would make Add throw.
                    CDeckEditDragDropItem.s_dtAll.Add(cBase.name, cBase);
                    m_listAllMemberTrans.Add(oSetUnit.transform);
                    m_dicAllMemberName.Add(cBase.name, cDeckItem.name);
                }
                // The panel is shown only after the copies have had a frame to set up.
                StartCoroutine(coAllMemberDepth());
                CSoundMan.Play("SE_c_0002");
            }
            else
            {
                // Closing undoes every step of opening: it hides the panel, turns off the
                // highlight, removes the copies from s_dtAll and despawns them.
                CSoundMan.Play("SE_c_0003");
                m_oAllMemberUnit.SetActive(false);
                CUnitStatusData.NoShineDisp();

                for (int i = 0; i < m_listAllMemberTrans.Count; i++)
                {
                    CDeckEditDragDropItem.s_dtAll.Remove(m_listAllMemberTrans[i].name);
                    m_listAllMemberTrans[i].GetComponent<CDeckEditDragDropItem>().m_bView = false;
                    m_listAllMemberTrans[i].gameObject.SetActive(false);
                    CPrefabLoader.Instance.Despawn(m_listAllMemberTrans[i]);
                }
                m_listAllMemberTrans.Clear();
            }
        }

        /// <summary>
        /// Waits to the end of the frame, sets every copy's depth base to 500 and only then shows
        /// the panel, so the copies draw above the panel from the first visible frame.
        /// </summary>
        private IEnumerator coAllMemberDepth()
        {
            yield return new WaitForEndOfFrame();

            foreach (Transform tTarget in m_listAllMemberTrans)
            {
                tTarget.GetComponent<CDeckEditDragDropItem>().SetAllDepthInit(500);
            }
            m_oAllMemberUnit.SetActive(true);
        }

        public void BackAllMember()
        {
            DispAllMember(false);
        }

        /// <summary>
        /// Per-frame driver. It handles back-button closing, waits for errors and tutorials, does
        /// the first-frame data load, and watches the connection after a report. It also updates
        /// the deck counter and training button, fades the ripples, auto-scrolls, shows or hides
        /// the arrows, plays drag and scroll sounds, and does the one-time deck layout after
        /// TroopsSetting.
        /// </summary>
        public void Update()
        {
            //全員表示中はやめるように
            if (CBackButtonProcess.isPush && m_oAllMemberUnit.activeInHierarchy)
            {
                // The back press does not close the all-members view while a unit detail panel is
                // open.
                if (!Ord.Client.Render.UI.SharePanel.CUIUnitDetails.Instance.gameObject.activeInHierarchy)
                {
                    DispAllMember(false);
                }
            }

            // While an error dialog or a tutorial is showing, nothing below runs, including
            // auto-scroll, sounds and the post-report checks.
            if (CCLConnect.Instance.IsErrorDisplay() || CTutorial.Instance.m_bTutorialPlay)
            {
                return;
            }

            // 通信エラー画面をクローズ後に表示を有効にする
            if (m_bErrorFirst)
            {
                // The header is shown again because the fade-out path hides it before the error
                // dialog appears.
                PriorityObjectActive(true);
                m_bErrorFirst = false;

                CMenuMan.Header.RootObj.SetActive(true);
            }

            // Frame and deck base follow the grid every frame; the base also adds the scroll view
            // offset so it moves with scrolling.
            this.m_tStartingMemberFrame.transform.localPosition = this.m_tGridRoot.transform.localPosition;
            this.m_tDeckBase.localPosition = this.m_tStartingMemberFrame.transform.localPosition + this.m_tScrollView.transform.localPosition;

            if( !this.m_bDataGetFlg )
            {
                // First frame after enable. The card base may be set either by the value returned
                // here or later by GetCardBaseTex. coWaitBaseMatTex waits for it, then fades in
                // and loads the troop data.
                CTableMoveLimit.SetTableDefaultColor();
                m_cPlayback = CSoundMan.Play("BGM_standby_01");

                s_texCardBase = CAssetBundleManager.Instance.DownloadAndGetAsset("crd_base", "crd_base", this.GetCardBaseTex, 100f) as Texture;
                StartCoroutine(this.coWaitBaseMatTex());

                this.m_bDataGetFlg = true;
            }
            
            // Table root position is written to the debug text overlay every frame.
            CDebugText.AddText(string.Format("X {0:0.00}", this.m_tTableRoot.localPosition.x));
            CDebugText.AddText(string.Format("Y {0:0.00}", this.m_tTableRoot.localPosition.y));
            CDebugText.AddText(string.Format("Z {0:0.00}", this.m_tTableRoot.localPosition.z));

            CDeckEditDragDropItem.Information();
            
            // After a report was sent, once the connection is offline: hide the main UI. On a
            // connection error, wait for the dialog to close, which m_bErrorFirst handles.
            // Otherwise fade out, and FadeCompBackHome then sets m_bBackHome.
            if (this.m_bServerConnect && !CCLConnect.Instance.IsOnline)
            {
                this.PriorityObjectActive(false);

                if (CCLConnect.Instance.m_bConnectError)
                {
                    m_bErrorFirst = true;
                    m_bFadeNow = false;
                }
                else
                {
                    CFadeManager.FadeOut(0.2f, this.gameObject, "FadeCompBackHome");
                    m_bFadeNow = true;
                }
                
                this.m_bServerConnect = false;
                
                return;
            }

            
            // A count above 15 is colored as a warning. Exactly 15 is required for training,
            // TroopsCheck and a team switch.
            int iCount = CDeckEditDragDropItem.s_dtInDeck.Count;
            //部隊で使えるキャラの上限を超えている場合、拡張を促す
            if (iCount > TROOPSUNIT_MAX) 
            {
                m_lUnitCount.color = CRenderParam.Instance.ParameterMaxColor;
            } 
            else
            {
                m_lUnitCount.color = Color.white;
            }
            //残りのキャラの枚数
            this.m_lUnitCount.text = CDeckEditDragDropItem.s_dtInDeck.Count.ToString() + " / " + CDeckEdit.TROOPSUNIT_MAX.ToString();

            // トレーニングボタンの部隊にフルチームならブルー表示
            if (CDeckEditDragDropItem.s_dtInDeck.Count == CDeckEdit.TROOPSUNIT_MAX)
            {
                // Training can be chosen only when the deck holds exactly 15 cards; with any other
                // count the button is disabled and grey.
                m_btTraining.isEnabled = true;
                m_spTraining.color = Color.white;
            }
            else
            {
                m_btTraining.isEnabled = false;
                m_spTraining.color = Color.gray;
            }

            // Ripple fade started by InitGraphEffect. Both materials share the alpha of the first,
            // and the ripples hide once it reaches zero.
            if (this.m_bGraphEffect)
            {
                Color cColor = this.m_matGraphRipple1.color;
                cColor.a -= 0.01f;
                this.m_matGraphRipple1.color = cColor;
                this.m_matGraphRipple2.color = cColor;

                if (cColor.a <= 0)
                {
                    this.m_oGraphRipple1.SetActive(false);
                    this.m_oGraphRipple2.SetActive(false);
                    this.m_bGraphEffect = false;
                }
            }
            /*----------------自動スクロール処理----------------*/
            if ( CDeckEditDragDropItem.s_cGrabbed != null || this.m_ePressedArrowState != ePRESSEDARROW.NONE )
            {
                // Auto-scroll runs while a card is held or an arrow is pressed. With no card held,
                // v2Base stays at (0, -1), which fails the deck-area test below, so only the arrow
                // state picks the direction.
                Vector2 vGrabPos = Vector2.zero;
                Vector2 v2Base = CDeckEdit.AREASCROLL_BASEPOS;

                if ( CDeckEditDragDropItem.s_cGrabbed != null )
                {
                    vGrabPos = CDeckEditDragDropItem.s_cGrabbed.m_MyTrans.localPosition;
                    // The held card's local position is turned into world space, so the 0.1 and
                    // 0.3 limits below are in world units.
                    v2Base = this.transform.TransformPoint( vGrabPos );
                }

                // 配置エリアへ入った
                if ( (v2Base.y >= 0.1f && CDeckEditDragDropItem.s_dtInDeck.Count >= CDeckEdit.TROOPSSCROLLUNIT) || this.m_ePressedArrowState == ePRESSEDARROW.LEFT || this.m_ePressedArrowState == ePRESSEDARROW.RIGHT )
                {
                    // Deck strip scroll: the held card must be above world y 0.1 with at least
                    // five deck cards, or a left or right arrow must be held. Holding the card
                    // beyond world x ±0.3 scrolls that way.
                    float fTrosScroll_Max = 0.3f;

                    // The step restarts at ±0.005 when the direction changes and grows by 8% per
                    // frame, capped at ±0.028. After ten frames it is about 0.005*1.08^10 ≈
                    // 0.0108, and it reaches the cap after about 23 frames.
                    if ( v2Base.x >= fTrosScroll_Max || this.m_ePressedArrowState == ePRESSEDARROW.RIGHT )
                    {
                        if ( this.m_fGrabScroll <= 0 )
                        {
                            this.m_fGrabScroll = 0.005f;
                        }
                        this.m_fGrabScroll *= 1.08f;
                    }
                    else if ( v2Base.x <= -fTrosScroll_Max || this.m_ePressedArrowState == ePRESSEDARROW.LEFT  )
                    {
                        if (this.m_fGrabScroll >= 0)
                        {
                            this.m_fGrabScroll = -0.005f;
                        }
                        this.m_fGrabScroll *= 1.08f;
                    }
                    else
                    {
                        this.m_fGrabScroll = 0f;
                    }

                    this.m_fGrabScroll = Mathf.Clamp(this.m_fGrabScroll, -CDeckEdit.GRABSCROLL_MAX, CDeckEdit.GRABSCROLL_MAX);
                    
                    // The bar value is clamped to 0..1 after each step so it never goes past
                    // either end.
                    this.m_cScrollBar.value += this.m_fGrabScroll;
                    this.m_cScrollBar.value = Mathf.Clamp(this.m_cScrollBar.value, 0f, 1f);
                }
                // 配置エリアの下
                else if( this.m_ePressedArrowState == ePRESSEDARROW.UP )
                {
                    // Up arrow lowers the table bar value. The step starts at -0.002, grows 0.8%
                    // per frame and is clamped to ±0.015, then doubled when there are at most 90
                    // cards.
                    if ( this.m_fGrabScroll >= 0 )
                    {
                        this.m_fGrabScroll = -0.002f;
                    }
                    this.m_fGrabScroll *= 1.008f;

                    this.m_fGrabScroll = Mathf.Clamp(this.m_fGrabScroll, -SCROLL_MAX_DESKAREA, SCROLL_MAX_DESKAREA);

                    //所持数が少ない時のみスクロール挙動を早くする
                    if ( CDeckEditDragDropItem.s_dtAll.Count <= 90 )
                    {
                        // The doubled value is stored, so with 90 cards or fewer the step roughly
                        // doubles each frame: about 0.004, 0.008, 0.016, then clamped to 0.015 and
                        // doubled to 0.03, where it stays.
                        this.m_fGrabScroll *= 2;
                    }
                    
                    this.m_cScrollBarDeskArea.value += this.m_fGrabScroll;
                    this.m_cScrollBarDeskArea.value = Mathf.Clamp(this.m_cScrollBarDeskArea.value, 0f, 1f);
                }
                else if ( this.m_ePressedArrowState == ePRESSEDARROW.BELOW )
                {
                    // Down arrow is the same as the up arrow with the sign flipped, raising the
                    // table bar value toward 1.
                    if ( this.m_fGrabScroll <= 0 )
                    {
                        this.m_fGrabScroll = 0.002f;
                    }
                    this.m_fGrabScroll *= 1.008f;

                    this.m_fGrabScroll = Mathf.Clamp(this.m_fGrabScroll, -SCROLL_MAX_DESKAREA, SCROLL_MAX_DESKAREA);

                    //所持数が少ない時のみスクロール挙動を早くする
                    if ( CDeckEditDragDropItem.s_dtAll.Count <= 90 )
                    {
                        this.m_fGrabScroll *= 2;
                    }
                    
                    this.m_cScrollBarDeskArea.value += this.m_fGrabScroll;
                    this.m_cScrollBarDeskArea.value = Mathf.Clamp(this.m_cScrollBarDeskArea.value, 0f, 1f);
                }
                else
                {
                    // A held card outside the deck area with no arrow pressed stops scrolling.
                    this.m_fGrabScroll = 0f;
                }

                // 押されているステータスを初期状態に戻す＞スクロールバーの最大値になった場合、動かしたら動かしっ放しになっていたので
                this.m_ePressedArrowState = ePRESSEDARROW.NONE;
            }
            else
            {
                this.m_fGrabScroll = 0f;
            }
            /*--------------------------------------------*/

            /* 右端のとき */
            if ( this.m_cScrollBar.value >= 0.99f )
            {
                // Right arrow hides once the deck bar reaches 0.99 and the left arrow at 0.01; the
                // table arrows use the same limits on their bar.
                this.m_spArrowRight.enabled = false;
                this.m_colArrowRight.enabled = false;
            }
            else
            {
                this.m_spArrowRight.enabled = true;
                this.m_colArrowRight.enabled = true;
            }

            /* 左端のとき */
            if ( this.m_cScrollBar.value <= 0.01f )
            {
                this.m_spArrowLeft.enabled = false;
                this.m_colArrowLeft.enabled = false;
            }
            else
            {
                this.m_spArrowLeft.enabled = true;
                this.m_colArrowLeft.enabled = true;
            }

            /* 上端のとき */
            if ( this.m_cScrollBarDeskArea.value <= 0.01f )
            {
                this.m_spArrowUp.enabled = false;
                this.m_colArrowUp.enabled = false;
            }
            else
            {
                this.m_spArrowUp.enabled = true;
                this.m_colArrowUp.enabled = true;
            }

            /* 下端のとき */
            if ( this.m_cScrollBarDeskArea.value >= 0.99 )
            {
                this.m_spArrowBelow.enabled = false;
                this.m_colArrowBelow.enabled = false;
            }
            else
            {
                this.m_spArrowBelow.enabled = true;
                this.m_colArrowBelow.enabled = true;
            }

            // Each frame, SpringPositionNonActive is called on every deck card whose unit object
            // is inactive in the hierarchy.
            foreach (CDeckEditDragDropItem cDeckItem in CDeckEditDragDropItem.s_dtInDeck.Values)
            {
                if (cDeckItem.m_oUnit != null && !cDeckItem.m_oUnit.activeInHierarchy)
                {
                    cDeckItem.SpringPositionNonActive();
                }
            }

            /*----------動かしていたら・・・----------*/
            if (CDeckEditDragDropItem.s_cGrabbed != null)
            {
                // m_fDragStop adds up frame time only while the held card's position stays the
                // same; any movement starts the sound if needed and resets the timer.
                Vector3 v3NowPos = CDeckEditDragDropItem.s_cGrabbed.m_MyTrans.localPosition;

                if (m_vOldDragPos != v3NowPos)
                {
                    if (!m_bDragSE)
                    {
                        m_cPlaybackDrag = CSoundMan.Play("SE_m_0001");
                        m_bDragSE = true;
                    }

                    m_vOldDragPos = v3NowPos;
                    m_fDragStop = 0;
                }
                else
                {
                    m_fDragStop += Time.deltaTime;
                    if (m_fDragStop >= DRAGSE_STOPSECOND)
                    {
                        // After one second without movement the drag sound stops; it starts again
                        // on the next movement.
                        CSoundMan.Stop(m_cPlaybackDrag);
                        m_bDragSE = false;
                    }
                }
            }
            else if (m_bDragSE)
            {
                // Releasing the card always stops a playing drag sound.
                CSoundMan.Stop(m_cPlaybackDrag);
                m_bDragSE = false;
            }
            /*----------------------------------------*/

            /*----------スクロールを動かしていたら・・・----------*/
            if (CDeckEditDragDropItem.s_dtInDeck.Count >= 6)
            {
                // Only with six or more deck cards. A bar change of at least 0.015 since the last
                // recorded value plays the scroll sound once; a smaller change stops it. The first
                // record after the 999 start value plays nothing.
                if (Mathf.Abs(m_fOldScrollValue - m_cScrollBar.value) >= 0.015f)
                {
                    if (m_fOldScrollValue != 999f && m_bScrollSE == false && m_fOldScrollSize == this.m_cScrollBar.barSize)
                    {
                        m_cPlaybackScroll = CSoundMan.Play("SE_m_0009");
                        m_bScrollSE = true;
                    }
                    m_fOldScrollValue = this.m_cScrollBar.value;
                    m_fOldScrollSize = m_cScrollBar.barSize;
                }
                else if (m_bScrollSE)
                {
                    CSoundMan.Stop(m_cPlaybackScroll);
                    m_bScrollSE = false;
                }
            }
            /*-------------------------------------------------------*/

            if (this.m_bTroopsChangeFirst)
            {
                // One-time layout after TroopsSetting: scroll to the start and place deck cards at
                // x 0, 80, 160 and so on in s_dtInDeck order, turning each off and on again.
                this.m_cScrollBar.value = 0f;
                
                /* 選手変更時の配置 */
                this.m_bTroopsChangeFirst = false;
                int iCnt = 0;
                foreach (CDeckEditDragDropItem cItem in CDeckEditDragDropItem.s_dtInDeck.Values)
                {
                    cItem.m_MyTrans.localPosition = new Vector3((float)iCnt * (float)DECKINTERVAL_X, 0f, 0f);
                    cItem.gameObject.SetActive(false);
                    cItem.gameObject.SetActive(true);
                    iCnt++;
                }
                // While the tutorial state is at most 69, the ripples are hidden, the
                // TutorialFlow8 FSM starts and progress 69 is reported.
                if (CCLConnect.Instance.m_iTutorialState <= 69)
                {
                    m_oGraphRipple1.SetActive(false);
                    m_oGraphRipple2.SetActive(false);

                    CTutorial.Instance.StartPlaymakerFSMTutorial("TutorialFlow8", null);
                    CCLConnect.Instance.ConnectTutorialProgressUpdate(69);
                }
                // Score entry 95 in COUNT_ALL_SUM is set to 1 each time this layout runs.
                CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 95, 1);
            }
        }

        /// <summary>
        /// Switches the table between zoomed in (four columns, full scale) and zoomed out (eight
        /// columns, half scale). It does nothing while a zoom is animating or
        /// CTableMoveLimit.s_bDeskZoom is set. It starts the scale coroutine and then at once moves
        /// the table cards to the slots of the current sort order for the new column count.
        /// </summary>
        public void DeskZoom()
        {
            if ( CTableMoveLimit.s_bDeskZoom || this.m_bZoomAct) { return; }

            CSoundMan.Play( "SE_m_0010" );

            // Zooming out also hides the name, level and status display of each table card;
            // zooming in leaves the status display as it is.
            if ( CDeckEdit.s_bZoomDesk == true )
            {
                CSoundMan.Play( "SE_c_0006" );

                CDeckEdit.s_bZoomDesk = false;

                this.m_buttonZoomIcon.normalSprite = "Icon_ZoomB";

                StartCoroutine( this.CoDeskScalereduce() );

                // 所持武将の名前、Lv、機能表示を削除
                foreach ( CDeckEditDragDropItem cItem in CDeckEditDragDropItem.s_dtOnTable.Values )
                {
                    cItem.SpringPositionNonActive();
                    cItem.m_UnitStatus.StatusDisp( false );
                }
            }
            else
            {
                CSoundMan.Play( "SE_c_0005" );

                CDeckEdit.s_bZoomDesk = true;

                this.m_buttonZoomIcon.normalSprite = "Icon_ZoomS";

                StartCoroutine( this.CoDeskScaleEnlarge() );

                // タップした武将以外をポジションを初期化させて整列
                foreach ( CDeckEditDragDropItem cItem in CDeckEditDragDropItem.s_dtOnTable.Values )
                {
                    cItem.SpringPositionNonActive();
                }
            }
            
            // With an empty table only the animation and icon change.
            if( CDeckEditDragDropItem.s_dtOnTable.Count == 0 ){ return; }
            
            List<CDeckEdit.cDeskSortData> cListSortData = new List<CDeckEdit.cDeskSortData>();
            // Cards are placed in the order of the last sort key, so zooming keeps the player's
            // chosen order.
            cListSortData = this.SortDesignation( this.m_eSortType );

            int iSetCnt = 0;
            Vector3 vSetPos = Vector3.zero;
            
            foreach (CDeckEdit.cDeskSortData cSortData in cListSortData)
            {
                // The starting position and the y shift are replaced in both branches below; only
                // z and the slot formula decide the final position.
                vSetPos = cSortData.m_Trans.localPosition;

                if ( CDeckEdit.s_bZoomDesk == true )
                {
                    vSetPos.y -= CDeckEdit.SORTINTERVAL_Y * 3;
                }
                else
                {
                    vSetPos.y -= CDeckEdit.SORTINTERVAL_Y * 6;
                }

                vSetPos.z = CDeckEdit.SETUNITPOSZ;

                if ( CDeckEdit.s_bZoomDesk == false )
                {
                    // For index 10 when zoomed out (eight columns): x = left-up x + 2*100 + 170, y
                    // = left-up y - 2*120.
                    vSetPos.x = CTableMoveLimit.s_LeftUpLPos.x + ( iSetCnt % CDeckEdit.TABLELINE_MAX ) * CDeckEdit.SORTINTERVAL_X + CDeckEdit.DESKSETBASE_X;
                    vSetPos.y = CTableMoveLimit.s_LeftUpLPos.y - ( ( iSetCnt / CDeckEdit.TABLELINE_MAX ) + 1 ) * CDeckEdit.SORTINTERVAL_Y;
                }
                else
                {
                    // Index 5 when zoomed in (four columns): x = left-up x + 1*100 + 170, y =
                    // left-up y - 2*120.
                    vSetPos.x = CTableMoveLimit.s_LeftUpLPos.x + ( iSetCnt % CDeckEdit.TABLELINE_MAX_ENLARGE ) * CDeckEdit.SORTINTERVAL_X + CDeckEdit.DESKSETBASE_X;
                    vSetPos.y = CTableMoveLimit.s_LeftUpLPos.y - ( ( iSetCnt / CDeckEdit.TABLELINE_MAX_ENLARGE ) + 1 ) * CDeckEdit.SORTINTERVAL_Y;
                }

                cSortData.m_Trans.localPosition = vSetPos;
                iSetCnt++;
            }

            // Table cards are reset after all of them have their new positions.
            CDeckEditDragDropItem.DeskUnitReset(true);
        }
        
        /// <summary>
        /// Zoom-in animation. Each frame halves the remaining scale gap and x offset, so both close
        /// in quickly: from 0.5 the scale goes 0.75, 0.875, 0.9375, 0.96875. The loop ends after
        /// four frames and then sets the exact goal values.
        /// </summary>
        private IEnumerator CoDeskScaleEnlarge()
        {
            Vector3 vSet = Vector3.zero;
            Transform tableView = this.transform.FindChild("Obj_TableView");
            UIPanel tableViewPanel = tableView.GetComponent<UIPanel>();

            // テーブル移動限界を計算
            CTableMoveLimit.SetTableLimit(this.m_iPossessionUnitNum);

            // The table limit is set before the animation here, while zooming out sets it after.
            this.m_bZoomAct = true;

            // テーブルのスケール速度
            Vector3 vSetTableScale = CDeckEdit.DESKSCALE_MAX - this.m_tTableRoot.localScale;

            // テーブルの初期位置の変位
            float fBaseY = CTableMoveLimit.s_LeftUpLPos.y;

            // Total x shift still to apply. Since each frame adds half of what is left, the sum of
            // the shifts approaches this amount without quite reaching it, and the final snap
            // finishes it.
            float fAddPosX = -( ( CTableMoveLimit.s_LeftUpLPos.x / 2.0f ) - this.m_tTableRoot.localPosition.x ) - CDeckEdit.SORTINTERVAL_X / 2;

            // ▽基本描画位置
            Vector3 vGoalPos;
            // Goal x centres the table. Goal y works out as -B + 4*(B/2 + rootY) = B + 4*rootY,
            // where B is the left-up y, so a root y of 30 with B 100 gives 220.
            vGoalPos.x = -CTableMoveLimit.s_LeftUpLPos.x / 2f - CDeckEdit.SORTINTERVAL_X / 2;
            // 統括エリア位置 + デッキ位置分の変位
            vGoalPos.y = -fBaseY + ( ( fBaseY / 2.0f + this.m_tTableRoot.localPosition.y ) / ( CDeckEdit.SORTINTERVAL_Y / 2 ) ) * 2.0f * CDeckEdit.SORTINTERVAL_Y;
            vGoalPos.z = CDeckEdit.DESKPOS_Z;

            Vector3 vThisTimePos = new Vector3();
            vThisTimePos.x = m_tTableRoot.localPosition.x;
            vThisTimePos.z = CDeckEdit.DESKPOS_Z;

            // The loop condition is checked before each frame, so an already full-size table skips
            // the animation and goes straight to the snap.
            while ( this.m_tTableRoot.localScale.x <= 0.96f )
            {
                vSetTableScale *= 0.5f;
                this.m_tTableRoot.localScale += vSetTableScale;
                CTableMoveLimit.SetTableScale( this.m_tTableRoot.localScale.x );

                fAddPosX *= 0.5f;
                // 変位
                vThisTimePos.x += fAddPosX;
                // 倍率代入
                vThisTimePos.y = vGoalPos.y * CTableMoveLimit.s_fTableScale;

                // Y each frame is the goal y scaled by the current table scale, so the content
                // moves in step with the scale change.
                this.m_tTableRoot.localPosition = vThisTimePos;

                vSet.y = vGoalPos.y * CTableMoveLimit.s_fTableScale;
                tableView.localPosition = vSet;

                yield return new WaitForEndOfFrame();

                // Set after every animated frame; DeskZoom does nothing while it is true.
                CTableMoveLimit.s_bDeskZoom = true;
            }

            // Exact values at the end, regardless of where the halving stopped.
            this.m_tTableRoot.localScale = CDeckEdit.DESKSCALE_MAX;
            CTableMoveLimit.SetTableScale( 1f );
            this.m_tTableRoot.localPosition = vGoalPos;
            this.m_bZoomAct = false;

            tableView.localPosition = vSet;
            // Clip offset is set to -goal y, and the view is then placed at the negated clip
            // offset, i.e. at goal y.
            tableViewPanel.clipOffset = new Vector2(0, -vGoalPos.y);
            vSet.y = -tableViewPanel.clipOffset.y;
            tableView.localPosition = vSet;
        }

        /// <summary>
        /// Zoom-out animation, the mirror of the zoom-in. From 1.0 the scale goes 0.75, 0.625,
        /// 0.5625, 0.53125, and the loop ends after four frames below 0.55. The x offset halves
        /// toward 0.
        /// </summary>
        private IEnumerator CoDeskScalereduce()
        {
            Vector3 vSet = Vector3.zero;
            Transform tableView = this.transform.FindChild("Obj_TableView");
            UIPanel tableViewPanel = tableView.GetComponent<UIPanel>();

            // Blocks DeskZoom, PutOutAllFromDeck and SortButtonTap until the end values are set.
            this.m_bZoomAct = true;
            
            // 統括エリア位置
            float fBaseY = CTableMoveLimit.s_LeftUpLPos.y;

            // テーブルのスケール速度
            Vector3 vSetTableScale = CDeckEdit.DESKSCALE_MIN - this.m_tTableRoot.localScale;

            // テーブルの初期位置の変位
            float fAddPosX = -this.m_tTableRoot.localPosition.x;

            // 移動限界▷
            Vector3 vGoalPos;
            // Goal x is 0. Goal y works out as (-B + (B + rootY)/2)/2 = (rootY - B)/4, where B is
            // the left-up y; the loop uses twice that value times the current scale.
            vGoalPos.x = 0;
            // 統括エリア位置       + デッキ位置分の変位▷      + 一番上へ持ってくる速度▷
            vGoalPos.y = (-fBaseY + ( ( fBaseY + /*TableRoot*/ this.m_tTableRoot.localPosition.y ) / ( CDeckEdit.SORTINTERVAL_Y * 2 ) ) * CDeckEdit.SORTINTERVAL_Y) / 2.0f ;
            vGoalPos.z = CDeckEdit.DESKPOS_Z;
            

            Vector3 vThisTimePos = new Vector3();
            vThisTimePos.x = m_tTableRoot.localPosition.x;
            vThisTimePos.z = CDeckEdit.DESKPOS_Z;
            
            // The view position uses the previous frame's scale, since it is set before the scale
            // is updated.
            while ( this.m_tTableRoot.localScale.x >= 0.55f )
            {
                vSet.y = vGoalPos.y * 2.0f  * CTableMoveLimit.s_fTableScale;
                tableView.localPosition = vSet;
                
                vSetTableScale *= 0.5f;
                this.m_tTableRoot.localScale += vSetTableScale;
                CTableMoveLimit.SetTableScale( this.m_tTableRoot.localScale.x );

                fAddPosX *= 0.5f;

                vThisTimePos.x += fAddPosX;
                vThisTimePos.y = vGoalPos.y * 2.0f * CTableMoveLimit.s_fTableScale;

                this.m_tTableRoot.localPosition = vThisTimePos;

                yield return new WaitForEndOfFrame();

                CTableMoveLimit.s_bDeskZoom = true;
            }
            
            // Exact half scale, then the movement limit is worked out again for the smaller table.
            this.m_tTableRoot.localScale = CDeckEdit.DESKSCALE_MIN;
            CTableMoveLimit.SetTableScale( 0.5f );
            this.m_tTableRoot.localPosition = vGoalPos;
            this.m_bZoomAct = false;

            CTableMoveLimit.SetTableLimit(m_iPossessionUnitNum);

            tableView.localPosition = vSet;
            tableViewPanel.clipOffset = new Vector2(0, -vGoalPos.y);
            vSet.y = -tableViewPanel.clipOffset.y;
            tableView.localPosition = vSet;
        }

        /// <summary>
        /// Loads troop data after the fade-in or a team purchase. Outside debug, the server copy is
        /// always rebuilt from the listener packets. On return from training, the training manager
        /// is reused and the map hidden, which keeps the edits and favorite baselines from before
        /// training. Otherwise the working data and both favorite maps are loaded again.
        /// </summary>
        private void SetPlayerTroopsData()
        {
            if (!m_cDebug.b_DebugFlg)
            {
                /* ▼ リストに代入▼ */
                
                m_cTroopsManagerServer = new CTroopsOrganizedDataManager();
                // Rebuilt every time so TroopsCheck and AutoSave compare against the latest server
                // order.
                m_cTroopsManagerServer.SetPacket(CCLConnect.Listener.TroopsData, CCLConnect.Listener.TroopsOrganizedData, CCLConnect.Listener.UnitAuraData);

                if( m_bGoTraining == true )
                {
                    // m_bGoTraining is cleared so the next load goes through the normal server
                    // path.
                    m_TroopsOrganizedDataManager = m_cTroopsManagerTraning;
                    m_bGoTraining = false;

                    CMenuMan.Instance.MapRoot.SetActive(false);
                }
                else
                {
                    m_dicUnitFavorite.Clear();
                    m_dicUnitFavoriteFirst.Clear();
                    m_TroopsOrganizedDataManager.SetPacket(CCLConnect.Listener.TroopsData, CCLConnect.Listener.TroopsOrganizedData, CCLConnect.Listener.UnitAuraData);
                    // The loaded team number becomes the baseline for detecting a team switch.
                    m_iFirstTeamNo = m_TroopsOrganizedDataManager.CurrentTroopNo;

                    foreach( int iUnitID in m_TroopsOrganizedDataManager.GetUnitIDs() )
                    {
                        // Bit 0 of Status is read as the favorite flag; both maps get the same
                        // starting value, so no change is pending right after a load.
                        if( ( m_TroopsOrganizedDataManager.GetUnit( iUnitID ).Status & 1 ) > 0 )
                        {
                            m_dicUnitFavorite.Add( iUnitID, true );
                            m_dicUnitFavoriteFirst.Add( iUnitID, true );
                        }
                        else
                        {
                            m_dicUnitFavorite.Add( iUnitID, false );
                            m_dicUnitFavoriteFirst.Add( iUnitID, false );
                        }
                    }
                }
            }
            else
            {
                this.m_iFirstTeamNo = 0;
            }

            // The team window must run first so m_MaxTroopsNum is set before any team logic uses
            // it.
            this.ChangeTeamWindowInit();

            this.TroopsSetting();
        }
        
        public void PutOutAllFromDeckRun()
        {
            // A running table spawn is stopped so it does not place cards while the deck is being
            // emptied; AfterResetSort starts the same enumerator again afterwards.
            if( m_corMakeUnit != null )
            {
                StopCoroutine( m_corMakeUnit );
            }

            Vector3 vSetUnitDesk = Vector3.zero;

            // Every deck card is moved onto the table root at position zero; AfterResetSort then
            // moves them into slots.
            foreach ( CDeckEditDragDropItem cTroopsItem in CDeckEditDragDropItem.s_dtInDeck.Values )
            {
                cTroopsItem.SpringPositionNonActive();
                cTroopsItem.SetDeskFromDeck(vSetUnitDesk, this.m_tTableRoot);
            }

            // タップした武将以外をポジションを初期化させて整列
            foreach (CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtOnTable.Values)
            {
                cDeskItem.SpringPositionNonActive();
            }

            // 下のテーブルエリアのスクロールをリセットする
            this.m_cScrollBar.value = 0;
            // スクロールバー内スクロールボタン大きさ
            this.m_cScrollBar.barSize = 1f;

            // Resets the scroll bar to the start at full size, since the strip is about to be
            // empty, then lays out the table.
            this.AfterResetSort();
        }

        /// <summary>
        /// Reset button. It returns false while locked, with an empty deck or during a zoom.
        /// Otherwise it disables dragging, sets the lock and opens a yes/no dialog, returning true.
        /// ResetButton handles the answer and removes the lock.
        /// </summary>
        public bool PutOutAllFromDeck()
        {
            if (CDeckEdit.m_bActionFlg) { return false; }

            if (CDeckEditDragDropItem.s_dtInDeck.Count == 0) { return false; }
            if (this.m_bZoomAct) { return false; }

            CSoundMan.Play("SE_c_0002");

            // ドラッグ禁止
            foreach (CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values)
            {
                cDeskItem.GetComponent<Collider>().enabled = false;
            }

            CDeckEdit.m_bActionFlg = true;

            CUIYesNoOkWindow.Instance.OpenYesNo(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 4), ResetButton);

            return true;
        }

        public bool TroopsCheck()
        {
            // Returns true only when nothing needs sending: debug mode, or a full deck on the
            // loaded team with no send pending and the same units in the same x order as the
            // server.
            if (m_cDebug.b_DebugFlg)  return true;
            if (CDeckEditDragDropItem.s_dtInDeck.Count != TROOPSUNIT_MAX) return false;
            if (m_iFirstTeamNo != m_TroopsOrganizedDataManager.CurrentTroopNo || m_bServerSend) return false;

            int iCnt = 0;
            // Grid children spawned since the last scan are added to s_dtInDeck before the order
            // is compared.
            UnitDicSorting();

            List<Transform> cTrans = new List<Transform>();

            foreach (CDeckEditDragDropItem cItem in CDeckEditDragDropItem.s_dtInDeck.Values)
            {
                cTrans.Add(cItem.m_MyTrans);
            }

            // Dictionary order does not follow the screen, so the deck cards are sorted by x and
            // compared slot by slot.
            cTrans.Sort(new System.Comparison<Transform>(SortByXPosAscendingOrder));

            iCnt = 0;
            foreach (Transform tCnt in cTrans)
            {
                // Slot i of the server troop must have the same unit ID as the i-th card from the
                // left; the first difference returns false.
                if (m_cTroopsManagerServer.GetTroop(m_TroopsOrganizedDataManager.CurrentTroopNo)[iCnt].ID 
                    != tCnt.GetComponent<CUnitStatusData>().m_UnitData.ID)
                {
                    return false;
                }
                iCnt++;
            }
            return true;
        }

        /// <summary>
        /// Enables or disables the save button, its collider and its colors together, and records
        /// the state in m_bSaveOK. With no argument it enables.
        /// </summary>
        public void SaveButtonActive(bool flg = true)
        {
            m_bSaveOK = flg;
            m_buttonSave.GetComponent<Collider>().enabled = flg;
            m_buttonSave.enabled = flg;
            if (flg)
            {
                m_spSave.color = Color.white;
                m_buttonSave.defaultColor = Color.white;
            }
            else
            {
                m_spSave.color = Color.gray;
                m_buttonSave.defaultColor = Color.gray;
            }
        }

        /// <summary>
        /// Compares the deck order with the server copy. On the first difference the whole team is
        /// rebuilt in on-screen order from the server unit data, stored as the current team and
        /// marked for sending. Swapping only slots 3 and 4 fails at index 3 and still rewrites all
        /// slots. The team's filter and graph type are always saved locally.
        /// </summary>
        public void AutoSave()
        {
            // サーバーに送る前に配置を保存しておく
            int iCnt = 0;
            // Newly spawned grid children must be in s_dtInDeck before the order is read.
            UnitDicSorting();

            List<Transform> cTrans = new List<Transform>();

            foreach (CDeckEditDragDropItem cItem in CDeckEditDragDropItem.s_dtInDeck.Values)
            {
                cTrans.Add(cItem.m_MyTrans);
            }

            cTrans.Sort(new System.Comparison<Transform>(SortByXPosAscendingOrder));

            iCnt = 0;
            foreach (Transform tCnt in cTrans)
            {
                if (m_cTroopsManagerServer.GetTroop(m_TroopsOrganizedDataManager.CurrentTroopNo)[iCnt].ID
                    != tCnt.GetComponent<CUnitStatusData>().m_UnitData.ID)
                {
                    iCnt = 0;
                    // The counter restarts at 0 so the rebuilt team is filled from slot 0 in x
                    // order; break then leaves the compare loop.
                    COneTroopData<COneUnitDataEx> data = new COneTroopData<COneUnitDataEx>();
                    foreach (Transform tCnt1 in cTrans)
                    {
                        data[iCnt] = m_cTroopsManagerServer.GetUnit(tCnt1.GetComponent<CUnitStatusData>().m_UnitData.ID);
                        iCnt++;
                    }
                    m_TroopsOrganizedDataManager.SetTroop(m_TroopsOrganizedDataManager.CurrentTroopNo, data);
                    m_bServerSend = true;
                    break;
                }
                iCnt++;
            }
            // The filter and graph type are written even when the order matched, so a changed
            // graph is kept per team.
            CLocalSaveData.m_SaveData.Troops.FilterType[m_TroopsOrganizedDataManager.CurrentTroopNo] = (short)m_eFilterType;
            CLocalSaveData.m_SaveData.Troops.GraphType[m_TroopsOrganizedDataManager.CurrentTroopNo] = (byte)m_eGraphType;
        }

        /// <summary>
        /// Long-press callbacks only record the held arrow. Update applies the scroll and clears
        /// the state each frame.
        /// </summary>
        public void PressedRightArrow()
        {
            this.m_ePressedArrowState = ePRESSEDARROW.RIGHT;
        }

        public void PressedLeftArrow()
        {
            this.m_ePressedArrowState = ePRESSEDARROW.LEFT;
        }

        public void PressedUpArrow()
        {
            this.m_ePressedArrowState = ePRESSEDARROW.UP;
        }

        public void PressedBelowArrow()
        {
            this.m_ePressedArrowState = ePRESSEDARROW.BELOW;
        }

        /// <summary>
        /// Steps to the next graph, wrapping at MAX, and replays the ripple. It does nothing while
        /// the lock is set; bSE false lets ClickHelp step without sound.
        /// </summary>
        public void ChangeGraph( bool bSE = true )
        {
            if (CDeckEdit.m_bActionFlg) { return; }

            if( bSE )
            {
                CSoundMan.Play("SE_m_0008");
            }

            this.m_eGraphType += 1;
            if (this.m_eGraphType == eDECKGRAPH.MAX)
            {
                this.m_eGraphType = eDECKGRAPH.BAR;
            }
            
            this.InitGraphEffect();
            this.GraphDisp();
        }

        /// <summary>
        /// Shows the selected graph by scale and sets its static init flag. Each case zeroes only
        /// the graph before it in the cycle (BAR hides PENTAGON, CIRCLE hides BAR, PENTAGON hides
        /// CIRCLE), which fits stepping through ChangeGraph. Callers that jump straight to a type
        /// zero the other two first.
        /// </summary>
        private void GraphDisp()
        {
            // Turning the effect off and on again restarts its children each time the graph
            // changes.
            this.m_oGraphEffect.SetActive(false);
            this.m_oGraphEffect.SetActive(true);

            switch (this.m_eGraphType)
            {
                case eDECKGRAPH.BAR:

                    this.m_tGraphBar.localScale = Vector3.one;
                    CDeckEditBarGraph.s_bGraphInit = true;

                    this.m_tGraphPentagon.localScale = Vector3.zero;
                    break;
                case eDECKGRAPH.CIRCLE:

                    this.m_tGraphCircle.localScale = Vector3.one;
                    CDeckEditCircleGraph.s_bGraphInit = true;

                    this.m_tGraphBar.localScale = Vector3.zero;
                    break;
                case eDECKGRAPH.PENTAGON:

                    this.m_tGraphPentagon.localScale = Vector3.one;
                    CDeckEditRaderGraph.s_bGraphInit = true;

                    this.m_tGraphCircle.localScale = Vector3.zero;
                    break;
            }
        }

        /// <summary>
        /// Restarts the ripples at alpha 0.10 and starts the per-frame fade in Update.
        /// </summary>
        private void InitGraphEffect()
        {
            this.m_bGraphEffect = true;

            Color cGraphEffect = this.m_matGraphRipple1.color;
            cGraphEffect.a = CDeckEdit.GRAPHEFFECTBASE_ALPHA;
            this.m_matGraphRipple1.color = cGraphEffect;
            this.m_matGraphRipple2.color = cGraphEffect;

            this.m_oGraphRipple1.SetActive(true);
            this.m_oGraphRipple2.SetActive(true);
        }

        /// <summary>
        /// Sets the static refresh flag of the current graph's class only; the hidden graphs are
        /// not flagged.
        /// </summary>
        public void SetGraph()
        {
            switch (this.m_eGraphType)
            {
                case eDECKGRAPH.BAR:
                    CDeckEditBarGraph.s_bGraphSet = true;
                    break;
                case eDECKGRAPH.CIRCLE:
                    CDeckEditCircleGraph.s_bGraphSet = true;
                    break;
                case eDECKGRAPH.PENTAGON:
                    CDeckEditRaderGraph.s_bGraphSet = true;
                    break;
            }
        }

        /// <summary>
        /// While details are shown, the theater panel is moved to z -500 and then back to 0 when
        /// they are hidden, before the call is passed on to the details panel.
        /// </summary>
        public void PlayMakerDetails( int iUnitNo, bool bDispType, bool bDisp )
        {
            if( bDisp == true )
            {
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.transform.localPosition = new Vector3( 0.0f, 0.0f, -500.0f );
            }
            else
            {
                Ord.Client.Render.UI.SharePanel.CUITheater.Instance.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
            }
            Ord.Client.Render.UI.SharePanel.CUIUnitDetails.Instance.PlayMakerDetails( iUnitNo, bDispType, bDisp );

        }

        public void DetailsDisp(string CardName, bool firstFlg)
        {
            // The name must be a key of s_dtAll; the dictionary indexer throws
            // KeyNotFoundException otherwise.
            m_cDetailsUnit = CDeckEditDragDropItem.s_dtAll[CardName];
            CDeckEditDetailsFlic.s_UnitObjName = CardName;

            Vector3 vSetPosition = Vector3.zero;

            // 見るだけの場合
            if (m_cDetailsUnit.m_bView)
            {
                // View-only copies from the all-members view open details that can't be flicked,
                // and the flick handler is told to stop.
                Ord.Client.Render.UI.SharePanel.CUIUnitDetails.Instance.SetUnitDetails( m_cDetailsUnit, m_cDetailsUnit.m_MyTrans.localPosition, Ord.Client.Render.UI.SharePanel.CUIUnitDetails.eDETAILSTYPE.TROOPS, CUnitDetailsFlic.eMOVETYPE.NOMOVE);
                CDeckEditDetailsFlic.s_bStop = true;
            }
            else
            {
                CDeckEditDetailsFlic.s_bStop = false;
                // デッキ
                if (CDeckEditDragDropItem.s_dtInDeck.ContainsKey(CardName))
                {
                    // Deck card: the panel opens at the sum of the card, scroll view, grid root
                    // and container local positions, and flicks only left and right.
                    vSetPosition.x = m_cDetailsUnit.m_MyTrans.localPosition.x + this.m_tScrollView.localPosition.x + this.m_tGridRoot.localPosition.x + this.m_tDeckContainer.localPosition.x;
                    vSetPosition.y = m_cDetailsUnit.m_MyTrans.localPosition.y + this.m_tScrollView.localPosition.y + this.m_tGridRoot.localPosition.y + this.m_tDeckContainer.localPosition.y;

                    Ord.Client.Render.UI.SharePanel.CUIUnitDetails.Instance.SetUnitDetails( m_cDetailsUnit, vSetPosition, Ord.Client.Render.UI.SharePanel.CUIUnitDetails.eDETAILSTYPE.TROOPS, CUnitDetailsFlic.eMOVETYPE.LEFTANDRIGHT );
                    CDeckEditDetailsFlic.s_bOnDesk = true;
                }
                else// テーブル上
                {
                    // テーブルの倍率変更に伴いカードの位置も変わる
                    if (CDeckEdit.s_bZoomDesk)
                    {
                        // Table card when zoomed in: table root plus card position, and the panel
                        // flicks in every direction.
                        vSetPosition.x = m_tTableRoot.localPosition.x + m_cDetailsUnit.m_MyTrans.localPosition.x;
                        vSetPosition.y = m_tTableRoot.localPosition.y + m_cDetailsUnit.m_MyTrans.localPosition.y;
                    }
                    else
                    {
                        // Zoomed out, the card offset is halved to match the 0.5 table scale: root
                        // x 100 and card x 300 give 100 + 150 = 250.
                        vSetPosition.x = m_tTableRoot.localPosition.x + m_cDetailsUnit.m_MyTrans.localPosition.x * 0.5f;
                        vSetPosition.y = m_tTableRoot.localPosition.y + m_cDetailsUnit.m_MyTrans.localPosition.y * 0.5f;
                    }

                    Ord.Client.Render.UI.SharePanel.CUIUnitDetails.Instance.SetUnitDetails( m_cDetailsUnit, vSetPosition, Ord.Client.Render.UI.SharePanel.CUIUnitDetails.eDETAILSTYPE.TROOPS, CUnitDetailsFlic.eMOVETYPE.ALLDIRECTION);
                    CDeckEditDetailsFlic.s_bOnDesk = false;
                }
            }
        }

        private void GetCardBaseTex( UnityEngine.Object obj )
        {
            // Download callback. An object that is not a Texture2D gives null, so coWaitBaseMatTex
            // keeps waiting.
            s_texCardBase = obj as Texture2D;
        }
        
        /* 置いてある場所の情報を取得して近い順に並び変える */
        public bool SortButtonTap()
        {
            // Sort panel handler, chosen by the pressed button's name. It returns false and does
            // nothing during a zoom, while a card is held, or with an empty table. A null current
            // button closes the panel. Sort_Button opens or closes the panel, and the key buttons
            // set the sort type and fall through to the layout below. Free_button and unknown
            // names change nothing but still return true.
            if ( this.m_bZoomAct || CDeckEditDragDropItem.s_cGrabbed != null || CDeckEditDragDropItem.s_dtOnTable.Count == 0) { return false; }

            bool bTypeSort = false;

            List<CDeckEdit.cDeskSortData> listSortData = new List<CDeckEdit.cDeskSortData>();
            
            int iAddCnt = 0;

            // This layout uses the position of the Obj_TableAreaLeftUp child, while the other
            // layouts use CTableMoveLimit.s_LeftUpLPos.
            Vector3 vLeftUpPos = CTool.GetChildObject_ByName(this.gameObject, "Obj_TableAreaLeftUp").transform.localPosition;

            // No current button means the call did not come from a button, so the panel is closed
            // and dragging allowed again.
            if ( UIButton.current == null )
            {
                 this.m_bSortUseFlg = false;
                 CDeckEdit.m_bActionFlg = false;

                // ドラッグ許可
                foreach ( CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values )
                {
                    cDeskItem.GetComponent<Collider>().enabled = true;
                }
                
                CSoundMan.Play( "SE_c_0003" );

                // 深さを基に戻す
                m_tSortMode.GetComponent<UIPanel>().sortingOrder = 0;
                this.m_tSortMode.gameObject.SetActive( this.m_bSortUseFlg );
                this.m_oReturn.SetActive(false);
                m_btReturn.onClick.Clear();
            }
            else
            {
                 switch( UIButton.current.name )
                 {
                     // ソートボタン押下時の処理
                    case "Sort_Button":
                        // Opening needs both flags clear and closing needs both set. A mixed
                        // state, such as another panel holding the lock, only sets the panel's
                        // visibility.
                        if( !this.m_bSortUseFlg && !CDeckEdit.m_bActionFlg)
                        {
                            // ドラッグ禁止
                            foreach ( CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values )
                            {
                                cDeskItem.GetComponent<Collider>().enabled = false;
                            }

                            // Opening disables every card collider so nothing can be dragged
                            // behind the panel, and points the shared return button at ReturnSort.
                            this.m_bSortUseFlg = !this.m_bSortUseFlg;
                            CDeckEdit.m_bActionFlg = true;

                            CSoundMan.Play( "SE_c_0002" );

                            EventDelegate OnReturnSort = new EventDelegate(this, "ReturnSort");
                            m_oReturn.SetActive(true);
                            m_btReturn.onClick.Add(OnReturnSort);
                            // ソートボタンの深さを上げて選択中を保持
                            m_tSortMode.GetComponent<UIPanel>().sortingOrder = 1;
                        }
                        else if( this.m_bSortUseFlg && CDeckEdit.m_bActionFlg )
                        {
                            // Pressing Sort_Button again undoes every step of opening: it allows
                            // dragging, clears the return handler and resets the sortingOrder.
                            this.m_bSortUseFlg = !this.m_bSortUseFlg;
                            CDeckEdit.m_bActionFlg = false;

                            // ドラッグ許可
                            foreach ( CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values )
                            {
                                cDeskItem.GetComponent<Collider>().enabled = true;
                            }

                            CSoundMan.Play( "SE_c_0003" );
                            m_oReturn.SetActive(false);
                            m_btReturn.onClick.Clear();
                            // 深さを基に戻す
                            this.m_tSortMode.GetComponent<UIPanel>().sortingOrder = 0;
                        }
                            
                        this.m_tSortMode.gameObject.SetActive( this.m_bSortUseFlg );
                    break;

                    // ソートボタンに戻るボタン行で処理
                    case "Return_button":
                        // The panel's own return button closes it the same way, but without
                        // changing sections the way ReturnSort does.
                        this.m_bSortUseFlg = false;
                        CDeckEdit.m_bActionFlg = false;
                        
                        // ドラッグ許可
                        foreach ( CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values )
                        {
                            cDeskItem.GetComponent<Collider>().enabled = true;
                        }

                        CSoundMan.Play( "SE_c_0003" );

                        // 深さを基に戻す
                        this.m_tSortMode.GetComponent<UIPanel>().sortingOrder = 0;

                        this.m_tSortMode.gameObject.SetActive( this.m_bSortUseFlg );
                        this.m_oReturn.SetActive(false);
                        m_btReturn.onClick.Clear();
                    break;

                    // 各ボタン処理
                    case "Acquisition_button":

                        // Each key button only picks the key; the shared layout below applies it.
                        this.m_eSortType = eDECKSORT.ACQUISITION;
                        bTypeSort = true;

                    break;

                    case "Attack_point_button":

                        this.m_eSortType = eDECKSORT.ATTACK;
                        bTypeSort = true;


                    break;

                    case "High_cost_button":

                        this.m_eSortType = eDECKSORT.HIGH_COST;
                        bTypeSort = true;

                    break;

                    case "HP_button":

                        this.m_eSortType = eDECKSORT.HP;
                        bTypeSort = true;

                    break;

                    case "Low_cost_button":

                        this.m_eSortType = eDECKSORT.LOW_COST;
                        bTypeSort = true;

                    break;

                    case "Rare_button":

                        this.m_eSortType = eDECKSORT.RARE;
                        bTypeSort = true;

                    break;

                    case "Type_button":

                        this.m_eSortType = eDECKSORT.TYPE;
                        bTypeSort = true;

                    break;

                    case "Upbringing_button":

                        this.m_eSortType = eDECKSORT.UPBRINGING;
                        bTypeSort = true;

                    break;

                    case "Free_button":

                    break;

                    default:

                        // Unknown button names are only logged.
                        Debug.Log( "SortButton" + UIButton.current.name );

                    break;
                }
            }
            
            if( bTypeSort )
            {
                // Sort and layout. The key is saved, sorted rows are built, and every table card
                // has its spring motion stopped and its depth reset so cards placed later do not
                // draw under earlier ones.
                CUnitStatusData.NoShineDisp();

                CLocalSaveData.m_SaveData.Troops.SortType = (byte)this.m_eSortType;
                listSortData = this.SortDesignation( this.m_eSortType );

                // テーブルの情報セット
                iAddCnt = 0;
                Vector3 vSet = Vector3.zero;
                
                foreach ( CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtOnTable.Values )
                {
                    SpringPosition oSpring = cDeskItem.gameObject.GetComponent<SpringPosition>();
                    if (oSpring != null)
                    {
                        oSpring.enabled = false;
                    }

                    // ソートをさせるのならば、DEPTH_ONTABLEで初期化
                    cDeskItem.SetAllDepthInit(CDeckEditDragDropItem.DEPTH_ONTABLE);
                }

                CSoundMan.Play( "SE_m_0010" );

                // Sorted rows fill slots row by row with the same formula as DeskZoom; the y shift
                // before it is replaced by both branches.
                foreach ( CDeckEdit.cDeskSortData cSortData in listSortData )
                {
                    vSet = cSortData.m_Trans.localPosition;

                    if ( CDeckEdit.s_bZoomDesk == true )
                    {
                        vSet.y -= CDeckEdit.SORTINTERVAL_Y * 3;
                    }
                    else
                    {
                        vSet.y -= CDeckEdit.SORTINTERVAL_Y * 6;
                    }

                    if ( CDeckEdit.s_bZoomDesk == false )
                    {
                        // For index 10 when zoomed out: column 2, row 2, so x = left-up x + 370
                        // and y = left-up y - 240.
                        vSet.x = vLeftUpPos.x + ( iAddCnt % CDeckEdit.TABLELINE_MAX ) * CDeckEdit.SORTINTERVAL_X + CDeckEdit.DESKSETBASE_X;
                        vSet.y = vLeftUpPos.y - ( ( iAddCnt / CDeckEdit.TABLELINE_MAX ) + 1 ) * CDeckEdit.SORTINTERVAL_Y;
                    }
                    else
                    {
                        vSet.x = vLeftUpPos.x + ( iAddCnt % CDeckEdit.TABLELINE_MAX_ENLARGE ) * CDeckEdit.SORTINTERVAL_X + CDeckEdit.DESKSETBASE_X;
                        vSet.y = vLeftUpPos.y - ( ( iAddCnt / CDeckEdit.TABLELINE_MAX_ENLARGE ) + 1 ) * CDeckEdit.SORTINTERVAL_Y;
                    }

                    cSortData.m_Trans.localPosition = vSet;
                    
                    iAddCnt++;
                }

                // After a sort the panel always closes and dragging is allowed again, so one tap
                // on a key both sorts and dismisses.
                this.m_bSortUseFlg = false;
                CDeckEdit.m_bActionFlg = false;
                
                // 深さを基に戻す
                this.m_tSortMode.GetComponent<UIPanel>().sortingOrder = 0;
                this.m_tSortMode.gameObject.SetActive(this.m_bSortUseFlg);
                this.m_oReturn.SetActive(false);
                m_btReturn.onClick.Clear();
                
                // ドラッグ許可
                foreach ( CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values )
                {
                    // ドラッグ可能に
                    cDeskItem.GetComponent<Collider>().enabled = true;
                    // 兵の現在所持経験値を更新
                    cDeskItem.m_UnitStatus.CheckAura();
                }

                // Table cards are reset after every card has its new slot.
                CDeckEditDragDropItem.DeskUnitReset(true);
            }

            return true;
        }

        /// <summary>
        /// Return-button handler for the sort panel. It goes through the same close steps as the
        /// other paths and then jumps to the CSect_DeckOrganize section.
        /// </summary>
        public void ReturnSort()
        {
            this.m_bSortUseFlg = false;
            CDeckEdit.m_bActionFlg = false;

            // ドラッグ許可
            foreach (CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values)
            {
                cDeskItem.GetComponent<Collider>().enabled = true;
            }

            CSoundMan.Play("SE_c_0003");

            // 深さを基に戻す
            this.m_tSortMode.GetComponent<UIPanel>().sortingOrder = 0;
            this.m_tSortMode.gameObject.SetActive(this.m_bSortUseFlg);
            this.m_oReturn.SetActive(false);
            m_btReturn.onClick.Clear();
            CMenuMan.Instance.CurrentSect.OnClickJumpSect("CSect_DeckOrganize");
        }


        /// <summary>
        /// Turns a main key into an ordered chain of keys, the main key then tie-breakers, and runs
        /// SortDesk. UNITNO's chain leaves out TYPE and RARE. NONE is handled as TYPE and also
        /// rewrites m_eSortType. Keys with no case, such as TRIBE, keep the default chain of just
        /// TYPE.
        /// </summary>
        private List<CDeckEdit.cDeskSortData> SortDesignation(CDeckEdit.eDECKSORT eSortType, bool bSortTargetFirst = false)
        {
            List<CDeckEdit.cDeskSortData> listSortData = new List<CDeckEdit.cDeskSortData>();
            
            CDeckEdit.eDECKSORT[] arySortType = {
                                                 CDeckEdit.eDECKSORT.TYPE
                                                };

            switch ( eSortType )
            {
                case CDeckEdit.eDECKSORT.ACQUISITION:

                    // The getting order comes first, then type, rarity, cost and unit number break
                    // ties between cards got at the same time.
                    arySortType = new [] {
                                          CDeckEdit.eDECKSORT.ACQUISITION,
                                          CDeckEdit.eDECKSORT.TYPE,
                                          CDeckEdit.eDECKSORT.RARE,
                                          CDeckEdit.eDECKSORT.HIGH_COST,
                                          CDeckEdit.eDECKSORT.UNITNO,
                                         };

                break;

                case CDeckEdit.eDECKSORT.ATTACK:

                    arySortType = new [] {
                                          CDeckEdit.eDECKSORT.ATTACK,
                                          CDeckEdit.eDECKSORT.TYPE,
                                          CDeckEdit.eDECKSORT.RARE,
                                          CDeckEdit.eDECKSORT.HIGH_COST,
                                          CDeckEdit.eDECKSORT.UNITNO,
                                          CDeckEdit.eDECKSORT.UPBRINGING,
                                          CDeckEdit.eDECKSORT.ACQUISITION,
                                         };

                break;

                case CDeckEdit.eDECKSORT.HIGH_COST:

                    arySortType = new [] {
                                          CDeckEdit.eDECKSORT.HIGH_COST,
                                          CDeckEdit.eDECKSORT.TYPE,
                                          CDeckEdit.eDECKSORT.RARE,
                                          CDeckEdit.eDECKSORT.UNITNO,
                                          CDeckEdit.eDECKSORT.UPBRINGING,
                                          CDeckEdit.eDECKSORT.ACQUISITION,
                                         };

                break;

                case CDeckEdit.eDECKSORT.HP:

                    arySortType = new [] {
                                          CDeckEdit.eDECKSORT.HP,
                                          CDeckEdit.eDECKSORT.TYPE,
                                          CDeckEdit.eDECKSORT.RARE,
                                          CDeckEdit.eDECKSORT.HIGH_COST,
                                          CDeckEdit.eDECKSORT.UNITNO,
                                          CDeckEdit.eDECKSORT.UPBRINGING,
                                          CDeckEdit.eDECKSORT.ACQUISITION,
                                         };

                break;

                case CDeckEdit.eDECKSORT.LOW_COST:

                    arySortType = new [] {
                                          CDeckEdit.eDECKSORT.LOW_COST,
                                          CDeckEdit.eDECKSORT.TYPE,
                                          CDeckEdit.eDECKSORT.RARE,
                                          CDeckEdit.eDECKSORT.UNITNO,
                                          CDeckEdit.eDECKSORT.UPBRINGING,
                                          CDeckEdit.eDECKSORT.ACQUISITION,
                                         };

                break;

                case CDeckEdit.eDECKSORT.RARE:

                    arySortType = new [] {
                                          CDeckEdit.eDECKSORT.RARE,
                                          CDeckEdit.eDECKSORT.TYPE,
                                          CDeckEdit.eDECKSORT.HIGH_COST,
                                          CDeckEdit.eDECKSORT.UNITNO,
                                          CDeckEdit.eDECKSORT.UPBRINGING,
                                          CDeckEdit.eDECKSORT.ACQUISITION,
                                         };

                break;

                case CDeckEdit.eDECKSORT.TYPE:

                    arySortType = new [] {
                                          CDeckEdit.eDECKSORT.TYPE,
                                          CDeckEdit.eDECKSORT.RARE,
                                          CDeckEdit.eDECKSORT.HIGH_COST,
                                          CDeckEdit.eDECKSORT.UNITNO,
                                          CDeckEdit.eDECKSORT.UPBRINGING,
                                          CDeckEdit.eDECKSORT.ACQUISITION,
                                         };

                    break;

                case CDeckEdit.eDECKSORT.UNITNO:

                    arySortType = new[] {
                                          CDeckEdit.eDECKSORT.UNITNO,
                                          CDeckEdit.eDECKSORT.UPBRINGING,
                                          CDeckEdit.eDECKSORT.ACQUISITION,
                                         };

                    break;

                case CDeckEdit.eDECKSORT.UPBRINGING:

                    arySortType = new [] {
                                          CDeckEdit.eDECKSORT.UPBRINGING,
                                          CDeckEdit.eDECKSORT.TYPE,
                                          CDeckEdit.eDECKSORT.RARE,
                                          CDeckEdit.eDECKSORT.HIGH_COST,
                                          CDeckEdit.eDECKSORT.UNITNO,
                                          CDeckEdit.eDECKSORT.ACQUISITION,
                                         };

                break;

                case CDeckEdit.eDECKSORT.NONE:

                    // ソートしないってことに対応
                    this.m_eSortType = CDeckEdit.eDECKSORT.TYPE;
                    // The stored sort type is changed to TYPE here, so a later save or re-layout
                    // uses TYPE and not NONE.
                    arySortType = new [] {
                                          CDeckEdit.eDECKSORT.TYPE,
                                          CDeckEdit.eDECKSORT.RARE,
                                          CDeckEdit.eDECKSORT.HIGH_COST,
                                          CDeckEdit.eDECKSORT.UNITNO,
                                          CDeckEdit.eDECKSORT.UPBRINGING,
                                          CDeckEdit.eDECKSORT.ACQUISITION,
                                         };

                break;
            }

            // Returns null when there are no rows, which DeskZoom and SortButtonTap avoid by
            // checking for an empty table first.
            listSortData = this.SortDesk( arySortType, bSortTargetFirst );
            return listSortData;
        }

        /// <summary>
        /// Splits a list that is already sorted into runs of equal m_Value, keeping their order:
        /// values 5,5,3,3,3,1 give [[5,5],[3,3,3],[1]]. Only neighbouring equal values are grouped.
        /// An empty list gives null.
        /// </summary>
        List<List<CDeckEdit.cDeskSortData>> MakeSameValueList(List<CDeckEdit.cDeskSortData> targetList)
        {
            // リストが空のとき終了
            if (targetList.Count == 0)
            {
                return null;
            }
            // 作成用リストと生成用入れ物
            List<List<CDeckEdit.cDeskSortData>> complateList = new List<List<CDeckEdit.cDeskSortData>>();
            List<CDeckEdit.cDeskSortData> workList = new List<CDeckEdit.cDeskSortData>();

            // まずは1つ目の番号
            long iBeforCnt = targetList[0].m_Value;

            // 番号別にリストを作成する
            foreach (CDeckEdit.cDeskSortData tCnt in targetList)
            {
                // The first row always starts the first group, since the first value comes from
                // that row.
                if (tCnt.m_Value == iBeforCnt)
                {
                    workList.Add(tCnt);
                }
                else
                {
                    // A new value closes the current group and starts a fresh list with this row;
                    // the closed list is not used again.
                    iBeforCnt = tCnt.m_Value;
                    complateList.Add(workList);
                    // 使いまわしなので新しくリストを作成する
                    workList = new List<CDeckEdit.cDeskSortData>();
                    workList.Add(tCnt);
                }
            }
            // The last group is added after the loop because no later value closes it.
            complateList.Add(workList);
            return complateList;
        }

        /// <summary>
        /// Multi-key sort. All rows are sorted by the first key and split into groups of equal
        /// value. For each further key, each group is sorted and split again, and the groups are
        /// joined at the end. Later keys only reorder within ties, so List.Sort not being stable
        /// does not upset earlier keys. Example with ATTACK then TYPE: C(70,3), A(50,2), B(50,1)
        /// ends as C, B, A.
        /// </summary>
        private List<CDeckEdit.cDeskSortData> SortDesk(CDeckEdit.eDECKSORT[] eArySortType, bool bSortTargetFirst = false)
        {
            List<CDeckEdit.cDeskSortData> listSortData = new List<CDeckEdit.cDeskSortData>();

            CDeckEdit.cDeskSortData cDsSet;

            // ID mode, used before the table cards exist: rows are owned units not in the current
            // team, named by their ID text and with no transform, so the result gives the spawn
            // order.
            if (bSortTargetFirst)
            {
                int[] aryUnitID = m_TroopsOrganizedDataManager.GetUnitIDs();
                List<int> listDeskTrans = new List<int>();
                COneTroopData<COneUnitDataEx> aryTroops = new COneTroopData<COneUnitDataEx>();
                aryTroops = m_TroopsOrganizedDataManager.GetTroop( m_TroopsOrganizedDataManager.CurrentTroopNo );

                // 編成兵取得
                foreach( int iTroops in aryTroops.GetIDs() )
                {
                    listDeskTrans.Add( iTroops );
                }

                // テーブル上にない武将をソート対象とする
                foreach (int iTarget in aryUnitID)
                {
                    // Units whose master data is missing are left out and never spawned.
                    if (!listDeskTrans.Contains(iTarget) && m_TroopsOrganizedDataManager.GetUnit(iTarget).masterdata != null)
                    {
                        cDsSet = new CDeckEdit.cDeskSortData();
                        cDsSet.m_sUnitName = iTarget.ToString();
                        cDsSet.m_Trans = null;
                        listSortData.Add(cDsSet);
                    }
                }
            }
            else
            {
                // モブ名前
                List<int> listUnitID = new List<int>();

                // 消すリスト
                List<CDeckEditDragDropItem> listActiveFalseData = new List<CDeckEditDragDropItem>();

                // テーブル上の武将をソート対象とする
                foreach (CDeckEditDragDropItem cCards in CDeckEditDragDropItem.s_dtOnTable.Values)
                {
                    // 重複武将の処理
                    if (listUnitID.Contains(cCards.m_UnitStatus.m_UnitData.ID))
                    {
                        // Table mode: the first card of each unit ID becomes a row. Later cards
                        // with the same ID are taken off the table if they have a unit object;
                        // those without one are just left out of the rows.
                        if (cCards.m_oUnit != null)
                        {
                            listActiveFalseData.Add(cCards);
                        }
                    }
                    else
                    {
                        // IDs are tracked in a list, so checking for a repeat gets slower as the
                        // table grows.
                        listUnitID.Add(cCards.m_UnitStatus.m_UnitData.ID);

                        cDsSet = new CDeckEdit.cDeskSortData();
                        cDsSet.m_sUnitName = cCards.name;
                        cDsSet.m_Trans = cCards.m_MyTrans;
                        listSortData.Add(cDsSet);
                    }
                }
                
                // The removals are done after the loop, because removing from s_dtOnTable while
                // going through its Values would throw.
                foreach (CDeckEditDragDropItem card in listActiveFalseData)
                {
                    // 何かの拍子でデータに入ってたらまずいので。
                    if (CDeckEditDragDropItem.s_dtOnTable.ContainsKey(card.name))
                    {
                        CDeckEditDragDropItem.s_dtOnTable.Remove(card.name);
                    }
                    if (CDeckEditDragDropItem.s_dtInDeck.ContainsKey(card.name))
                    {
                        CDeckEditDragDropItem.s_dtInDeck.Remove(card.name);
                    }
                    if (CDeckEditDragDropItem.s_dtAll.ContainsKey(card.name))
                    {
                        CDeckEditDragDropItem.s_dtAll.Remove(card.name);
                    }

                    // Only the card's m_oUnit object is destroyed here; the card's own object is
                    // not touched.
                    UnityEngine.Object.Destroy(card.m_oUnit);
                }
            }

            // 同値リストの作成
            List<List<CDeckEdit.cDeskSortData>> listBeforSortData = new List<List<CDeckEdit.cDeskSortData>>();
            // The groups of one key pass are collected into listAfterSortData and copied into
            // listBeforSortData for the next key.
            List<List<CDeckEdit.cDeskSortData>> listAfterSortData = new List<List<CDeckEdit.cDeskSortData>>();

            List<List<CDeckEdit.cDeskSortData>> listAfterSortData_Workspace = new List<List<CDeckEdit.cDeskSortData>>();

            List<CDeckEdit.cDeskSortData> workListSortData = new List<CDeckEdit.cDeskSortData>();

            // 最初のソート
            listSortData = this.SortType(eArySortType[0], listSortData, bSortTargetFirst);
            // 二つ目
            listBeforSortData = MakeSameValueList(listSortData);
            // Sorting by the first key first, then splitting into groups, gives the starting set
            // of tie groups.
            if (listBeforSortData == null ) { return null; }

            // One pass per tie-break key, in chain order; a chain of one key skips the loop and
            // joins the first groups.
            for (int iCnt = 1; iCnt < eArySortType.Length; iCnt++)
            {
                listAfterSortData_Workspace.Clear();
                listAfterSortData.Clear();
                foreach (List<CDeckEdit.cDeskSortData> listGetSortData in listBeforSortData)
                {
                    // 比較ソート
                    workListSortData = SortType(eArySortType[iCnt], listGetSortData, bSortTargetFirst);

                    // さらに同値リストの作成
                    listAfterSortData_Workspace = MakeSameValueList(workListSortData);
                    // The groups of each sorted group are appended in order, so earlier keys stay
                    // in order across the groups.
                    foreach( List<CDeckEdit.cDeskSortData> listTemporary in listAfterSortData_Workspace )
                    {
                        listAfterSortData.Add( listTemporary );
                    }
                }

                // 多重リストから判別リストに移した後不要になったので削除
                listBeforSortData.Clear();
                // listBeforSortData is refilled with fresh lists copied from this pass, ready for
                // the next key.
                foreach (List<CDeckEdit.cDeskSortData> listTemporary in listAfterSortData) // コピーしなおし(容量は増えるが、より確実)
                {
                    workListSortData = new List<CDeckEdit.cDeskSortData>();
                    foreach ( CDeckEdit.cDeskSortData listElement in listTemporary )
                    {
                        workListSortData.Add( listElement );
                    }

                    listBeforSortData.Add( workListSortData );
                }
            }

            // listSortData is emptied and then refilled by joining the final groups in order.
            listSortData.Clear();
            // 多重リストから戻す
            foreach (List<CDeckEdit.cDeskSortData> listTemporary in listBeforSortData)
            {
                foreach( CDeckEdit.cDeskSortData listElement in listTemporary )
                {
                    listSortData.Add( listElement );
                }
            }
            return listSortData;

        }
        
        /// <summary>
        /// Fills m_Value for each row with one key and sorts the list in place. Lists with 0 or 1
        /// rows come back untouched. In ID mode the values come from the troop manager's unit data,
        /// found by parsing the ID text. In table mode they come from the card with that name in
        /// s_dtOnTable.
        /// </summary>
        private List<CDeckEdit.cDeskSortData> SortType(CDeckEdit.eDECKSORT eSortType, List<CDeckEdit.cDeskSortData> listSortData, bool bSortTargetFirst = false)
        {
            int iMaxCnt = listSortData.Count;
            if (iMaxCnt > 1)
            {
                switch (eSortType)
                {
                    case CDeckEdit.eDECKSORT.ACQUISITION:
                        //取得順
                        if ( bSortTargetFirst )
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                // Ticks sorted from small to large put the earliest date first.
                                listSortData[iCnt].m_Value = m_TroopsOrganizedDataManager.GetUnit( int.Parse( listSortData[iCnt].m_sUnitName ) ).CreateDate.Ticks;
                            }
                        }
                        else
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                // Table mode reads the card's own unit data for the date, found by
                                // the row's card name.
                                listSortData[iCnt].m_Value = CDeckEditDragDropItem.s_dtOnTable[listSortData[iCnt].m_sUnitName].m_UnitStatus.m_UnitData.CreateDate.Ticks;
                            }
                        }
                        listSortData.Sort(new System.Comparison<CDeckEdit.cDeskSortData>(SortByValueSmall));
                        break;

                    case CDeckEdit.eDECKSORT.ATTACK:
                        //攻撃力
                        if ( bSortTargetFirst )
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                // ID mode uses the master attack value, while table mode uses the
                                // status component's m_Atk; the cost and HP keys differ between
                                // the modes in the same way.
                                listSortData[iCnt].m_Value = m_TroopsOrganizedDataManager.GetUnit(int.Parse(listSortData[iCnt].m_sUnitName)).masterdata.Attack;
                            }
                        }
                        else
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = CDeckEditDragDropItem.s_dtOnTable[listSortData[iCnt].m_sUnitName].m_UnitStatus.m_Atk;
                            }
                        }
                        // Largest first: attacks 120, 80, 80 sort as 120 then the two 80s, and the
                        // next key decides between those.
                        listSortData.Sort(new System.Comparison<CDeckEdit.cDeskSortData>(SortByValueBig));
                        break;

                    case CDeckEdit.eDECKSORT.HIGH_COST:
                        //コスト★高い順
                        if ( bSortTargetFirst )
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = m_TroopsOrganizedDataManager.GetUnit(int.Parse(listSortData[iCnt].m_sUnitName)).masterdata.Cost;
                            }
                        }
                        else
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = CDeckEditDragDropItem.s_dtOnTable[listSortData[iCnt].m_sUnitName].m_UnitStatus.m_Cost;
                            }
                        }
                        listSortData.Sort(new System.Comparison<CDeckEdit.cDeskSortData>(SortByValueBig));
                        break;

                    case CDeckEdit.eDECKSORT.HP:
                        //体力
                        if ( bSortTargetFirst )
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = m_TroopsOrganizedDataManager.GetUnit(int.Parse(listSortData[iCnt].m_sUnitName)).masterdata.Hp;
                            }
                        }
                        else
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = CDeckEditDragDropItem.s_dtOnTable[listSortData[iCnt].m_sUnitName].m_UnitStatus.m_Hp;
                            }
                        }
                        listSortData.Sort(new System.Comparison<CDeckEdit.cDeskSortData>(SortByValueBig));
                        break;

                    case CDeckEdit.eDECKSORT.LOW_COST:
                        //コスト★低い順
                        if ( bSortTargetFirst )
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = m_TroopsOrganizedDataManager.GetUnit(int.Parse(listSortData[iCnt].m_sUnitName)).masterdata.Cost;
                            }
                        }
                        else
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = CDeckEditDragDropItem.s_dtOnTable[listSortData[iCnt].m_sUnitName].m_UnitStatus.m_Cost;
                            }
                        }
                        listSortData.Sort(new System.Comparison<CDeckEdit.cDeskSortData>(SortByValueSmall));
                        break;

                    case CDeckEdit.eDECKSORT.RARE:
                        //レア
                        if ( bSortTargetFirst )
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = m_TroopsOrganizedDataManager.GetUnit(int.Parse(listSortData[iCnt].m_sUnitName)).masterdata.Rarity;
                            }
                        }
                        else
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                // Table mode takes rarity, type and tribe from the master data and
                                // not from status fields.
                                listSortData[iCnt].m_Value = CDeckEditDragDropItem.s_dtOnTable[listSortData[iCnt].m_sUnitName].m_UnitStatus.m_UnitData.masterdata.Rarity;
                            }
                        }
                        listSortData.Sort(new System.Comparison<CDeckEdit.cDeskSortData>(SortByValueBig));
                        break;

                    case CDeckEdit.eDECKSORT.TYPE:
                        //タイプ順
                        if ( bSortTargetFirst )
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = m_TroopsOrganizedDataManager.GetUnit(int.Parse(listSortData[iCnt].m_sUnitName)).masterdata.Type;
                            }
                        }
                        else
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = CDeckEditDragDropItem.s_dtOnTable[listSortData[iCnt].m_sUnitName].m_UnitStatus.m_UnitData.masterdata.Type;
                            }
                        }
                        listSortData.Sort(new System.Comparison<CDeckEdit.cDeskSortData>(SortByValueSmall));
                        break;

                    case CDeckEdit.eDECKSORT.TRIBE:
                        //属性順
                        if ( bSortTargetFirst )
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = m_TroopsOrganizedDataManager.GetUnit(int.Parse(listSortData[iCnt].m_sUnitName)).masterdata.Tribe;
                            }
                        }
                        else
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = CDeckEditDragDropItem.s_dtOnTable[listSortData[iCnt].m_sUnitName].m_UnitStatus.m_UnitData.masterdata.Tribe;
                            }
                        }
                        listSortData.Sort(new System.Comparison<CDeckEdit.cDeskSortData>(SortByValueSmall));
                        break;

                    case CDeckEdit.eDECKSORT.UPBRINGING:
                        //育成
                        if ( bSortTargetFirst )
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                // Growth is the unit level, sorted from highest to lowest.
                                listSortData[iCnt].m_Value = m_TroopsOrganizedDataManager.GetUnit(int.Parse(listSortData[iCnt].m_sUnitName)).Level;
                            }
                        }
                        else
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = CDeckEditDragDropItem.s_dtOnTable[listSortData[iCnt].m_sUnitName].m_UnitStatus.m_UnitData.Level;
                            }
                        }
                        listSortData.Sort(new System.Comparison<CDeckEdit.cDeskSortData>(SortByValueBig));
                        break;

                    case CDeckEdit.eDECKSORT.UNITNO:
                        
                        if ( bSortTargetFirst )
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = m_TroopsOrganizedDataManager.GetUnit( int.Parse( listSortData[iCnt].m_sUnitName ) ).UnitNo;
                            }
                        }
                        else
                        {
                            for ( int iCnt = 0; iCnt < iMaxCnt; iCnt++ )
                            {
                                listSortData[iCnt].m_Value = CDeckEditDragDropItem.s_dtOnTable[listSortData[iCnt].m_sUnitName].m_UnitStatus.m_UnitData.UnitNo;
                            }
                        }

                        // Unit number from small to large; it breaks ties in most chains.
                        listSortData.Sort( new System.Comparison<CDeckEdit.cDeskSortData>( SortByValueSmall ) );
                        break;
                }
            }
            return listSortData;
        }

        /// <summary>
        /// Opens the training options with level index 0 and normal mana, with button colors
        /// showing the choice, and makes the shared return button call TrainingReturn.
        /// m_bGoTraining is cleared here and set again only after the training map has loaded.
        /// </summary>
        public void TrainingModeInit()
        {
            Ord.Client.Sound.CSoundMan.Play( "SE_c_0002" );

            //トレーニングモードか本戦か
            this.m_bGoTraining = false;

            m_btNPCLevel1.defaultColor = Color.white;
            m_btNPCLevel2.defaultColor = Color.gray;
            m_btNPCLevel3.defaultColor = Color.gray;

            m_btManaDefault.defaultColor = Color.white;
            m_btManaLimitless.defaultColor = Color.gray;

            CDeckEdit.s_iNPCLevel = 0;
            CDeckEdit.s_bManaDefault = true;

            EventDelegate OnTrainingReturn = new EventDelegate(this, "TrainingReturn");
            m_oReturn.SetActive(true);
            m_btReturn.onClick.Add(OnTrainingReturn);
        }

        /// <summary>
        /// Leaves the training options by changing sections, then detaches the handler and hides
        /// the overlay.
        /// </summary>
        public void TrainingReturn()
        {
            Ord.Client.Sound.CSoundMan.Play("SE_c_0003");
            CMenuMan.Instance.CurrentSect.OnClickJumpSect("CSect_DeckOrganize");
            m_btReturn.onClick.Clear();
            m_oReturn.SetActive(false);
        }

        /// <summary>
        /// The header back button is hidden before the coroutine starts, so the screen can't be
        /// left during the change of scene.
        /// </summary>
        public void GoTraining()
        {
            CMenuMan.Header.BackButton.SetActive(false);
            m_oReturn.SetActive(false);
            m_btReturn.onClick.Clear();

            CSoundMan.Play( "SE_c_0002" );
            StartCoroutine( this.coGoTraining() );
        }

        // トレーニングと本戦の状態保存
        private IEnumerator coGoTraining()
        {
            // Packs the deck into a battle-member record, in on-screen x order so slot i matches
            // the strip. After the fade and loading screen, it writes those units into the current
            // team and loads the training map, either by reloading the menu map or by loading
            // facility and map scenes from asset bundles, whose result goes to LoadResult.
            CProfileDetail profile = new CProfileDetail();
            profile.SetPacket(CCLConnect.Listener.PlayerData);

            PlayerDataBattleMember battlemember = new PlayerDataBattleMember();
            battlemember.playerName = profile.PlayerName;
            battlemember.playerIconUnitNo = (short)profile.FaceIcon;
            battlemember.user_id = profile.UserID;
            battlemember.num_godlevel = profile.GodLevel;
            battlemember.nickName = (short)profile.NickName;

            // Arrays have 15 slots. The training button is enabled only with exactly 15 deck
            // cards, so every slot gets filled.
            short[] aryCollect = new short[TROOPSUNIT_MAX];
            short[] aryExPotential0 = new short[TROOPSUNIT_MAX];
            short[] aryExPotential1 = new short[TROOPSUNIT_MAX];
            short[] aryExPotential2 = new short[TROOPSUNIT_MAX];
            short[] aryExPotential3 = new short[TROOPSUNIT_MAX];
            byte[] aryGrowth = new byte[TROOPSUNIT_MAX];
            byte[] arySkin = new byte[TROOPSUNIT_MAX];

            short[][] aryPotential = new short[TROOPSUNIT_MAX][];
            bool[] aryUnitAura = new bool[TROOPSUNIT_MAX];
            List<short> listpotential = new List<short>();

            int iCnt = 0;

            // ユニットのお気に入り状態を保存
            foreach ( CDeckEditDragDropItem data in CDeckEditDragDropItem.s_dtAll.Values )
            {
                // Favorite flags are taken from the cards before leaving, so they can be sent when
                // the player comes back.
                m_dicUnitFavorite[data.m_UnitStatus.m_UnitData.ID] = data.m_UnitStatus.m_bFavorite;
            }

            List<Transform> list = new List<Transform>();

            // ユニット置き換え用
            COneTroopData<COneUnitDataEx> ChangeData = new COneTroopData<COneUnitDataEx>();

            foreach( CDeckEditDragDropItem data in CDeckEditDragDropItem.s_dtInDeck.Values )
            {
                list.Add( data.m_MyTrans );
            }

            // Sorted by x so the slot order sent for training matches what the player arranged.
            list.Sort( new System.Comparison<Transform>( this.SortByXPosAscendingOrder ) );

            foreach( Transform trans in list )
            {
                COneUnitDataEx unitdata = trans.GetComponent<CUnitStatusData>().m_UnitData;

                // ChangeData keeps the working manager's data for each slot; it becomes the
                // current team after the loading screen.
                ChangeData[iCnt] = m_TroopsOrganizedDataManager.GetUnit( unitdata.ID );

                aryCollect[iCnt] = (short)unitdata.masterdata.ID;
                aryExPotential0[iCnt] = (short)unitdata.Potential[0].ID;
                // Potential entries 0, 9, 10 and 11 are copied to the four extra arrays, so each
                // unit's Potential must have at least 12 entries.
                aryExPotential1[iCnt] = (short)unitdata.Potential[9].ID;
                aryExPotential2[iCnt] = (short)unitdata.Potential[10].ID;
                aryExPotential3[iCnt] = (short)unitdata.Potential[11].ID;
                aryGrowth[iCnt] = (byte)unitdata.Level;
                arySkin[iCnt] = unitdata.skindata.Id_skin;
                aryUnitAura[ iCnt ] = unitdata.Aura;

                listpotential.Clear();
                // Entries from index 4 to the end go into the per-slot array, which also includes
                // entries 9 to 11.
                for( int i = 4; i < unitdata.Potential.Length; i++ )
                {
                    listpotential.Add( (short)unitdata.Potential[ i ].ID );
                }
                aryPotential[ iCnt ] = listpotential.ToArray();

                iCnt++;
            }
            battlemember.aryCollectNo = aryCollect;
            battlemember.aryExPotential0 = aryExPotential0;
            battlemember.aryExPotential1 = aryExPotential1;
            battlemember.aryExPotential2 = aryExPotential2;
            battlemember.aryExPotential3 = aryExPotential3;
            battlemember.aryGrowth = aryGrowth;
            battlemember.aryPotential = aryPotential;
            battlemember.arySkin = arySkin;
            battlemember.aryUnitAura = aryUnitAura;

            // The assembled record is handed to the connection listener through SetTroopsTraining.
            CCLConnect.Listener.SetTroopsTraining( battlemember );

            CMenuMan.Instance.BattleMode = eBATTLEMODE.TRAINING;
            m_oTraining.SetActive( false );

            this.PriorityObjectActive(false);

            // Fade out for 0.2 seconds, then wait the same time before showing the loading screen.
            CFadeManager.FadeOut( 0.2f );
            yield return new WaitForSeconds( 0.2f );

            CLoadingScreen.Instance.SetOpekoAdvice(true);

            // 噂を表示するまで待つ
            while( !CLoadingScreen.Instance.m_bUnitDisp )
            {
                yield return 0;
            }

            // The new manager is replaced at once by the working manager, so both fields refer to
            // the same object and SetTroop below changes the working data too.
            m_cTroopsManagerTraning = new CTroopsOrganizedDataManager();
            m_cTroopsManagerTraning = m_TroopsOrganizedDataManager;
            // ステージで使用するカードも置き換える
            m_cTroopsManagerTraning.SetTroop( m_cTroopsManagerTraning.CurrentTroopNo, ChangeData );


            if ( CSceneMerger.Instance != null )
            {
                // When CSceneMerger exists, the menu reloads the training map and this coroutine
                // polls once per frame until loading ends.
                CMenuMan.Instance.ReloadMap( TRAINING_MAPNO, 0.3f, true );
                while ( CMenuMan.Instance.IsLoadingMap() )
                {
                    yield return 0;
                }
                
                m_bGoTraining = true;
            }
            else
            {
                // ロードする
                MMapMaster.Instance.TryGetMasterData(TRAINING_MAPNO, out CMapInfo.Instance.m_MapData);

                string sFacilitysceneName = CMapInfo.Instance.m_MapData.Id_facility;

                // Only the part after the last '/' is kept: "a/b/c" becomes "c", and a name with
                // no '/' stays as it is.
                int iEnd = sFacilitysceneName.LastIndexOf("/");
                if (iEnd != -1)
                {
                    sFacilitysceneName = sFacilitysceneName.Remove(0, iEnd + 1);
                }

                string sMapSceneName = CMapInfo.Instance.m_MapData.Id_map;

                iEnd = sMapSceneName.LastIndexOf("/");
                if (iEnd != -1)
                {
                    sMapSceneName = sMapSceneName.Remove(0, iEnd + 1);
                }

                // The map scene name is saved before the bundle load starts.
                CMapInfo.Instance.m_MapName = sMapSceneName;

                CAssetBundleManager.Instance.AssetBundleBattleSceneLoad( sFacilitysceneName, sMapSceneName, LoadResult );
            }
        }

        /// <summary>
        /// Bundle load callback. Success marks the trip so the next data load reuses the training
        /// manager. Failure restores the training window and main UI and shows a data-lost error.
        /// </summary>
        public void LoadResult( bool flg )
        {
            if( flg ) 
            {
                m_bGoTraining = true;
            }
            else
            {
                CLoadingScreen.Instance.SetOpekoAdvice(false);
                m_oTraining.SetActive( true );

                this.PriorityObjectActive( true );

                CCLConnect.Instance.m_bConnectError = true;
                CCLConnect.Instance.ErrorDisplay_NoSection( eERROR_CATEGORY.ERROR_CLIENT, eERROR_ISSUE_B.GAME_DATA_LOST_ERROR );
            }
        }

        /// <summary>
        /// Picks the mana mode from the pressed button's name and greys the other button; any other
        /// name only plays the sound.
        /// </summary>
        public void ManaChange()
        {
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");

            switch( UIButton.current.name )
            {
                case "ManaDefault":
                    m_btManaDefault.defaultColor = Color.white;
                    m_btManaLimitless.defaultColor = Color.gray;
                    CDeckEdit.s_bManaDefault = true;
                    break;
                case "ManaLimitless":
                    m_btManaDefault.defaultColor = Color.gray;
                    m_btManaLimitless.defaultColor = Color.white;
                    CDeckEdit.s_bManaDefault = false;
                    break;
            }
        }

        /// <summary>
        /// Picks NPC level index 0, 1 or 2 from the pressed button's name and greys the other two;
        /// any other name only plays the sound.
        /// </summary>
        public void LevelChange()
        {
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");

            switch( UIButton.current.name )
            {
                case "NPCLevel1":
                    m_btNPCLevel1.defaultColor = Color.white;
                    m_btNPCLevel2.defaultColor = Color.gray;
                    m_btNPCLevel3.defaultColor = Color.gray;
                    CDeckEdit.s_iNPCLevel = 0;
                    break;
                case "NPCLevel2":
                    m_btNPCLevel1.defaultColor = Color.gray;
                    m_btNPCLevel2.defaultColor = Color.white;
                    m_btNPCLevel3.defaultColor = Color.gray;
                    CDeckEdit.s_iNPCLevel = 1;
                    break;
                case "NPCLevel3":
                    m_btNPCLevel1.defaultColor = Color.gray;
                    m_btNPCLevel2.defaultColor = Color.gray;
                    m_btNPCLevel3.defaultColor = Color.white;
                    CDeckEdit.s_iNPCLevel = 2;
                    break;
            }
        }

        #region チーム変更処理
        /// <summary>
        /// Team picker handler. Label opens or closes the picker, and Return_button or a null
        /// current button closes it. TeamA to TeamE pick 0 to 4. An owned team switches teams when
        /// the deck is full. The index just past the owned count offers a purchase, and higher
        /// indexes do nothing.
        /// </summary>
        public bool TeamChangeButtonTap()
        {
            // 99 means no team was picked; it stays 99 for Label, Return_button and unknown names.
            this.m_iChangeTeamNo = 99;
            
            if ( UIButton.current == null )
            {
                this.ChangeTeamReturn();
                return true;
            }

            switch ( UIButton.current.name )
            {
                // チーム選択ボタン押下時の処理
                case "Label":

                    // Like the sort panel: opening needs both flags clear and closing needs both
                    // set. In any other state only the picker's visibility is set.
                    if ( !this.m_bTeamChangeUseFlg && !CDeckEdit.m_bActionFlg)
                    {
                        this.m_bTeamChangeUseFlg = true;
                        CDeckEdit.m_bActionFlg = true;

                        // ドラッグ禁止
                        foreach ( CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values )
                        {
                            cDeskItem.GetComponent<Collider>().enabled = false;
                        }
                        
                        CSoundMan.Play( "SE_c_0002" );
                        this.m_oReturn.SetActive(true);
                        EventDelegate OnChangeTeamReturn = new EventDelegate(this, "ChangeTeamReturn");
                        m_btReturn.onClick.Add(OnChangeTeamReturn);
                    }
                    else if ( this.m_bTeamChangeUseFlg && CDeckEdit.m_bActionFlg ) // 戻るボタン押下時の処理(他はたたまなくても大丈夫だが、ここだけはたためる)
                    {
                        this.m_bTeamChangeUseFlg = false;
                        CDeckEdit.m_bActionFlg = false;

                        // ドラッグ許可
                        foreach ( CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values )
                        {
                            cDeskItem.GetComponent<Collider>().enabled = true;
                        }

                        CSoundMan.Play( "SE_c_0003" );
                        m_oReturn.SetActive(false);
                        m_btReturn.onClick.Clear();
                    }

                    this.m_tTeamChangeMode.gameObject.SetActive(this.m_bTeamChangeUseFlg);
                return true;

                // チーム選択ボタン行のReturnで処理
                case "Return_button":
                    this.ChangeTeamReturn();
                    return true;

                // 各ボタン処理
                case "TeamA_button":
                    // Picking a team button does not close the picker yet; the checks below decide
                    // what happens.
                    this.m_iChangeTeamNo = 0;
                    break;

                case "TeamB_button":
                    this.m_iChangeTeamNo = 1;
                    break;

                case "TeamC_button":
                    this.m_iChangeTeamNo = 2;
                    break;

                case "TeamD_button":
                    this.m_iChangeTeamNo = 3;
                    break;

                case "TeamE_button":
                    this.m_iChangeTeamNo = 4;
                    break;

                default:

                    Debug.Log( "TeamChangeButton" + UIButton.current.name );

                    break;
            }

            CSoundMan.Play( "SE_c_0002" );

            if ( this.m_iChangeTeamNo == 99 ) { return false; }

            // An owned team. Dragging is allowed again and the picker always closes. Switching
            // needs a full deck: AutoSave stores the old team's order, then the number changes and
            // TroopsSetting rebuilds. With a partial deck, EndTroopsOrganization opens a confirm
            // dialog, and BackHomeButton switches to m_iChangeTeamNo on yes.
            if ( this.m_MaxTroopsNum > this.m_iChangeTeamNo )
            {
                // ドラッグ許可
                foreach ( CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values )
                {
                    cDeskItem.GetComponent<Collider>().enabled = true;
                }

                if ( this.m_TroopsOrganizedDataManager.CurrentTroopNo != this.m_iChangeTeamNo )
                {
                    if ( this.EndTroopsOrganization() )
                    {
                        this.AutoSave();
                        this.m_TroopsOrganizedDataManager.CurrentTroopNo = this.m_iChangeTeamNo;
                        this.TroopsSetting();
                        SaveButtonActive();
                    }
                }

                this.m_bTeamChangeUseFlg = false;
                CDeckEdit.m_bActionFlg = false;

                this.m_tTeamChangeMode.gameObject.SetActive(false);
                m_oReturn.SetActive(false);
                m_btReturn.onClick.Clear();
                return true;
            }

            // The slot just past the owned teams is the purchase slot; with two teams owned, TeamC
            // (index 2) is that slot. It works only when the tutorial is off or its state is at
            // least 58.
            if (this.m_MaxTroopsNum == this.m_iChangeTeamNo)
            {
                if (!CDebugParam.Instance.Tutorial.TutorialOn || CCLConnect.Instance.m_iTutorialState >= 58)
                {
                    // With a partial deck the player is asked first; CBTroopsInfoYesNo then
                    // rebuilds the current team before the purchase. A full deck is auto-saved and
                    // goes straight to the purchase.
                    if (CDeckEditDragDropItem.s_dtInDeck.Count != CDeckEdit.TROOPSUNIT_MAX)
                    {
                        MetapsAnalyticsScript.TrackEvent("TroopsExtension", "Open");

                        CUIYesNoOkWindow.Instance.OpenYesNo(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 3), this.CBTroopsInfoYesNo);
                    }
                    else
                    {
                        this.AutoSave();
                        StartCoroutine(this.CoTroopsExtension());
                    }
                    return false;
                }
            }

            // Indexes beyond the purchase slot, or the purchase slot during an early tutorial,
            // only log and return false.
            CLogMan.Log("何もしない");

            return false;
        }

        /// <summary>
        /// On yes, TroopsSetting rebuilds the current team, dropping the unsaved partial deck, and
        /// the purchase prompt starts. No does nothing.
        /// </summary>
        public void CBTroopsInfoYesNo( bool yes )
        {
            if (yes)
            {
                this.TroopsSetting();

                StartCoroutine(this.CoTroopsExtension());
            }
        }

        private IEnumerator CoTroopsExtension()
        {
            // A price of 0 is taken to mean the product list has not been fetched yet, so it is
            // requested and awaited before the price is shown.
            if( CWebAPIAccess.Instance.m_SingleItem.troopsPrice == 0)
            {
                CWebAPIAccess.Instance.GetProductList(false);
            }

            // Polls every fixed update until the web API call ends.
            while(CWebAPIAccess.Instance.bConnecting)
            {
                yield return new WaitForFixedUpdate();
            }

            CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 417 ), TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 424 ), CWebAPIAccess.Instance.m_SingleItem.troopsPrice, this.OnClickExtensionTroopsYesNo, TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 433 ));
        }

        private void OnClickExtensionTroopsYesNo(bool flg)
        {
            if(flg)
            {
                StartCoroutine( this.CoPurchaseExtensionTroops() );
            }
        }

        /// <summary>
        /// The current troop packet is sent first, and the purchase starts only after the
        /// connection goes offline, so the order is stored before the reload that follows.
        /// </summary>
        private IEnumerator CoPurchaseExtensionTroops()
        {
            PlayerDataTroops sendPacket = this.m_TroopsOrganizedDataManager.GetPacket();
            CCLConnect.Instance.ConnectTroopsOrganizedEnd(sendPacket, null, null);

            while( CCLConnect.Instance.IsOnline )
            {
                yield return new WaitForFixedUpdate();
            }

            CWebAPIAccess.Instance.PurchaseUnitTroopers( this.CBPurchaseTroop );
        }

        private void CBPurchaseTroop( CWebAPIAccess.ePURCHASERESULT result )
        {
            switch (result)
            {
                case CWebAPIAccess.ePURCHASERESULT.SUCCESS: //成功

                    // Success shows the team count going from m to m+1 and reloads troop data.
                    CUIYesNoOkWindow.Instance.OpenValueUpOk(TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 417 ), TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 425 ), this.m_MaxTroopsNum, this.m_MaxTroopsNum + 1);
                    StartCoroutine(this.CoAfterPurchase());

                    break;

                case CWebAPIAccess.ePURCHASERESULT.NOT_ENOUGH_MONEY: // ゴッドパワー不足
                    // Not enough currency opens the shortage window; any other result shows a
                    // generic error.
                    CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
                    break;

                default:// APIエラー

                    CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 417 ), TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 428 ), null);
                    break;
            }
        }

        private IEnumerator CoAfterPurchase()
        {
            // Fetches troop data again, waits for the connection to end, then rebuilds everything
            // from a fresh manager so the new team appears.
            CCLConnect.Instance.ConnectTroopsOrganized();

            while( CCLConnect.Instance.IsOnline )
            {
                yield return new WaitForFixedUpdate();
            }

            this.m_TroopsOrganizedDataManager = new CTroopsOrganizedDataManager();
            this.SetPlayerTroopsData();
        }

        /// <summary>
        /// Closes the team picker, allows dragging, and jumps to the CSect_DeckOrganize section
        /// before detaching the return handler.
        /// </summary>
        public void ChangeTeamReturn()
        {
            this.m_bTeamChangeUseFlg = false;
            CDeckEdit.m_bActionFlg = false;

            this.m_tTeamChangeMode.gameObject.SetActive(false);

            // ドラッグ許可
            foreach ( CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values )
            {
                cDeskItem.GetComponent<Collider>().enabled = true;
            }

            CSoundMan.Play("SE_c_0003");
            CMenuMan.Instance.CurrentSect.OnClickJumpSect("CSect_DeckOrganize");
            m_btReturn.onClick.Clear();
            m_oReturn.SetActive(false);
        }

        /// <summary>
        /// Resets all five team buttons to white with their icons hidden and their names from text
        /// ids 8 to 12. The button at index m_MaxTroopsNum becomes the purchase button when the
        /// tutorial allows. It and all later buttons otherwise get empty labels and the disabled
        /// color for every state. With three teams owned: A to C normal, D purchase, E blank.
        /// </summary>
        private void ChangeTeamWindowInit()
        {
            if ( !this.m_cDebug.b_DebugFlg )
            {
                this.m_MaxTroopsNum = this.m_TroopsOrganizedDataManager.TroopNumber;
            }
            else
            {
                this.m_MaxTroopsNum = 1;
            }

            // Five buttons are fixed by the prefab's names TeamA to TeamE.
            UIButton[] aryButton = new UIButton[5];
            UILabel[] aryLabel = new UILabel[5];
            Transform setTmp;
            string[] aryTeamname = new[] {
                                          "A",
                                          "B",
                                          "C",
                                          "D",
                                          "E"
                                         };

            for (int i = 0; i < aryTeamname.Length; i++)
            {
                string sSet = "Team" + aryTeamname[i] + "_button";
                setTmp = this.m_tTeamChangeMode.FindChild(sSet).transform;
                setTmp.FindChild("Icon").gameObject.SetActive( false );
                aryButton[i] = setTmp.GetComponent<UIButton>();
                aryLabel[i] = setTmp.FindChild("Label").GetComponent<UILabel>();

                aryButton[i].defaultColor = aryButton[i].hover = Color.white;
                aryButton[i].pressed = Color.gray;
                aryButton[i].normalSprite = "frame02";
            }

            aryLabel[0].text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 8);
            aryLabel[1].text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 9);
            aryLabel[2].text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 10);
            aryLabel[3].text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 11);
            aryLabel[4].text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 12);
            
            // With five or more teams owned this loop does not run and all five buttons stay
            // normal.
            for ( int iCnt = this.m_MaxTroopsNum; iCnt < aryButton.Length; iCnt++ )
            {
                if (iCnt == this.m_MaxTroopsNum)
                {
                    if (!CDebugParam.Instance.Tutorial.TutorialOn || CCLConnect.Instance.m_iTutorialState >= 58)
                    {
                        aryLabel[iCnt].transform.parent.FindChild("Icon").gameObject.SetActive(true);
                        aryLabel[iCnt].text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 449);
                        aryButton[iCnt].normalSprite = "frame34";
                        continue;
                    }
                }
                aryLabel[iCnt].text = string.Empty;
                aryButton[iCnt].defaultColor = aryButton[iCnt].hover = aryButton[iCnt].pressed = aryButton[iCnt].disabledColor;
            }
        }
        #endregion

        /// <summary>
        /// Counts how many of the three types ATTACKER, RANGE and SUPPORT are in the deck, from 0
        /// to 3. With 1 or 2 the mana boost badge shows its text for that level and replays its
        /// tweens only if the level changed. With 0 or 3 it is hidden. A deck of attackers and
        /// supports only gives level 2.
        /// </summary>
        public void CheckTroopsAreaType()
        {
            bool bType1 = false;
            bool bType2 = false;
            bool bType3 = false;

            int iManaBoostLevel = 0;
            MUnitMasterData muTarget;
            // 編成エリアにいるキャラのタイプ分を見ます
            foreach ( CDeckEditDragDropItem csTarget in CDeckEditDragDropItem.s_dtInDeck.Values )
            {

                muTarget = csTarget.m_UnitStatus.m_UnitData.masterdata;
                // Types other than these three are not counted.
                switch( (eUNIT_TYPE)muTarget.Type )
                {
                    case eUNIT_TYPE.ATTACKER:
                        bType1 = true;
                        break;
                    case eUNIT_TYPE.RANGE:
                        bType2 = true;
                        break;
                    case eUNIT_TYPE.SUPPORT:
                        bType3 = true;
                        break;
                }
            }

            if( bType1 )
            {
                iManaBoostLevel++;
            }

            if( bType2 )
            {
                iManaBoostLevel++;
            }

            if( bType3 )
            {
                iManaBoostLevel++;
            }
            
            switch( iManaBoostLevel )
            {
                case 1:
                    m_oManaBoost.SetActive(true);

                    // The tweens restart only on a change to this level, so repeated checks at the
                    // same level do not replay the animation.
                    if( m_iManaBoostLevelOld != 1 )
                    {
                        // 初期化
                        for( int i = 0; i < m_aryTweenerManaBoost.Length; i++ )
                        {
                            m_aryTweenerManaBoost[i].ResetToBeginning();
                            m_aryTweenerManaBoost[i].PlayForward();
                        }

                        m_lManaBoost.text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 118 );
                    }
                    break;
                case 2:
                    m_oManaBoost.SetActive(true);

                    if( m_iManaBoostLevelOld != 2 )
                    {
                        // 初期化
                        for( int i = 0; i < m_aryTweenerManaBoost.Length; i++ )
                        {
                            m_aryTweenerManaBoost[i].ResetToBeginning();
                            m_aryTweenerManaBoost[i].PlayForward();
                        }

                        m_lManaBoost.text = TextManager.Instance.GetText( eTEXT.COMMON_WINDOW, 117 );
                    }
                    break;
                default:
                    m_oManaBoost.SetActive(false);
                    break;
            }

            // The level is saved even when the badge is hidden, so going back to 1 or 2 replays
            // the animation.
            m_iManaBoostLevelOld = iManaBoostLevel;
        }

        /// <summary>
        /// Returns true for a full deck of 15. Otherwise it sets the lock, opens the warning yes/no
        /// answered in BackHomeButton, and returns false.
        /// </summary>
        public bool EndTroopsOrganization()
        {
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");

            // デッキ内のキャラクター数がMAX数じゃない時
            int iCount = CDeckEditDragDropItem.s_dtInDeck.Count;
            if (iCount != TROOPSUNIT_MAX)
            {
                CDeckEdit.m_bActionFlg = true;

                CUIYesNoOkWindow.Instance.OpenYesNo(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 3), BackHomeButton);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Leaving with a partial deck. s_bEndFlg marks the dialog so BackHomeButton sends
        /// favorites and does not switch teams on yes.
        /// </summary>
        public void BackHomeError()
        {
            s_bEndFlg = true;
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
            CDeckEdit.m_bActionFlg = true;
            CUIYesNoOkWindow.Instance.OpenYesNo(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 3), BackHomeButton);
        }

        /// <summary>
        /// Shows the save warning as a plain OK dialog; the lock is not changed.
        /// </summary>
        public void SaveError()
        {
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
            CUIYesNoOkWindow.Instance.OpenOk(TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 2));
        }

        /// <summary>
        /// Always allows dragging and clears the lock. On yes while leaving, it disables dragging
        /// again and sends only favorite changes through TroopsReportFavorite. On yes from a team
        /// switch, it changes to m_iChangeTeamNo and rebuilds. No only unlocks.
        /// </summary>
        public void BackHomeButton(bool bBack)
        {
            // ドラッグ許可
            foreach (CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values)
            {
                cDeskItem.GetComponent<Collider>().enabled = true;
            }
            CDeckEdit.m_bActionFlg = false;

            if (bBack == true)
            {
                if (s_bEndFlg)
                {
                    // ドラッグ禁止
                    foreach (CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values)
                    {
                        cDeskItem.GetComponent<Collider>().enabled = false;
                    }
                    this.TroopsReportFavorite();
                }
                else
                {
                    // Uses the team that TeamChangeButtonTap stored before the dialog opened.
                    this.m_TroopsOrganizedDataManager.CurrentTroopNo = this.m_iChangeTeamNo;
                    this.TroopsSetting();
                    SaveButtonActive();
                }
            }
            s_bEndFlg = false;
        }

        /// <summary>
        /// Answer to the reset dialog. It always unlocks and allows dragging. On yes, saving is
        /// enabled, every deck card is moved to the table and the mana boost is checked again for
        /// the now empty deck.
        /// </summary>
        public void ResetButton(bool bReset)
        {
            // ドラッグ許可
            foreach (CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values)
            {
                cDeskItem.GetComponent<Collider>().enabled = true;
            }
            CDeckEdit.m_bActionFlg = false;

            if (bReset == true)
            {
                SaveButtonActive();
                CUnitStatusData.NoShineDisp();
                this.PutOutAllFromDeckRun();
                this.CheckTroopsAreaType();
            }
            this.m_oReturn.SetActive(false);
            m_btReturn.onClick.Clear();
        }

        /// <summary>
        /// Rebuilds both areas for the current team. It resets the table root, shows the team name
        /// and saved graph, and records the favorites of the existing cards. Then it hides and
        /// despawns every card, clears the deck and table dictionaries, spawns the 15 deck cards
        /// into the grid, and starts CoMakeUnit for the rest of the owned units. Finally it asks
        /// Update for the one-time deck layout.
        /// </summary>
        public void TroopsSetting()
        {
            // The card held before is forgotten so nothing refers to a card that is about to be
            // despawned.
            CDeckEditDragDropItem.s_cBeforeGrabbed = null;
            this.m_tTableRoot.localScale = CDeckEdit.DESKSCALE_MAX;
            // Root position is the negated left-up point, with x halved minus 50 and y plus 40
            // (120/3), at the table depth.
            Vector3 vSetPos = -CTableMoveLimit.s_LeftUpLPos;
            vSetPos.x = vSetPos.x / 2f - CDeckEdit.SORTINTERVAL_X / 2;
            vSetPos.y = vSetPos.y + CDeckEdit.SORTINTERVAL_Y / 3;
            vSetPos.z = CDeckEdit.DESKPOS_Z;
            this.m_tTableRoot.localPosition = vSetPos;
            CTableMoveLimit.SetTableScale(1f);

            // いったん見えていたキャラクターと枠を非表示にしておく
            CUnitStatusData.NoShineDisp();

            // 一端の対策でデバッグでも処理を共通化
            if (!this.m_cDebug.b_DebugFlg)
            {
                // 現在のチーム
                string sTroopsIndex = string.Empty;

                // Team numbers 0 to 9 use text ids 8 to 17; any other number leaves the name
                // empty.
                switch (this.m_TroopsOrganizedDataManager.CurrentTroopNo)
                {
                    case 0:
                        sTroopsIndex = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 8);
                        break;
                    case 1:
                        sTroopsIndex = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 9);
                        break;
                    case 2:
                        sTroopsIndex = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 10);
                        break;
                    case 3:
                        sTroopsIndex = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 11);
                        break;
                    case 4:
                        sTroopsIndex = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 12);
                        break;
                    case 5:
                        sTroopsIndex = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 13);
                        break;
                    case 6:
                        sTroopsIndex = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 14);
                        break;
                    case 7:
                        sTroopsIndex = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 15);
                        break;
                    case 8:
                        sTroopsIndex = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 16);
                        break;
                    case 9:
                        sTroopsIndex = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 17);
                        break;
                }
                this.m_lTeamName.text = sTroopsIndex;

                /* グラフ種類の取得 */
                this.m_eFilterType = (CDeckEdit.eDECKFILTER)CLocalSaveData.m_SaveData.Troops.FilterType[this.m_TroopsOrganizedDataManager.CurrentTroopNo];
                // The saved graph type for this team sets which graph root is visible; all three
                // are set explicitly.
                this.m_eGraphType = (CDeckEdit.eDECKGRAPH)CLocalSaveData.m_SaveData.Troops.GraphType[this.m_TroopsOrganizedDataManager.CurrentTroopNo];
                switch ( this.m_eGraphType )
                {
                    case CDeckEdit.eDECKGRAPH.BAR:
                        
                        this.m_tGraphCircle.localScale = Vector3.zero;
                        this.m_tGraphPentagon.localScale = Vector3.zero;
                        this.m_tGraphBar.localScale = Vector3.one;
                        

                        break;

                    case CDeckEdit.eDECKGRAPH.CIRCLE:
                        
                        this.m_tGraphCircle.localScale = Vector3.one;
                        this.m_tGraphPentagon.localScale = Vector3.zero;
                        this.m_tGraphBar.localScale = Vector3.zero;

                        break;

                    case CDeckEdit.eDECKGRAPH.PENTAGON:
                        
                        this.m_tGraphCircle.localScale = Vector3.zero;
                        this.m_tGraphPentagon.localScale = Vector3.one;
                        this.m_tGraphBar.localScale = Vector3.zero;

                        break;
                }
            }
            else
            {
                this.m_lTeamName.text = "デバッグ";
                
                this.m_eGraphType = CDeckEdit.eDECKGRAPH.BAR;
                this.m_tGraphCircle.localScale = Vector3.zero;
                this.m_tGraphPentagon.localScale = Vector3.zero;
                this.m_tGraphBar.localScale = Vector3.one;
            }

            // The sort type starts as acquisition and is replaced below by the saved type when the
            // table gets cards.
            this.m_eSortType = CDeckEdit.eDECKSORT.ACQUISITION;
            foreach (CDeckEditDragDropItem cTroopsItem in CDeckEditDragDropItem.s_dtAll.Values)
            {
                // Favorites are copied from the cards before they are despawned, so edits made
                // before a team switch are kept.
                m_dicUnitFavorite[cTroopsItem.m_UnitStatus.m_UnitData.ID] = cTroopsItem.m_UnitStatus.m_bFavorite;

                SpringPosition oSpring = cTroopsItem.gameObject.GetComponent<SpringPosition>();
                if (oSpring != null)
                {
                    oSpring.enabled = false;
                }
                cTroopsItem.gameObject.SetActive(false);
            }
            CDeckEditDragDropItem.DespawnAllItem();

            int iCnt = 0;
            CDeckEditDragDropItem.s_dtInDeck.Clear();
            CDeckEditDragDropItem.s_dtOnTable.Clear();

            // デバッグ用
            if ( !this.m_cDebug.b_DebugFlg )
            {
                // The team's IDs go to the deck, and every other owned ID goes to the table.
                int[] aryUnitID = this.m_TroopsOrganizedDataManager.GetUnitIDs();
                List<int> listTrans = new List<int>();
                List<int> listDeskTrans = new List<int>();
                COneTroopData<COneUnitDataEx> aryTroops = new COneTroopData<COneUnitDataEx>();
                aryTroops = this.m_TroopsOrganizedDataManager.GetTroop( this.m_TroopsOrganizedDataManager.CurrentTroopNo );

                // 編成兵取得
                foreach( int iTroops in aryTroops.GetIDs() )
                {
                    listDeskTrans.Add( iTroops );
                }

                // テーブル上にない武将をソート対象とする
                foreach (int iTarget in aryUnitID)
                {
                    if (!listDeskTrans.Contains(iTarget))
                    {
                        listTrans.Add(iTarget);
                    }
                }

                /* グリッド表示位置生成 */
                GameObject oSpawnPlan;
                // The deck needs at least 15 team IDs. A slot whose master data is missing is not
                // spawned and leaves a gap at x = slot*80.
                while (iCnt < CDeckEdit.TROOPSUNIT_MAX)
                {
                    if ( this.m_TroopsOrganizedDataManager.GetUnit( listDeskTrans[iCnt] ).masterdata != null )
                    {
                        oSpawnPlan = CDeckEditDragDropItem.SpawnOneItem(new Vector3((float)iCnt * (float)DECKINTERVAL_X, 0, 0), this.m_tGridRoot, (eUNIT_TYPE)(int)this.m_TroopsOrganizedDataManager.GetUnit(listDeskTrans[iCnt]).masterdata.Type);
                        // unity301以降なのだが・・・GridがUnitを認識しなくなったため
                        oSpawnPlan.SetActive(true);
                    }
                    iCnt++;
                }
                
                // The spawned grid children are registered in s_dtInDeck so the next loop can fill
                // them.
                this.UnitDicSorting();

                iCnt = 0;

                // グリッドの並びを固定したまま数を変えると不正な並びになるのを防ぐ
                m_cDeckEdit.animateSmoothly = false;

                // The n-th deck dictionary entry is paired with the n-th team ID.
                foreach ( CDeckEditDragDropItem cTroopsItem in CDeckEditDragDropItem.s_dtInDeck.Values )
                {
                    if ( this.m_TroopsOrganizedDataManager.GetUnit( listDeskTrans[iCnt] ).masterdata != null )
                    {
                        // ユニットデータと表示ステータスセット
                        cTroopsItem.m_UnitStatus.SetStatus( this.m_TroopsOrganizedDataManager.GetUnit( listDeskTrans[iCnt] ) );
                        // お気に入り窓表示(外枠・ハート)
                        cTroopsItem.m_UnitStatus.FavoriteDisp( m_dicUnitFavorite[ listDeskTrans[ iCnt ] ] );
                        // ユニットステータス画像表示
                        cTroopsItem.m_UnitStatus.StatusDisp( true );
                        // 深さ初期化
                        cTroopsItem.SetAllDepthInit(CDeckEditDragDropItem.DEPTH_INDECK);
                        // アニメーションさせなくする
                        m_cDeckEdit.AddChild(cTroopsItem.transform);
                        // Each card is added to the grid with animation off and its spring motion
                        // stopped, so it sits at its slot at once.
                        cTroopsItem.SpringPositionNonActive();
                    }
                    else
                    {
                        Debug.Log( "No UnitNo." + this.m_TroopsOrganizedDataManager.GetUnit( listDeskTrans[iCnt] ).UnitNo );
                    }
                    iCnt++;
                }
                // ソート以外でグリッドアニメーションが必要になったかもしれないので、消す
                m_cDeckEdit.animateSmoothly = true;

                // グラフを表示する
                GraphDisp();

                // グリッド並び替え
                this.m_cDeckEdit.Reposition();

                // 明確にソートした場合にする処理
                if (listTrans.Count != 0)
                {

                    // テーブルの情報セット
                    List<CDeckEdit.cDeskSortData> listSortData = new List<CDeckEdit.cDeskSortData>();

                    // チーム画面に遷移した瞬間はトレーニングか本戦から帰ってきているか、常に取得か固定選手での起動のため。
                    // 頻繁に遷移するようになったらまずいかも・・・
                    if (!CDebugParam.Instance.Tutorial.TutorialOn || CCLConnect.Instance.m_iTutorialState > 97)
                    {
                        // The saved sort type is used once the tutorial is off or its state is
                        // past 97; during earlier steps the table always sorts by acquisition.
                        this.m_eSortType = (CDeckEdit.eDECKSORT)CLocalSaveData.m_SaveData.Troops.SortType;
                    }
                    else
                    {
                        this.m_eSortType = CDeckEdit.eDECKSORT.ACQUISITION;
                    }

                    // ID mode sorts units before they are spawned, and the names are turned back
                    // into integer IDs to give the spawn order.
                    listSortData = this.SortDesignation(this.m_eSortType, true);

                    listTrans.Clear();
                    foreach (CDeckEdit.cDeskSortData cTarget in listSortData)
                    {
                        //longからintへ。。。
                        listTrans.Add(int.Parse(cTarget.m_sUnitName));
                    }

                    // A spawn still running from an earlier team is stopped before the new one
                    // starts.
                    if( this.m_corMakeUnit != null )
                    {
                        StopCoroutine( this.m_corMakeUnit );
                    }
                    this.m_corMakeUnit = this.CoMakeUnit( listTrans );
                    StartCoroutine( this.m_corMakeUnit );
                }

                // The table movement limit follows the total number of owned units, not only those
                // on the table.
                this.m_iPossessionUnitNum = aryUnitID.Length;
                CTableMoveLimit.SetTableLimit(m_iPossessionUnitNum);
            }
            else
            {
                // Debug path: the deck comes from the debug unit list, built with placeholder unit
                // data, and the table from the debug desk list.
                GameObject oSpawnPlan;
                MUnitMasterData muDebugSet;

                for (int i = 0; i < this.m_cDebug.TroopsAreaUnitNoList.Count; i++)
                {
                    MUnitMaster.Instance.TryGetMasterData(this.m_cDebug.TroopsAreaUnitNoList[i], out muDebugSet);
                    oSpawnPlan = CDeckEditDragDropItem.SpawnOneItem(new Vector3((float)i * (float)DECKINTERVAL_X, 0f, SETUNITPOSZ), this.m_tGridRoot, (eUNIT_TYPE)(int)muDebugSet.Type);
                }

                this.UnitDicSorting();

                iCnt = 0;

                COneUnitDataEx Unitdata;
                foreach (CDeckEditDragDropItem cTroopsItem in CDeckEditDragDropItem.s_dtInDeck.Values)
                {
                    // ユニットデータと表示ステータスセット
                    Unitdata = new COneUnitDataEx(0, m_cDebug.TroopsAreaUnitNoList[iCnt], 0, 0, 0, 0, new short[8], 0, 0, 0, 0, false);
                    cTroopsItem.m_UnitStatus.SetStatus(Unitdata);
                    // アニメーションさせなくする
                    m_cDeckEdit.AddChild(cTroopsItem.transform);
                    cTroopsItem.SetAllDepthInit(CDeckEditDragDropItem.DEPTH_INDECK);
                    iCnt++;
                }

                m_cDeckEdit.Reposition();

                StartCoroutine(this.CoMakeUnit());

                this.m_iPossessionUnitNum = m_cDebug.DeskAreaUnitNoList.Count + m_cDebug.TroopsAreaUnitNoList.Count;
                CTableMoveLimit.SetTableLimit(m_iPossessionUnitNum);
            }
            
            // チームでデッキの部隊変更. ▽共通項
            foreach (CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtOnTable.Values)
            {
                // Every table card, from either path, is turned off and on again and its display
                // depth refreshed.
                cDeskItem.gameObject.SetActive(false);
                cDeskItem.gameObject.SetActive(true);
                cDeskItem.SetAllDepthDisp();
            }

            // 選手を切り替えたときに配置されるのは、グリッドがアニメーションしている時のみ。
            // つまりグリッドが移動し終えた時に配置する
            this.m_bTroopsChangeFirst = true;
            
            // The mana boost is checked again for the new deck, then the table cards are reset.
            CheckTroopsAreaType();
            CDeckEditDragDropItem.DeskUnitReset(true);
        }

        /// <summary>
        /// Adds grid children, except one named Dummy, to s_dtInDeck, and table-root children that
        /// have the item component to s_dtOnTable, keyed by object name. Keys already present are
        /// skipped and nothing is removed, so card names must be unique.
        /// </summary>
        public void UnitDicSorting()
        {
            Transform tTmp;
            CDeckEditDragDropItem cBase;

            // ここでは新しく生成したUnitをDictionaryに入れたいんだよ
            if (this.m_tGridRoot != null)
            {
                // Grid children are added without checking for the component.
                for (int i = 0; i < this.m_tGridRoot.childCount ; i++)
                {
                    tTmp = this.m_tGridRoot.GetChild(i);
                    cBase = tTmp.GetComponent<CDeckEditDragDropItem>();

                    if (!CDeckEditDragDropItem.s_dtInDeck.ContainsKey(tTmp.name) && tTmp.name != "Dummy")
                    {
                        CDeckEditDragDropItem.s_dtInDeck.Add(tTmp.name, cBase);
                    }
                }
            }
            if (this.m_tTableRoot != null)
            {
                for (int i = 0; i < this.m_tTableRoot.childCount; i++)
                {
                    tTmp = this.m_tTableRoot.GetChild(i);
                    if (!CDeckEditDragDropItem.s_dtOnTable.ContainsKey(tTmp.name))
                    {
                        cBase = tTmp.GetComponent<CDeckEditDragDropItem>();
                        if (cBase != null)
                        {
                            CDeckEditDragDropItem.s_dtOnTable.Add(tTmp.name, cBase);
                        }
                    }
                }
            }
        }

        /* 編成処理に関するエラーメッセージ */
        public void NoEntryTroopsWarning(bool b3rd)
        {
            // Shows the unit error panel with one of two messages, chosen by b3rd.
            Ord.Client.Sound.CSoundMan.Play("SE_b_0082");
            this.m_tUnitError.gameObject.SetActive(true);

            string sWarningLabel;
            if (b3rd)
            {
                //3人目と同じ職業のユニットは同時に編成できません
                sWarningLabel = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 6);
            }
            else
            {
                //既に編成されているユニットと同名のユニットは編成できません。
                sWarningLabel = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 5);
            }
            m_tUnitError.FindChild("Label").GetComponent<UILabel>().text = sWarningLabel;
        }
        /// <summary>
        /// Same error panel, with the message about going over the limit.
        /// </summary>
        public void TroopsWarningOver()
        {
            Ord.Client.Sound.CSoundMan.Play("SE_b_0082");
            this.m_tUnitError.gameObject.SetActive(true);

            string sWarningLabel;
            sWarningLabel = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 7);

            this.m_tUnitError.FindChild("Label").GetComponent<UILabel>().text = sWarningLabel;
        }
        #region 各チュートリアル処理
        /// <summary>
        /// Help button. It switches to the bar graph by calling ChangeGraph without sound until
        /// BAR. The lock is cleared meanwhile because ChangeGraph ignores calls while locked, and
        /// then put back. It then hides the ripples that turned on, starts the deck tutorial with
        /// EndHelp as callback, disables dragging and deck scrolling, and locks until EndHelp.
        /// </summary>
        public void ClickHelp()
        {
            if( TUTORIALOFF )
            {
                return;
            }

            bool bActionLock = CDeckEdit.m_bActionFlg;
            CDeckEdit.m_bActionFlg = false;
            while( m_eGraphType != CDeckEdit.eDECKGRAPH.BAR )
            {
                // At most two steps are needed, since the cycle has three graph types.
                this.ChangeGraph( false );
            }
            CDeckEdit.m_bActionFlg = bActionLock;
            // ChangeGraph started the ripple each step, so it is turned off for the tutorial.
            this.m_oGraphRipple1.SetActive(false);
            this.m_oGraphRipple2.SetActive(false);

            CTutorial.Instance.StartPlaymakerFSM("DeckTutorial", this.EndHelp , true, true);
            foreach (CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values)
            {
                cDeskItem.GetComponent<Collider>().enabled = false;
            }
            // The deck strip is scrolled to the start so the tutorial shows the first cards.
            this.m_cScrollBar.value = 0f;
            this.m_cDragScrollView.enabled = false;
            CDeckEdit.m_bActionFlg = true;

            // The save button is greyed for the tutorial only when saving is off; EndHelp restores
            // white only when saving is on.
            if (!m_bSaveOK)
            {
                m_buttonSave.defaultColor = Color.gray;
            }
        }

        /// <summary>
        /// Tutorial callback. It unlocks, allows dragging and deck scrolling, and turns the scroll
        /// bar's collider back on.
        /// </summary>
        public void EndHelp()
        {
            CDeckEdit.m_bActionFlg = false;

            foreach (CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtAll.Values)
            {
                cDeskItem.GetComponent<Collider>().enabled = true;
            }
            m_cDragScrollView.enabled = true;

            if (m_bSaveOK)
            {
                m_buttonSave.defaultColor = Color.white;
            }

            m_cScrollBar.GetComponent<Collider>().enabled = true;
        }
        #endregion

        /// <summary>
        /// Final send when leaving; debug mode or an earlier send skips it. The sound and
        /// m_bServerConnect are set in every case, so Update starts waiting for the connection to
        /// end. If the order changed or the team differs from the loaded one, the full packet goes
        /// with any changed favorites. Otherwise only favorite changes are sent, and nothing is
        /// sent when there are none.
        /// </summary>
        public void TroopsReport()
        {
            if (!m_cDebug.b_DebugFlg && m_bServerConnect == false)
            {
                Dictionary<int, byte> dicFavorite = new Dictionary<int, byte>();

                List<int> listFavorite = new List<int>();
                List<byte> listStatus = new List<byte>();

                // AutoSave runs first because it decides m_bServerSend and writes the rebuilt team
                // into the packet.
                this.AutoSave();

                byte bStatus;

                // お気に入り状態の取得
                foreach ( CDeckEditDragDropItem data in CDeckEditDragDropItem.s_dtAll.Values )
                {
                    this.m_dicUnitFavorite[ data.m_UnitStatus.m_UnitData.ID ] = data.m_UnitStatus.m_bFavorite;
                }

                if ( m_bServerSend || this.m_iFirstTeamNo != this.m_TroopsOrganizedDataManager.CurrentTroopNo )
                {
                    PlayerDataTroops senddata = m_TroopsOrganizedDataManager.GetPacket();

                    // Only IDs from the loaded baseline that still exist and whose flag changed
                    // are sent.
                    foreach (int IDKey in m_dicUnitFavoriteFirst.Keys)
                    {
                        if( m_dicUnitFavorite.ContainsKey( IDKey ) && this.m_dicUnitFavorite[IDKey] != this.m_dicUnitFavoriteFirst[IDKey])
                        {
                            bStatus = this.m_TroopsOrganizedDataManager.GetUnit( IDKey ).Status;
                            // Flipping bit 0 of the loaded Status gives the new status byte: 5
                            // (binary 101) becomes 4, and 4 becomes 5.
                            bStatus ^= 1;

                            dicFavorite.Add( IDKey, bStatus );
                        }
                    }

                    if( dicFavorite.Count != 0 )
                    {
                        foreach( int iData in dicFavorite.Keys )
                        {
                            listFavorite.Add( iData );
                            listStatus.Add( dicFavorite[ iData ] );
                        }

                        CCLConnect.Instance.ConnectTroopsOrganizedEnd( senddata, listFavorite.ToArray(), listStatus.ToArray() );
                    }
                    else
                    {
                        // No favorite changes: the troop packet goes with null favorite arrays.
                        CCLConnect.Instance.ConnectTroopsOrganizedEnd( senddata, null, null );
                    }

                    m_bFadeNow = true;
                }
                else
                {
                    // Same favorite comparison as above, but with no troop packet to send.
                    foreach (int IDKey in m_dicUnitFavoriteFirst.Keys)
                    {
                        if( m_dicUnitFavorite.ContainsKey( IDKey ) && this.m_dicUnitFavorite[IDKey] != this.m_dicUnitFavoriteFirst[IDKey])
                        {
                            bStatus = this.m_TroopsOrganizedDataManager.GetUnit( IDKey ).Status;
                            bStatus ^= 1;

                            dicFavorite.Add( IDKey, bStatus );
                        }
                    }

                    if( dicFavorite.Count != 0 )
                    {
                        foreach( int iData in dicFavorite.Keys )
                        {
                            listFavorite.Add( iData );
                            listStatus.Add( dicFavorite[ iData ] );
                        }

                        CCLConnect.Instance.ConnectTroopsOrganizedEnd( listFavorite.ToArray(), listStatus.ToArray() );

                        m_bFadeNow = true;
                    }
                }
                // Score entry 117 in COUNT_ALL_SUM goes up by 1 on each real report, and is not
                // added in debug or on repeats.
                CCLConnect.Instance.ScoreData.AddScore(eREFER_CATEGORY.COUNT_ALL_SUM, 117, 1);

            }

            CSoundMan.Play( "SE_c_0002" );
            // Set even when nothing was sent, so a second press does not send again.
            m_bServerConnect = true;
        }

        /* お気に入りのステータスのみ変更。ここを使う可能性は低いけど。＞ないとは言えない
         * 部隊で使う可能性あり。＞低いが、チュートリアルで早期に使う可能性がある
         */
        public void TroopsReportFavorite()
        {
            // Sends only favorite changes, never the troop packet, though AutoSave still runs
            // first. Used when leaving with a partial deck. Debug mode or an earlier send skips
            // it, and m_bServerConnect is set either way.
            if (!m_cDebug.b_DebugFlg && m_bServerConnect == false)
            {
                Dictionary<int, byte> dicFavorite = new Dictionary<int, byte>();

                List<int> listFavorite = new List<int>();
                List<byte> listStatus = new List<byte>();

                this.AutoSave();

                byte bStatus;

                // お気に入り状態の取得
                foreach ( CDeckEditDragDropItem data in CDeckEditDragDropItem.s_dtAll.Values )
                {
                    this.m_dicUnitFavorite[ data.m_UnitStatus.m_UnitData.ID ] = data.m_UnitStatus.m_bFavorite;
                }

                foreach (int IDKey in m_dicUnitFavoriteFirst.Keys)
                {
                    if( m_dicUnitFavorite.ContainsKey( IDKey ) && this.m_dicUnitFavorite[IDKey] != this.m_dicUnitFavoriteFirst[IDKey])
                    {
                        bStatus = this.m_TroopsOrganizedDataManager.GetUnit( IDKey ).Status;
                        bStatus ^= 1;

                        dicFavorite.Add( IDKey, bStatus );
                    }
                }

                if( dicFavorite.Count != 0 )
                {
                    foreach( int iData in dicFavorite.Keys )
                    {
                        listFavorite.Add( iData );
                        listStatus.Add( dicFavorite[ iData ] );
                    }

                    // The favorites-only overload of the connection call is used here.
                    CCLConnect.Instance.ConnectTroopsOrganizedEnd( listFavorite.ToArray(), listStatus.ToArray() );

                    m_bFadeNow = true;
                }
            }

            CSoundMan.Play( "SE_c_0002" );
            m_bServerConnect = true;
        }

        /// <summary>
        /// Fade-out callback that marks the screen as ready to go back.
        /// </summary>
        public void FadeCompBackHome()
        {
            m_bBackHome = true;
        }

        /// <summary>
        /// Fade-in callback. The main UI is shown before the data loads, so the graph is set up
        /// again before TroopsSetting fills it.
        /// </summary>
        public void FadeInComp()
        {
            this.PriorityObjectActive(true);

            this.SetPlayerTroopsData();
            this.m_bFadeNow = false;
        }

        /// <summary>
        /// Checks every frame until the card-base texture exists. After 10 seconds it sets the
        /// load-failed flag but keeps waiting. It then fades in over 0.2 seconds and calls
        /// FadeInComp, which loads the troop data, so no cards are built before the texture is
        /// ready.
        /// </summary>
        public IEnumerator coWaitBaseMatTex()
        {
            float fNowTime = Time.time;
            while( s_texCardBase == null )
            {
                if( 10.0f <= Time.time - fNowTime )
                {
                    this.m_bAssetLoadFalse = true;
                }
                yield return 0;
            }

            CFadeManager.FadeIn( 0.2f );
            yield return new WaitForSeconds( 0.2f );
            
            this.FadeInComp();
        }

        /// <summary>
        /// Shows or hides the scroll view, graph effect and deck base together. Showing also
        /// replays the ripple and shows the current graph; hiding zeroes all three graph scales.
        /// </summary>
        public void PriorityObjectActive( bool flg )
        {
            if ( flg )
            {
                InitGraphEffect();
                GraphDisp();
            }
            else
            {
                this.m_tGraphBar.localScale = Vector3.zero;
                this.m_tGraphCircle.localScale = Vector3.zero;
                this.m_tGraphPentagon.localScale = Vector3.zero;
            }

            this.m_tScrollView.gameObject.SetActive(flg);
            this.m_oGraphEffect.SetActive(flg);
            this.m_tDeckBase.gameObject.SetActive(flg);
        }
        
        private IEnumerator CoMakeUnit(List<int> listDeskUnitNo)
        {
            // Waits one fixed update so the deck cards spawned by TroopsSetting are already
            // counted.
            yield return new WaitForFixedUpdate();

            // Spawns table cards for the given IDs in order, each at the next slot after the
            // non-deck cards that exist. The slot is the s_dtAll count minus the s_dtInDeck count,
            // one less while a card is held and the deck is not exactly full.
            float Counter = 0f;
            
            for (int i = 0; i < listDeskUnitNo.Count; i++)
            {
                Vector3 vSetPos;

                int iCnt = CDeckEditDragDropItem.s_dtAll.Count - CDeckEditDragDropItem.s_dtInDeck.Count;

                if ( CDeckEditDragDropItem.s_cGrabbed != null )
                {
                    if( CDeckEditDragDropItem.s_dtInDeck.Count != CDeckEdit.TROOPSUNIT_MAX )
                    {
                        iCnt--;
                    }
                }

                // Same slot formula as the sort layouts, so new cards carry on the sorted order.
                if (CDeckEdit.s_bZoomDesk == false)
                {
                    vSetPos.x = CTableMoveLimit.s_LeftUpLPos.x + (iCnt % CDeckEdit.TABLELINE_MAX) * CDeckEdit.SORTINTERVAL_X + CDeckEdit.DESKSETBASE_X;
                    vSetPos.y = CTableMoveLimit.s_LeftUpLPos.y - ((iCnt / CDeckEdit.TABLELINE_MAX) + 1) * CDeckEdit.SORTINTERVAL_Y;
                }
                else
                {
                    vSetPos.x = CTableMoveLimit.s_LeftUpLPos.x + (iCnt % CDeckEdit.TABLELINE_MAX_ENLARGE) * CDeckEdit.SORTINTERVAL_X + CDeckEdit.DESKSETBASE_X;
                    vSetPos.y = CTableMoveLimit.s_LeftUpLPos.y - ((iCnt / CDeckEdit.TABLELINE_MAX_ENLARGE) + 1) * CDeckEdit.SORTINTERVAL_Y;
                }

                vSetPos.z = CDeckEdit.SETUNITPOSZ;
                    
                // IDs whose master data is missing are only logged, and they do not move later
                // cards on.
                if( this.m_TroopsOrganizedDataManager.GetUnit( listDeskUnitNo[i] ).masterdata != null )
                {
                    GameObject oSpawnPlan = CDeckEditDragDropItem.SpawnOneItem(vSetPos, this.m_tTableRoot, (eUNIT_TYPE)(int)this.m_TroopsOrganizedDataManager.GetUnit(listDeskUnitNo[i]).masterdata.Type);
                    CDeckEditDragDropItem cDeck = oSpawnPlan.GetComponent<CDeckEditDragDropItem>();
                    COneUnitDataEx Unitdata = this.m_TroopsOrganizedDataManager.GetUnit(listDeskUnitNo[i]);
                    cDeck.m_UnitStatus.SetStatus(Unitdata);
                    // Favorite display comes from the map filled in TroopsSetting, so each ID
                    // spawned here must be a key in it.
                    cDeck.m_UnitStatus.FavoriteDisp(this.m_dicUnitFavorite[listDeskUnitNo[i]]);
                    
                    if (!CDeckEdit.s_bZoomDesk)
                    {
                        cDeck.m_UnitStatus.StatusDisp( false );
                    }

                    // The slot is stored as the card's first position. With its spring turned off,
                    // the card is placed there directly and does not animate in.
                    cDeck.m_UnitStatus.m_FirstPosition = vSetPos;
                    cDeck.SetAllDepthInit(CDeckEditDragDropItem.DEPTH_ONTABLE);

                    SpringPosition cSpring = cDeck.GetComponent<SpringPosition>();
                    if( cSpring != null )
                    {
                        cSpring.enabled = false;
                        cDeck.m_MyTrans.localPosition = cDeck.m_UnitStatus.m_FirstPosition;
                    }
                    // Each card is registered in the table dictionary and turned off and on again
                    // so its enable callbacks run once it is in place.
                    CDeckEditDragDropItem.s_dtOnTable.Add( cDeck.name, cDeck );
                    cDeck.gameObject.SetActive(false);
                    cDeck.gameObject.SetActive(true);
                    cDeck.SetAllDepthDisp();
                }
                else
                {
                    Debug.Log("No\u3000UnitNo." + this.m_TroopsOrganizedDataManager.GetUnit( listDeskUnitNo[i] ).UnitNo);
                }

                // Summed frame time is checked per card, and the coroutine yields after about 0.1
                // seconds. deltaTime stays the same within a frame, so at 60 fps (about 0.0167
                // seconds) it yields after every sixth card.
                Counter += Time.deltaTime;
                if (Counter >= 0.1f)
                {
                    Counter = 0f;
                    yield return null;
                }
            }
            yield return null;
        }

        /// <summary>
        /// Debug version that spawns the debug desk list with placeholder data at slot index i,
        /// yielding in the same way.
        /// </summary>
        private IEnumerator CoMakeUnit()
        {
            float Counter = 0f;
            
            for( int i = 0; i < m_cDebug.DeskAreaUnitNoList.Count; i++ )
            {
                MUnitMasterData muTarget;
                MUnitMaster.Instance.TryGetMasterData(this.m_cDebug.DeskAreaUnitNoList[i], out muTarget);
                
                Vector3 vSetPos;

                if( CDeckEdit.s_bZoomDesk == false )
                {
                    vSetPos.x = CTableMoveLimit.s_LeftUpLPos.x + ( i % CDeckEdit.TABLELINE_MAX ) * CDeckEdit.SORTINTERVAL_X + CDeckEdit.DESKSETBASE_X;
                    vSetPos.y = CTableMoveLimit.s_LeftUpLPos.y - ( ( i / CDeckEdit.TABLELINE_MAX ) + 1 ) * CDeckEdit.SORTINTERVAL_Y;
                }
                else
                {
                    vSetPos.x = CTableMoveLimit.s_LeftUpLPos.x + ( i % CDeckEdit.TABLELINE_MAX_ENLARGE ) * CDeckEdit.SORTINTERVAL_X + CDeckEdit.DESKSETBASE_X;
                    vSetPos.y = CTableMoveLimit.s_LeftUpLPos.y - ( ( i / CDeckEdit.TABLELINE_MAX_ENLARGE ) + 1 ) * CDeckEdit.SORTINTERVAL_Y;
                }

                vSetPos.z = CDeckEdit.SETUNITPOSZ;
                    
                // Debug numbers not found in the master are logged and skipped, leaving their slot
                // empty.
                if( muTarget != null )
                {
                    GameObject oSpawnPlan = CDeckEditDragDropItem.SpawnOneItem(vSetPos, this.m_tTableRoot, (eUNIT_TYPE)(int)muTarget.Type);
                    CDeckEditDragDropItem cDeck = oSpawnPlan.GetComponent<CDeckEditDragDropItem>();
                    COneUnitDataEx Unitdata = new COneUnitDataEx(0,m_cDebug.DeskAreaUnitNoList[i], 0, 0, 0, 0, new short[8], 0, 0, 0, 0, false);

                    // ユニットデータと表示ステータスセット

                    CDeckEditDragDropItem.s_dtOnTable.Add(cDeck.name, cDeck);
                    cDeck.gameObject.SetActive(false);
                    cDeck.gameObject.SetActive(true);

                    // ダミーデータセット
                    cDeck.m_UnitStatus.SetStatus( Unitdata );
                    cDeck.SetAllDepthInit(CDeckEditDragDropItem.DEPTH_ONTABLE);
                }
                else
                {
                    Debug.Log( "No UniyNo." + m_cDebug.DeskAreaUnitNoList[i] );
                }

                Counter += Time.deltaTime;
                if (Counter >= 0.1f)
                {
                    Counter = 0f;
                    yield return null;
                }
            }
            yield return null;
            
        }

        /* イベント中、ソート後の整列が間に合わず、ソートしていない武将がソートした時の整列位置に重なる時があるので、
         * ソート後の整列演算を遅らせて、ユーザが画面を認識した後の画面になるようにする */
        private void AfterResetSort()
        {
            // テーブルの情報セット
            List<CDeckEdit.cDeskSortData> listSortData = new List<CDeckEdit.cDeskSortData>();
            // Lays out the table in the current sort order, clears s_dtInDeck since every deck
            // card was moved, resets the depth and aura of each table card, then resumes any
            // stopped spawn coroutine.
            listSortData = this.SortDesignation(this.m_eSortType);

            // テーブルの情報セット
            int iAddCnt = 0;
            Vector3 vSet = Vector3.zero;

            CSoundMan.Play("SE_m_0010");

            foreach (CDeckEdit.cDeskSortData cSortData in listSortData)
            {
                vSet = cSortData.m_Trans.localPosition;

                if (CDeckEdit.s_bZoomDesk == true)
                {
                    vSet.y -= CDeckEdit.SORTINTERVAL_Y * 3;
                }
                else
                {
                    vSet.y -= CDeckEdit.SORTINTERVAL_Y * 6;
                }

                // Same slot formula as DeskZoom and SortButtonTap; the y shift before this is
                // replaced by both branches.
                vSet.z = CDeckEdit.SETUNITPOSZ;

                if (CDeckEdit.s_bZoomDesk == false)
                {
                    vSet.x = CTableMoveLimit.s_LeftUpLPos.x + (iAddCnt % CDeckEdit.TABLELINE_MAX) * CDeckEdit.SORTINTERVAL_X + CDeckEdit.DESKSETBASE_X;
                    vSet.y = CTableMoveLimit.s_LeftUpLPos.y - ((iAddCnt / CDeckEdit.TABLELINE_MAX) + 1) * CDeckEdit.SORTINTERVAL_Y;
                }
                else
                {
                    vSet.x = CTableMoveLimit.s_LeftUpLPos.x + (iAddCnt % CDeckEdit.TABLELINE_MAX_ENLARGE) * CDeckEdit.SORTINTERVAL_X + CDeckEdit.DESKSETBASE_X;
                    vSet.y = CTableMoveLimit.s_LeftUpLPos.y - ((iAddCnt / CDeckEdit.TABLELINE_MAX_ENLARGE) + 1) * CDeckEdit.SORTINTERVAL_Y;
                }

                cSortData.m_Trans.localPosition = vSet;

                iAddCnt++;
            }

            // グリッドもソート演算が間に合わないので。
            CDeckEditDragDropItem.s_dtInDeck.Clear();

            // タップした武将以外をポジションを初期化させて整列
            iAddCnt = -1;
            // Each table card gets table depth again and its aura checked, now that every card is
            // in its slot.
            foreach (CDeckEditDragDropItem cDeskItem in CDeckEditDragDropItem.s_dtOnTable.Values)
            {
                cDeskItem.SetAllDepthInit(CDeckEditDragDropItem.DEPTH_ONTABLE);
                cDeskItem.m_UnitStatus.CheckAura();
            }

            CDeckEditDragDropItem.DeskUnitReset(true);

            // The stopped enumerator is passed to StartCoroutine again, so it carries on with the
            // remaining spawns after this layout.
            if( m_corMakeUnit != null )
            {
                StartCoroutine( m_corMakeUnit );
            }
        }

        #region 各種ラムダ式化
        /// <summary>
        /// Orders transforms by local x from large to small.
        /// </summary>
        protected static int SortByXPos(Transform a, Transform b)
        {
            if (a.localPosition.x < b.localPosition.x)
            {
                return 1;
            }
            if (a.localPosition.x > b.localPosition.x)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Orders transforms by local x from small to large, the left-to-right order used by the
        /// deck compare, save and training code.
        /// </summary>
        private int SortByXPosAscendingOrder(Transform a, Transform b)
        {
            if (a.localPosition.x > b.localPosition.x)
            {
                return 1;
            }
            if (a.localPosition.x < b.localPosition.x)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Orders transforms by local z from large to small.
        /// </summary>
        private int SortByZPos(Transform a, Transform b)
        {
            if (a.localPosition.z < b.localPosition.z)
            {
                return 1;
            }
            if (a.localPosition.z > b.localPosition.z)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Orders rows by m_Value from large to small, used by the attack, high cost, HP, rarity
        /// and growth keys.
        /// </summary>
        private static int SortByValueBig(CDeckEdit.cDeskSortData a, CDeckEdit.cDeskSortData b)
        {
            if (a.m_Value < b.m_Value)
            {
                return 1;
            }
            if (a.m_Value > b.m_Value)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Orders rows by m_Value from small to large, used by the acquisition, low cost, type,
        /// tribe and unit number keys.
        /// </summary>
        private static int SortByValueSmall(CDeckEdit.cDeskSortData a, CDeckEdit.cDeskSortData b)
        {
            if (a.m_Value > b.m_Value)
            {
                return 1;
            }
            if (a.m_Value < b.m_Value)
            {
                return -1;
            }
            return 0;
        }
        #endregion
    }
}
