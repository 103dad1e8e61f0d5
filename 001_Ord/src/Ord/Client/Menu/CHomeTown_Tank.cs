/*
 * Runs the hometown energy-tank page. It caches the page's UI references, reads the player's
 * profile and god-level master data to work out the current and next reward volumes, shows a
 * countdown until the tank opens, and lets the player either take materials or pay to refill the
 * tank. Server requests go out through CCLConnect, and their completion is polled in Update
 * through wait flags that are only consumed once IsOnline reads false. Three nested helpers handle
 * the count-up animation, the effect objects and the result window; they are created lazily
 * through properties and dropped in FinalizeTankPage. InitializeTankPage must run before Update
 * touches the UI fields. OnHomeTownSect arms the player-data refresh that later rebuilds the 3D
 * tank models.
 */
using UnityEngine;
using System;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.Packet;
using Ord.Client;
using Ord.Client.Common;
using Ord.Client.Sound;
using Ord.Client.PlayerData;
using Ord.Client.Render.Effect;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.ShareParts;


namespace Ord.Client.Menu
{
    /// <summary>
    /// ホームタウン：タンク
    /// </summary>
    public class CHomeTown_Tank : MonoBehaviour
    {
        #region メンバ変数

        /// <summary>
        /// When true, the hometown BGM is turned off while the material result window is up and
        /// turned back on when that window is closed.
        /// </summary>
        private bool m_bOption_StopBGM = false;
        /// <summary>
        /// When false, UpdateChargeTimer hides the charge button while the countdown is running.
        /// </summary>
        private bool m_bOption_Pay = true;
        /// <summary>
        /// Chooses the charge flow in OnClickChargeButton. True opens the energy bottle purchase
        /// window; false looks up the product price and asks the player to spend GP.
        /// </summary>
        private bool m_bOption_BottleMode = true;

        /// <summary>
        /// Controller on the hometown scene's "Hometown_Tank" object. It is fetched in Start or
        /// InitializeTankPage and receives every top and bottom model change.
        /// </summary>
        private CHomeTown_Tank_3D m_c_tank_3DControll = null;

        /// <summary>
        /// Set after player data is processed so that the following frame rebuilds the bottom model
        /// once more.
        /// </summary>
        bool m_bWait_LevelUPCheck = false;

        /// <summary>
        /// Set once a take-material request has been sent; Update calls OnTakeMaterial when the
        /// connection is no longer online and no player-data refresh is pending.
        /// </summary>
        bool m_bWaitTakeMaterial = false;
        bool m_bWaitGetPlayerData = false;
        bool m_bWaitGetSeason = false;

        /// <summary>
        /// Becomes true after the first season response. This lets OnClickListButton reuse the
        /// cached season end while the DAILY left time is still positive.
        /// </summary>
        bool m_bGottenSeasonFirst = false;

        string m_sNewTankBottomName = string.Empty;
        string m_sBaseTankBottomName = string.Empty;
        string m_sTankTopName = string.Empty;
        /// <summary>
        /// Name of the top model currently on the 3D tank, so the model is only re-added when the
        /// name from master data changes.
        /// </summary>
        string m_sNowTankTopName = string.Empty;

        /// <summary>
        /// Set by OnHomeTownSect; Update turns it into m_bWaitGetPlayerData on the first frame
        /// where IsOnline is false.
        /// </summary>
        bool m_bWaitOnHometownAction = false;

        private Transform m_tUIRoot = null;

        private UILabel m_cTankRewardLabel = null;
        private UILabel m_cNextTankRewardLabel = null;
        private UILabel m_cMaxTankRewardLabel = null;
        private UILabel m_cTankOpenDateLabel = null;
        private UILabel m_cNextMaxLabel = null;

        private CUIGodRankIcon m_cBeforeGodRankIcon = null;
        private CUIGodRankIcon m_cAfterGodRankIcon = null;
        private CUIGodRankIcon m_cMaxGodRankIcon = null;

        private GameObject m_gExtensionEffect = null;

        private GameObject m_gListButton = null;
        private GameObject m_gGetButton = null;
        private GameObject m_gChargeButton = null;
        private GameObject m_gChargeTimerWindow = null;

        /// <summary>
        /// Enables the per-frame countdown refresh in Update. It is cleared while a take request is
        /// out and when the page is finalised.
        /// </summary>
        bool m_bCountingTimer = false;
        
        /// <summary>
        /// Reward of the current tank top; it also serves as the full capacity in
        /// CalcChargePercent.
        /// </summary>
        int m_iRewardVolume;
        int m_iNextRewardVolume;
        /// <summary>
        /// God level at which the tank top next upgrades. GetMasterDataAndProfileData sets it to 0
        /// when no higher level upgrades it, and CalcLabelText then shows the max layout.
        /// </summary>
        int m_iNextLevelUp = -1;
        int m_iNowLevel = -1;
        /// <summary>
        /// Highest level index in 1..Count that has god-level master data.
        /// </summary>
        int m_iMaxLevel = -1;
        /// <summary>
        /// Either equal to m_iRewardVolume, when the open time has passed, or 0; only these two
        /// values are set here.
        /// </summary>
        int m_iNowChargedVolume;

        int m_iTankTopID;
        int m_iNextTankTopID;

        /// <summary>
        /// Season from the profile at page init; take results stamped with any other season raise
        /// an error outside the exempt tutorial state.
        /// </summary>
        int m_iNowSeasonID = 0;
        /// <summary>
        /// Unlock time of the current tank top. bGotChargePrice multiplies it by 60 and divides the
        /// minutes left by it, so it is treated as hours.
        /// </summary>
        int m_iChargeTime;

        /// <summary>
        /// True while a purchase or take result flow is in progress. It suspends the countdown
        /// refresh and blocks re-entry into OnClickChargeButton.
        /// </summary>
        bool m_bShopping = false;
        /// <summary>
        /// Set by RequestChargePrice; UpdateCharge polls until bGotChargePrice succeeds and then
        /// opens the spend dialog.
        /// </summary>
        bool m_bWaitChargePrice;
        int m_iChargePrice;

        #region 素材取得演出

        /// <summary>
        /// 素材取得演出演算クラス
        /// </summary>
        public class CMaterialRoleController
        {
            /// <summary>
            /// Index 0, 1 and 2 hold the fire, water and wind material counts, in that order
            /// everywhere in this class.
            /// </summary>
            private int[] oldItemNum = new int[3];
            private int[] newItemNum = new int[3];
            private int[] viewItemNum = new int[3];

            private int nowRoleCount = 0;
            /// <summary>
            /// Number of interpolation steps. Counts 0..20 are drawn, so the count-up lasts 21
            /// frames and its last frame shows the new totals exactly.
            /// </summary>
            private int maxRoleCount = 20;

            private bool nowRoling = false;
            /// <summary>
            /// Once true, OnUpdate no longer accumulates the delay. Only the transition inside
            /// OnUpdate also sets nowRoling, which RoleMaterialNum needs before it draws anything.
            /// </summary>
            public bool RoleStarted = true;

            /// <summary>
            /// Delay in seconds, accumulated from Time.deltaTime, before the count-up starts.
            /// </summary>
            private float RoleStartTime = 3.0f;
            private float RoleWaitTime = 0;
            private bool isActive = false;

            /// <summary>
            /// 初期化
            /// </summary>
            public void Initialize()
            {
                // Leaves isActive false, so OnUpdate does nothing until Activate runs.
                RoleWaitTime = 0;

                RoleStarted = false;
                isActive = false;
            }

            /// <summary>
            /// 強制終了
            /// </summary>
            public void ForceQuit()
            {
                // Stops updates without touching the counters or the displayed numbers.
                isActive = false;
            }

            /// <summary>
            /// 素材演出開始
            /// </summary>
            public void Activate()
            {
                // Restarts from step 0 with a fresh delay, so a second take replays the full
                // animation.
                nowRoleCount = 0;

                RoleWaitTime = 0;
                RoleStarted = false;
                isActive = true;
            }

            /// <summary>
            /// 素材数の単純表示
            /// </summary>
            public void SimpleView()
            {
                // Shows the current counts directly with no animation; used when the page opens.
                CItemData itemdata = new CItemData();
                itemdata.SetPacket(CCLConnect.Listener.ItemData);

                CUICraftMaterial.Instance.Open(itemdata.GetItemNumber(eITEM.CRAFT_MATERIAL_FIRE),
                                                itemdata.GetItemNumber(eITEM.CRAFT_MATERIAL_WATER),
                                                itemdata.GetItemNumber(eITEM.CRAFT_MATERIAL_WIND));
            }

            /// <summary>
            /// 素材取得時の演出開始
            /// </summary>
            public void OnTakeMaterial()
            {
                // The packet's ary_number holds the amounts gained, while the item data already
                // includes them, so old counts are derived by subtraction.
                ResDsTakeMaterial packet = CCLConnect.Instance.ResultOfTakeMaterial;

                CItemData itemdata = new CItemData();
                itemdata.SetPacket(CCLConnect.Listener.ItemData);
                
                //resultの数は増えた数なので、増える前の数をセットし、upback扱いの数増加を行う
                newItemNum[0] = itemdata.GetItemNumber(eITEM.CRAFT_MATERIAL_FIRE);
                newItemNum[1] = itemdata.GetItemNumber(eITEM.CRAFT_MATERIAL_WATER);
                newItemNum[2] = itemdata.GetItemNumber(eITEM.CRAFT_MATERIAL_WIND);

                // Example: 120 fire held after a take that gained 20 gives an old count of 100.
                oldItemNum[0] = newItemNum[0] - packet.ary_number[0];
                oldItemNum[1] = newItemNum[1] - packet.ary_number[1];
                oldItemNum[2] = newItemNum[2] - packet.ary_number[2];

                //最初だけ、旧素材数を設定する
                CUICraftMaterial.Instance.Open(oldItemNum[0], oldItemNum[1], oldItemNum[2]);
                Activate();
            }

            public void OnUpdate()
            {
                if (isActive == true)
                {
                    if (RoleStarted == false)
                    {
                        // With the 3 second limit the count starts on the first frame after more
                        // than 3 seconds have been summed.
                        if (RoleWaitTime > RoleStartTime)
                        {
                            RoleStarted = true;
                            nowRoling = true;
                        }
                        else
                        {
                            RoleWaitTime += Time.deltaTime;
                        }
                    }
                    // Runs on every active frame but returns early until nowRoling is set.
                    RoleMaterialNum();
                }
            }

            /// <summary>
            /// 素材数の遷移演出
            /// </summary>
            private void RoleMaterialNum()
            {
                //回避
                if (maxRoleCount <= 0)
                {
                    // Ending here keeps the division by maxRoleCount below from ever seeing zero.
                    isActive = false;
                    nowRoling = false;
                    return;
                }

                // Reached on the frame after step 20 has been drawn; this ends the animation.
                if (nowRoleCount > maxRoleCount)
                {
                    nowRoling = false;
                    isActive = false;
                }

                if (nowRoling == false)
                {
                    return;
                }

                for (int i = 0; i < 3; i++)
                {
                    // Example: old 100, new 120, step 5 gives 100 + 20*5/20 = 105. Integer
                    // division truncates, and step 20 gives exactly 120.
                    viewItemNum[i] = oldItemNum[i]  //旧数字をセットし、
                                    + (newItemNum[i] - oldItemNum[i]) * nowRoleCount / maxRoleCount;    //ロール数の最大に対する比率を単純に算出。
                }

                CUICraftMaterial.Instance.Set(viewItemNum[0], viewItemNum[1], viewItemNum[2]);


                nowRoleCount += 1;
            }
        }

        /// <summary>
        /// タンクの三匹ｗの爆発エフェクト ＆ 回転演出 ＆ 下部のライトアップ演出
        /// </summary>
        public class CMaterialEffectController
        {
            /// <summary>
            /// The "AcquisitionEffect" transform, set by InitializeTankPage. Every Activate method
            /// dereferences it, so SetEffectRoot must be called first.
            /// </summary>
            private Transform m_tEffectRoot = null;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public CMaterialEffectController()
            {


            }

            /// <summary>
            /// 爆発エフェクト
            /// </summary>
            /// <param name="trans"></param>
            public void SetEffectRoot(Transform trans)
            {
                m_tEffectRoot = trans;
            }
            
            /// <summary>
            /// 素材のうち、取得している素材に応じたエフェクトを発動する
            /// </summary>
            /// <param name="bLeft"></param>
            /// <param name="bCenter"></param>
            /// <param name="bRight"></param>
            public void Activate(bool bLeft, bool bCenter, bool bRight)
            {
                // The root is always enabled; each side's flash and ball follow its flag.
                // OnTakeMaterial passes "amount > 0" for fire, water and wind as left, center and
                // right.
                ActivateRoot(true);
                ActivateLeft(bLeft);
                ActivateCenter(bCenter);
                ActivateRight(bRight);
            }

            public void ActivateRoot(bool b)
            {
                m_tEffectRoot.gameObject.SetActive(b);
            }

            public void ActivateLeft(bool b)
            {
                // The children are looked up by name on every call rather than cached.
                m_tEffectRoot.FindChild("FlashLeft").gameObject.SetActive(b);
                m_tEffectRoot.FindChild("LeftBall").gameObject.SetActive(b);
            }

            public void ActivateCenter(bool b)
            {
                m_tEffectRoot.FindChild("FlashCenter").gameObject.SetActive(b);
                m_tEffectRoot.FindChild("CenterBall").gameObject.SetActive(b);
            }

            public void ActivateRight(bool b)
            {
                m_tEffectRoot.FindChild("FlashRight").gameObject.SetActive(b);
                m_tEffectRoot.FindChild("RightBall").gameObject.SetActive(b);
            }   
        }

        /// <summary>
        /// 素材取得ウインドウ
        /// </summary>
        public class CMaterialGetWindow
        {
            /// <summary>
            /// The "Tank_Acquisition" transform, set in InitializeTankPage. Open, Close,
            /// GetCloseButton and ResetTween all need it set.
            /// </summary>
            private Transform m_tUIRoot = null;

            /// <summary>
            /// opneウインドウ
            /// </summary>
            public void Open()
            {
                m_tUIRoot.gameObject.SetActive(true);
            }

            /// <summary>
            /// 素材取得ウインドウの非表示
            /// </summary>
            public void Close()
            {
                m_tUIRoot.gameObject.SetActive(false);
            }

            /// <summary>
            /// 素材取得ウインドウのrootをセット
            /// </summary>
            /// <param name="trans"></param>
            public void SetUIRoot(Transform trans)
            {
                m_tUIRoot = trans;
            }

            /// <summary>
            /// 素材取得ウインドウの閉じるボタン取得
            /// </summary>
            /// <returns></returns>
            public UIButton GetCloseButton()
            {
                // The UIButton sits on the Label child, not on the button object itself.
                return m_tUIRoot.FindChild("MaterialDetail/CloseButton/Label").GetComponent< UIButton >();
            }

            /// <summary>
            /// tweenの初期化
            /// </summary>
            public void ResetTween()
            {
                // Rewinds the scale tween and re-enables it so the window animates again the next
                // time it opens.
                m_tUIRoot.GetComponent<TweenScale>().ResetToBeginning();
                m_tUIRoot.GetComponent<TweenScale>().enabled = true;
            }

            /// <summary>
            /// 素材確保テキストの連動入力
            /// </summary>
            /// <param name="nums"></param>
            public void SetMaterialNum(int[] nums)
            {
                // A null array or an unset root leaves the labels unchanged.
                if (nums == null)
                {
                    return ;
                }

                if (m_tUIRoot == null)
                {
                    return;
                }

                for (int i = 0; i < nums.Length; i++)
                {
                    // Index 0 writes "MaterialDetail/Icon1/Number1". Labels beyond the array
                    // length are left as they were.
                    m_tUIRoot.FindChild("MaterialDetail/Icon" + (i + 1).ToString() + "/Number" + (i+1).ToString()).GetComponent< UILabel >().text = nums [i].ToString();
                }
            }
        }

        private CMaterialRoleController m_cMaterialRoleController = null;
        /// <summary>
        /// Creates a new instance on first access after FinalizeTankPage has cleared the field,
        /// which resets all animation state.
        /// </summary>
        public CMaterialRoleController RoleController
        {
            get
            {
                if (m_cMaterialRoleController == null)
                {
                    m_cMaterialRoleController = new CMaterialRoleController();
                }
                return m_cMaterialRoleController;
            }
        }

        private CMaterialEffectController m_cEffectController = null;
        public CMaterialEffectController EffectController
        {
            get
            {
                if (m_cEffectController == null)
                {
                    m_cEffectController = new CMaterialEffectController();
                }
                return m_cEffectController;
            }
        }

        private CMaterialGetWindow m_cMaterialGetWindow = null;
        public CMaterialGetWindow MaterialGetWindow
        {
            get
            {
                if (m_cMaterialGetWindow == null)
                {
                    m_cMaterialGetWindow = new CMaterialGetWindow();
                }
                return m_cMaterialGetWindow;
            }
        }

        #endregion

        #endregion

        #region 主処理関連

        CTankRewardListWindow m_cRewardListWindow = null;
        /// <summary>
        /// Caches the window singleton; FinalizeTankPage clears the cache and the next access
        /// fetches it again.
        /// </summary>
        public CTankRewardListWindow RewardListWindow
        {
            get
            {
                if(m_cRewardListWindow == null)
                {
                    m_cRewardListWindow = CTankRewardListWindow.Instance;
                }

                return m_cRewardListWindow;
            }
        }

        void OnEnable()
        {
        }

        /// <summary>
        /// Fetches the 3D controller once if InitializeTankPage has not already done so.
        /// </summary>
        void Start()
        {
            // 3Dタンク取得
            if( m_c_tank_3DControll == null )
            {
                m_c_tank_3DControll = CMenuMan.Instance.HomeTown.transform.FindChild( "Hometown_Tank" ).GetComponent<CHomeTown_Tank_3D>();
                m_c_tank_3DControll.GetUIParts();
            }
        }

        void Update()
        {
            // The tweet countdown and the charge price polling run on every frame, whatever else
            // is pending.
            UpdateTwitter();
            UpdateCharge();

            // The countdown label is only redrawn when the timer is on, no purchase is in
            // progress, and the left-time manager flags an update.
            if (m_bCountingTimer == true)
            {
                if(IsShopping() == false)
                {
                    if(CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TANK_NEXT_OPEN].UpdateFlag == true)
                    {
                        UpdateChargeTimer();
                    }
                }
            }

            RoleController.OnUpdate();

            // Converting the hometown action into a player-data wait and returning defers
            // processing to a later frame.
            if (CCLConnect.Instance.IsOnline == false)
            {
                if (m_bWaitOnHometownAction == true)
                {
                    m_bWaitOnHometownAction = false;
                    m_bWaitGetPlayerData = true;
                    return;
                }
            }

            if (CCLConnect.Instance.IsOnline == false)
            {
                if (m_bWaitGetSeason == true)
                {
                    m_bWaitGetSeason = false;
                        // Stores the season end from the season response and recomputes the list
                        // window's end text.
                        CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.GODRANK_SEASON_END, CCLConnect.Instance.ResultOfSeasonInfo.end_date);
                        RewardListWindow.CalcSeasonEndText();

                    m_bGottenSeasonFirst = true;
                }
                
                // Reads master and profile data, rebuilds the bottom model with the new charge
                // percent, and re-adds the top model only if its name changed. The return keeps a
                // pending take from being handled in the same frame.
                if (m_bWaitGetPlayerData == true)
                {
                    m_bWaitGetPlayerData = false;
                    GetMasterDataAndProfileData();

                    m_sNewTankBottomName = m_sBaseTankBottomName;

                    AddtankModel(m_sNewTankBottomName);
                    if(m_sNowTankTopName != m_sTankTopName)
                    {
                        AddTankTopModel(m_sTankTopName);
                    }
                    m_sNowTankTopName = m_sTankTopName;

                    m_bWait_LevelUPCheck = true;
                    return;
                }
                else if (m_bWaitTakeMaterial == true)
                {
                    // Handled only when no player-data refresh is pending in this frame.
                    OnTakeMaterial();
                }
            }

            if (m_bWait_LevelUPCheck == true)
            {
                // Runs one frame after the player-data branch and rebuilds the bottom model again
                // from the same name.
                m_bWait_LevelUPCheck = false;
                m_sNewTankBottomName = m_sBaseTankBottomName;
                AddtankModel(m_sNewTankBottomName);
            }
        }

        /// <summary>
        /// 素材取得演出
        /// </summary>
        private void OnTakeMaterial()
        {
            // Called from Update after a take request and from OnOKChargeSucceeded after a paid
            // refill. It has three outcomes: a null result, a season mismatch, or success.
            CLogMan.Log( "OnTakeMaterial" );
            ResDsTakeMaterial result = CCLConnect.Instance.ResultOfTakeMaterial;

            if (result == null)
            {
                //受け取り失敗時

                m_bWaitTakeMaterial = false;

                // Failure path: the header buttons come back and the countdown is restarted from
                // the profile.
                CLogMan.Log("Error Takematerial == null");

                CMenuMan.Header.HelpButton.SetActive(true);
                CMenuMan.Header.BackButton.SetActive(true);
                m_bShopping = false;
                CalcTankOpenDateTime();
            }
            else if (result.season_id != m_iNowSeasonID && CCLConnect.Instance.m_iTutorialState != 49)
            {
                // A result from another season shows an error that returns to the hometown;
                // tutorial state 49 is exempt from this check.
                m_gListButton.SetActive(true);

                m_bWaitTakeMaterial = false;

                CLogMan.Log("TakeSeason:" + result.season_id.ToString() + " nowSeason:" + m_iNowSeasonID.ToString());
                CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_TANK, eERROR_ISSUE_B.TANK_DAY_OVER, eERROR_PROCESS_B.RETURN_HOME_TOWN);
                m_bShopping = false;
                CalcTankOpenDateTime();
            }
            else//受け取り成功
            {
                // Success path: labels are filled first, then the window, animation and effects
                // are started.
                MaterialGetWindow.SetMaterialNum(result.ary_number);

                CLobiRecController.Instance.Meta.AddScene(eLobiCategory.TANK);

                if (m_bOption_StopBGM == true)
                {
                    CHomeTown.HometownBGMOff();
                }

                CSoundMan.Play( "SE_m_0020" );

                CMenuMan.Header.HelpButton.SetActive(false);
                CMenuMan.Header.BackButton.SetActive(false);

                MaterialGetWindow.Open();
                // Starts the count-up from the pre-take counts; the window stays open until its
                // close button is pressed.
                m_cMaterialRoleController.OnTakeMaterial();

                if (result.ary_number[2] > 0)
                {
                    // Flagged only when the third material (wind) was gained.
                    CLobiRecController.Instance.Meta.AddFlag("グレートエナジー");
                }

                EffectController.Activate(result.ary_number[0] > 0, result.ary_number[1] > 0, result.ary_number[2] > 0);

                m_bWaitTakeMaterial = false;

                // The tank is emptied, so the bottom model is rebuilt with a charge of 0 percent.
                m_iNowChargedVolume = 0;
                m_sNewTankBottomName = m_sBaseTankBottomName;
                AddtankModel(m_sNewTankBottomName);
            }
        }

        /// <summary>
        /// UIParts取得
        /// </summary>
        public void GetUIParts()
        {
            // Caches every label, icon and button under the page root. CalcLabelText,
            // UpdateChargeTimer and the button handlers dereference these fields.
            m_tUIRoot = CMenuMan.Instance.GetGUIParts("MenuPanel/Tank/UI_Hometown_Tank").transform;

            m_gExtensionEffect = m_tUIRoot.FindChild("TankExtensionEffect").gameObject;

            m_cTankRewardLabel = m_tUIRoot.FindChild("Next_Get/Num").GetComponent<UILabel>();

            m_cNextTankRewardLabel = m_tUIRoot.FindChild("Next_Get/NextLvNum").GetComponent<UILabel>();
            m_cNextMaxLabel = m_tUIRoot.FindChild("Next_Get/NextLvNum/MaxLabel").GetComponent<UILabel>();

            m_cMaxTankRewardLabel = m_tUIRoot.FindChild("Next_Get/MaxNum").GetComponent<UILabel>();

            m_cBeforeGodRankIcon = m_tUIRoot.FindChild("Next_Get/Num/UI_GodRankIconBefore").GetComponent<CUIGodRankIcon>();
            m_cAfterGodRankIcon = m_tUIRoot.FindChild("Next_Get/NextLvNum/UI_GodRankIconAfter").GetComponent<CUIGodRankIcon>();
            m_cMaxGodRankIcon = m_tUIRoot.FindChild("Next_Get/MaxNum/UI_GodRankIconAfter").GetComponent<CUIGodRankIcon>();

            m_gListButton = m_tUIRoot.FindChild("ListButton").gameObject;
            m_gGetButton = m_tUIRoot.FindChild("GetButton").gameObject;
            m_gChargeButton = m_tUIRoot.FindChild("ChargeButton").gameObject;
            m_gChargeTimerWindow = m_tUIRoot.FindChild("ChargeTimerWindow").gameObject;
            // The open-date label lives inside the timer window, so hiding that window also hides
            // the label.
            m_cTankOpenDateLabel = m_gChargeTimerWindow.transform.FindChild("Label").GetComponent<UILabel>();
        }

        /// <summary>
        /// ページを初期化
        /// </summary>
        public void InitializeTankPage()
        {
            // Reset before anything else so a leftover purchase state cannot suspend the new
            // page's countdown.
            m_bShopping = false;
            m_bWaitGetSeason = false;

            GetUIParts();

            if( m_tUIRoot == null )
            {
                GetUIParts();
            }

            CProfileDetail profile = new CProfileDetail();
            profile.SetPacket(CCLConnect.Listener.PlayerData);
            // Season used by OnTakeMaterial to reject results from another season.
            m_iNowSeasonID = profile.SeasonID;
            RewardListWindow.Close();
            RewardListWindow.ReadMasterDataAndProfileData();

            // The helper roots are assigned before Close and GetCloseButton, which dereference
            // them.
            EffectController.SetEffectRoot(m_tUIRoot.FindChild("AcquisitionEffect"));

            MaterialGetWindow.SetUIRoot(m_tUIRoot.FindChild("Tank_Acquisition"));
            MaterialGetWindow.Close();
            // EventDelegate.Set replaces the existing onClick list, so re-initialising the page
            // does not stack handlers.
            EventDelegate.Set(MaterialGetWindow.GetCloseButton().onClick, new EventDelegate.Callback(OnClickCloseMateiralWindowButton));

            //ボタンの紐付けを行います
            EventDelegate.Set(m_tUIRoot.FindChild("ListButton/Label").GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnClickListButton));
            EventDelegate.Set(m_tUIRoot.FindChild("GetButton/Label").GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnClickGetButton));
            EventDelegate.Set(m_tUIRoot.FindChild("ChargeButton/Label").GetComponent<UIButton>().onClick, new EventDelegate.Callback(OnClickChargeButton));

            m_c_tank_3DControll = CMenuMan.Instance.HomeTown.transform.FindChild("Hometown_Tank").GetComponent<CHomeTown_Tank_3D>();
            m_c_tank_3DControll.GetUIParts();

            m_tUIRoot.gameObject.SetActive(true);

            // Hides leftover result effects and the material overlay from a previous visit.
            EffectController.ActivateRoot(false);
            m_gExtensionEffect.SetActive(false);
            CUICraftMaterial.Instance.Close();

            // Initialize leaves the animation inactive, and SimpleView then shows the current
            // counts at once.
            RoleController.Initialize();

            RoleController.SimpleView();

            // Uses the level and volume fields last filled by GetMasterDataAndProfileData.
            CalcLabelText();
            CalcTankOpenDateTime();

            if (CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eCUMULATIVE_SCORE.TUTORIAL_TANK) == 0)
            {
                // First visit only: the help FSM runs first and its callback shows the finger tap.
                // The score is set to 1 so it never runs again.
                CTutorial.Instance.StartPlaymakerFSM("TankHelp2", delegate()
                {
                    CheckInitialFlow_GetMaterialButton();
                }, true, true);
                CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eCUMULATIVE_SCORE.TUTORIAL_TANK, 1);
            }
            else
            {
                CheckInitialFlow_GetMaterialButton();
            }

            CheckInitialFlow_BackButton();

            // Cancels any tweet countdown left from a previous visit.
            TwitterCallBackCount = 0;
        }

        private void CalcLabelText()
        {
            m_cBeforeGodRankIcon.SetGodRankIcon(m_iNowLevel);
            // With no further upgrade the "after" icon repeats the current level.
            if (m_iNextLevelUp == 0)
            {
                m_cAfterGodRankIcon.SetGodRankIcon(m_iNowLevel);
            }
            else
            {
                m_cAfterGodRankIcon.SetGodRankIcon(m_iNextLevelUp);
            }

            // Clones the current culture with an empty group separator so "{0:#,#}" prints 12345
            // as "12345"; the original culture is restored at the end.
            var NowCCulture = System.Globalization.CultureInfo.CurrentCulture;
            var cci = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
            cci.NumberFormat.NumberGroupSizes = new int[]{ 3 };
            cci.NumberFormat.NumberGroupSeparator = "";
            System.Threading.Thread.CurrentThread.CurrentCulture = cci;

            // "{0:#,#}" renders zero as an empty string, so zero and negative values use ToString
            // instead.
            if (m_iRewardVolume > 0)
            {
                m_cTankRewardLabel.text = string.Format("{0:#,#}", m_iRewardVolume);
            }
            else
            {
                m_cTankRewardLabel.text = m_iRewardVolume.ToString();
            }

            // Shows the max tag on the next-level value when the next level is the last one in
            // master data.
            if (m_iNowLevel + 1 == m_iMaxLevel)
            {
                m_cNextMaxLabel.gameObject.SetActive(true);
            }
            else
            {
                m_cNextMaxLabel.gameObject.SetActive(false);
            }

            // No further tank upgrade: only the max label and icon are shown.
            if (m_iNextLevelUp == 0)
            {
                m_cTankRewardLabel.gameObject.SetActive(false);
                m_cNextTankRewardLabel.gameObject.SetActive(false);
                m_cMaxTankRewardLabel.gameObject.SetActive(true);

                m_cMaxTankRewardLabel.text = string.Format("{0:#,#}", m_iRewardVolume);

                m_cMaxGodRankIcon.SetGodRankIcon(m_iNowLevel);
            }
            else
            {
                m_cTankRewardLabel.gameObject.SetActive(true);
                m_cNextTankRewardLabel.gameObject.SetActive(true);
                m_cMaxTankRewardLabel.gameObject.SetActive(false);
            }

            if (m_iNextLevelUp != 0)
            {
                m_cNextTankRewardLabel.text = string.Format("{0:#,#}", m_iNextRewardVolume);
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = NowCCulture;
        }

        private void CalcTankOpenDateTime()
        {
            string NotifyKey = "Tank_Max";
            // Clears the previous notification under this key before deciding whether to schedule
            // a new one.
            CPushNotify.CancelLocalPush(NotifyKey);

            CProfileDetail profile = new CProfileDetail();
            profile.SetPacket(CCLConnect.Listener.PlayerData);
            CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.TANK_NEXT_OPEN, profile.TankOpenDateTime);

            // Turns the per-frame refresh on and draws the label immediately.
            m_bCountingTimer = true;
            UpdateChargeTimer();

            // The current time is UTC shifted by nine hours and is compared with the profile's
            // open time read as raw ticks.
            DateTime Now = DateTime.UtcNow + TimeSpan.FromHours(9);
            DateTime TankOpen = new DateTime(profile.TankOpenDateTime);

            DateTime NextSunday = Now;
            // Lands on the coming Monday at the current time of day. Example: Wednesday (3) gets
            // +5 days and Sunday (0) gets +8-7 = +1 day; the lines below then cut it back to
            // 00:00:00.
            NextSunday += TimeSpan.FromDays(8 - (int)Now.DayOfWeek);
            if (Now.DayOfWeek == DayOfWeek.Sunday)
            {
                NextSunday -= TimeSpan.FromDays(7);
            }
            NextSunday -= TimeSpan.FromHours(Now.Hour);
            NextSunday -= TimeSpan.FromMinutes(Now.Minute);
            NextSunday -= TimeSpan.FromSeconds(Now.Second);

            TimeSpan SundayTime = NextSunday - Now;
            TimeSpan TankTime = TankOpen - Now;

            string sMessage = "";
            switch (CLocalSaveData.m_SaveData.Other.UseLanguage)
            {
                case eLANGUAGE.JAPANESE:
                    sMessage = "エナジータンクが満タンになりました！";
                    break;
                case eLANGUAGE.ENGLISH:
                    sMessage = "Energy Tank is full!";
                    break;
                case eLANGUAGE.CHINESE_TRADITIONAL:
                    sMessage = "能量塔已滿！";
                    break;
                default:
                    sMessage = "Energy Tank is full!";
                    break;
            }
            // Schedules the push only when the tank opens more than 60 seconds before that
            // boundary and more than one second from now. Example: opening in 3 hours with the
            // boundary 2 days away pushes after 10800 seconds.
            if (SundayTime.TotalSeconds > TankTime.TotalSeconds + 60 && TankTime.TotalSeconds > 1)
            {
                int NotifyTime = (int)TankTime.TotalSeconds;
                CPushNotify.LocalPush(sMessage, NotifyTime, NotifyKey);
            }
        }

        private void UpdateChargeTimer()
        {
            // Builds the label from a text template by literal placeholder replacement, not
            // string.Format.
            TimeSpan ts = CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TANK_NEXT_OPEN].m_LeftTimeSpan;
            string sLabelText = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 349);
            // Example: 1 day 3 h 5 m gives "27" and "05". Totals above 99 hours print three
            // digits.
            int Days = ts.Days * 24 + ts.Hours;
            string sDays = string.Empty;
            string sMinutes = string.Empty;
            if (Days < 10) sDays += "0";
            sDays += Days.ToString();
            if (ts.Minutes < 10) sMinutes += "0";
            sMinutes += ts.Minutes.ToString();
            sLabelText = sLabelText.Replace("{0:D2}", sDays);
            sLabelText = sLabelText.Replace("{1:D2}", sMinutes);
            m_cTankOpenDateLabel.text = sLabelText;

            // Negative ticks mean the open time has passed, so the get button replaces the
            // countdown.
            if (ts.Ticks < 0)
            {
                ViewChargeButton(false);
                m_gGetButton.SetActive(true);
                m_gChargeTimerWindow.SetActive(false);
            }
            else
            {
                m_gChargeTimerWindow.SetActive(true);

                // ViewChargeButton also toggles the timer window, so a false call here hides the
                // window that was just shown.
                if (m_bOption_Pay == true)
                {
                    ViewChargeButton(true);
                }
                else
                {
                    ViewChargeButton(false);
                }

                if (CDebugParam.Instance.Tutorial.TutorialOn == true)
                {
                    // While the tutorial is on, states below 55 never see the charge button.
                    if (CCLConnect.Instance.m_iTutorialState < 55)
                    {
                        ViewChargeButton(false);
                    }
                }
                m_gGetButton.SetActive(false);
            }
        }

        int TwitterCallBackCount = 0;
        /// <summary>
        /// Counts down frames after a tweet callback; on reaching zero it shows the thanks window
        /// and hides the share UI once.
        /// </summary>
        private void UpdateTwitter()
        {
            if (TwitterCallBackCount == 0)
            {
                return;
            }
            TwitterCallBackCount--;
            if (TwitterCallBackCount == 0)
            {
                CUIYesNoOkWindow.Instance.OpenOk("Tweetありがとうございました。", OnFinishTweetFunc);
                CSNS.Instance.Hide();
            }
        }

        private void OnCallBackReward()
        {
            CLogMan.Log("OnCallBackReward");
            // Thirty frames, counted down by UpdateTwitter.
            TwitterCallBackCount = 30;	//約0.5秒を経過してからツイートの送信完了が検知できたためセット
        }

        private void OnFinishTweetFunc(bool b)
        {
        }

        private void ViewChargeButton(bool view)
        {
            // The button and the timer window are always shown or hidden together.
            m_gChargeButton.SetActive(view);
            m_gChargeTimerWindow.SetActive(view);
        }

        public void FinalizeTankPage()
        {
            CSNS.Instance.Hide();

            // Dropping the helpers ends any running animation; fresh instances are built on the
            // next access.
            m_cMaterialRoleController = null;
            m_cEffectController = null;

            RewardListWindow.ClearObjects();

            RewardListWindow.Close();
            m_cRewardListWindow= null;

            m_tUIRoot.gameObject.SetActive(false);

            // The tween is rewound before the reference is dropped so the next visit opens from
            // the start scale.
            MaterialGetWindow.ResetTween();
            m_cMaterialGetWindow = null;

            // Stops countdown redraws while the page is hidden.
            m_bCountingTimer = false;

            ViewBackTapButton(false);
            ViewGetMaterialTapButton(false);

            TwitterCallBackCount = 0;
        }

        public void OnHomeTownSect()
        {
            // Makes sure the UI root exists, because the player-data refresh writes labels under
            // it.
            if (m_tUIRoot == null)
            {
                GetUIParts();
            }

            m_bWaitOnHometownAction = true;

            // Skips the delay step of the count-up controller.
            RoleController.RoleStarted = true;
        }
        #endregion

        #region チュートリアル

        /// <summary>
        /// 素材受取のLabelの非表示処理
        /// </summary>
        private void ViewGetMaterialTapButton(bool bView)
        {
            m_tUIRoot.FindChild("UI_FingerTap").gameObject.SetActive(bView);
        }

        /// <summary>
        /// チュートリアル用にテキストハイライト演出
        /// </summary>
        private void CheckInitialFlow_GetMaterialButton()
        {
            // Tutorial states up to 50 show the finger tap on the get button.
            if (CCLConnect.Instance.m_iTutorialState <= 50)
            {
                ViewGetMaterialTapButton(true);
            }
            else
            {
                ViewGetMaterialTapButton(false);
            }
        }

        /// <summary>
        /// tutorial用にタンクから戻る際のテキスト設定
        /// </summary>
        /// <param name="bView"></param>
        private void ViewBackTapButton(bool bView)
        {
            CMenuMan.Header.BackButton.transform.FindChild("UI_FingerTap").gameObject.SetActive(bView);
        }

        private void CheckInitialFlow_BackButton()
        {
            // State 53 starts the help FSM, advances progress to 54 and points at the back button;
            // every other state hides that tap.
            if (CCLConnect.Instance.m_iTutorialState == 53)
            {
                CTutorial.Instance.StartPlaymakerFSMTutorial("EnergyGetHelp", null );
                CCLConnect.Instance.ConnectTutorialProgressUpdate(54);
                ViewBackTapButton(true);
            }
            else
            {
                ViewBackTapButton(false);
            }
        }
        #endregion

        #region その他

        /// <summary>
        /// 素材取得ウインドウの共通部分をここに仕込んで行く
        /// </summary>
        private void OnClickCloseMateiralWindowButton()
        {
            // Undoes what the take flow hid: the header, its buttons, the list button and the
            // timer window.
            MaterialGetWindow.Close();
            CMenuMan.Header.RootObj.SetActive(true);
            CMenuMan.Header.HelpButton.SetActive(true);
            CMenuMan.Header.BackButton.SetActive(true);

            CSoundMan.Play( "SE_c_0003" );

            if( m_bOption_StopBGM == true )
            {
                CHomeTown.HometownBGMOn();
            }

            m_gListButton.SetActive(true);
            m_gChargeTimerWindow.SetActive(true);

            // Ends the purchase state and restarts the countdown from the profile's open time.
            m_bShopping = false;
            CalcTankOpenDateTime();

            // Lets the tutorial move on to pointing at the back button after the first take.
            CheckInitialFlow_BackButton();
        }

        /// <summary>
        /// 充電率(%)の算出
        /// </summary>
        /// <returns></returns>
        private int CalcChargePercent()
        {
            // With no capacity the charge is 0, which also avoids dividing by zero.
            if (m_iRewardVolume <= 0)
            {
                return 0;
            }

            // Example: 30 charged of 120 gives 25. The result is then clamped to 0..100.
            int charge = (100 * m_iNowChargedVolume) / m_iRewardVolume;

            if (charge <= 0)
            {
                charge = 0;
            }
            if (charge > 100)
            {
                charge = 100;
            }
            return charge;
        }

        private void AddTankTopModel(string name)
        {
            m_c_tank_3DControll.AddTankTopModel(name);
        }

        /// <summary>
        /// 3Dモデルの変更を行う
        /// </summary>
        /// <param name="name"></param>
        private void AddtankModel(string name)
        {
            // The bottom model always receives the charge percent computed from the current
            // fields.
            int charge = CalcChargePercent();
            AddTankModel(name, charge);
        }

        private void AddTankModel(string name, int charge)
        {
            m_c_tank_3DControll.AddTankBottomModel(name, charge);
        }

        private void GetMasterDataAndProfileData()
        {
            CProfileDetail profile = new CProfileDetail();
            profile.SetPacket(CCLConnect.Listener.PlayerData);

            // Writes the player's god power into the header label.
            m_tUIRoot.FindChild("Tank_Header/GP/GP_point").GetComponent<UILabel>().text = profile.GodPower.ToString();

            MGodLevelMasterData godlevelData;
            // Chains god level to tank-top ID, then tank-top ID to model names, reward and unlock
            // time.
            MGodLevelMaster.Instance.TryGetMasterData(profile.GodLevel, out godlevelData);
            m_iTankTopID = godlevelData.Matz_tank_add;
            MSoulTankTopMasterData softankTopData;
            MSoulTankTopMaster.Instance.TryGetMasterData(m_iTankTopID, out softankTopData);

            m_sTankTopName = softankTopData.Tank_top_id;
            m_sBaseTankBottomName = softankTopData.Bottom_tank_model_id;

            // Reset before the search so that 0 remains when no higher level raises the tank top.
            m_iNextLevelUp = 0;
            m_iNowLevel = profile.GodLevel;
            m_iRewardVolume = softankTopData.Reward_tank;

            m_iChargeTime = softankTopData.Unlock_time;

            CLeftTimeMan.Instance.SetLeftTime(CLeftTimeMan.TIME_CATEGORY.TANK_NEXT_OPEN, profile.TankOpenDateTime);
            // Profile time already passed means the tank is full; otherwise it counts as empty.
            if (CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TANK_NEXT_OPEN].m_LeftTimeSpan.Ticks <= 0)
            {
                m_iNowChargedVolume = m_iRewardVolume;
            }
            else
            {
                m_iNowChargedVolume = 0;
            }
            // Scans the levels above the current one for the first whose tank-top ID is higher.
            // Example: at level 5 with ID 2, if level 8 is the first with ID 3, the next level-up
            // is 8 and the next reward comes from ID 3.
            for (int i = profile.GodLevel + 1; i <= MGodLevelMaster.Instance.Count; i++)
            {
                MGodLevelMasterData data;
                MGodLevelMaster.Instance.TryGetMasterData(i, out data);
                if (data != null)
                {
                    if (m_iTankTopID < data.Matz_tank_add)
                    {
                        m_iNextLevelUp = i;
                        m_iNextTankTopID = data.Matz_tank_add;

                        MSoulTankTopMasterData nextSoulTankTop;
                        MSoulTankTopMaster.Instance.TryGetMasterData(m_iNextTankTopID, out nextSoulTankTop);
                        m_iNextRewardVolume = nextSoulTankTop.Reward_tank;

                        break;
                    }
                }
            }

            // The last index in 1..Count that has data becomes the max level.
            m_iMaxLevel = 0;
            for (int i = 1; i <= MGodLevelMaster.Instance.Count; i++)
            {
                MGodLevelMasterData data;
                MGodLevelMaster.Instance.TryGetMasterData(i, out data);
                if (data != null)
                {
                    m_iMaxLevel = i;
                }
            }

            // The footer shows the current capacity.
            m_tUIRoot.FindChild("Tank_Footer/max").GetComponent<UILabel>().text = m_iRewardVolume.ToString();
        }

        #endregion

        #region ボタン処理

        void OnClickListButton()
        {
            // Clicks are ignored while a request is online.
            CMenuMan.Header.RootObj.SetActive(true);
            if (CCLConnect.Instance.IsOnline == true)
            {
                return;
            }

            // Reuses the cached season while the daily time remains. Otherwise it requests the
            // season again and blanks the end label until Update fills it in.
            if (m_bGottenSeasonFirst == true && CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.DAILY].m_LeftTimeSpan.Ticks > 0)
            {
                RewardListWindow.CalcSeasonEndText();
            }
            else
            {
                CCLConnect.Instance.ConnectGetSeason();
                m_bWaitGetSeason = true;
                RewardListWindow.SetSeasonEndLabel(string.Empty);
            }

            // The window opens immediately, even while the season request is still pending.
            RewardListWindow.Open();
        }
        void OnClickGetButton()
        {
            // Ignored while a request is online; otherwise a take request is sent.
            if (CCLConnect.Instance.IsOnline == true)
            {
                return;
            }

            RequestTakeTankMaterial();
        }

        #endregion

        #region タンク課金部分

        private void RequestTakeTankMaterial()
        {
            // Stops countdown redraws and hides the page buttons until the take result or window
            // close restores them.
            m_bCountingTimer = false;

            CCLConnect.Instance.ConnectTakeTankMaterial();
            m_bWaitTakeMaterial = true;

            m_gListButton.SetActive(false);
            m_gChargeTimerWindow.SetActive(false);
            m_gGetButton.SetActive(false);
            ViewGetMaterialTapButton(false);
        }

        public bool IsShopping()
        {
            return m_bShopping;
        }

        private void UpdateCharge()
        {
            // Polls every frame after RequestChargePrice until the product list request is done.
            if (m_bWaitChargePrice == true)
            {
                if (bGotChargePrice() == true)
                {
                    m_bWaitChargePrice = false;
                    OpenChargeYesNoWindow();
                }
            }
        }

        void OnClickChargeButton()
        {
            CMenuMan.Header.RootObj.SetActive(true);
            // A purchase already in progress blocks repeated taps.
            if (IsShopping() == true)
            {
                return;
            }

            if (m_bOption_BottleMode == true)
            {
                if (CCLConnect.Instance.IsOnline == true)
                {
                    return;
                }

                // Bottle mode: the purchase window's callback clears the shopping state.
                m_bShopping = true;
                CBuyOptionEnergyBottle.Instance.Open(CallBackFinishEnergyBottle);
            }
            else
            {
                // Price mode: clears any leftover result window and effects before requesting
                // prices.
                MetapsAnalyticsScript.TrackEvent("EnergyTankMAX", "Open");
                m_bShopping = true;

                EffectController.ActivateRoot(false);
                m_gExtensionEffect.SetActive(false);
                MaterialGetWindow.Close();
                RoleController.Initialize();
                MaterialGetWindow.ResetTween();

                RequestChargePrice();
            }
        }

        void CallBackFinishEnergyBottle(bool b)
        {
            CMenuMan.Header.RootObj.SetActive(true);
            m_bShopping = false;
        }

        private void RequestChargePrice()
        {
            m_bWaitChargePrice = true;
            CWebAPIAccess.Instance.GetProductList();
        }

        private bool bGotChargePrice()
        {
            // Returns false while the product list request is still running, so UpdateCharge tries
            // again next frame.
            if (CWebAPIAccess.Instance.bConnecting == true)
            {
                return false;
            }

            int lowPrice = CWebAPIAccess.Instance.m_SingleItem.tank33Price;
            int middlePrice = CWebAPIAccess.Instance.m_SingleItem.tank66Price;
            int highPrice = CWebAPIAccess.Instance.m_SingleItem.tank100Price;

            CProfileDetail profile = new CProfileDetail();
            profile.SetPacket(CCLConnect.Listener.PlayerData);
            DateTime Now = DateTime.UtcNow + TimeSpan.FromHours(9);
            DateTime TankOpenTime = new DateTime(profile.TankOpenDateTime);
            TimeSpan Left = TankOpenTime - Now;
            // Share of the unlock time still remaining. Example: 6 hours unlock with 300 minutes
            // left gives 300/360 = 0.83, the high price; 150 minutes gives 0.42, the middle price;
            // 60 minutes gives 0.17, the low price.
            double Rate = Left.TotalMinutes / (m_iChargeTime * 60);

            if (Rate > 0.67)
            {
                m_iChargePrice = highPrice;
            }
            else if (Rate > 0.34)
            {
                m_iChargePrice = middlePrice;
            }
            else
            {
                m_iChargePrice = lowPrice;
            }
            return true;
        }

        private void OnGetChargePrice()
        {
            OpenChargeYesNoWindow();
        }

        private void OpenChargeYesNoWindow()
        {
            // The literal strings are overwritten by text-table lookups.
            string strTitle = "エナジー注入";
            strTitle = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 440);
            string strMessage = string.Format("GPを消費してエナジータンクを収集しますか");
            strMessage = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 441);

            // The answer is routed to OnAgreeCharge or OnCancelCharge.
            CUIYesNoOkWindow.Instance.OpenSpendResourceYesNo(strTitle, strMessage, m_iChargePrice, OnSelectedChargeQuestion);
        }

        private void OnSelectedChargeQuestion(bool b)
        {
            if (b == true)
            {
                OnAgreeCharge();
            }
            else
            {
                OnCancelCharge();
            }
        }

        private void OnCancelCharge()
        {
            CMenuMan.Header.RootObj.SetActive(true);
            m_bShopping = false;
        }

        private void OnAgreeCharge()
        {
            CMenuMan.Header.RootObj.SetActive(true);
            // Compares held GP with the price before the purchase; too little GP ends shopping and
            // opens the shortage window.
            if (CWebAPIAccess.Instance.m_iPossessionGodPower < m_iChargePrice)
            {
                OnLackGodPower();
            }
            else
            {
                // Hides the button and timer window so the purchase cannot be retriggered while it
                // runs.
                ViewChargeButton(false);
                RequestCharge(m_iChargePrice);
            }
        }

        private void OnLackGodPower()
        {
            m_bShopping = false;
            CUIPurchaseGodPowerWindow.Instance.OpenShortageGP();
        }

        private void RequestCharge(int price)
        {
            CLogMan.Log("RequestCharge:" + price.ToString() + "GP");
            CWebAPIAccess.Instance.PurchaseTank(price, RequestChargeCallBack);
        }

        private void RequestChargeCallBack(CWebAPIAccess.ePURCHASERESULT result)
        {
            CMenuMan.Header.RootObj.SetActive(true);
            if (result == CWebAPIAccess.ePURCHASERESULT.SUCCESS)
            {
                // Builds a take-material result from the storebox boost data and stamps the
                // current season so OnTakeMaterial's season check passes.
                CCLConnect.Instance.ResultOfTakeMaterial = new ResDsTakeMaterial(CCLConnect.Listener.UpdateStorebox.result_tankboost);
                CCLConnect.Instance.ResultOfTakeMaterial.season_id = m_iNowSeasonID;
                OnChargeSucceeded();
            }
            else
            {
                OnChargeFailed();
            }
        }

        private void OnChargeSucceeded()
        {
            string title = "エナジー注入成功";
            title = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 442);
            string message = "エナジータンクが満タンになりました";
            message = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 443);
            // Opens an OK window; its callback shows the refill as a normal take.
            CUIYesNoOkWindow.Instance.OpenOk(title, message , OnOKChargeSucceeded);
        }

        private void OnChargeFailed()
        {
            string title = "エナジー注入失敗";
            title = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 444);
            string message = "エナジーの注入に失敗しました";
            message = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 445);
            // Opens an OK window; its callback ends shopping and restarts the countdown.
            CUIYesNoOkWindow.Instance.OpenOk( title, message , OnOKChargeFailed);
        }

        private void OnOKChargeSucceeded(bool b)
        {
            // Shopping stays true until the result window's close button clears it.
            OnTakeMaterial();
        }

        private void OnOKChargeFailed(bool b)
        {
            // The purchase state ends and the countdown resumes.
            m_bShopping = false;
            CalcTankOpenDateTime();
        }

        #endregion

    }
}
