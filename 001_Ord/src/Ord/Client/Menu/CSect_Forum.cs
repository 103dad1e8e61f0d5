/*
 * Forum section: its caption is a translated fixed title. Back leads to CSect_Community, help to
 * CSect_Help and home to the main menu, all through OnClickJumpSect.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Common;
using Ord.Client.Menu;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_Forum")]
    public class CSect_Forum : CSect_Base
    {
	    protected override void GUITable()
        {
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData ( CTrs.T("戻る"),    "BackButton",  "OnClickJumpSect","CSect_Community"),
                new CUIPartsData( CTrs.T("ヘルプ"),    "HelpButton",  "OnClickJumpSect", "CSect_Help" ), 
                new CUIPartsData( CTrs.T("ホーム"),   "HomeButton",  "OnClickJumpSect", Sect_MainMenu ),
            };
        }

        public override string Caption()
        {
            return CTrs.T("フォーラム");
        }
    }
}
