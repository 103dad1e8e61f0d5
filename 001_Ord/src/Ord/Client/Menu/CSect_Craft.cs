/*
 * Unit craft screen, built from the UnitCraft UI and the Craft panel. Each header button first
 * checks that no exit is pending and that the CCraft component is not in help mode, then hands the
 * request to CCraft. Update fetches CCraft from the second prefab on the first ready frame. After
 * that it polls CCraft's flags and state every frame to decide which section to jump to. OnBind
 * also reports tutorial progress 60.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Menu;
using Ord.Client.Common;
using Ord.Client.Render;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_Craft")]
    public class CSect_Craft : CSect_Base
    {
        private CCraft m_cCraft = null;
        /// <summary>
        /// Set by home or back so that a second press is ignored. Reset in OnBind.
        /// </summary>
        private bool m_bBackHome = false;
        public override string Caption()
        {
            string sText = TextManager.Instance.GetText( eTEXT.HOMETOWN, 27 );
            return CTrs.T( sText );
        }


        protected override void GUITable()
        {
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData ( CTrs.T("戻る"),    "BackButton",  "OnClickReturn"),
                new CUIPartsData(CTrs.T("ヘルプ"),     "HelpButton",  "OnClickHelp"), 
                new CUIPartsData(CTrs.T("ホーム"),     "HomeButton",  "OnClickBackHome"),
            };
        }
        
        public void OnClickBackHome()
        {
            // Assumes m_cCraft has already been fetched by Update; the press is ignored while an
            // exit is pending or help is shown.
            if (m_bBackHome || m_cCraft.m_bHelpMode)
            {
                return;
            }
            m_bBackHome = true;
            m_cCraft.BackHome();
        }
        
        public void OnClickReturn()
        {
            if (m_bBackHome || m_cCraft.m_bHelpMode)
            {
                return;
            }
            m_bBackHome = true;
            // Back sets the same flag as home, so OnSeparate also runs the base separation when
            // leaving to the select screen.
            m_cCraft.BackSelectMode();
        }
        public void OnClickHelp()
        {
            if (m_bBackHome || m_cCraft.m_bHelpMode)
            {
                return;
            }
            // Help does not set m_bBackHome, so it can be pressed again after help mode ends.
            m_cCraft.CraftTreeChoiceHelp();

        }

        public override string[] MyPrefabName()
        {
            return new string[]
            {
                "MenuPanel/Craft/UI_UnitCraft",
                "MenuPanel/Craft",
            };
        }

        public override void OnBind()
        {
            CMenuMan.Header.HomeButton.SetActive( true );
            m_bBackHome = false;
            base.OnBind();
            // Cleared after base.OnBind so that Update fetches and initialises the component again
            // on each visit.
            m_cCraft = null;
            CCLConnect.Instance.ConnectTutorialProgressUpdate(60);

        }

        public override void OnSeparate()
        {
            // The base separation runs only when this section or CCraft has requested going home.
            // When the section is left in any other way, the base OnSeparate is not called.
            if ((m_bBackHome) || (m_cCraft.m_bBackHome))
            {
                base.OnSeparate();
            }
        }

        public override void Update()
        {
            base.Update();
            if (m_bIsReadyUpdate)
            {
                if (m_cCraft == null)
                {
                    // The Craft panel is the second entry in MyPrefabName, hence index 1.
                    m_cCraft = m_oMyPrefabs[1].GetComponent<CCraft>() as CCraft;
                    m_cCraft.InitUnitCraftDisplay();
                }
                else
                {
                    // These checks are independent, so more than one jump can be requested in the
                    // same frame when several conditions hold.
                    if (m_cCraft.m_bBackHome)
                    {
                    OnClickJumpSect( Sect_MainMenu );
                    }
                    if (m_cCraft.m_bBackSelectMode)
                    {
                        OnClickJumpSect( "CSect_CraftSelect" );
                    }
                    if(m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.TREE)
                    {
                        OnClickJumpSect( "CSect_CraftTree" );
                    }
                }
            }
        }    
    }
} // end of namespace
