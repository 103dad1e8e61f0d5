/*
 * Drives the group waiting room. While updates are enabled, every frame passes the listener's
 * group member list to CGroupPlayMode.GroupUpdate. Its only GUI entry is a back button that sends
 * a leave request. The sortie handler stops the updates and starts group matching, as the battle
 * room's does.
 */
using Ord.Client.Menu;
using Ord.Client.Render.UI;
using Ord.Client.Sound;
using Ord.Common;
using UnityEngine;

namespace Ord.Client.Menu
{
    /// <summary> 特殊任務待機ルームセクション </summary>
    [OrdMenuResist("CSect_GroupWaitingRoom")]
    public class CSect_GroupWaitingRoom : CSect_GroupPlayBase
    {
        /// <summary> 更新して良いか </summary>
        private bool m_isUpdateOK;

        /// <summary>
        /// GUI情報を初期化する
        /// </summary>
        protected override void GUITable()
        {
            // A single back button, wired by name to OutGroupRoom.
            this.m_pData = new CUIPartsData[]
            {
                new CUIPartsData(CTrs.T("戻る"), "BackButton", "OutGroupRoom")
            };
        }

        /// <summary>
        /// プレハブ名を指定する
        /// </summary>
        /// <returns>プレハブ名</returns>
        public override string[] MyPrefabName()
        {
            return new string[] { "MenuPanel/GroupPlayMode/UI_GroupPlayMode", "MenuPanel/GroupPlayMode/UI_GroupPlayMode/RoomCreating", "MenuPanel/GroupPlayMode" };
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
            // Copies the static leader flag into the play mode before the first Update.
            CGroupPlayMode.Instance.GroupReader = CSect_GroupPlayBase.m_isGroupReader;
            CMenuMan.Header.ButtonEnable = true;
            CMenuMan.Header.HomeButton.SetActive(false);
            CMenuMan.BackBlack = true;
            // Set last so per-frame updates begin only once binding is complete.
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
                // Only the member list is passed here, unlike the battle room, which also passes
                // both team lists.
                CGroupPlayMode.Instance.GroupUpdate(CCLConnect.Listener.GroupMemberList);
            }
        }

        /// <summary>
        /// 出撃ボタンをクリックしたときのイベント
        /// </summary>
        public void OnClickSortieButton()
        {
            CLogMan.Log("OnClickSortieButton:CSect_GroupPlay", eLOGCOLOR.r);
            // Updates stay off after this until the next OnBind.
            this.m_isUpdateOK = false;
            CSoundMan.Play("SE_c_0002");
            CCLConnect.Instance.DoGroupMatching();
        }

        /// <summary>
        /// 特殊任務ルームを出ます
        /// </summary>
        public void OutGroupRoom()
        {
            CCLConnect.Instance.LeaveGroup();
        }
    }
}
