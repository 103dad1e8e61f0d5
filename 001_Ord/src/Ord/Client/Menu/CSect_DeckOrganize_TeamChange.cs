/*
 * Handles the team-change sub-section of the deck editor. All seven buttons and the back key call
 * ChangeTeam. ChangeTeam returns to CSect_DeckOrganize only when CDeckEdit.TeamChangeButtonTap
 * returns true.
 */
namespace Ord.Client.Menu
{
    using Ord.Client;

    [OrdMenuResist("CSect_DeckOrganize_TeamChange")]
    public class CSect_DeckOrganize_TeamChange : CSect_DeckOrganizeBase
    {
        public CDeckEdit m_cDeckEdit;

        public void ChangeTeam()
        {
            // When TeamChangeButtonTap returns false, the section stays open.
            if (m_cDeckEdit.TeamChangeButtonTap())
            {
                this.OnClickJumpSect("CSect_DeckOrganize");
            }
        }

        protected override void GUITable()
        {
            this.m_pData = new CSect_Base.CUIPartsData[] { 
                new CSect_Base.CUIPartsData(CTrs.T("部隊変更"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Graph/Team_Change/Label", "ChangeTeam"), new CSect_Base.CUIPartsData(CTrs.T("戻る"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_TeamChangeMode/Return_button", "ChangeTeam"), new CSect_Base.CUIPartsData(CTrs.T("部隊1"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_TeamChangeMode/TeamA_button", "ChangeTeam"), new CSect_Base.CUIPartsData(CTrs.T("部隊2"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_TeamChangeMode/TeamB_button", "ChangeTeam"), new CSect_Base.CUIPartsData(CTrs.T("部隊3"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_TeamChangeMode/TeamC_button", "ChangeTeam"), new CSect_Base.CUIPartsData(CTrs.T("部隊4"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_TeamChangeMode/TeamD_button", "ChangeTeam"), new CSect_Base.CUIPartsData(CTrs.T("部隊5"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_TeamChangeMode/TeamE_button", "ChangeTeam")
             };
        }

        public override void OnBind()
        {
            base.OnBind();
        }

        /// <summary>
        /// Has no body, so base.OnSeparate is skipped and the parent deck-editing state is kept.
        /// </summary>
        public override void OnSeparate()
        {
        }

        public override void Update()
        {
            base.Update();
            if (null == m_cDeckEdit)
            {
                m_cDeckEdit = m_oMyPrefabs[0].GetComponent<CDeckEdit>();
            }
            // The back key follows the same path as the team buttons, so it too returns only when
            // the tap succeeds.
            if (CBackButtonProcess.isPush)
            {
                this.ChangeTeam();
            }
        }
    }
}
