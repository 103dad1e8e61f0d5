/*
 * Handles the training setup sub-section of the deck editor, where the NPC level and mana mode are
 * chosen before a practice battle. While the section is bound, CDeckEdit.m_bActionFlg is set and
 * every drag item's collider is off, so the parent's guarded handlers and dragging stay blocked.
 * Update watches CDeckEdit.m_bGoTraining and jumps to CSect_BattleWorld. m_bTraining records that
 * jump so OnSeparate runs the base teardown only in that case.
 */
namespace Ord.Client.Menu
{
    using Ord.Client;
    using Ord.Client.Render;
    using Ord.Client.Render.UI.SystemPanel;
    using UnityEngine;

    [OrdMenuResist("CSect_DeckOrganize_Training")]
    public class CSect_DeckOrganize_Training : CSect_DeckOrganizeBase
    {
        public CDeckEdit m_cDeckEdit;
        /// <summary>
        /// Set only when leaving for the battle. It decides whether OnSeparate calls
        /// base.OnSeparate.
        /// </summary>
        private bool m_bTraining;

        public void LevelChange()
        {
            m_cDeckEdit.LevelChange();
        }

        public void ManaChange()
        {
            m_cDeckEdit.ManaChange();
        }

        /// <summary>
        /// Lists three scene paths for this section. Update takes CDeckEdit from the second prefab
        /// entry.
        /// </summary>
        public override string[] MyPrefabName()
        {
            return new string[] { "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit", "MenuPanel/DeckEdit/DeckArea", "MenuPanel/DeckEdit/UI_DeckEdit/UI_Training" };
        }

        public void GoTraining()
        {
            m_cDeckEdit.GoTraining();
            // Applies the render option settings right after the training start request.
            CRenderManager.SetOptionSetting();
        }

        protected override void GUITable()
        {
            this.m_pData = new CSect_Base.CUIPartsData[] { 
                new CSect_Base.CUIPartsData(CTrs.T("戻る"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Training/Return_button", "Return"), new CSect_Base.CUIPartsData(CTrs.T("NPCLevel1"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Training/NPCLevel1", "LevelChange"), new CSect_Base.CUIPartsData(CTrs.T("NPCLevel2"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Training/NPCLevel2", "LevelChange"), new CSect_Base.CUIPartsData(CTrs.T("NPCLevel3"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Training/NPCLevel3", "LevelChange"), new CSect_Base.CUIPartsData(CTrs.T("マナデフォルト"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Training/ManaDefault", "ManaChange"), new CSect_Base.CUIPartsData(CTrs.T("マナ無制限"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Training/ManaLimitless", "ManaChange"), new CSect_Base.CUIPartsData(CTrs.T("練習バトル"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Training/GoBattle", "GoTraining")
             };
        }

        public override void OnBind()
        {
            base.OnBind();
            // Raising the shared action flag makes the parent section's guarded handlers return
            // early until OnSeparate clears it.
            CDeckEdit.m_bActionFlg = true;
            this.m_bTraining = false;
            foreach (CDeckEditDragDropItem item in CDeckEditDragDropItem.s_dtAll.Values)
            {
                item.GetComponent<Collider>().enabled = false;
            }
        }

        public override void OnSeparate()
        {
            // Hides the third prefab and undoes what OnBind did, so dragging works again in the
            // parent section.
            m_oMyPrefabs[2].SetActive(false);
            CDeckEdit.m_bActionFlg = false;
            foreach (CDeckEditDragDropItem item in CDeckEditDragDropItem.s_dtAll.Values)
            {
                item.GetComponent<Collider>().enabled = true;
            }
            if (m_bTraining)
            {
                base.OnSeparate();
            }
        }

        public void Return()
        {
            m_cDeckEdit.TrainingReturn();
        }

        public override void Update()
        {
            base.Update();
            // Here the component comes from m_oMyPrefabs[1], not index 0 as in the sibling
            // sections.
            if (null == m_cDeckEdit)
            {
                m_cDeckEdit = m_oMyPrefabs[1].GetComponent<CDeckEdit>();
            }
            else if (m_cDeckEdit.m_bGoTraining)
            {
                m_bTraining = true;
                CLoadingScreen.Instance.SetOpekoAdvice(false, true);
                this.OnClickJumpSect("CSect_BattleWorld");
            }
            // The back key counts only while the header back button is active in the hierarchy.
            if (CBackButtonProcess.isPush && CMenuMan.Header.BackButton.activeInHierarchy)
            {
                this.Return();
            }
        }
    }
}
