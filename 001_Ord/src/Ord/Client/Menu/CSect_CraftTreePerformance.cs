/*
 * Plays the craft performance. The header is hidden on bind and the UnitCraft UI is deactivated on
 * the first ready frame. When CCraft's state returns to TREE, the UI is reactivated and the
 * section jumps to CSect_CraftTreeDetails, whose Update moves on to CSect_CraftTree if the state
 * is still TREE.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Render;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_CraftTreePerformance")]
    public class CSect_CraftTreePerformance : CSect_Base
    {
        private CCraft m_cCraft = null;
        public override void Update()
        {
            base.Update();
            if (m_bIsReadyUpdate)
            {
                if (m_cCraft == null)
                {
                    // The first prefab is UI_UnitCraft. It stays hidden until the performance
                    // ends.
                    m_oMyPrefabs[0].SetActive(false);
                    m_cCraft = m_oMyPrefabs[1].GetComponent<CCraft>() as CCraft;
                }
                else
                {
                    if (m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.TREE)
                    {
                        m_oMyPrefabs[0].SetActive(true);
                        //戻る
                        OnClickJumpSect( "CSect_CraftTreeDetails" );
                    }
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
            m_cCraft = null;
            // The header is restored only if CMenuMan still exists; the base OnSeparate is not
            // called.
            if ( CMenuMan.Instance != null )
            {
                CMenuMan.Header.RootObj.SetActive( true );
            }
        }
        public override void OnBind()
        {
            CMenuMan.Header.RootObj.SetActive( false );
            base.OnBind();
        }
    }
}
