/*
 * Detail view of one craft tree entry. Its buttons switch the info page, make the unit, buy an
 * energy bottle or return. Every action is refused while CCLConnect is online, while CCraft is
 * connecting or while the web API is busy. The return buttons do not jump themselves: they ask
 * CCraft to go back, and Update jumps when CCraft's state changes. Making a unit leads to the
 * performance section in the same way.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Client.Render.UI.MenuParts;

namespace Ord.Client.Menu
{
    [OrdMenuResist("CSect_CraftTreeDetails")]
    public class CSect_CraftTreeDetails : CSect_Base
    {
        private CCraft m_cCraft = null;

        public override string Caption()
        {
            return CTrs.T(CCraft.s_sCraftHederName);
        }

        protected override void GUITable()
        {
            // Back, home and the grey overlay all call OnClickReturn, so home here leads back to
            // the tree, not to the main menu.
            m_pData = new CUIPartsData[]
            {
                new CUIPartsData ( CTrs.T("戻る"),    "BackButton",  "OnClickReturn"),
                new CUIPartsData(CTrs.T("ホーム"),     "HomeButton",  "OnClickReturn"),
                new CUIPartsData(CTrs.T("詳細切り替え"), "MenuPanel/Craft/UI_UnitCraft/UI_Unit_details2/Details",   "ChangeInfo"),
                new CUIPartsData(CTrs.T("戻る"),        "MenuPanel/Craft/UI_UnitCraft/UI_Unit_details2/gray",  "OnClickReturn"),
                new CUIPartsData(CTrs.T("作成"), "MenuPanel/Craft/UI_UnitCraft/UI_Unit_details2/Material/Dismantling",   "MakeUnit"),
                new CUIPartsData(CTrs.T("ボトル購入"), "MenuPanel/Craft/UI_UnitCraft/UI_Unit_details2/Material/Energy_Bottle",   "BuyBottle"),
                
            };
        }


        public void BuyBottle()
        {
            // Same busy guard as the other handlers: online, CCraft connecting or web API
            // connecting.
            if (CCLConnect.Instance.IsOnline || m_cCraft.m_bConnect || CWebAPIAccess.Instance.bConnecting)
            {
                return;
            }
            m_cCraft.PurchaseEnergyBottle();
        }
        public void MakeUnit()
        {
            if (CCLConnect.Instance.IsOnline || m_cCraft.m_bConnect || CWebAPIAccess.Instance.bConnecting)
            {
                return;
            }
            m_cCraft.MakeUnit();
        }
        public void OnClickReturn()
        {
            if (CCLConnect.Instance.IsOnline || m_cCraft.m_bConnect || CWebAPIAccess.Instance.bConnecting)
            {
                return;
            }
            // Sets CCraft back toward the tree and closes the purchase options; the section jump
            // follows in Update once the state becomes TREE.
            m_cCraft.BackTree();
            CUIBuyOption.Instance.Close();
        }

        public void ChangeInfo()
        {
            if (CCLConnect.Instance.IsOnline || m_cCraft.m_bConnect || CWebAPIAccess.Instance.bConnecting)
            {
                return;
            }
            m_cCraft.DetailInfoChange();
        }

        public override void Update()
        {
            base.Update();
            if (m_bIsReadyUpdate)
            {
                if (m_cCraft == null)
                {
                    // Fetched on the first ready frame. The tutorial icon check receives the unit
                    // number being made, and the make button is then updated.
                    m_cCraft = m_oMyPrefabs[1].GetComponent<CCraft>() as CCraft;
                    CTutorial.Instance.CheckIconCraftMake(m_cCraft.m_MakeUnitNo);
                    m_cCraft.ChangeMakeUnitButton();
                }
                else
                {
                    // TREE returns to the tree section, and MAKEPERFORMANCE opens the performance
                    // section. Any other state keeps this section open.
                    if (m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.TREE)
                    {
                        //戻る
                        OnClickJumpSect( "CSect_CraftTree" );
                    }
                    else if (m_cCraft.m_eCraftState == CCraft.eCRAFTSTATE.MAKEPERFORMANCE)
                    {
                        OnClickJumpSect( "CSect_CraftTreePerformance" );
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
            // プレハブを初期化する。
            m_cCraft = null;

            if ( CMenuMan.Header.HelpButton != null )
            {
                CMenuMan.Header.RootObj.gameObject.SetActive( true );
                CMenuMan.Header.HelpButton.SetActive( true );
            }
        }
        public override void OnBind()
        {
            base.OnBind();
            // The help button is hidden while the details are shown and restored in OnSeparate;
            // both steps are skipped when it is null.
            if ( CMenuMan.Header.HelpButton != null )
            {
                CMenuMan.Header.RootObj.gameObject.SetActive( true );
                CMenuMan.Header.HelpButton.SetActive( false );
            }

        }

    }
}
