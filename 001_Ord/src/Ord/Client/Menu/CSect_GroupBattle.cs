/*
 * Drives the group battle room. While updates are enabled, every frame passes the listener's
 * member list and its blue and red team lists to CGroupPlayMode. The sortie button stops those
 * updates and starts group matching, and the back button sends a request to leave the group.
 */
using Ord.Client.Menu;
using Ord.Client.Render.UI;
using Ord.Client.Sound;
using Ord.Common;
using Ord.Client.PlayerData;
using UnityEngine;

namespace Ord.Client.Menu
{
    /// <summary> 特殊任務対戦セクション </summary>
    [OrdMenuResist("CSect_GroupBattle")]
    public class CSect_GroupBattle : CSect_GroupPlayBase
    {
        /// <summary> 更新して良いか </summary>
        private bool m_isUpdateOK;

        /// <summary>
        /// GUI情報を初期化する
        /// </summary>
        protected override void GUITable()
        {
            // The third argument of each entry is a handler name as a string, matching
            // OutGroupRoom and OnClickSortieButton below.
            this.m_pData = new CUIPartsData[]
            {
                new CUIPartsData(CTrs.T("戻る"), "BackButton", "OutGroupRoom"),
                new CUIPartsData(CTrs.T("出撃"), "MenuPanel/GroupPlayMode/UI_GroupPlayMode/RoomGroupBattle/BattleStartButton", "OnClickSortieButton")
            };
        }

        /// <summary>
        /// プレハブ名を指定する
        /// </summary>
        /// <returns>プレハブ名</returns>
        public override string[] MyPrefabName()
        {
            return new string[] { "MenuPanel/GroupPlayMode/UI_GroupPlayMode", "MenuPanel/GroupPlayMode/UI_GroupPlayMode/RoomGroupBattle", "MenuPanel/GroupPlayMode" };
        }

        /// <summary>
        /// セクションのタイトル名を返す
        /// </summary>
        /// <returns>セクションのタイトル</returns>
        public override string Caption()
        {
            string contentBase = TextManager.Instance.GetText(eTEXT.HOMETOWN, 47);
            return CTrs.T(contentBase);
        }

        /// <summary>バインド・セパレート済</summary>
        public override void OnBind()
        {
            base.OnBind();
            // Copies the static leader flag from CSect_GroupPlayBase into the play mode before
            // Update starts pushing lists.
            CGroupPlayMode.Instance.GroupReader = CSect_GroupPlayBase.m_isGroupReader;
            CMenuMan.Header.ButtonEnable = true;
            CMenuMan.Header.HomeButton.SetActive(false);
            CMenuMan.BackBlack = true;
            // Enabled last, so Update pushes room data only after the header and the leader flag
            // are set.
            this.m_isUpdateOK = true;
        }

        /// <summary>バインド・セパレート済</summary>
        public override void OnSeparate()
        {
            base.OnSeparate();
            CMenuMan.Header.HomeButton.SetActive(true);
            CMenuMan.BackBlack = false;
        }

        /// <summary>
        /// 特殊任務待機ルームの情報を更新します
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (this.m_isUpdateOK)
            {
                // Runs every frame while enabled and passes the listener's lists as they currently
                // stand.
                CGroupPlayMode.Instance.GroupBattleUpdate(CCLConnect.Listener.GroupMemberList,
                                                          CCLConnect.Listener.GroupListBlue, 
                                                          CCLConnect.Listener.GroupListRed);
            }
        }

        /// <summary>
        /// 出撃ボタンをクリックしたときのイベント
        /// </summary>
        public void OnClickSortieButton()
        {
            CLogMan.Log("OnClickSortieButton:CSect_GroupPlay", eLOGCOLOR.r);
            // Updates stop before matching begins and stay off until the next OnBind sets the flag
            // again.
            this.m_isUpdateOK = false;
            CSoundMan.Play("SE_c_0002");
            CCLConnect.Instance.DoGroupMatching();
        }

        /// <summary>
        /// 特殊任務ルームを出ます
        /// </summary>
        public void OutGroupRoom()
        {
            // Only sends the leave request; this method does not change the section itself.
            CCLConnect.Instance.LeaveGroup();
        }
    }
}
