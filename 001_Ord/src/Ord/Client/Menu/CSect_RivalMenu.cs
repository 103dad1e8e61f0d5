/*
 * Runs the top menu of the rival feature. Three sprite buttons jump to the follow list, the
 * follower list and the player search, each followed by a click sound. Help starts the
 * "RivalMenuHelp" tutorial FSM and back returns to Sect_MainMenu. OnBind sets the same home-town
 * and camera-lock state as the list sections, but hides the home button and fades in over 0.2
 * seconds. OnSeparate unlocks the camera and shows both header buttons again.
 */
namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_RivalMenu")]
    public class CSect_RivalMenu : CSect_Base
    {
        protected override void GUITable()
        {
            // The three sprite entries give full object paths inside the loaded "MenuPanel/Rival"
            // prefabs instead of the generic header button names. They also call this class's
            // handlers instead of OnClickJumpSect.
            m_pData = new CUIPartsData[]
			{
                new CUIPartsData( CTrs.T("フォロー"),                   "MenuPanel/Rival/UI_RivalMenu/FollowList_Sprite",       "OnFollowList",    null),
                new CUIPartsData( CTrs.T("フォロワー"),                 "MenuPanel/Rival/UI_RivalMenu/FollowerList_Sprite",     "OnFollowerList",  null),
                new CUIPartsData( CTrs.T("プレイヤー検索"),             "MenuPanel/Rival/UI_RivalMenu/PlayerSearch_Sprite",     "OnPlayerSearch",  null),
                
                new CUIPartsData( CTrs.T("ヘルプ"),         "HelpButton",     "OnClickHelp",     null),
                new CUIPartsData( CTrs.T("戻る"),           "BackButton",     "OnClickBack",     null)
			};
        }

        public void OnFollowList()
        {
            // The jump is requested first and the click sound is played in the same call, so the
            // sound is heard as the section changes.
            OnClickJumpSect("CSect_RivalFollow");                            //ジャンプ
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
        }
        public void OnFollowerList()
        {
            OnClickJumpSect("CSect_RivalFollower");                          //ジャンプ
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
        }
        public void OnBlackList()
        {
        }
        public void OnPlayerSearch()
        {
            OnClickJumpSect("CSect_PlayerSearch");                          //ジャンプ
            Ord.Client.Sound.CSoundMan.Play("SE_c_0002");
        }


        public override void OnBind()
        {
            base.OnBind();
            CHomeTown.s_bNoFade = true;
            CMenuMan.Instance.SetHomeTown(true);                            //ホームタウンからの呼び出し
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);   //カメラ動作はない
            // Unlike the list sections, the home button is hidden here, and back is the only way
            // out besides help.
            CMenuMan.Header.HomeButton.SetActive(false);                    //ヘッダー消す
            CMenuMan.Header.HelpButton.SetActive(true);
            // This fade-in runs on every bind. CSect_RivalList.OnBind has no fade of its own.
            CFadeManager.FadeIn(0.2f, null);
        }

        protected override void InitStartUpdate()
        {
            base.InitStartUpdate();
        }

        public override void OnSeparate()
        {
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            base.OnSeparate();

            // Both header buttons are restored with null checks, whatever OnBind left them as.
            if (CMenuMan.Header.HomeButton != null)
            {
                CMenuMan.Header.HomeButton.SetActive(true);
            }
            if (CMenuMan.Header.HelpButton != null)
            {
                CMenuMan.Header.HelpButton.SetActive(true);
            }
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
            return CTrs.T(Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 35/*"フォロー・フォロワー"*/));
        }

        /// <summary>
        /// MyPrefab
        /// </summary>
        /// <returns>取得する指定文字列</returns>
        public override string[] MyPrefabName()
        {
            // Returns both the rival panel and its menu child. The sprite paths in the GUI table
            // lie under the second entry.
            return new string[] { "MenuPanel/Rival", "MenuPanel/Rival/UI_RivalMenu" };
        }

        public void OnClickBack()
        {
            // Back leaves directly for the main menu. Unlike the list sections, there is no online
            // check here.
            OnClickJumpSect(Sect_MainMenu);
        }

        protected override void CreateUIParts()
        {
            base.CreateUIParts();
            PartsOff();
        }

        private void PartsOff()
        {
        }

        // ヘルプボタンが押されたら呼ばれる
        public void OnClickHelp()
        {
            // The help sequence is run by CTutorial under the name "RivalMenuHelp".
            CTutorial.Instance.StartPlaymakerFSM("RivalMenuHelp", null, true, true);
        }


    }
}
