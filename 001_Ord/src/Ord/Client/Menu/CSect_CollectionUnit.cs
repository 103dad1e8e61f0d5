/*
 * Drives the unit collection screen shown over the world map. OnBind resets the wait flags, loads
 * the local collection save data and switches the view to the world map. InitStartUpdate resets
 * the camera and then hooks up the CCollectionUnit prefab, opens the era button and requests face
 * icon data. Update polls three flags each frame: a pending jump, a pending return to the hometown
 * and a pending face icon request. The back and home handlers choose their action from the
 * collection state, and most of them only set these flags.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Menu;
using Ord.Client.Common;
using Ord.Client.Render;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_CollectionUnit")]
    public class CSect_CollectionUnit : CSect_Base
    {
        /// <summary>
        /// Checked only in OnBind; when true, the skin select button in the unit detail filter is
        /// deactivated.
        /// </summary>
        bool bDisableSpecialArt = false; // スペシャルアート無効化
        /// <summary>
        /// Set by ConnectGetFaceIconData and cleared by Update once CCLConnect is no longer online.
        /// While it is true, both the back and the home handlers return without doing anything.
        /// </summary>
        public bool m_bWaitFaceIcon = false;
        /// <summary>
        /// While true, Update calls OnClickJumpSect(m_sJumpSectName) on every frame. It is set by
        /// the home handler, by the hometown wait in Update or directly by the back handler, and it
        /// is reset only in OnBind.
        /// </summary>
        private bool m_bBackHome = false;
        /// <summary>
        /// Set when leaving the world map while CStartUpLoad exists. Update turns it into
        /// m_bBackHome once both the hometown download and the collection fade report completion.
        /// </summary>
        private bool m_bWaitHomeTownSet = false;
        /// <summary>
        /// Taken from the first prefab the first time InitializeCollectionUnit runs. It is not
        /// cleared here, so later binds reuse the same component.
        /// </summary>
        private CCollectionUnit m_cCollectionUnit = null;
        /// <summary>
        /// Looked up under the world map UI on each InitializeCollectionUnit call. The location
        /// icon forwarders below depend on that lookup having run.
        /// </summary>
        private CUnitCollection_3DUI m_cUI3D = null;
        /// <summary>
        /// Target passed to OnClickJumpSect once m_bBackHome is set; the back handler can replace
        /// the section name it receives with CSect_CollectionMenu.
        /// </summary>
        private string m_sJumpSectName = null;
        /// <summary>
        /// Seeded from the hometown text table in OnBind, then replaced by the collection
        /// component's header name after initialisation and after each back press.
        /// </summary>
        private string m_sHeaderName = null;

        // ER版ボタン関連
        private CEraButtonControll m_cEraButton = null;
        /// <summary>
        /// Creates the wrapper on first access, so Open and Close can be called through this
        /// property without a separate setup step.
        /// </summary>
        public CEraButtonControll EraButton {
            get {
                if( m_cEraButton == null ) {
                    m_cEraButton = new CEraButtonControll();
                }

                return m_cEraButton;
            }
        }

        /// <summary>
        /// The Sect_MainMenu argument of back and home is only the default target. The handlers
        /// decide the real destination from the collection state.
        /// </summary>
        protected override void GUITable()
        {
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData(CTrs.T("戻る"),     "BackButton",  "OnClickJumpSectBack", Sect_MainMenu), 
                new CUIPartsData(CTrs.T("ヘルプ"),    "HelpButton",  "OnClickCollectionUnitHelp", null), 
                new CUIPartsData(CTrs.T("ホーム"),    "HomeButton",  "OnClickJumpSectBackHome", Sect_MainMenu),
            };
        }

        public override string Caption()
        {
            // A null header becomes empty before translation, so Caption works even before OnBind
            // has set a name.
            if (m_sHeaderName == null) { m_sHeaderName = string.Empty; }

            return CTrs.T(m_sHeaderName);
        }

        public override string[] MyPrefabName()
        {
            return new string[]
            {
                 "MenuPanel/UnitCollection"
            };
        }

        /// <summary>
        /// The flags are reset before base.OnBind runs, so a fresh bind never inherits a pending
        /// jump or wait from an earlier visit. The world map is enabled and the hometown disabled
        /// last.
        /// </summary>
        public override void OnBind()
        {
            m_bBackHome = false;
            m_bWaitFaceIcon = false;
            m_bWaitHomeTownSet = false;
            m_sHeaderName = TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 30);
            // スペシャルアート無効化性能
            if(bDisableSpecialArt)
            {
                CMenuMan.Instance.GetGUIParts("MenuPanel/UnitCollection/UI_CollectionUnit_Detail/Filter_Detail/SkinSelectButton").SetActive(false);
            }
            base.OnBind();
            CLocalSaveData.Load( CLocalSaveData.eDATATYPE.COLLECTION_UNIT );
            CMenuMan.Header.RootObj.SetActive(true);
            CMenuMan.Header.HelpButton.SetActive(true);
            CMenuMan.Instance.SetWorldMap(true);
            CMenuMan.Instance.Set3DCamera(CMenuMan.eCAMERATYPE.WORLDMAP);
            CMenuMan.Instance.SetHomeTown(false);

        }
        /// <summary>
        /// The order matters here: the section reference is handed over first, so
        /// OnCollectionUnitSect and Initialize already run with it set. The header name is read
        /// only after Initialize. The face icon request comes last, and it sets the wait flag that
        /// blocks the back buttons.
        /// </summary>
        private void InitializeCollectionUnit()
        {
            // エリア地図の3DUI部分
            m_cUI3D = CMenuMan.Instance.WorldMapUI.transform.FindChild("3DUI_Collection_Unit").GetComponent<CUnitCollection_3DUI>();

            // 渡されたPrefabコンポーネントを抜き出してくる
            if (m_cCollectionUnit == null)
            {
                // Only the first entry of m_oMyPrefabs is used, which is the UnitCollection panel
                // named in MyPrefabName.
                m_cCollectionUnit = m_oMyPrefabs[0].GetComponent<CCollectionUnit>();
            }

            // 渡されたPrefabにセクションの参照を渡す
            m_cCollectionUnit.SetSect(this);

            m_cCollectionUnit.OnCollectionUnitSect();

            m_cCollectionUnit.enabled = true;

            // 渡されたオブジェクトを初期化をする。
            m_cCollectionUnit.Initialize();
            SetHeaderName();

            EraButton.Open();
            ConnectGetFaceIconData();
        }

        /// <summary>
        /// Copies the header from the collection component so that Caption follows the component's
        /// current view.
        /// </summary>
        public void SetHeaderName()
        {
            m_sHeaderName = m_cCollectionUnit.GetHeaderName();
        }

        /// <summary>
        /// セクションを閉じる時になると呼ばれる。
        /// </summary>
        private void FinalizeCollectionUnit()
        {
            // Disabling the component is skipped when it was never fetched. The world map and the
            // era button are touched only while CMenuMan still exists, but the world map BGM is
            // stopped in every case.
            if (m_cCollectionUnit != null) { m_cCollectionUnit.enabled = false; }

            if (CMenuMan.Instance != null)
            {
                CMenuMan.Instance.SetWorldMap(false);
                EraButton.Close();
            }

            CCollectionUnit.WorldMapBGMOff();
        }

        /// <summary>
        /// セクションを破棄する時に呼ばれる。
        /// </summary>
        public override void OnSeparate()
        {
            // The base separation runs before the collection is finalised.
            base.OnSeparate();

            FinalizeCollectionUnit();
        }

        protected override void InitStartUpdate()
        {
            base.InitStartUpdate();
            // The camera is moved to its maximum distance and centred on the origin before the
            // collection is initialised, and free camera movement is then enabled.
            Camera.main.GetComponent<CViewerCameraCore>().SetCameraDistance(Camera.main.GetComponent<CViewerCameraCore>().GetCameraDistanceMax());
            Camera.main.GetComponent<CViewerCameraCore>().MoveCameraCv(new Vector3(0, 0, 0), 0);
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            InitializeCollectionUnit();
        }

        /// <summary>
        /// ゲームループ。
        /// </summary>
        public override void Update()
        {
            // The pending jump is acted on before the wait flags are checked, so a jump queued in
            // this frame is taken on the next Update.
            base.Update();
            if (m_bBackHome)
            {
                OnClickJumpSect(m_sJumpSectName);
            }

            // Both the hometown download and the collection fade must be complete before the jump
            // back is queued; until then the flag stays set and is re-checked every frame.
            if (m_bWaitHomeTownSet && CStartUpLoad.Instance.m_bDownloadCompHomeTown && m_cCollectionUnit.m_bFadeComp)
            {
                m_bWaitHomeTownSet = false;
                m_bBackHome = true;
            }
            // A connection that is no longer online counts as the face icon request having
            // finished, and the collection component is then told the icons are ready.
            if (m_bWaitFaceIcon && (!CCLConnect.Instance.IsOnline))
            {
                m_cCollectionUnit.OnFinishGetFaceIcon();
                m_bWaitFaceIcon = false;
            }
        }

        //地図画面から都市国家一覧に戻るボタン
        public void OnClickJumpSectBack(string sectName)
        {
            // Back presses are ignored until the face icon request finishes.
            if (m_bWaitFaceIcon)
            {
                return;
            }
            // WORLDMAP leaves the section. The two list states refresh the new-location markers
            // and close the location list. DETAIL closes the unit detail, and EPISODE does
            // nothing. Any other state only stores sectName, without queuing a jump.
            switch (m_cCollectionUnit.GetState())
            {
                case eCollectionUnitState.WORLDMAP:
                    //BGMストップ
                    CCollectionUnit.WorldMapBGMOff();
                    // The world map BGM is swapped for the hometown BGM before the camera and the
                    // scene switch to the hometown.
                    CHomeTown.HometownBGMOn();
                    m_sJumpSectName = sectName;
                    CMenuMan.Instance.Set3DCamera(CMenuMan.eCAMERATYPE.HOMETOWN);
                    CMenuMan.Instance.SetHomeTown(true);
                    CMenuMan.Instance.SetWorldMap(false);
                    CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
                    if (CStartUpLoad.Instance != null)
                    {
                        // With CStartUpLoad present, the section fades out over 0.3 seconds and
                        // reloads the hometown prefabs. The jump is then deferred through
                        // m_bWaitHomeTownSet, and its target becomes CSect_CollectionMenu instead
                        // of sectName.
                        CFadeManager.FadeOut(0.3f, this.m_cCollectionUnit.gameObject, "CBBackHomeFadeOutComp");
                        CMenuMan.Instance.SetHomeTown(false);
                        Ord.Client.CStartUpLoad.Instance.SetHomeTownPrefabs();
                        m_bWaitHomeTownSet = true;
                        m_sJumpSectName = "CSect_CollectionMenu";
                    }
                    else
                    {
                        // Without CStartUpLoad, the section jumps at once and also sets
                        // m_bBackHome, so Update repeats the jump with m_sJumpSectName.
                        m_bBackHome = true;
                        OnClickJumpSect("CSect_CollectionMenu");
                    }
                    break;
                case eCollectionUnitState.LISTLOCATION:
                    m_cUI3D.newLocationCheck();
                    m_cCollectionUnit.CloseLocation();
                    break;
                case eCollectionUnitState.LISTALLNUMBER:
                    m_cUI3D.newLocationCheck();
                    m_cCollectionUnit.CloseLocation();
                    break;
                case eCollectionUnitState.DETAIL:
                    m_cCollectionUnit.CloseUnitDetail();
                    break;
                case eCollectionUnitState.EPISODE:
                    break;
                default:
                    m_sJumpSectName = sectName;
                    break;
            }
            // Runs after every branch, so the caption reflects whichever view the collection is
            // now in.
            SetHeaderName();
        }


        //地図画面からホームに戻るボタン
        public void OnClickJumpSectBackHome(string sectName)
        {
            // Home presses are also ignored until the face icon request finishes.
            if (m_bWaitFaceIcon)
            {
                return;
            }
            // An open location list is closed before leaving; the other states are left as they
            // are.
            switch (m_cCollectionUnit.GetState())
            {
                case eCollectionUnitState.LISTLOCATION:
                    m_cCollectionUnit.CloseLocation();
                    break;
                case eCollectionUnitState.LISTALLNUMBER:
                    m_cCollectionUnit.CloseLocation();
                    break;
                default:
                    break;
            }
            // Home always queues a jump to sectName through Update and starts a zero-length fade
            // out, without waiting for a hometown reload.
            m_sJumpSectName = sectName;
            m_bBackHome = true;
            CFadeManager.FadeOut(0f, null, null);
        }

        //年代切り替え
        public void OnClickAgeChange()
        {
        }

        public void OnClickCollectionUnitHelp()
        {
            // The help button starts the UnitBookHelp tutorial FSM instead of jumping to another
            // section.
            CTutorial.Instance.StartPlaymakerFSM("UnitBookHelp", null, true, true);
        }

        protected override void CreateUIParts()
        {
            base.CreateUIParts();
        }

        public void BuildLocationsIcon()
        {
            // This and the next three forwarders call m_cUI3D, which is assigned in
            // InitializeCollectionUnit, so they depend on that having run.
            m_cUI3D.BuildLocationsIcon();
        }

        public void newLocationCheck()
        {
            m_cUI3D.newLocationCheck();
        }
        public void EraLocationCheck(eAGE era)
        {
            m_cUI3D.EraLocationCheck(era);
        }
        public void InitializeLocationsIcon()
        {
            m_cUI3D.InitializeLocationIcon();
        }

        public void ConnectGetFaceIconData()
        {
            // The request is sent before the wait flag is raised. Update then clears the flag once
            // the connection is no longer online.
            CCLConnect.Instance.ConnectGetFaceIconData();
            m_bWaitFaceIcon = true;
        }

        // ER版ボタンコントロール用
        public class CEraButtonControll
        {
            public CEraButtonControll()
            {
            }

            public void Open()
            {
                CUIEraButton.Instance.Open();
            }

            /// <summary>
            /// Skipped when CMenuMan is gone. Any exception from closing the era button is caught
            /// and logged, so it cannot stop the rest of finalisation.
            /// </summary>
            public void Close()
            {
                if( CMenuMan.Instance != null ) {
                    try {
                        CUIEraButton.Instance.Close();
                    } catch {
                        CLogMan.Log( "EraButtonに問題あり" );
                    }
                }
            }

            public void SetEnable( bool bOn )
            {
                CUIEraButton.Instance.SetCollider(bOn);
            }

            public void SetText( string text )
            {
                // Sets the label by reopening the era button with the text and an empty second
                // argument.
                CUIEraButton.Instance.Open(text, string.Empty);
            }
        }
    }
}
