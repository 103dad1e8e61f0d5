/*
 * Handles the sort sub-section of the deck editor, opened from CSect_DeckOrganize. Every sort-mode
 * button and the back key call Sort. Sort calls CDeckEdit.SortButtonTap and then always jumps back
 * to CSect_DeckOrganize.
 */
namespace Ord.Client.Menu
{
    using Ord.Client;
    using System;

    [OrdMenuResist("CSect_DeckOrganize_Sort")]
    public class CSect_DeckOrganize_Sort : CSect_DeckOrganizeBase
    {
        public CDeckEdit m_cDeckEdit;

        protected override void GUITable()
        {
            // Every button, including the return button, uses the same Sort handler. Which sort
            // applies is decided inside CDeckEdit.SortButtonTap.
            this.m_pData = new CSect_Base.CUIPartsData[] { 
                new CSect_Base.CUIPartsData(CTrs.T("ソート"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/BoxArea_Sprite/Sort_Button", "Sort"), new CSect_Base.CUIPartsData(CTrs.T("戻る"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_sort_mode/Return_button", "Sort"), new CSect_Base.CUIPartsData(CTrs.T("入手"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_sort_mode/Acquisition_button", "Sort"), new CSect_Base.CUIPartsData(CTrs.T("タイプ"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_sort_mode/Type_button", "Sort"), new CSect_Base.CUIPartsData(CTrs.T("育成度"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_sort_mode/Upbringing_button", "Sort"), new CSect_Base.CUIPartsData(CTrs.T("レア"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_sort_mode/Rare_button", "Sort"), new CSect_Base.CUIPartsData(CTrs.T("高コスト"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_sort_mode/High_cost_button", "Sort"), new CSect_Base.CUIPartsData(CTrs.T("低コスト"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_sort_mode/Low_cost_button", "Sort"), new CSect_Base.CUIPartsData(CTrs.T("攻撃力"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_sort_mode/Attack_point_button", "Sort"), new CSect_Base.CUIPartsData(CTrs.T("HP"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_sort_mode/HP_button", "Sort")
             };
        }

        public override void OnBind()
        {
            base.OnBind();
        }

        /// <summary>
        /// Has no body, so base.OnSeparate does not run when leaving; the parent section keeps its
        /// state.
        /// </summary>
        public override void OnSeparate()
        {
        }

        /// <summary>
        /// Jumps back whatever SortButtonTap returns, unlike the parent's Sort, which checks the
        /// result.
        /// </summary>
        public void Sort()
        {
            m_cDeckEdit.SortButtonTap();
            this.OnClickJumpSect("CSect_DeckOrganize");
        }

        public override void Update()
        {
            base.Update();
            if (null == m_cDeckEdit)
            {
                m_cDeckEdit = m_oMyPrefabs[0].GetComponent<CDeckEdit>();
            }
            // The back key is treated like a sort-button press and leads back to the parent
            // section.
            if (CBackButtonProcess.isPush)
            {
                this.Sort();
            }
        }
    }
}
