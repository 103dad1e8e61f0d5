/*
 * Sets up a menu section whose three header buttons all go through OnClickJumpSect: back goes to
 * CSect_Shrine, help to CSect_Help and home to the Sect_MainMenu target. Caption returns its
 * translated title.
 */
namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_MessageBox")]
    public class CSect_MessageBox : CSect_Base
    {
        public CSect_MessageBox()
            : base()
        {
        }

        protected override void GUITable()
        {
            m_pData = new CUIPartsData[]{
                new CUIPartsData( CTrs.T("戻る"),"BackButton","OnClickJumpSect","CSect_Shrine"),
                new CUIPartsData( CTrs.T("ヘルプ"),"HelpButton","OnClickJumpSect","CSect_Help"),
                new CUIPartsData( CTrs.T("ホーム"),"HomeButton","OnClickJumpSect",Sect_MainMenu),
            };

        }
        public override string Caption()
        {
            return CTrs.T("メッセージＢｏｘ");
        }
    }
}
