/*
 * Runs the collection hub, which is shown at the hometown library. OnBind switches to the hometown
 * 3D camera, moves it to the library zoom point and locks it. It also shows the header with Help
 * but not Home, hides the 3D hometown UI and refreshes unit-training data. InitStartUpdate fades
 * in and starts a face-icon request; Update sets m_bGotFaceIcon once IsOnline goes false. Each
 * menu entry refuses to navigate while IsOnline or IsOnline2 is true, and unit training also waits
 * for the face icons. OnSeparate turns off the forced distance, unlocks the camera and re-shows
 * the header buttons.
 */
using Ord.Common;
using Ord.Client.Menu;
using Ord.Client.Battle;
using Ord.Client.Sound;
using UnityEngine;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_CollectionMenu")]
    public class CSect_CollectionMenu : CSect_Base
    {
        CCollectionMenu cCollectionMenu;
        
        /// <summary>
        /// Becomes true only after the face-icon request started in InitStartUpdate has finished;
        /// it gates OnClickJumpUnitTraining.
        /// </summary>
        bool m_bGotFaceIcon;

        /// <summary>
        /// True from the face-icon request until Update sees IsOnline go false.
        /// </summary>
        bool m_bWaitFaceIcon;


        // UIテーブルを指定
        protected override void GUITable()
        {
            // The six menu entries are bound by full GUI path and carry no target section, because
            // each handler names its own destination.
            m_pData = new CSect_Base.CUIPartsData[]
            {
                new CSect_Base.CUIPartsData(CTrs.T("ユニット図鑑"), "MenuPanel/CollectionMenu/UI_CollectionMenu/Scroll/01_UnitCollection_Sprite", "OnClickJumpCollectionUnit"),
                new CSect_Base.CUIPartsData(CTrs.T("実績閲覧"), "MenuPanel/CollectionMenu/UI_CollectionMenu/Scroll/02_Achievement_Sprite", "OnClickJumpCollectionMission"),
                new CSect_Base.CUIPartsData(CTrs.T("戦績詳細"), "MenuPanel/CollectionMenu/UI_CollectionMenu/Scroll/03_BattleRecord_Sprite", "OnClickJumpCollectionBattleRecord"),                
                new CSect_Base.CUIPartsData(CTrs.T("スタッフロール"), "MenuPanel/CollectionMenu/UI_CollectionMenu/Scroll/06_StaffRole_Sprite", "OnClickJumpStafRoll"),
                new CSect_Base.CUIPartsData(CTrs.T("スタンプ設定"), "MenuPanel/CollectionMenu/UI_CollectionMenu/Scroll/07_Stamp_Sprite", "OnClickJumpCollectionEmotion"),
                new CSect_Base.CUIPartsData(CTrs.T("ユニット熟練度"), "MenuPanel/CollectionMenu/UI_CollectionMenu/Scroll/08_UnitTraining_Sprite", "OnClickJumpUnitTraining"),
                
                new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickBack"),
                new CSect_Base.CUIPartsData(CTrs.T("ヘルプ"), "HelpButton", "OnClickHelp"),
                

            };
        }

        // ユニット熟練度へビューポートを変更
        public void OnClickJumpUnitTraining()
        {
            // 顔アイコン取得が未完了の時は飛ばない
            if (!m_bGotFaceIcon)
            {
                return;
            }

            // ネット通信中なら遷移しない
            if (CCLConnect.Instance.IsOnline)
            {
                return;
            }

            // A second connection flag is checked as well. Either one being true blocks every menu
            // jump in this class.
            if (CCLConnect.Instance.IsOnline2)
            {
                return;
            }

			CLogMan.Log("ユニット熟練度");
			OnClickJumpSect("CSect_UnitTraining");
			// The click sound plays only when the jump call is reached, so blocked presses are
			// silent.
			CSoundMan.Play("SE_c_0002");
        }

        // ユニット図鑑へビューポートを変更
        public void OnClickJumpCollectionUnit()
        {
            // ネット通信中なら遷移しない
            if (CCLConnect.Instance.IsOnline)
            {
                return;
            }

            if (CCLConnect.Instance.IsOnline2)
            {
                return;
            }
            
        	OnClickJumpSect("CSect_CollectionUnit");
			CSoundMan.Play("SE_c_0002");
        }

        // ミッション画面へビューポートを変更
        public void OnClickJumpCollectionMission()
        {
            // ネット通信中なら遷移しない
            if (CCLConnect.Instance.IsOnline)
            {
                return;
            }

            if (CCLConnect.Instance.IsOnline2)
            {
                return;
            }
            
			OnClickJumpSect("CSect_CollectionMission");
			CSoundMan.Play("SE_c_0002");
        }

        // スタッフロールへビューポートを変更
        public void OnClickJumpStafRoll()
        {
            // ネット通信中なら遷移しない
            if (CCLConnect.Instance.IsOnline)
            {
                return;
            }

            if (CCLConnect.Instance.IsOnline2)
            {
                return;
            }
            
			OnClickJumpSect("CSect_StaffRoll");
			CSoundMan.Play("SE_c_0002");
        }
        
        // 対戦戦績シーンへビューポートを変更
        public void OnClickJumpCollectionBattleRecord()
        {
            // ネット通信中なら遷移しない
            if (CCLConnect.Instance.IsOnline)
            {
                return;
            }

            if (CCLConnect.Instance.IsOnline2)
            {
                return;
            }
            
			OnClickJumpSect("CSect_CollectionBattleRecord");
			CSoundMan.Play("SE_c_0002");
        }
        
        // 感情表現選択シーンへビューポートを変更
        public void OnClickJumpCollectionEmotion()
        {
            // ネット通信中なら遷移しない
            if (CCLConnect.Instance.IsOnline)
            {
                return;
            }

            if (CCLConnect.Instance.IsOnline2)
            {
                return;
            }
            
			OnClickJumpSect("CSect_CollectionEmotion");
			CSoundMan.Play("SE_c_0002");
        }

        public override void OnBind()
        {
            // 初期化
            m_bGotFaceIcon = false;
            m_bWaitFaceIcon = false;
            
            // ホームタウンのメッシュを有効にする
            CMenuMan.Instance.Set3DCamera(CMenuMan.eCAMERATYPE.HOMETOWN);
            // The forced initial distance of 150 is switched off with false in OnSeparate.
            CMenuMan.Instance.ViewController.SetForceInitDistance(true, 150.0f);
                        
            base.OnBind();

            // ホームタウンのイベントデータを更新
            CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown").GetComponent<CHomeTown>().SetCompHometown();

            // 図書館にカメラ移動
            Vector3 pos = GameObject.Find("Hometown Root").transform.FindChild("HometownFacility/Hometown_Library/ZoomPoint").position;
            // The camera target is set before InitCamera runs.
            CMenuMan.Instance.ViewController.SetCameraCv(pos);
            CMenuMan.Instance.ViewController.InitCamera();

            // 自宅のみのUIにする関数
            CMenuMan.Header.RootObj.SetActive(true);
            CMenuMan.Instance.SetHomeTown(true);
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
            CMenuMan.Header.HomeButton.SetActive(false);
            CMenuMan.Header.HelpButton.SetActive(true);
            GameObject UI3D = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown").gameObject;
            UI3D.SetActive(false);

            // Server unit-training data is reflected on every bind. The reward check below only
            // writes a log line.
            CCollectionMission.ReflectServerData_UnitTraining();
            CUnitTrainingData.Instance.ReflectServerData();

            if (CUnitTrainingData.Instance.CanGetReward())
            {
                CLogMan.Log("Can Get Reward!!!");
            }
        }

        public override void OnSeparate()
		{
            // ホームタウンのメッシュを無効にする
            CMenuMan.Instance.Set3DCamera(CMenuMan.eCAMERATYPE.HOMETOWN);
            CMenuMan.Instance.ViewController.SetForceInitDistance(false, 150.0f);

            // 次のシーンに移動する前に呼ぶ。通常は1度しか呼ばれない。
            FinalizeCollectionMenu();

            
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            base.OnSeparate();

            // The header buttons are null-checked here, unlike in OnBind.
            if (CMenuMan.Header.HomeButton != null)
            {
                CMenuMan.Header.HomeButton.SetActive(true);
            }

            if (CMenuMan.Header.HelpButton != null)
            {
                CMenuMan.Header.HelpButton.SetActive(true);
            }
        }
        
        protected override void InitStartUpdate()
        {
            base.InitStartUpdate();
            InitializeCollectionMenu();
            
            CFadeManager.FadeIn();

            // 顔アイコン取得開始
            m_bWaitFaceIcon = true;
            m_bGotFaceIcon = false;
            // This request's completion is detected only through IsOnline, so any other connection
            // running at the same time also delays m_bGotFaceIcon.
            CCLConnect.Instance.ConnectGetFaceIconData();
        }

        void InitializeCollectionMenu()
        {
            cCollectionMenu = m_oMyPrefabs[0].GetComponent<CCollectionMenu>();
            cCollectionMenu.Initialize();
        }

        void FinalizeCollectionMenu()
        {
            if (cCollectionMenu != null)
            {
                cCollectionMenu.FinalizeCollectionMenu();
            }
        }

        public override void Update() {
            base.Update();

            // 顔アイコン情報取得完了処理
            if (m_bWaitFaceIcon)
            {
                // 通信終了の監視
                if (!CCLConnect.Instance.IsOnline)
                {
			        m_bWaitFaceIcon = false;

					// 取得完了
					m_bGotFaceIcon = true;
    			}
            }
        }

        public override string Caption()
        {
            return CTrs.T(TextManager.Instance.GetText(eTEXT.HOMETOWN, 34));
        }

        public override string[] MyPrefabName()
        {
            // Index 0 must carry CCollectionMenu, because InitializeCollectionMenu reads
            // m_oMyPrefabs[0].
            return new string[] { "MenuPanel/CollectionMenu", 
                "MenuPanel/CollectionMenu/UI_CollectionMenu", };
        }

        /// <summary>
        /// Back checks neither connection flag before jumping, unlike the menu entries.
        /// </summary>
        public void OnClickBack() {

            OnClickJumpSect(CSect_Base.Sect_MainMenu);
        }

        protected override void CreateUIParts()
        {
            base.CreateUIParts();
            // Runs after the base creates the UI parts; PartsOff is empty.
            PartsOff();
        }
        
        private void PartsOff(){
        }

        public void OnClickHelp()
        {
            CTutorial.Instance.StartPlaymakerFSM("CollectionHelp2");
        }
    }

}
