/*
 * Runs a hub section with three simple buttons that jump to the shop, notice and message box
 * sections, each of whose back buttons returns here. Back and home both go to Sect_MainMenu, and
 * help goes to CSect_Help.
 */
namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_Shrine")]
    public class CSect_Shrine : CSect_Base
    {
        public CSect_Shrine()
            : base()
        {
        }

        protected override void GUITable()
        {
            m_pData = new CUIPartsData[]{
                new CUIPartsData(CTrs.T("課金"),"SimpleButton","OnClickJumpSect","CSect_Shop"),
                new CUIPartsData(CTrs.T("お知らせ"),"SimpleButton","OnClickJumpSect","CSect_Notice"),
                new CUIPartsData(CTrs.T("メッセージＢｏｘ"),"SimpleButton","OnClickJumpSect","CSect_MessageBox"),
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
            // The caption is HOMETOWN text entry 9, passed through CTrs.T like the literal
            // captions.
            string rTxt = Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.HOMETOWN, 9);
            return CTrs.T(rTxt);
        }
    }
}
