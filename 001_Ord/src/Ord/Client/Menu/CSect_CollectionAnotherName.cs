/*
 * Runs the screen where the player picks a title, shown together with the player page prefab. On
 * the first update it builds the title table and shows the title currently on the player page
 * label. Back and Home either leave at once or, when cCollectionAnotherName.m_bChanged is set,
 * send m_iWaitID to the server and raise m_bWaitCheckNickName. Update then polls IsOnline each
 * frame. Once it drops, Update commits the ID, jumps to the saved section and refreshes the
 * hometown and player page title labels. Both buttons do nothing while a connection is online or
 * the component's m_bServerConnect is set.
 */
using Ord.Client.Menu;
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_CollectionAnotherName")]
    public class CSect_CollectionAnotherName : CSect_Base
    {
        /// <summary>
        /// Component from m_oMyPrefabs[0]: it holds the title table, the committed nowNameID, the
        /// pending m_iWaitID and the m_bChanged / m_bServerConnect flags this section reads.
        /// </summary>
        CCollectionAnotherName cCollectionAnotherName;
        /// <summary>
        /// Component from m_oMyPrefabs[1]; its title label is refreshed after a change is
        /// committed, and its m_bFromAnotherName is set by the Back route.
        /// </summary>
        CHomeTown_PlayerPage cHometownPlayerPage;
        
		/// <summary>
		/// Target saved by a button handler so Update can jump there after the server call
		/// finishes.
		/// </summary>
		string m_sJumpSectName;
		string m_sHeaderName;

        /// <summary>
        /// True from the moment the title change is sent until Update sees IsOnline go false and
        /// commits it.
        /// </summary>
        bool m_bWaitCheckNickName;
        
        public CSect_CollectionAnotherName()
        {
        }

        // UIテーブルを指定
        protected override void GUITable()
        {
            // The Back entry's "CSect_MyPage" reaches OnClickJumpSectBack as sectName and becomes
            // the jump target. Home has no target because its handler always goes to
            // CSect_HomeTown.
            m_pData = new CSect_Base.CUIPartsData[]
            {
                new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSectBack", "CSect_MyPage"),// タスク画面へ遷移
                new CSect_Base.CUIPartsData(CTrs.T("ホーム"), "HomeButton", "OnClickJumpSectBackHome", null),// ホームへ戻る
            };
        }

        public override string Caption() {
			// The caption text is HOMETOWN entry 29, kept in m_sHeaderName before being passed
			// through CTrs.T.
			m_sHeaderName = TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 29);
			return CTrs.T(m_sHeaderName);
        }

        /// <summary>
        /// InitializeCollectionAnotherName reads m_oMyPrefabs[0] as CCollectionAnotherName and [1]
        /// as CHomeTown_PlayerPage, so it relies on the order of these entries.
        /// </summary>
        public override string[] MyPrefabName() { 
            return new string[] {
                "MenuPanel/AnotherName",
                "MenuPanel/PlayerPage",
            };
        }

        public override void OnBind()
        {
            base.OnBind();

            CMenuMan.Header.RootObj.SetActive(true);
            CMenuMan.Header.HomeButton.SetActive(true);
            CMenuMan.Header.HelpButton.SetActive(false);

            CFadeManager.FadeIn();
            
            // Cleared on every bind so a new visit starts without a pending commit.
            m_bWaitCheckNickName = false;
        }

        
        protected override void InitStartUpdate()
        {
            base.InitStartUpdate();

            InitializeCollectionAnotherName();
        }

        void InitializeCollectionAnotherName()
        {
            cCollectionAnotherName = m_oMyPrefabs[0].GetComponent<CCollectionAnotherName>();
            cCollectionAnotherName.GetUIParts();
            cCollectionAnotherName.CreateTable();
            
            cHometownPlayerPage = m_oMyPrefabs[1].GetComponent<CHomeTown_PlayerPage>();
            
            // The camera stays locked on this screen and is unlocked only on the routes that go to
            // CSect_HomeTown.
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);

            //現在の名前に変更
            string name =  CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage/UI_Hometown_PlayerPage/MainPage/Profile/SecondName/Name").GetComponent<UILabel>().text;
            // The current title is read from the player page's SecondName label, so that label
            // must already hold the title when this runs.
            cCollectionAnotherName.ViewNowName(name);
        }

        /// <summary>
        /// Called from both button leave paths and after the commit in Update, but not from
        /// OnSeparate.
        /// </summary>
        void FinalizeCollectionAnotherName()
        {
            cCollectionAnotherName.ClearTable();
        }
        
        public override void OnSeparate()
        {
            base.OnSeparate();

            //キャラクターUI破棄
            Ord.Client.Render.UI.SharePanel.CUIExplanationWindow.Instance.Close();
        }

        public override void Update()
        {
            base.Update();

            // Waiting phase. Nothing below runs until the ConnectSetAnotherNameChange request is
            // no longer online.
            if (m_bWaitCheckNickName)
            {
                // 通信終了の監視
                if (CCLConnect.Instance.IsOnline)
                {
                    return;
                }

                // The pending ID becomes the committed one only now. The label refreshes below
                // read nowNameID, so they must come after this line.
                cCollectionAnotherName.nowNameID = cCollectionAnotherName.m_iWaitID;

                // 実際に飛ぶリンク先べつで処理を分ける
                OnClickJumpSect(m_sJumpSectName);

                // 反映が終了したので変更済みフラグ→OFF
                cCollectionAnotherName.m_bChanged = false;

                // 待機終了
                m_bWaitCheckNickName = false;
                
                //ホームタウンの二つ名を更新
                CMenuMan.Instance.RootGUI.transform.FindChild("MenuPanel/HomeTown").GetComponent<CHomeTown>().SetAnotherName(cCollectionAnotherName.nowNameID);
                //2つ名の表示を更新
                cCollectionAnotherName.ViewNowName(TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, cCollectionAnotherName.nowNameID));

                //ホームタウンの2つ名表示を更新
                cHometownPlayerPage.ViewAnotherName(TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, cCollectionAnotherName.nowNameID));
                
                // The table is cleared only after the labels above have been refreshed from
                // nowNameID.
                FinalizeCollectionAnotherName();

                // Only the Home route restores hometown UI here: it unlocks the camera, hides the
                // header, and shows the head, rival icon and hometown UI. The Back route leaves
                // these alone.
                if (m_sJumpSectName == "CSect_HomeTown")
                {
                    CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
                    CMenuMan.Header.RootObj.SetActive(false);
                    CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_Hometown_head").SetActive(true);
                    CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").SetActive(true);
                    CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown").GetComponent<CHomeTown>().DispHomeTownUI(true);
                }
            }
        }

        public void OnClickJumpSectBack(string sectName)
		{

			// Ignores the press while any connection is online, so a second tap cannot send the
			// change twice.
			if (CCLConnect.Instance.IsOnline)
			{
				return;
			}

            // 二つ名所持状態を更新
            if (cCollectionAnotherName.m_bServerConnect)
            {
                return;
            }

            // 交換が行われたか
            if (cCollectionAnotherName.m_bChanged)
            {
                // 飛ぶリンク先を設定
                m_sJumpSectName = sectName;

                // 交換した称号を反映
                CCLConnect.Instance.ConnectSetAnotherNameChange(cCollectionAnotherName.m_iWaitID);

                // 処理待ち開始
                m_bWaitCheckNickName = true;
                
                //マイページからでなくプレイヤーページから来たかどうかを判定する
                cHometownPlayerPage.m_bFromAnotherName = true;
                
            }
            else
            {
                // 飛ぶリンク先を設定
                m_sJumpSectName = sectName;
                
                // 実際に飛ぶリンク先べつで処理を分ける
                OnClickJumpSect(m_sJumpSectName);
                
                // Without a change nothing is sent; the jump happens at once and the table is
                // cleared right after.
                FinalizeCollectionAnotherName();
                return;
            }
        }

        /// <summary>
        /// Same flow as OnClickJumpSectBack, but the target is fixed to CSect_HomeTown and
        /// cHometownPlayerPage.m_bFromAnotherName is left untouched.
        /// </summary>
        public void OnClickJumpSectBackHome()
        {
			if (CCLConnect.Instance.IsOnline)
			{
				return;
			}

            // 二つ名所持状態を更新
            if (cCollectionAnotherName.m_bServerConnect)
            {
                return;
            }

            // 交換が行われたか
            if (cCollectionAnotherName.m_bChanged)
            {
                // 飛ぶリンク先を設定
                m_sJumpSectName = "CSect_HomeTown";

                // 交換した称号を反映
                CCLConnect.Instance.ConnectSetAnotherNameChange(cCollectionAnotherName.m_iWaitID);

                // 処理待ち開始
                m_bWaitCheckNickName = true;
            }
            else
            {

                // Without a change the hometown restore runs here at once: the same camera, header
                // and hometown UI steps Update performs after a commit.
                CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
                //ボタン連打防止
                OnClickJumpSect("CSect_HomeTown");
                CMenuMan.Header.RootObj.SetActive(false);
                FinalizeCollectionAnotherName();
                CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_Hometown_head").SetActive(true);
                CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").SetActive(true);
                CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown").GetComponent<CHomeTown>().DispHomeTownUI(true);
                return;
            }
        }
    }

}
