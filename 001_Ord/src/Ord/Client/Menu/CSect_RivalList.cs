/*
 * Provides the shared base for the rival follow-list sections, all of which drive one
 * CRivalFollowList component on the "MenuPanel/Rival_FollowList" prefab. OnBind marks the call as
 * coming from the home town, locks the camera, shows home, hides help and clears the list.
 * InitStartUpdate then calls Initialize, which gathers the list's UI parts and requests its
 * contents. Subclasses set the list mode around these calls. OnSeparate hides the player page and
 * popup and restores the camera and both header buttons.
 */
using Ord.Common;
using Ord.Component;
using UnityEngine;

namespace Ord.Client.Menu
{
    /// <summary>
    /// Class: フォロー画面クラス
    /// <summary>
    public class CSect_RivalList : CSect_Base
    {

        protected override void GUITable()
        {
            // Back and home are routed to this class's virtual handlers with no jump target, so
            // that the online state and the detail view can be checked before leaving.
            m_pData = new CUIPartsData[]
			{
				new CUIPartsData( CTrs.T("戻る"),"BackButton",        "OnClickBack",null),
                new CUIPartsData( CTrs.T("ホーム"),"HomeButton",        "OnClickHome",null)
			};
        }

        public override void OnBind()
        {
            base.OnBind();
            // Set alongside SetHomeTown, as in CSect_RivalMenu.OnBind, so both sections enter with
            // the same home-town state.
            CHomeTown.s_bNoFade = true;
            CMenuMan.Instance.SetHomeTown(true);                            //ホームタウンからの呼び出し
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);   //カメラ動作はない
            CMenuMan.Header.HomeButton.SetActive(true);
            CMenuMan.Header.HelpButton.SetActive(false);
            
            //リストクリア
            CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().ClearData();
        }

        public override void OnSeparate()
        {
            // Hides the player page and closes the list's popup before leaving, so neither stays
            // visible over the next section.
            CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").SetActive(false);
            CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList/Following_Followers_List/PopupPanel").GetComponent<CPopupPanel>().Off(); //ポップアップ非表示にする
            // Re-enables the camera that OnBind locked.
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            base.OnSeparate();

            // Both header buttons are null-checked after base.OnSeparate and set active again,
            // undoing the help button that OnBind hid.
            if (CMenuMan.Header.HomeButton != null)
            {
                CMenuMan.Header.HomeButton.SetActive(true);
            }
            if( CMenuMan.Header.HelpButton !=null )
            {
                CMenuMan.Header.HelpButton.SetActive(true);
            }
        }

        protected override void InitStartUpdate()
        {
            Initialize();
        }

        /// <summary>
        /// Subclasses override this to set a list mode first and then call it. GetUIParts runs
        /// before RequestList, so the parts are gathered before the request goes out.
        /// </summary>
        public virtual void Initialize()
        {
            //プレハブ内のUIPartsを取得
            CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").
                GetComponent<CRivalFollowList>().GetUIParts();

            //リストのリクエスト
            CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").
            GetComponent<CRivalFollowList>().RequestList();
        }

        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// キャプション
        /// </summary>
        public override string Caption()
        {
            return CTrs.T(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 36/*"フォロー"*/));
        }

        /// <summary>
        /// MyPrefab
        /// </summary>
        /// <returns>取得する指定文字列</returns>
        public override string[] MyPrefabName()
        {
            return new string[] { "MenuPanel/Rival_FollowList" };
        }

        public virtual void OnClickBack()
        {
            if (CCLConnect.Instance.IsOnline == true)
            {
                return;     //ネット接続中であれば、ホームに戻るボタンは使えないよ！
            }
            // While a player's detail is shown, back only closes it and the section stays open.
            // Otherwise back returns to CSect_RivalMenu.
            if (CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().DetailView == true)
            {
                CHomeTown_PlayerPage.SimpleClose();
            }
            else
            {
                OnClickJumpSect("CSect_RivalMenu");
            }
        }

        public virtual void OnClickHome()
        {
            if (CCLConnect.Instance.IsOnline == true)
            {
                return;     //ネット接続中であれば、ホームに戻るボタンは使えないよ！
            }
            // Unlike back, home closes an open detail and still leaves, re-enabling the camera
            // before jumping to Sect_MainMenu.
            if (CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().DetailView == true)
            {
                CHomeTown_PlayerPage.SimpleClose();
            }
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            OnClickJumpSect(Sect_MainMenu);
        }

        protected override void CreateUIParts()
        {
            base.CreateUIParts();
        }
    }
}
