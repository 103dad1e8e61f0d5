/*
 * Sets up a menu section with the same three header buttons as the shrine's other sub-screens:
 * back to CSect_Shrine, help to CSect_Help and home to Sect_MainMenu, each through
 * OnClickJumpSect. Caption returns its translated title.
 */
namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_Notice")]
    public class CSect_Notice : CSect_Base
    {
        public CSect_Notice()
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
            return CTrs.T("お知らせ画面");
        }
    }
}
