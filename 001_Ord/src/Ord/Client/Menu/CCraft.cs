//-- Content     : 錬金画面

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Ord.Common.Enum;
using Ord.Common;
using Ord.Common.CraftTree;

using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI.SystemPanel;
using Ord.Client.Common;
using Ord.Client.PlayerData;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
    public partial class CCraft : MonoBehaviour
    {

        /// <summary>ポテンシャルオールマックスデバッグ用</summary>
        static bool s_bDebugExPotential = false;
        /// <summary>
        /// Inspector-exposed instance flag, separate from the static s_bDebugExPotential above, so
        /// setting one in the inspector leaves the other unchanged.
        /// </summary>
        [SerializeField]
        [HeaderAttribute("Exポテンシャルデバッグフラグ")]
        private bool m_bDebugExPotential = false;
        public bool m_bDebugTree;

        /// <summary>エクスポテで煽り演出（画面揺れ、白画面発光ほか）が入る確率（パーセント）</summary>
        [SerializeField]
        [HeaderAttribute("EXポテンシャル煽り演出確率")]
        int[] makeUnitExPerformanceRateAry = new int[] { 15, 20, 30, 50 };
        /// <summary>演出を飛ばす時にかかる時間</summary>
        float m_fMakeUnitPerformanceSkipTime = 4.7f;
        /// <summary>フェードにかかる時間</summary>
        static readonly float MAKE_UNIT_FADE_TIME = 0.2f;
        static readonly float MAKE_UNIT_EX_PRE_WAIT_TIME = 0.5f;

        /// <summary>ユニットを作った直後の演出SE</summary>
        static readonly string MAKE_UNIT_PERFORMACE_SE_NAME = "SE_m_0011";
        /// <summary>EXポテンシャル煽り演出SE</summary>
        static readonly string MAKE_UNIT_EXPOTENTIAL_SE_NAME = "SE_m_0012";
        /// <summary>エクスポテ煽り演出の段階（1～MAX）</summary>
        static readonly int MAKE_UNIT_EXPOTENTIAL_MAX = 4;
        /// <summary>エクスポテが付いているユニットを作ったフラグ達</summary>
        List<int> m_listMakedUnit = new List<int>();

        public const int IAN_NO = 14;
        public const int IAN_NO2 = 174;
        /// <summary>
        /// Cleared during the one-time setup pass in Update, so each entry to the craft screen
        /// starts with it false.
        /// </summary>
        public static bool s_bCraftUnit = false;
        public static int SELECTAREAMAX = 10;

        /// <summary>
        /// These shared card-base and mask assets are requested from the asset bundle manager in
        /// the first Update pass and unloaded in OnApplicationQuit. Being static, they are shared
        /// by every CCraft instance.
        /// </summary>
        public static Texture2D s_texCardBase = null;
        public static Material s_matMaskAttack = null;
        public static Material s_matMaskRange = null;
        public static Material s_matMaskSupport = null;

        static int NOSELECTBGWIDTH = 2048;
        static float NOSELECTPANELOFFSETY = 350.0f;

        public static float NOSELECTAREABASEX = -150.0f;
        public static float NOSELECTAREABASEY = -400.0f;
		public static float NOSELECTAREABASEY_SCALEDOWN = -760.0f;
        public static float NOSELECTAREABASEY_GROWTH = -220.0f;
		public static float NOSELECTAREABASEY_GROWTH_SCALEDOWN = -400.0f;
		public static float NOSELECTAREAOFFSET_SCALEDOWN = -100.0f;

        static string SCRAFTTREEPATH = "CraftTreeInfo.txt";

        static int X_INTERBAL = 85;
        static int Y_INTERBAL = 140;
        static int X_START = -180;
        static int Y_START = 200;
        static int X_MAX = 5;

        GameObject m_oCraftMode;
        /// <summary>
        /// Sound handles stopped together by StopSound. Update polls m_cPlaybackBGM's status to
        /// restart the tree BGM once it stops playing.
        /// </summary>
        CriAtomExPlayback m_cPlaybackBGM;
        CriAtomExPlayback m_cPlaybackPerform;
        CriAtomExPlayback m_cPlaybackPerform2;
        CriAtomExPlayback m_cPlaybackPerform3;

        /// <summary>ユニットストーン本体</summary>
        CCraftUnitStoneMain m_cUnitStoneMain;
        Transform m_tIan;
        /// <summary>
        /// Allocated in Awake, so it is only usable after the component has awoken.
        /// </summary>
        public List<IEnumerator> m_listCoLinePerformance;
        public int m_iLinePerformanceNum = 0;
        UILabel m_lMaterial1;

        /// <summary>解体のオブジェクト</summary>
        GameObject m_oCraftDismantling;
        /// <summary>解体のコライダー</summary>
        Collider m_colCraftDismantling;
        /// <summary>解体のラベル</summary>
        UILabel m_lCraftDismantling;

        GameObject m_oCraftEnergyBottle;
        int m_iEnergyBottlePurchaseAmount = 0;

        /// <summary>
        /// Material and god-power totals to show once the make performance ends.
        /// CraftPerformanceAfter writes them into m_cItemData and m_cProfile, so they must be
        /// filled in before that method runs.
        /// </summary>
        int m_iAfterMaterial1 = 0;
        int m_iAfterMaterial2 = 0;
        int m_iAfterMaterial3 = 0;
        int m_iAfterGodPower = 0;
        int m_iUseMaterial1 = 0;
        int m_iUseMaterial2 = 0;
        int m_iUseMaterial3 = 0;
        bool m_bNewUnit = false;
        public GameObject m_oCraftUnitPrefabs;
        public GameObject m_oCraftLinePrefabs;
        public GameObject m_oCraftObjPrefabs;
        /// <summary>
        /// m_eCraftState selects the per-frame branch in Update. m_eCraftStateBase decides which
        /// BGM PlayBGM and Update pick. OnEnable resets both to CRAFTMODE.
        /// </summary>
        public eCRAFTSTATE m_eCraftState = eCRAFTSTATE.CRAFTMODE;
        public eCRAFTSTATE m_eCraftStateBase = eCRAFTSTATE.CRAFTMODE;
        /// <summary>
        /// When true, the next Update runs the one-time asset loading block and then clears this
        /// flag.
        /// </summary>
        public bool m_bFirstRoop = false;
        /// <summary>
        /// Its m_dicUnitNode is the graph walked by CoTest; CC_Allunit does nothing while that
        /// dictionary is null.
        /// </summary>
        public CCraftTree m_cCraftTree = null;
        List<GameObject> m_listObjTree;

        Dictionary<int, CCraftTreeLineInfo> m_dicTreeLine;

        /// <summary>作成するユニット</summary>
        public int m_MakeUnitNo = 0;
        /// <summary>
        /// Checked together with m_bExPotential when the player taps after the make performance, to
        /// choose which share message to post.
        /// </summary>
        bool m_bNewRareUnit = false;
        string m_sGetEXPotential;
        string m_sMakeUnit;
        /// <summary>
        /// Gates the tap in the MAKEPERFORMANCE state, so input is ignored until the performance
        /// has finished.
        /// </summary>
        bool m_bEndPerformance = false;

        int m_CraftTreePage;
        int m_iBeforeCraftTreePage;
        int m_iCraftTreeMaxNo = 0;

        Dictionary<int, CCraftUnit> m_dicTreeUnit;
        CCraftTreeObj m_cCraftTreeObj;
        GameObject m_oCraft_Header;

        public bool Allunit;
        /// <summary>
        /// Console hook registered in Awake. bValue is not read; the call only starts CoTest when
        /// the tree's node dictionary exists.
        /// </summary>
        public void CC_Allunit(bool bValue) {
            if (null == m_cCraftTree.m_dicUnitNode) {
                return;
            }
		    StartCoroutine(CoTest());
		}
        /// <summary>
        /// Crafts every unit reachable in the tree, breadth first, through the server. First each
        /// node whose adjacency list holds -999 is crafted, and its other neighbours are queued.
        /// Then each round crafts the queued IDs not yet made and collects their unmade neighbours
        /// as the next round. Example: node 1 {-999,2,3} and node 2 {1,4} give craft 1, then 2 and
        /// 3, then 4, because 1 is already in m_listMakedUnit.
        /// </summary>
        public IEnumerator CoTest() {
            CLogMan.Log("全ユニット獲得通信中");
            m_listMakedUnit.Clear();

            List<int> listStartUnit = new List<int>();
            List<int> listMakingUnit = new List<int>();
            foreach (CCraftTreeUnitNode node in m_cCraftTree.m_dicUnitNode.Values)
            {
                foreach (int ID in node.m_AdjacentUnitID)
                {
                    // Without the Contains guard, a node listing -999 more than once would be
                    // crafted once per entry.
                    if (-999 == ID && false == listStartUnit.Contains(node.m_ID))
                    {
                        listStartUnit.Add(node.m_ID);
                        CCLConnect.Instance.ConnectCraftUnitMake(node.m_ID);
                        // Each request is awaited by yielding a frame while the connection reports
                        // it is online, so only one craft request is in flight at a time.
                        while (CCLConnect.Instance.IsOnline)
                        {
                            yield return 0;
                        }
                        m_listMakedUnit.Add(node.m_ID);
                        foreach (int i in node.m_AdjacentUnitID)
                        {
                            if (-999 != i)
                            {
                                listMakingUnit.Add(i);
                            }
                        }
                    }
                }
            }
            List<int> listNewMakeUnit = new List<int>();
            // Ends when a round finds no new neighbours. An ID can appear twice in one round's
            // list when two parents share it, but the Contains check lets only the first one
            // craft.
            while (0 != listMakingUnit.Count)
            {
                listNewMakeUnit.Clear();
                foreach (int i in listMakingUnit)
                {
                    if (false == m_listMakedUnit.Contains(i))
                    {
                        // Marked as made before the request, so a failed or repeated ID is never
                        // sent again.
                        m_listMakedUnit.Add(i);
                        CCLConnect.Instance.ConnectCraftUnitMake(i);
                        while (CCLConnect.Instance.IsOnline)
                        {
                            yield return 0;
                        }
                        // The first non-success result ends the whole walk, leaving later units
                        // uncrafted.
                        if (CCLConnect.Listener.ResultOfCraftUnit.craft_result != eRESULT_CRAFT_UNIT.SUCCEEDED)
                        {
                            CLogMan.Log("素材足りないか枠たりないかで終わった？");
                            yield break;
                        }
                        // Every adjacent ID other than -999 must be a key of m_dicUnitNode, or
                        // this indexer throws.
                        foreach (int no in m_cCraftTree.m_dicUnitNode[i].m_AdjacentUnitID)
                        {
                            if (false == m_listMakedUnit.Contains(no) && -999 != no)
                            {
                                listNewMakeUnit.Add(no);
                            }
                        }
                    }
                }
                // The frontier is copied rather than aliased because listNewMakeUnit is cleared at
                // the start of the next round.
                listMakingUnit.Clear();
                foreach (int i in listNewMakeUnit)
                {
                    listMakingUnit.Add(i);
                }
            }
            CLogMan.Log("全ユニット獲得通信終わり！");
        }

        public int dbgMakeUnit;
        public void CC_dbgMakeUnit(int iValue) {
		    StartCoroutine(CoDbgMakeUnit(iValue));
		}
        /// <summary>
        /// Crafts unit iValue up to 100 times and builds a histogram of how many EX potentials each
        /// result carried. An entry counts when its value is above 1, so {1,3,2,1} adds one to key
        /// "2". make counts only successful crafts.
        /// </summary>
        public IEnumerator CoDbgMakeUnit(int iValue) {
            string str = string.Empty;

			int make = 0;
			int potenum = 0;
			Dictionary<string, int>dic = new Dictionary<string, int>();

			for(int i = 0; i < 100; i++)
			{
                CCLConnect.Instance.ConnectCraftUnitMake(iValue);
                while (CCLConnect.Instance.IsOnline)
                {
                    yield return 0;
                }
                // Stops at the first failed craft, so fewer than 100 results can be logged.
                if (CCLConnect.Listener.ResultOfCraftUnit.craft_result != eRESULT_CRAFT_UNIT.SUCCEEDED)
                {
                    CLogMan.Log("素材足りないか枠たりないか作れる状態ではないかで終わった？");
                    break;
                }
                potenum = 0;
                for (int ii = 0; ii < CCLConnect.Listener.ResultOfCraftUnit.ex_potential_list.Length; ii++)
				{
					if(CCLConnect.Listener.ResultOfCraftUnit.ex_potential_list[ii] > 1)
					{
						potenum++;
					}
				}
				if(dic.ContainsKey(potenum.ToString()))
				{
					dic[potenum.ToString()]++;
				}
				else
				{
					dic[potenum.ToString()] = 1;
				}
				make++;		
			}

			CLogMan.Log("ユニット作成終了！！");

			// Output is the total line followed by one "key count" line per histogram key, in the
			// dictionary's enumeration order rather than sorted.
			str += "作成回数 = " + make + "\r\n";
			foreach(string st in dic.Keys)
			{
				str += (st + " " + dic[st] + "\r\n");
			}
			CLogMan.Log(str);
		}

		public bool dbgAllDelete;
		/// <summary>
		/// Console hook; b is not read.
		/// </summary>
		public void CC_dbgAllDelete(bool b) {
			StartCoroutine(CoDbgDeleteUnit());
		}
		/// <summary>
		/// Sends a single disassembly request for every unit in s_dicAll that is neither in a troop
		/// nor marked favourite, without waiting for the reply.
		/// </summary>
		public IEnumerator CoDbgDeleteUnit() {
            // With no units at all, no request is sent.
            if (0 == CCraftUnit.s_dicAll.Count)
            {
                yield break;
            }

            List<int> listDisassemblyID = new List<int>();
            foreach (CCraftUnit data in CCraftUnit.s_dicAll.Values)
            {
                if (true == data.m_bTroops || true == data.m_bFavorite)
                {
                    continue;
                }
                listDisassemblyID.Add(data.m_UniqueID);
            }
            CCLConnect.Instance.ConnectCraftDisassemblyUnit(listDisassemblyID.ToArray());
        }



        /// <summary>
        /// Releases the shared static card assets and clears the references, so nothing holds an
        /// unloaded asset.
        /// </summary>
        void OnApplicationQuit()
        {
            if (s_matMaskAttack != null)
            {
                Resources.UnloadAsset(s_matMaskAttack);
            }
            if (s_matMaskRange != null)
            {
                Resources.UnloadAsset(s_matMaskRange);
            }
            if (s_matMaskSupport != null)
            {
                Resources.UnloadAsset(s_matMaskSupport);
            }
            if (s_texCardBase != null)
            {
                Resources.UnloadAsset(s_texCardBase);
            }

            s_texCardBase = null;
            s_matMaskAttack = null;
            s_matMaskRange = null;
            s_matMaskSupport = null;
        }

        /// <summary>
        /// Runs on every activation. It returns both state fields to CRAFTMODE and locks the menu
        /// camera while the craft screen is shown.
        /// </summary>
        void OnEnable()
        {
            m_eCraftState = eCRAFTSTATE.CRAFTMODE;
            m_eCraftStateBase = eCRAFTSTATE.CRAFTMODE;
            m_bConnect = false;

            if (CMenuMan.Instance != null)
            {
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
            }
            CMenuMan.Header.HomeFingerTapObj.SetActive(false);
        }

        /// <summary>
        /// Undoes OnEnable and tidies shared UI. It resets the shared yes/no window's position and
        /// sorting order, unlocks the camera, frees the detail textures, rewinds the performance
        /// tweens, saves troop data and clears CCraftUnit's static data.
        /// </summary>
        void OnDisable()
        {
            CUIYesNoOkWindow.Instance.transform.localPosition = Vector3.zero;
            CUIYesNoOkWindow.Instance.gameObject.GetComponent<UIPanel>().sortingOrder = 0;

            if (CMenuMan.Instance != null)
            {
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            }
            CleanUpDetailTex();
            // The tween reset runs before the reference is dropped because
            // ResetCraftPerformanceTweener reads m_oCraftPerformance to find its particle systems.
            if (m_oCraftPerformance != null)
            {
                ResetCraftPerformanceTweener();
                m_oCraftPerformance = null;
            }
            CLocalSaveData.Save(CLocalSaveData.eDATATYPE.TROOPS);

            CCraftUnit.Cleanup();
        }

        /// <summary>
        /// Allocates the per-screen containers and helper data objects. The static s_dicTexFrame is
        /// recreated on every Awake, discarding frames cached by an earlier instance.
        /// </summary>
        void Awake()
        {
            s_dicTexFrame = new Dictionary<string, Texture>();
            m_oCraftMode = CMenuMan.Instance.GetGUIParts("MenuPanel/Craft/UI_CraftMode");

            m_cItemData = new CItemData();
            m_cProfile = new CProfileDetail();
            m_cCollectionData = new CCollectionData();

            m_listObjTree = new List<GameObject>();
            m_dicTreeLine = new Dictionary<int, CCraftTreeLineInfo>();
            m_dicTreeUnit = new Dictionary<int, CCraftUnit>();

            m_listCoLinePerformance = new List<IEnumerator>();
            m_listoCraftTreeSelect = new List<GameObject>();

            m_cCraftGrowth = new CCraftGrowth();

			// Each ConCommand links a console name to the method of that name on this component,
			// passing the field's current value.
			new ConCommand(this, "Allunit", "allunit", "CC_Allunit", Allunit);
			new ConCommand(this, "dbgMakeUnit", "makeunit", "CC_dbgMakeUnit", dbgMakeUnit);
			new ConCommand(this, "dbgAllDelete", "deleteunit", "CC_dbgAllDelete", dbgAllDelete);

			// Every child screen starts hidden; ModeDisp, for example, later turns m_oCraftMode
			// on.
			for(int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        void Start()
        {
            // Fills static labels with localized text by id. Each FindChild path must exist in the
            // prefab, or the chained GetComponent call throws.
            Transform t = transform.FindChild("UI_UnitCraft");
            Transform t2 = t.FindChild("UI_Unit_details2");


            t2.FindChild("Details/Potential/Potential_Title").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 90);
            t2.FindChild("Material/Dismantling/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 67);

            //解体用
            t = transform.FindChild("UI_UnitDisassembly");
            t2 = t.FindChild("UI_sort_mode");

            t2.FindChild("Acquisition_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 18);
            t2.FindChild("Type_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 19);
            t2.FindChild("Upbringing_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 20);
            t2.FindChild("Rare_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 21);
            t2.FindChild("High_cost_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 22);
            t2.FindChild("Low_cost_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 23);
            t2.FindChild("Attack_point_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 24);
            t2.FindChild("HP_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 25);
            t2.FindChild("Return_button/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 29);


            t2 = t.FindChild("UI_Edit");
            t2.FindChild("Material/Dismantling/Label").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 96);

            CCraftGrowth.SetLabelText(transform);
        }

        /// <summary>エラーダイアログが終わるのを監視するコルーチン</summary>
        System.Collections.IEnumerator errorDispWait = null;
        /// <summary>エラーダイアログが終わるのを監視するコルーチン</summary>
        IEnumerator ErrorDispWait()
        {
            // Waits frame by frame while an error dialog is up, then shows the header root again.
            while (CErrorDisplay.IsDisplay())
            {
                yield return null;
            }
            CMenuMan.Header.RootObj.SetActive(true);
        }

        void Update()
        {
            // A watcher is created only when an error is showing and none is running. Once it
            // finishes, the field is cleared so a later error can start a new one.
            if (CErrorDisplay.IsDisplay() && errorDispWait == null)
            {
                errorDispWait = ErrorDispWait();
            }
            if (errorDispWait != null && !errorDispWait.MoveNext())
            {
                errorDispWait = null;
            }

            // Once the error dialog from a favourite request has closed, both flags are cleared so
            // the next request starts fresh.
            if (m_bFavoriteConnect == true && m_bConnectError == true && CCLConnect.Instance.IsErrorDisplay() == false)
            {
                m_bConnectError = false;
                m_bFavoriteConnect = false;
            }

            // Effectively loops the craft BGM on the tree screen, restarting it whenever it stops,
            // except during the make performance, which plays its own sounds.
            if (eCRAFTSTATE.TREE == m_eCraftStateBase && eCRAFTSTATE.MAKEPERFORMANCE != m_eCraftState && CriAtomExPlayback.Status.Playing != m_cPlaybackBGM.GetStatus())
            {
                m_cPlaybackBGM = CSoundMan.Play("BGM_craft_01");
            }

            // In help mode, once the tutorial stops playing, unit colliders are re-enabled and
            // OnHelpEnd runs. Update still returns early that frame and on every help frame where
            // m_bOnceTutorial is false, skipping the state switch and the first-loop setup.
            if (m_bHelpMode == true)
            {
                if (CTutorial.Instance.m_bTutorialPlay == false)
                {
                    foreach (CCraftUnit data in CCraftUnit.s_dicAll.Values)
                    {
                        data.m_Collider.enabled = true;
                    }
                    OnHelpEnd();
                    m_bHelpMode = false;
                    m_bOnceTutorial = false;
                }
                if (m_bOnceTutorial == false)
                {
                    return;
                }
            }

            switch (m_eCraftState)
            {
                case eCRAFTSTATE.TREESELECT:
                    // Keeps the tree select buttons aligned with the scrolled view each frame.
                    m_tTreeSelectButton.localPosition = m_tTreeSelectView.localPosition;
                    break;
                case eCRAFTSTATE.WAIT:
                    // A failed initialisation sends the player home. It raises the connection
                    // error screen flag, fades out and shows a player-data error, then returns
                    // before the rest of Update.
                    if (m_bInitFalse == true)
                    {
                        m_bInitFalse = false;
                        m_bBackHome = true;

                        CConnectionErrorScreen.s_bError = true;
                        CFadeManager.FadeOut();
                        CCLConnect.Instance.ErrorDisplay_NoSection(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.PLAYER_DATA_ERROR);
                        return;
                    }
                    break;
                case eCRAFTSTATE.TREEDETAIL:
                    // After a connection error dialog closes on the detail view, the unit stone is
                    // shown again.
                    if (m_bConnectError == true
                        && CCLConnect.Instance.IsErrorDisplay() == false
                        )
                    {
                        m_cUnitStoneMain.StoneDisp(true);
                        m_bConnectError = false;
                    }
                    break;
                case eCRAFTSTATE.MAKEPERFORMANCE:
                    // After the performance, a tap shares to Facebook when the player is logged in
                    // with sharing enabled. A new rare unit takes priority over an EX potential
                    // hit. Either share moves to CRAFTSHARE; every other case finishes at once.
                    if (CInputMan.Instance.IsJustPush(0) && m_bEndPerformance == true)
                    {
                        if (Facebook.Unity.FB.IsLoggedIn && CLocalSaveData.m_SaveData.Option.FBShare == true)
                        {
                            if (m_bNewRareUnit == true)
                            {
                                MUnitListMasterData data;
                                MUnitListMaster.Instance.TryGetMasterData(m_MakeUnitNo, out data);
                                CFacebookAccess.Instance.FBShareRareUnit(data.Id_from_unit_status, m_sMakeUnit);
                                m_eCraftState = eCRAFTSTATE.CRAFTSHARE;
                            }
                            else if (m_bExPotential == true)
                            {
                                CFacebookAccess.Instance.FBShare(CFacebookAccess.eFBSHARETYPE.EXHIT, m_sGetEXPotential, m_sMakeUnit);
                                m_eCraftState = eCRAFTSTATE.CRAFTSHARE;
                            }
                            else
                            {
                                CraftPerformanceAfter();
                            }
                        }
                        else
                        {
                            CraftPerformanceAfter();
                        }
                    }
                    break;
                case eCRAFTSTATE.CRAFTSHARE:
                    // Waits for a tap after the share window has closed before returning to the
                    // tree.
                    if (CInputMan.Instance.IsJustPush(0) && CFacebookAccess.Instance.m_oShare.activeInHierarchy == false)
                    {
                        CraftPerformanceAfter();
                    }
                    break;
                case eCRAFTSTATE.DESTRUCTION:
                case eCRAFTSTATE.DESTRUCTIONPERFORMANCE:
                case eCRAFTSTATE.GROWTH:
                    // Culls unselected units outside the visible band. A unit is shown when its
                    // position plus the desk offset lies between -500 and 600, and its local y is
                    // halved while the desk is scaled down. Example: y 1400 with desk at -300
                    // gives 1100 (hidden) normally but 400 (shown) when scaled down.
                    float UnitPosY;
                    foreach (CCraftUnit data in CCraftUnit.s_dicNoSelect.Values)
                    {
                        if (s_bDeskScaleDown == true)
                        {
                            // Status panels stay hidden at the reduced scale.
                            data.m_oStatus.SetActive(false);
                            UnitPosY = data.m_Trans.localPosition.y * 0.5f + m_tDeskView.localPosition.y;
                            if (UnitPosY <= 600.0f && UnitPosY >= -500.0f)
                            {
                                data.m_Obj.SetActive(true);
                            }
                            else
                            {
                                data.m_Obj.SetActive(false);
                                data.SpringPositionNonActive();
                            }
                        }
                        else
                        {
                            UnitPosY = data.m_Trans.localPosition.y + m_tDeskView.localPosition.y;
                            if (UnitPosY <= 600.0f && UnitPosY >= -500.0f)
                            {
                                data.m_Obj.SetActive(true);
                                // Status panels are only turned back on while the desk is not
                                // being operated.
                                if (false == m_bDeskAct)
                                {
                                    data.m_oStatus.SetActive(true);
                                }
                            }
                            else
                            {
                                data.m_Obj.SetActive(false);
                                data.SpringPositionNonActive();
                            }
                        }
                    }
                    break;
            }

            // One-time setup after entering the screen. It requests the card base, the three mask
            // materials and every frame texture through the asset bundle manager, starts
            // coWaitBaseMatTex, then clears the flag.
            if (m_bFirstRoop == true)
            {
                CMenuMan.Instance.SetHomeTown(false);
                s_bCraftUnit = false;
                m_bInitFalse = false;
                m_eCraftState = eCRAFTSTATE.WAIT;

                s_texCardBase = (Texture2D)CAssetBundleManager.Instance.DownloadAndGetAsset("crd_base", "crd_base", GetCardBaseTex);
                s_matMaskAttack = (Material)CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", "IllustMask_Attack", GetMaskMaterial);
                s_matMaskRange = (Material)CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", "IllustMask_Range", GetMaskMaterial);
                s_matMaskSupport = (Material)CAssetBundleManager.Instance.DownloadAndGetAsset("framemask", "IllustMask_Support", GetMaskMaterial);

                for (int i = 0; i < s_FrameRare.Length; i++)
                {
                    for (int ii = 0; ii < s_FrameType.Length; ii++)
                    {
                        // The key joins type and rarity, e.g. "Range_Frame_SR". Three types by
                        // four rarities give twelve keys.
                        string s = s_FrameType[ii] + s_FrameRare[i];
                        // Keys already cached are skipped. Textures not returned immediately are
                        // not added here.
                        if (!s_dicTexFrame.ContainsKey(s))
                        {
                            Texture t = (Texture)CAssetBundleManager.Instance.DownloadAndGetAsset("unitstoneframe", s, GetFrameTex);
                            if (t != null)
                            {
                                s_dicTexFrame.Add(s, t);
                            }
                        }
                    }
                }


                StartCoroutine(coWaitBaseMatTex());

                m_bFirstRoop = false;
            }
        }

        static string[] s_FrameType = new string[3]
    {
        "Attack_Frame_", //攻撃
        "Range_Frame_", //支援
        "Support_Frame_", //回復
    };

        static string[] s_FrameRare = new string[4]
        {
            "C",
            "R",
            "SR",
            "UC",
        };

        static string[] s_arysDetailsTex = new string[10];

        /// <summary>
        /// Returns from the make performance to the tree. The refreshed counts are written into
        /// m_cItemData before CUICraftMaterial.Open reads them. StopSound runs before PlayBGM so
        /// the newly started BGM handle is not stopped.
        /// </summary>
        public void CraftPerformanceAfter()
        {
            m_oCraftPerformance.SetActive(false);
            m_bEndPerformance = false;
            m_eCraftState = eCRAFTSTATE.TREE;
            m_cUnitStoneMain.SetMaterial();
            m_cCollectionData.SetPacket(CCLConnect.Listener.CollectionData);
            CraftTreeUnitOpen();
            m_cItemData.SetItemNumber(eITEM.CRAFT_MATERIAL_FIRE, m_iAfterMaterial1);
            m_cItemData.SetItemNumber(eITEM.CRAFT_MATERIAL_WATER, m_iAfterMaterial2);
            m_cItemData.SetItemNumber(eITEM.CRAFT_MATERIAL_WIND, m_iAfterMaterial3);
            m_cProfile.SetGodPower(m_iAfterGodPower);

            CUICraftMaterial.Instance.Open(
                m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_FIRE),
                m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_WATER),
                m_cItemData.GetItemNumber(eITEM.CRAFT_MATERIAL_WIND)
            );

            // Uses the max colour only on exact equality. Example: 49 of 50 becomes "50 / 50" in
            // ParameterMaxColor.
            ++m_iPossessionUnitNum;
            if (m_iPossessionUnitNum == m_iPossessionUnitMaxNum)
            {
                m_lPossessionUnit.color = CRenderParam.Instance.ParameterMaxColor;
            }
            else
            {
                m_lPossessionUnit.color = Color.white;
            }
            m_lPossessionUnit.text = m_iPossessionUnitNum + " / " + m_iPossessionUnitMaxNum;

            m_cUnitStoneMain.StoneDisp(false);
            m_oTreeObj.SetActive(true);
            StopSound();

            ResetCraftPerformanceTweener();
            CSoundMan.SetStartTime(MAKE_UNIT_PERFORMACE_SE_NAME, 0);

            PlayBGM();
        }

        /// <summary>
        /// Restores each tweener's saved duration and delay and replays it from the start. It then
        /// re-enables particle emission and restores start delays by index. The saved arrays must
        /// line up index for index with the tweeners and with GetComponentsInChildren(true), which
        /// includes inactive particles. With no tweener array, nothing happens.
        /// </summary>
        void ResetCraftPerformanceTweener()
        {
            if (m_aryTweenerPerformance != null)
            {
                for (int i = 0; i < m_aryTweenerPerformance.Length; i++)
                {
                    m_aryTweenerPerformance[i].duration = m_aryDurationPerformance[i];
                    m_aryTweenerPerformance[i].delay = m_aryDelayPerformance[i];
                    m_aryTweenerPerformance[i].ResetToBeginning();
                    m_aryTweenerPerformance[i].PlayForward();
                }
                ParticleSystem[] partilcies = m_oCraftPerformance.GetComponentsInChildren<ParticleSystem>(true);
                ParticleSystem.EmissionModule emi;
                for (int i = 0; i < partilcies.Length; i++)
                {
                    emi = partilcies[i].emission;
                    emi.enabled = true;
                    partilcies[i].startDelay = m_aryCreatePerformanceParticleDelay[i];
                }
            }
        }

        void OnHelpEnd()
        {
            // Only when growth mode is running its tutorial does ending help gray out the current
            // selection through m_cCraftGrowth.
            if (m_eCraftStateBase == eCRAFTSTATE.GROWTH && m_cCraftGrowth.IsGrowthTutorial == true)
            {
                m_cCraftGrowth.UnitGrayOutIgnoreOldestIAN(new List<CCraftUnit>(CCraftUnit.GetSelectUnitDic().Values));
            }
        }

        public bool IsGrowthTutorial
        {
            get
            {
                return m_cCraftGrowth.IsGrowthTutorial;
            }
        }

        /// <summary>
        /// ユニットの木を表示している時に流すBGMを再生する
        /// </summary>
        public void PlayBGM()
        {
            // The hometown BGM is switched off first so the two tracks do not overlap.
            CHomeTown.HometownBGMOff();

            if (m_eCraftStateBase == eCRAFTSTATE.TREE)
            {
                m_cPlaybackBGM = CSoundMan.Play("BGM_craft_01");
                return;
            }
            m_cPlaybackBGM = CSoundMan.Play("BGM_standby_01");
        }

        /// <summary>
        /// 錬金の音を止める
        /// </summary>
        public void StopSound()
        {
            // Each handle is stopped with the same false argument.
            CSoundMan.Stop(m_cPlaybackBGM, false);
            CSoundMan.Stop(m_cPlaybackPerform, false);
            CSoundMan.Stop(m_cPlaybackPerform2, false);
            CSoundMan.Stop(m_cPlaybackPerform3, false);
        }

        public void ModeDisp()
        {
            // FirstGrowth is refreshed from the score data each time the mode panel is shown.
            m_cCraftGrowth.FirstGrowth = CCLConnect.Instance.ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 90);
            m_oCraftMode.SetActive(true);
        }


        #region ツリー部

        /// <summary>Craft画面のヘッダー</summary>
        public static string s_sCraftHederName;
        GameObject m_oTreeObj;
        GameObject m_oChangeTree;
        GameObject m_oCraftPotencial;
        UILabel m_lCraftPotencialName;
        UILabel m_lCraftPotencialDescription;
        UITexture m_texCraftPotential;
        /// <summary>
        /// Frame textures keyed by type name plus rarity, filled in the first-loop setup.
        /// </summary>
        public static Dictionary<string, Texture> s_dicTexFrame;
        CCraftTreeSelect m_cCraftTreeSelect;
        List<GameObject> m_listoCraftTreeSelect;
        Transform m_tTreeSelectView;
        Transform m_tTreeSelectButton;
        /// <summary>獲得演出で使用する錬金途中のテキスチャー、立ち絵もこれを使う
        /// 煽り演出中ならExポテンシャル発動時の立ち絵
        /// それ以外は普通に作ったユニットの立ち絵</summary>
        Texture m_texPerformance;
        /// <summary>
        /// Separate flags from m_bNewRareUnit. m_bExPotential decides whether an EX potential hit
        /// is shared after the performance.
        /// </summary>
        bool m_bGetPerformancetex = false;
        GameObject m_oCraftPerformance;
        GameObject m_oPerformanceEffect;
        bool m_bExPotential = false;
        bool m_bCraftOK = false;

        GameObject m_oCaveatUnit;
        UILabel m_lCaveatUnit;

        CCraftGrowth m_cCraftGrowth;

        /// <summary>
        /// Parallel arrays read by ResetCraftPerformanceTweener. Delay and duration entries match
        /// tweeners by index, and particle delays match the particle systems found under
        /// m_oCraftPerformance.
        /// </summary>
        UITweener[] m_aryTweenerPerformance;
        float[] m_aryDelayPerformance;
        float[] m_aryDurationPerformance;
        float[] m_aryCreatePerformanceParticleDelay;
        ParticleSystem[] m_aryCreateParticeWhenSkip;


        #endregion

        #region カードボタン

        Transform m_tTreeParent;
        public UIScrollView m_TreeScrollView = null;
        UIScrollBar m_TreeScrollBar = null;
        eDECKSORT m_eSortType = eDECKSORT.ACQUISITION;
        int m_iUnitNum = 0;

        /// <summary>デスクを縮小しているフラグ</summary>
        public static bool s_bDeskScaleDown = false;
        /// <summary>
        /// Four-entry offset tables that each end at 0. The destruction tables span wider offsets
        /// than the growth tables.
        /// </summary>
        static float[] ZOOMUPDESK_DESTRUCTION = new float[] { -130f, -90f, -50f, 0f };
        static float[] ZOOMDOWNDESK_DESTRUCTION = new float[] { 260f, 170f, 80f, 0f };
        static float[] ZOOMUPDESK_GROWTH = new float[] { -75f, -50f, -25f, 0f };
        static float[] ZOOMDOWNDESK_GROWTH = new float[] { 120f, 80f, 40f, 0f };
        UISprite m_spDesk;
        Transform m_tDeskView;
        Transform m_tDesk;
        Transform m_tSelectView;
        UIScrollBar m_barDesk;
        UIScrollView m_ViewDesk;
        UIPanel m_panelDesk;
        float m_fDeskScrollMax;
        int m_iDeskHeightSize;

        /// <summary>
        /// Read by the Update culling loop: while true, visible units keep their status panels
        /// hidden.
        /// </summary>
        public bool m_bDeskAct = false;
        UIButton m_buttonZoom;
        float m_fPanelFinalY;

        UILabel m_lSelectAreaNum;

        #endregion

        #region 共通

        public bool m_bFavoriteConnect = false;
        public bool m_bConnect = false;
        /// <summary>
        /// Set elsewhere when a request fails. Update clears it once the error dialog closes, and
        /// on the detail view it also redisplays the stone.
        /// </summary>
        public bool m_bConnectError = false;
        public bool m_bInitFalse = false;

        CItemData m_cItemData;
        CCollectionData m_cCollectionData;
        CTroopsOrganizedDataManager m_cTroopsData;
        CProfileDetail m_cProfile;

        #endregion

        UILabel m_lPossessionUnit;
        /// <summary>
        /// Shown as "count / max" by CraftPerformanceAfter, which adds one after each successful
        /// make.
        /// </summary>
        int m_iPossessionUnitNum;
        int m_iPossessionUnitMaxNum;

        public bool m_bBackHome = false;
        public bool m_bFadeNow = false;
        public bool m_bBackSelectMode = false;

        public bool m_bHelpMode = false;

        Transform m_tDisassembly;
        Transform m_tGrowth;

        /// <summary>
        /// During help mode, Update only runs its full body while this is true.
        /// </summary>
        public bool m_bOnceTutorial = false;
    }
}
