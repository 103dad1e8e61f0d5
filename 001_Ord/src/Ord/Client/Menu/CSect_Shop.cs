/*
 * Sets up the shop section with the three standard header buttons. Back goes to CSect_Shrine, help
 * to CSect_Help and home to Sect_MainMenu, all through OnClickJumpSect.
 */
namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_Shop")]
    public class CSect_Shop : CSect_Base
    {
        public CSect_Shop()
            : base()
        {
        }

        protected override void GUITable()
        {
            m_pData = new CUIPartsData[]{
                new CUIPartsData(CTrs.T("戻る"),"BackButton","OnClickJumpSect","CSect_Shrine"),
                new CUIPartsData(CTrs.T("ヘルプ"),"HelpButton","OnClickJumpSect","CSect_Help"),
                new CUIPartsData(CTrs.T("ホーム"),"HomeButton","OnClickJumpSect",Sect_MainMenu),
            };

        }

        public override string Caption()
        {
            return CTrs.T("課金ショップ");
        }

    }
}
