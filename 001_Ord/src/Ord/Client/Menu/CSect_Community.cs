/*
 * Community section: its caption is a translated fixed title. All three header buttons go through
 * OnClickJumpSect, with back and home leading to the main menu and help to CSect_Help.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Render;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_Community")]
	public class CSect_Community : CSect_Base
	{
	    protected override void GUITable()
        {
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData ( CTrs.T("戻る"),    "BackButton",  "OnClickJumpSect", Sect_MainMenu),
                new CUIPartsData( CTrs.T("ヘルプ"),    "HelpButton",  "OnClickJumpSect","CSect_Help" ), 
                new CUIPartsData( CTrs.T("ホーム"),   "HomeButton",  "OnClickJumpSect", Sect_MainMenu ),
            };
        }

        public override string Caption()
        {
            return CTrs.T("コミュニティ");
        }
	}
}
