/*
 * Runs the growth unit selection screen on the MenuPanel/Prize prefab. Binding shows the header
 * with only the back button visible and points the header's help and back clicks at this section's
 * handlers. Separating closes the gacha select panel and removes those handlers again. Both back
 * handlers do nothing while CCLConnect reports a request in flight.
 */
using UnityEngine;
using Ord.Client.Render.UI;

namespace Ord.Client.Menu
{
    /// <summary>
    /// 育成ユニット選択画面
    /// </summary>
    [OrdMenuResist("CSect_GrowthUnitList")]
    public class CSect_GrowthUnitList : CSect_Base
    {
        /// <summary> UIルートトランスフォーム</summary>
        public Transform m_tUIRoot;
        /// <summary> 画面遷移先セクション名</summary>
        public string m_sJumpSectName;

        /// <summary>
        /// GUI情報を初期化する
        /// </summary>
        protected override void GUITable()
        {
            // Handler names are strings that match OnClickJumpSectBack and OnClickHelp below.
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData(CTrs.T("戻る"), "BackButton", "OnClickJumpSectBack"),
                new CUIPartsData(CTrs.T("ヘルプ"), "HelpButton","OnClickHelp"),
            };
        }

        /// <summary>バインド・セパレート済</summary>
        public override void OnBind()
        {
            base.OnBind();
            CMenuMan.Header.RootObj.SetActive(true);
            // Keeps the home town shown but locks camera movement while this screen is up.
            CMenuMan.Instance.SetHomeTown(true);
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(false);
            CMenuMan.Header.HelpButton.SetActive(false);
            CMenuMan.Header.HomeButton.SetActive(false);
            CMenuMan.Header.BackButton.SetActive(true);
            // EventDelegate.Set replaces each button's existing onClick list, so the header
            // buttons call only these handlers until OnSeparate removes them.
            EventDelegate.Set(CMenuMan.Header.HelpButton.GetComponent<UIButton>().onClick, OnClickHelp);
            EventDelegate.Set(CMenuMan.Header.BackButton.GetComponent<UIButton>().onClick, OnClickJumpSectBack);
        }

        /// <summary>バインド・セパレート済</summary>
        public override void OnSeparate()
        {
            CHomeTown_Prize.s_instance.m_cUIRoot.GachaSelect.Close();
            // The same handlers are removed so the shared header buttons stop calling into this
            // section after it leaves.
            EventDelegate.Remove(CMenuMan.Header.HelpButton.GetComponent<UIButton>().onClick, OnClickHelp);
            EventDelegate.Remove(CMenuMan.Header.BackButton.GetComponent<UIButton>().onClick, OnClickJumpSectBack);
            base.OnSeparate();
            FinalizeGrowthUnitList();
        }

        /// <summary>
        /// セクションのタイトル名を返す
        /// </summary>
        /// <returns>セクションのタイトル</returns>
        public override string Caption()
        {
            var contentBase = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 55);
            return CTrs.T(contentBase);
        }

        /// <summary>
        /// プレハブ名を指定する
        /// </summary>
        /// <returns></returns>
        public override string[] MyPrefabName()
        {
            return new string[] { "MenuPanel/Prize" };
        }

        /// <summary>
        /// InitStart
        /// </summary>
        protected override void InitStartUpdate()
        {
            base.InitStartUpdate();
            InitializePrizePage();
        }

        private void InitializePrizePage()
        {
        }

        /// <summary>
        /// Update
        /// </summary>
        public override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// 戻るボタン
        /// </summary>
        public void OnClickJumpSectBack()
        {
            // Ignored while a request is in flight.
            if (CCLConnect.Instance.IsOnline)
            {
                return;
            }
            FinalizeGrowthUnitList();
            // Sets m_bFromGrowthUnitList on the prize controller before the jump to
            // CSect_GachaSelect.
            CHomeTown_Prize.s_instance.m_bFromGrowthUnitList = true;
            OnClickJumpSect("CSect_GachaSelect");
        }

        /// <summary>
        /// 戻るボタン(ホームタウンに戻る)
        /// </summary>
        public void OnClickJumpSectBackHome(string sectName)
        {
            if (CCLConnect.Instance.IsOnline)
            {
                return;
            }
            this.m_sJumpSectName = "CSect_HomeTown";
            // GameObject.Find only finds active objects, so this needs an active "Hometown Root"
            // with a "3DUI_Hometown" child, or it throws.
            GameObject go = GameObject.Find("Hometown Root").transform.FindChild("3DUI_Hometown").gameObject;
            go.SetActive(true);
            CMenuMan.Header.RootObj.SetActive(false);
            // Undoes the header and camera locks from OnBind before leaving for the main menu; the
            // sectName argument is not read.
            CMenuMan.Instance.ViewController.SetCameraCanMoveFlag(true);
            FinalizeGrowthUnitList();
            base.OnClickJumpSect(CSect_Base.Sect_MainMenu);
        }

        /// <summary>
        /// 後始末
        /// </summary>
        private void FinalizeGrowthUnitList()
        {
        }

        /// <summary>
        /// ヘルプボタンを押した時
        /// </summary>
        public void OnClickHelp()
        {
            // Starts the tutorial state machine named PrizeHelp2.
            CTutorial.Instance.StartPlaymakerFSM("PrizeHelp2");
        }

        protected override void CreateUIParts()
        {
            base.CreateUIParts();
        }
    }
}
