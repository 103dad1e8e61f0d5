/*
 * Sets up a menu section with six simple buttons that all jump to CSect_Dummy. Back and home both
 * return to Sect_MainMenu, and help opens CSect_Help. OnBind adds nothing beyond the base
 * behaviour.
 */
namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_Read")]
    public class CSect_Read : CSect_Base
    {

        protected override void GUITable()
        {
			m_pData = new CUIPartsData[]{
                new CUIPartsData(CTrs.T("リプレイ画面"),"SimpleButton","OnClickJumpSect","CSect_Dummy"),
                new CUIPartsData(CTrs.T("戦績表示画面"),"SimpleButton","OnClickJumpSect","CSect_Dummy"),
                new CUIPartsData(CTrs.T("アチーブメント画面"),"SimpleButton","OnClickJumpSect","CSect_Dummy"),
                new CUIPartsData(CTrs.T("カード図鑑"),"SimpleButton","OnClickJumpSect","CSect_Dummy"),
                new CUIPartsData(CTrs.T("スタッフロール"),"SimpleButton","OnClickJumpSect","CSect_Dummy"),
                new CUIPartsData(CTrs.T("プロローグ"),"SimpleButton","OnClickJumpSect","CSect_Dummy"),
                new CUIPartsData(CTrs.T("戻る"),"BackButton","OnClickJumpSect",Sect_MainMenu),
                new CUIPartsData(CTrs.T("ヘルプ"),"HelpButton","OnClickJumpSect","CSect_Help"),
                new CUIPartsData(CTrs.T("ホーム"),"HomeButton","OnClickJumpSect",Sect_MainMenu),
			};
        }
        public override void OnBind()
        {
            base.OnBind();
        }
        public override string Caption()
        {
            // The caption is not a literal. It is entry 16 of TextManager's HOMETOWN table, which
            // is then passed through CTrs.T like the literal captions in the sibling sections.
            string rTxt = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 16);
            return CTrs.T(rTxt);
        }
    }
}
