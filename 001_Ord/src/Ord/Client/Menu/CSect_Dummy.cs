/*
 * Binds a placeholder menu section whose only button, labelled "back", returns to the previous
 * section.
 */
namespace Ord.Client.Menu
{

    [OrdMenuResist("CSect_Dummy")]
    public class CSect_Dummy : CSect_Base
    {
        public override string Caption()
        {
            return CTrs.T("ダミー");
        }

        protected override void GUITable()
        {
            this.m_pData = new CSect_Base.CUIPartsData[] { new CSect_Base.CUIPartsData(CTrs.T("戻る"), "SimpleButton", "OnClickJumpPrev") };
        }
    }
}
