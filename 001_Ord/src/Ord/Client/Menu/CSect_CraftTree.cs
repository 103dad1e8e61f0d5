/*
 * Craft tree screen. Every header button is ignored while a return home is pending, while help
 * mode is on, or while the line performance count differs from the length of its coroutine list.
 * When allowed, each button forwards to CCraft. Update fetches CCraft on the first ready frame,
 * then watches its home flag and state to move to the main menu or the tree details.
 */
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Render;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_CraftTree")]
    public class CSect_CraftTree : CSect_Base
    {
        private CCraft m_cCraft = null;
        /// <summary>
        /// Set by the home button and reset in OnBind. OnSeparate runs the base separation only
        /// when it is true.
        /// </summary>
        private bool m_bBackHome = false;


        public override string Caption()
        {
            return CTrs.T(CCraft.s_sCraftHederName);
        }

        protected override void GUITable()
        {
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData ( CTrs.T("戻る"),    "BackButton",  "OnClickBackSelectTree"),
                new CUIPartsData(CTrs.T("ヘルプ"),     "HelpButton",  "OnClickHelp"), 
                new CUIPartsData(CTrs.T("ホーム"),     "HomeButton",  "OnClickBackHome"),
            };
        }

        public void OnClickBackHome()
        {
            // The last condition blocks input until m_iLinePerformanceNum equals the number of
            // entries in m_listCoLinePerformance.
            if (m_bBackHome ||m_cCraft.m_bBackHome || m_cCraft.m_bHelpMode || (m_cCraft.m_iLinePerformanceNum != m_cCraft.m_listCoLinePerformance.Count))
            {
                return;
            }

            m_bBackHome = true;
            m_cCraft.BackHome();
        }

        public void OnClickBackSelectTree()
        {
            if (m_bBackHome || m_cCraft.m_bBackHome || m_cCraft.m_bHelpMode || (m_cCraft.m_iLinePerformanceNum != m_cCraft.m_listCoLinePerformance.Count))
            {
                return;
            }
            // Unlike home, back jumps to CSect_Craft straight away instead of waiting for Update.
            m_cCraft.BackSelectTree();

            //戻る
            OnClickJumpSect( "CSect_Craft" );
        }

        public void OnClickHelp()
        {
            if (m_bBackHome || m_cCraft.m_bBackHome || m_cCraft.m_bHelpMode || (m_cCraft.m_iLinePerformanceNum != m_cCraft.m_listCoLinePerformance.Count))
            {
                return;
            }
            m_cCraft.CraftTreeHelp();

        }
        public override void Update()
        {
            base.Update();
            if (m_bIsReadyUpdate)
            {
                if (m_cCraft == null)
                {
                    // Fetched from the Craft panel, the second prefab. The score with id 93 is
                    // recorded on each fetch, and since OnSeparate clears m_cCraft that means once
                    // per visit.
                    m_cCraft = m_oMyPrefabs[1].GetComponent<CCraft>() as CCraft;
                    m_cCraft.CheckCraftTreeHeight();
                    m_cCraft.TutorialCheckTree();
                    CCLConnect.Instance.ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, 93, 1);
                }
                else if (m_cCraft.m_bBackHome)
                {
                    OnClickJumpSect( Sect_MainMenu );
                }
                else if (m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.TREEDETAIL)
                {
                    OnClickJumpSect( "CSect_CraftTreeDetails" );
                }
            }
        }
        public override string[] MyPrefabName()
        {
            return new string[]
            {
                "MenuPanel/Craft/UI_UnitCraft",
                "MenuPanel/Craft",
            };
        }

        public override void OnSeparate()
        {
            // The base separation is skipped unless going home. m_cCraft is always cleared so that
            // the next visit fetches it again.
            if (m_bBackHome)
            {
                base.OnSeparate();
            }
            m_cCraft = null;
        }
        public override void OnBind()
        {
            CMenuMan.Header.HomeButton.SetActive( true );
            CMenuMan.Header.HelpButton.SetActive( true );
            m_bBackHome = false;
            base.OnBind();
        }
    }
}
