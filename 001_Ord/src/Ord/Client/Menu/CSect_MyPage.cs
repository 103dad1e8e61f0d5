/*
 * Runs the player page section. OnBind resets the header and camera and clears
 * m_bWaitMyPageConnectStart. InitStartUpdate then binds the CHomeTown_PlayerPage component from
 * the first prefab, wires its buttons and sets that flag. On the first Update where the connection
 * is offline, the flag is consumed. If the previous section was CSect_HomeTown, MyPage save data
 * is reloaded and ConnectOnMyPage is called with the three callbacks; otherwise the callbacks run
 * directly on the data already held. The back and home handlers branch on the page's mode, and
 * OnSeparate finalizes the page and unhooks the header Home button.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Sound;
using Ord.Client.PlayerData;
using Ord.Client.Render.UI.SharePanel;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_MyPage")]
    public class CSect_MyPage : CSect_Base
    {
        /// <summary>
        /// Non-null only between InitializePlayerPage and FinalizePlayerPage. Caption copes with
        /// null, but the click handlers and the callbacks assume it is set.
        /// </summary>
        private CHomeTown_PlayerPage cHometownPlayerPage = null;

        /// <summary>
        /// Records the target section just before each jump from the back and home handlers.
        /// </summary>
        string m_sJumpSectName;

        /// <summary>
        /// Armed at the end of InitializePlayerPage and cleared the first time Update sees the
        /// connection offline, so the fetch or marker refresh runs once per visit.
        /// </summary>
        bool m_bWaitMyPageConnectStart;

        protected override void GUITable()
        {
            // The Home entry passes Sect_MainMenu as the sectName argument of
            // OnClickJumpSectBackHome.
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData(CTrs.T("戻る")       , "BackButton", "OnClickJumpSectBack" ),
                new CUIPartsData(CTrs.T("ヘルプ")     , "HelpButton", "OnClickHelp")               ,
                new CUIPartsData(CTrs.T("ホーム")     , "HomeButton", "OnClickJumpSectBackHome"    , Sect_MainMenu),
                };
        }

        public override void OnBind()
        {
            base.OnBind();

            // Cleared here and armed again in InitializePlayerPage, which runs later through
            // InitStartUpdate.
            m_bWaitMyPageConnectStart = false;

            CMenuMan.Header.RootObj.SetActive(true);
            CMenuMan.Instance.SetHomeTown(true);
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);

            CMenuMan.Header.HelpButton.SetActive(true);

            CFadeManager.FadeIn(0.2f);

            // Caption falls back to its default text until InitStartUpdate binds the page again.
            cHometownPlayerPage = null;
        }

        public override string[] MyPrefabName()
        {
            return new string[] {
                "MenuPanel/PlayerPage"
            };
        }

        protected override void InitStartUpdate()
        {
            base.InitStartUpdate();

            // This is where cHometownPlayerPage becomes non-null, after the base start-up init.
            InitializePlayerPage();

        }

        public override void OnSeparate()
        {
            base.OnSeparate();
            // Runs after the base teardown; it also removes the header Home delegate added during
            // initialization.
            FinalizePlayerPage();
        }

        public override string Caption()
        {
            // The default text, HOMETOWN 32, is shared with EDIT mode; only WORD_CHANGE switches
            // to 51. A null page and every other mode keep the default.
            string sCaptionKey = Ord.Common.TextManager.Instance.GetText(eTEXT.HOMETOWN, 32);
            if (cHometownPlayerPage != null) {
                switch (cHometownPlayerPage.GetMode()) {
                case ePlayerPageMode.EDIT: 
                    sCaptionKey = Ord.Common.TextManager.Instance.GetText(eTEXT.HOMETOWN, 32);
                    break;
                case ePlayerPageMode.WORD_CHANGE: 
                    sCaptionKey = Ord.Common.TextManager.Instance.GetText(eTEXT.HOMETOWN, 51);
                    break;
                }
            } else {
            }
            // A null lookup result gives an empty caption instead of being passed to CTrs.T.
            if (sCaptionKey == null) return string.Empty;
            return CTrs.T(sCaptionKey);
        }

        //--------------------------------------------------------
        public override void Update()
        {

            base.Update();

            // Nothing happens while a request is in progress; the pending work waits for the first
            // offline frame.
            if (!CCLConnect.Instance.IsOnline)
            {
                if (m_bWaitMyPageConnectStart)
                {
                    // Cleared before the calls so a later frame cannot repeat them.
                    m_bWaitMyPageConnectStart = false;

                    // HOMEに戻ってきたときに、チーム情報を再取得する
                    if (CMenuMan.Instance.LastSect == "CSect_HomeTown")
                    {
                        CLogMan.Log("From CSect_HomeTown");
                        // Loading and then saving the MyPage data before the request leaves the
                        // stored record up to date for the isNew checks the callbacks make.
                        CLocalSaveData.Load(CLocalSaveData.eDATATYPE.MYPAGE); //2014/01/15 MyPageにNewマークを表示する
                        CLocalSaveData.Save(CLocalSaveData.eDATATYPE.MYPAGE); //2014/01/15 MyPageにNewマークを表示する
                        CCLConnect.Instance.ConnectOnMyPage(OnGetTroops, OnGetAnotherName, OnGetFaceIcon);  //2014/01/15 MyPageにNewマークを表示する
                    }
                    else
                    {
                        // Arriving from any other section skips the request and evaluates the
                        // markers and troops from data CCLConnect already holds.
                        OnGetAnotherName();
                        OnGetFaceIcon();
                        OnGetTroops();
                    }
                }
                return;
            }

        }

        /// <summary>
        /// チーム情報を初期化
        /// </summary>
        public void OnGetTroops()
        {
            // Builds a troop manager from the three listener packets and takes its current troop.
            // Its units are copied into a plain COneUnitData array for CTroopsUnitDisp; a troop
            // with zero units gives an empty array.
            try
            {
                CTroopsOrganizedDataManager TroopsOrganizedDataManager = new CTroopsOrganizedDataManager();
                //プレイヤーのデータをデータマネージャーに送信
                TroopsOrganizedDataManager.SetPacket(CCLConnect.Listener.TroopsData, CCLConnect.Listener.TroopsOrganizedData, CCLConnect.Listener.UnitAuraData);

                COneTroopData<COneUnitDataEx> TroopData = TroopsOrganizedDataManager.GetTroop( TroopsOrganizedDataManager.CurrentTroopNo );
                //表示するデータに入れ替える

                COneUnitData[] UnitDatas = new COneUnitData[TroopData.UnitNumber];
                for (int UnitNo = 0; UnitNo < TroopData.UnitNumber; UnitNo++)
                {
                    UnitDatas[UnitNo] = TroopData[UnitNo];
                }
                CTroopsUnitDisp.Instance.SetUnitData(UnitDatas, false);
            }
            catch
            {
                // Any exception in the block only logs and raises s_bErrorTroop, which
                // InitializePlayerPage clears at the start of each visit.
                CLogMan.Log("CTroopsOrganizedDataManagerに問題あり");
                CHomeTown_PlayerPage.s_bErrorTroop = true;
            }
        }

        private void OnGetAnotherName()
        {
            
            // The size of the nickname list is passed to the saved MyPage data, which decides
            // whether the New marker shows; the page must already be bound.
            int iListCount = CCLConnect.Instance.NickNameData.Length;

            if (CLocalSaveData.m_SaveData.MyPage.isNewAnotherName(iListCount))   //2014/01/15 MyPageにNewマークを表示する
            {
                cHometownPlayerPage.ViewNewAnotherName(true);
            }
            else
            {
                cHometownPlayerPage.ViewNewAnotherName(false);
            }
        }

        private void OnGetFaceIcon()
        {
            // Same pattern as OnGetAnotherName, using the face-icon list length and the icon
            // marker.
            int iListCount = CCLConnect.Instance.FaceIconData.Length;

            if (CLocalSaveData.m_SaveData.MyPage.isNewIcon(iListCount))   //2014/01/15 MyPageにNewマークを表示する
            {
                cHometownPlayerPage.ViewNewFaceIcon(true);
            }
            else
            {
                cHometownPlayerPage.ViewNewFaceIcon(false);
            }
        }

        /// <summary>
        /// マイページのメインページでのみ戻る
        /// MenuManagerにデータ送る
        /// </summary>
        public void OnClickJumpSectBack()
        {
            // Ignored while a request is in progress.
            if (CCLConnect.Instance.IsOnline) { return; }

            switch (cHometownPlayerPage.GetMode())
            {
            // WORD_CHANGE stays in this section: it returns to the main page, closes the word
            // window and hides the header Home button.
            case ePlayerPageMode.WORD_CHANGE:

                //UI_CollectionAnotherNameチェンジ
                cHometownPlayerPage.ViewMainPage();
                cHometownPlayerPage.CloseWordWindow();

                CMenuMan.Header.HomeButton.SetActive(false);

                break;

            // FOLLOWER records the target name and jumps to it, like FOLLOWS.
            case ePlayerPageMode.FOLLOWER:

                m_sJumpSectName = "CSect_RivalFollower";
                OnClickJumpSect(m_sJumpSectName);
                break;

            case ePlayerPageMode.FOLLOWS:

                m_sJumpSectName = "CSect_RivalFollow";
                OnClickJumpSect(m_sJumpSectName);
                break;

            // EDIT leaves for CSect_HomeTown. The header root is hidden and the camera unlocked
            // before the jump.
            case ePlayerPageMode.EDIT:

                m_sJumpSectName = "CSect_HomeTown";
                CMenuMan.Header.RootObj.SetActive(false);
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
                OnClickJumpSect(m_sJumpSectName);
                break;

            // Any other mode only logs itself and does not navigate.
            default:

                CLogMan.Log("ERROR UI_HometownPlayerPage の Modeおかしい");
                CLogMan.Log(cHometownPlayerPage.GetMode());
                break;
            }
        }

        /// <summary>
        /// マイページのメインページでのみ戻る
        /// ページを移動してもヘッダーの戻れるホームの位置は変わらない
        /// </summary>
        public void OnClickJumpSectBackHome( string sectName )
        {
            // Ignored while a request is in progress. In the default branch, sectName is stored in
            // m_sJumpSectName but the jump always goes to CSect_HomeTown.
            if (CCLConnect.Instance.IsOnline) { return; }

            switch (cHometownPlayerPage.GetMode())
            {
            default:
                CMenuMan.Instance.SetHomeTown(true);
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
                CMenuMan.Header.HomeButton.SetActive(true);
                CMenuMan.Header.HelpButton.SetActive(false);
                m_sJumpSectName = sectName;

                OnClickJumpSect("CSect_HomeTown");
                // The header root is hidden after the jump call, which differs from the EDIT back
                // path, where it is hidden first.
                CMenuMan.Header.RootObj.SetActive(false);
                break;

            // FOLLOWER and FOLLOWS ignore sectName and go to the rival sections, the same as the
            // back handler.
            case ePlayerPageMode.FOLLOWER:

                m_sJumpSectName = "CSect_RivalFollower";
                OnClickJumpSect(m_sJumpSectName);
                break;

            case ePlayerPageMode.FOLLOWS:

                m_sJumpSectName = "CSect_RivalFollow";
                OnClickJumpSect(m_sJumpSectName);
                break;
            }
        }

        /// <summary>
        /// ホームボタンクリック
        /// </summary>
        private void OnClickHomeButton()
        {
            // Hooked onto the header Home button in InitializePlayerPage and removed again in
            // FinalizePlayerPage.
            OnClickJumpSectBackHome(CSect_Base.Sect_MainMenu);
        }

        private void InitializePlayerPage()
        {
            // Reset before any OnGetTroops call this visit can raise it.
            CHomeTown_PlayerPage.s_bErrorTroop = false;
            cHometownPlayerPage = m_oMyPrefabs[0].GetComponent<CHomeTown_PlayerPage>();

            // When returning from CSect_CollectionAnotherName, m_bFromAnotherName is left as it
            // is; every other origin clears it.
            if (CMenuMan.Instance.LastSect == "CSect_CollectionAnotherName")
            {
                //2014/1/17 OnEnable初期化時に勝手にフェードインしてしまい、再度フェードインする 　という処理を、
                //                      前のシーンから来たときだけ、フェードインしないように変更
            }
            else
            {
                cHometownPlayerPage.m_bFromAnotherName = false;
            }

            // The component is enabled before Initialize and disabled again in FinalizePlayerPage.
            cHometownPlayerPage.enabled = true;

            cHometownPlayerPage.Initialize();

            cHometownPlayerPage.m_cFaceIconButton.enabled = true;  //2014/01/15 現在のアイコン変更で非表示にしたボタンを復帰させる
            // EventDelegate.Set replaces whatever the button list held, so repeated visits do not
            // stack handlers. Both face-icon buttons share OnClickFaceIcon.
            EventDelegate.Set(cHometownPlayerPage.m_cFaceIconButton.onClick, OnClickFaceIcon);
            EventDelegate.Set(cHometownPlayerPage.m_cFaceIconChangeButton.onClick, OnClickFaceIcon);
            EventDelegate.Set(cHometownPlayerPage.m_cAnotherNameChangeButton.onClick, OnClickAnotherName);

            EventDelegate.Set(CMenuMan.Header.HomeButton.GetComponent<UIButton>().onClick, OnClickHomeButton);	//2015/05/29 前回からのフラグ解除

            // Hides the home-town UI through the CHomeTown component on MenuPanel/HomeTown while
            // the player page is shown.
            CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown").GetComponent<CHomeTown>().DispHomeTownUI(false); //2015/05/29 HOME画面のヘッダ―を消す

            // Update does the fetch or refresh on the first offline frame. Until then, both New
            // markers are cleared.
            m_bWaitMyPageConnectStart = true;
            cHometownPlayerPage.ViewNewFaceIcon(false);    //2014/01/15 MyPageにNewマークを表示する
            cHometownPlayerPage.ViewNewAnotherName(false);
        }

        private void FinalizePlayerPage()
        {
            // Null-checked because separation can come before InitializePlayerPage has run.
            if (cHometownPlayerPage != null)
            {
                cHometownPlayerPage.FinalizePlayerPage();
                cHometownPlayerPage.enabled = false;
            }

            EventDelegate.Remove(CMenuMan.Header.HomeButton.GetComponent<UIButton>().onClick, OnClickHomeButton);	//2015/05/29 前回からのフラグ解除

            cHometownPlayerPage = null;
        }

        public void OnClickFaceIcon()
        {
            if (CCLConnect.Instance.IsOnline) { return; }

            // Both edit jumps work only in EDIT mode and when no request is in progress; the sound
            // plays after the jump call.
            if (cHometownPlayerPage.GetMode() == ePlayerPageMode.EDIT)
            {
                OnClickJumpSect("CSect_FaceIcon");
                CSoundMan.Play("SE_c_0002");
            }
        }
        public void OnClickAnotherName()
        {
            if (CCLConnect.Instance.IsOnline) { return; }

            if (cHometownPlayerPage.GetMode() == ePlayerPageMode.EDIT)
            {
                OnClickJumpSect("CSect_CollectionAnotherName");
                CSoundMan.Play("SE_c_0002");
            }

        }

        public void OnClickHelp()
        {
            // Help starts the "MypageHelp" PlayMaker FSM through CTutorial.
            CTutorial.Instance.StartPlaymakerFSM("MypageHelp");
        }

        protected override void CreateUIParts()
        {
            base.CreateUIParts();
        }

    }   //end class CSect_MyPage
}
