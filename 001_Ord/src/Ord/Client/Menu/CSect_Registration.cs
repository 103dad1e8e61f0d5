/*
 * Runs the user registration screen. OnBind saves a "Registration" relay point, hides the header
 * and arms a one-time fade-in. Each Update fetches the CRegistration component from the first
 * prefab object if it is not yet cached. Once that component raises m_bJump, the section jumps to
 * CSect_GameMain when the tutorial debug flag is on. Otherwise it saves a "GoHomeTown" relay point
 * and jumps to CSect_HomeTown. OnSeparate drops the cached component, so a later bind fetches it
 * again.
 */
using Ord.Common;
using Ord.Component;
using UnityEngine;

namespace Ord.Client.Menu
{
    /// <summary>
    /// Class: ユーザー登録画面メニュークラス
    /// <summary>
    [OrdStartUpResist("CSect_Registration", 2899)]
    [OrdMenuResist("CSect_Registration")]
    public class CSect_Registration : CSect_Base
    {
        /// <summary>
        /// ユーザー登録画面.
        /// </summary>
        public CRegistration Registration
        {
            get { return this.m_cRegistration; }
        }

        /// <summary>
        /// ユーザー登録画面.
        /// </summary>
        private CRegistration m_cRegistration;

        /// <summary>
        /// 最初のルーチンかのフラグ
        /// </summary>
        private bool m_bFirstRoop;

        /// <summary>
        /// MyPrefab
        /// </summary>
        /// <returns>取得する指定文字列</returns>
        public override string[] MyPrefabName()
        {
            return new string[] { "MenuPanel/Registration" };
        }

        public override void Update()
        {
            base.Update();

            // ユーザー登録画面を取得
            if (this.m_cRegistration == null)
            {
                // The component is looked up only while the cache is null. It must exist by the
                // time m_bJump is read just below.
                this.m_cRegistration = this.m_oMyPrefabs[0].GetComponent<CRegistration>();
            }

            // 移動クリックされたら移動する
            if (this.m_cRegistration.m_bJump)
            {
                if (CDebugParam.Instance.Tutorial.TutorialOn)
                {
                    OnClickJumpSect("CSect_GameMain");
                }
                else
                {
                    // The relay point is overwritten only on this path. The tutorial path keeps
                    // the "Registration" point that OnBind saved.
                    CLocalSaveData.SaveRelayPoint("GoHomeTown");
                    OnClickJumpSect("CSect_HomeTown");
                }
            }

            // 最初のルーチンだったのならフェードインをする
            if (this.m_bFirstRoop == true)
            {
                //ロード後のフェードイン
                CFadeManager.FadeIn(1.0f, null);
                // Cleared after the first frame, so the one-second fade-in runs once per bind.
                this.m_bFirstRoop = false;
            }
        }

        /// <summary>
        /// 生成直後
        /// </summary>
        public override void OnBind()
        {
            base.OnBind();
            // Arms the fade-in for the next Update rather than fading here.
            this.m_bFirstRoop = true;
            CLocalSaveData.SaveRelayPoint("Registration");
            // The header stays hidden for this whole screen, because nothing in this class turns
            // it back on.
            CMenuMan.Header.RootObj.SetActive(false);
        }

        /// <summary>
        /// 削除直前
        /// </summary>
        public override void OnSeparate()
        {
            this.m_cRegistration = null;
            base.OnSeparate();
        }

        /// <summary>
        /// キャプション
        /// </summary>
        public override string Caption()
        {
            return CTrs.T("ユーザー登録");
        }

    }
}
