/*
 * Lists the main menu as eight buttons, each jumping by name to a section, and hides the header
 * while the menu is shown.
 */
namespace Ord.Client.Menu
{
    /// <summary>
    /// メインメニューセクション
    /// </summary>
    [OrdMenuResist("CSect_MainMenu")]
    public class CSect_MainMenu : CSect_Base
    {
        /// <summary>
        /// GUI情報を初期化する
        /// </summary>
        protected override void GUITable(){
            // Each entry's fourth argument is the section name passed to OnClickJumpSect; the
            // first button, for example, goes to CSect_BattleMode.
            this.m_pData = new CUIPartsData[]{
                new CUIPartsData(CTrs.T("バトルモード"), "SimpleButton", "OnClickJumpSect", "CSect_BattleMode"),
                new CUIPartsData(CTrs.T("部隊編成"), "SimpleButton", "OnClickJumpSect", "CSect_DeckOrganize"),
                new CUIPartsData(CTrs.T("コミュニティ"), "SimpleButton", "OnClickJumpSect", "CSect_Community"),
                new CUIPartsData(CTrs.T("コンフィグ"), "SimpleButton", "OnClickJumpSect", "CSect_Config"),
                new CUIPartsData(CTrs.T("神の神殿"), "SimpleButton", "OnClickJumpSect","CSect_Shrine"),
                new CUIPartsData(CTrs.T("生産・育成"), "SimpleButton", "OnClickJumpSect", "CSect_Craft"),
                new CUIPartsData(CTrs.T("素材タンク"), "SimpleButton", "OnClickJumpSect", "CSect_Tank"),
                new CUIPartsData(CTrs.T("データ閲覧"), "SimpleButton", "OnClickJumpSect", "CSect_Read"),
            };
        }

        /// <summary>
        /// バインド時に実行
        /// </summary>
        public override void OnBind(){
            // The header is hidden before base.OnBind runs.
            CMenuMan.Header.RootObj.SetActive(false);
            base.OnBind();
        }

        /// <summary>
        /// 他セクションに遷移する時に実行
        /// </summary>
        public override void OnSeparate()
        {
            // The header comes back on leaving unless CMenuMan.StopPlaymode is set.
            if (CMenuMan.Instance.StopPlaymode == false)
            {
                CMenuMan.Header.RootObj.SetActive(true);
            }
            base.OnSeparate();
        }

        /// <summary>
        /// セクション名
        /// </summary>
        /// <returns></returns>
        public override string Caption(){
            return CTrs.T("メインメニュー");
        }
    }
}
