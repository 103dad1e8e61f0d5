/*
 * Handles the main deck-editing menu section, forwarding button presses to the scene's CDeckEdit
 * component. Most handlers do nothing while an action is running, a unit is being dragged or a
 * fade is in progress. Sort, TeamChange and Training set m_bChild before jumping to their
 * sub-sections, so OnSeparate keeps the CDeckEdit reference and header state for the return.
 * Leaving toward home goes through a troop check and report. Update then jumps to the main menu
 * once CDeckEdit.BackHome() reports true.
 */
namespace Ord.Client.Menu
{
    using Ord.Client;
    using Ord.Client.Render;
    using Ord.Client.Render.UI.SystemPanel;
    using Ord.Common;
    using Ord.Common.Enum;
    using UnityEngine;

    [OrdMenuResist("CSect_DeckOrganize")]
    public class CSect_DeckOrganize : CSect_DeckOrganizeBase
    {
        /// <summary>
        /// Fetched lazily in Update from the first prefab. It is cleared in OnSeparate only when
        /// leaving for a section other than a child one.
        /// </summary>
        public CDeckEdit m_cDeckEdit;
        /// <summary>
        /// True while jumping to a deck-organize sub-section. It tells OnSeparate to skip the
        /// teardown and base.OnSeparate.
        /// </summary>
        private bool m_bChild;

        public void AllDisp()
        {
            if ((CDeckEdit.m_bActionFlg || (null != CDeckEditDragDropItem.s_cGrabbed)) || m_cDeckEdit.m_bFadeNow)
            {
                return;
            }
            m_cDeckEdit.DispAllMember(true);
        }

        /// <summary>
        /// Saving and leaving happen in two steps. With a valid troop, TroopsReport is called and
        /// every drag item's collider is disabled so nothing can be moved meanwhile. Update makes
        /// the actual jump once m_cDeckEdit.BackHome() returns true.
        /// </summary>
        public void BackHome()
        {
            if ((CDeckEdit.m_bActionFlg || (null != CDeckEditDragDropItem.s_cGrabbed)) || m_cDeckEdit.m_bFadeNow)
            {
                return;
            }
            // Clears the connection-error flag before reporting, so a stale error does not affect
            // this attempt.
            CCLConnect.Instance.m_bConnectError = false;
            if (m_cDeckEdit.TroopsCheck())
            {
                m_cDeckEdit.TroopsReport();
                foreach (CDeckEditDragDropItem item in CDeckEditDragDropItem.s_dtAll.Values)
                {
                    item.GetComponent<Collider>().enabled = false;
                }
            }
            else
            {
                m_cDeckEdit.BackHomeError();
            }
        }

        protected override void GUITable()
        {
            // Each entry pairs a translated label with a scene path and the name of a handler on
            // this class. The three graph buttons share GraphChange.
            this.m_pData = new CSect_Base.CUIPartsData[] { 
                new CSect_Base.CUIPartsData(CTrs.T("戻る"), "BackButton", "BackHome"), new CSect_Base.CUIPartsData(CTrs.T("ヘルプ"), "HelpButton", "OnClickHelp"), new CSect_Base.CUIPartsData(CTrs.T("部隊変更"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Graph/Team_Change/Label", "TeamChange"), new CSect_Base.CUIPartsData(CTrs.T("リセット"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Graph/Reset_Sprite/Label", "ResetDeck"), new CSect_Base.CUIPartsData(CTrs.T("保存"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Graph/Save_Change/Label", "Save"), new CSect_Base.CUIPartsData(CTrs.T("ソート"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/BoxArea_Sprite/Sort_Button", "Sort"), new CSect_Base.CUIPartsData(CTrs.T("ズーム"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/BoxArea_Sprite/Zoom_Button", "Zoom"), new CSect_Base.CUIPartsData(CTrs.T("グラフ1"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Graph/Graph_1", "GraphChange"), new CSect_Base.CUIPartsData(CTrs.T("グラフ2"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Graph/Graph_2", "GraphChange"), new CSect_Base.CUIPartsData(CTrs.T("グラフ3"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Graph/Graph_3", "GraphChange"), new CSect_Base.CUIPartsData(CTrs.T("全表示"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/BoxArea_Sprite/ALL_Display", "AllDisp"), new CSect_Base.CUIPartsData(CTrs.T("練習"), "MenuPanel/DeckEdit/UI_DeckEdit/UI_Edit/UI_Graph/Training_Sprite/Label", "Training")
             };
        }

        public void GraphChange()
        {
            m_cDeckEdit.ChangeGraph(true);
        }

        public override void OnBind()
        {
            // Reset before base.OnBind so that returning from a sub-section starts out as a
            // normal, non-child section.
            m_bChild = false;
            base.OnBind();
            CMenuMan.Header.RootObj.SetActive(true);
            CMenuMan.Header.HomeButton.SetActive(false);
            CMenuMan.Instance.QuestRoot.SetActive(true);
            CMenuMan.Header.HelpButton.SetActive(true);
            CMenuMan.Header.BackButton.SetActive(true);
            // Records "DeckEdit" as the relay point. Update replaces it with "HomeTown" before
            // leaving for the main menu.
            CLocalSaveData.SaveRelayPoint("DeckEdit");
        }

        public override void OnSeparate()
        {
            // Coming back from Sort, TeamChange or Training keeps m_cDeckEdit and skips
            // base.OnSeparate. The quest root and theater below are still hidden in both cases.
            if (!m_bChild)
            {
                m_cDeckEdit = null;
                if (CMenuMan.Header.HomeButton != null)
                {
                    CMenuMan.Header.HomeButton.SetActive(true);
                }
                base.OnSeparate();
            }
            if (CMenuMan.Instance.QuestRoot != null)
            {
                CMenuMan.Instance.QuestRoot.SetActive(false);
            }
            if (CMenuMan.Instance.QuestTheater != null)
            {
                CMenuMan.Instance.QuestTheater.SetActive(false);
            }
        }

        /// <summary>
        /// A full deck (s_dtInDeck.Count equal to TROOPSUNIT_MAX) or the debug flag allows leaving.
        /// For the main menu that leave goes through TroopsReport; other targets are jumped to
        /// directly. Otherwise the child flag is cleared and the troop organization is ended.
        /// </summary>
        public void OnClickCheckJumpSect(string sJumpClassName)
        {
            if (CDeckEdit.m_bActionFlg || (null != CDeckEditDragDropItem.s_cGrabbed))
            {
                return;
            }
            CDeckEditUnitDebug component = m_cDeckEdit.gameObject.GetComponent<CDeckEditUnitDebug>();
            // Set before the deck check, so it is true on both the leaving and the ending path.
            CDeckEdit.s_bEndFlg = true;
            if ((CDeckEditDragDropItem.s_dtInDeck.Count == CDeckEdit.TROOPSUNIT_MAX) || component.b_DebugFlg)
            {
                if (sJumpClassName == CSect_Base.Sect_MainMenu)
                {
                    m_cDeckEdit.TroopsReport();
                }
                else
                {
                    this.OnClickJumpSect(sJumpClassName);
                }
            }
            else
            {
                m_bChild = false;
                m_cDeckEdit.EndTroopsOrganization();
            }
        }

        public void OnClickHelp()
        {
            if ((CDeckEdit.m_bActionFlg || (null != CDeckEditDragDropItem.s_cGrabbed)) || m_cDeckEdit.m_bFadeNow)
            {
                return;
            }
            m_cDeckEdit.ClickHelp();
        }

        public void ResetDeck()
        {
            if (m_cDeckEdit.m_bFadeNow)
            {
                return;
            }
            m_cDeckEdit.PutOutAllFromDeck();
        }

        /// <summary>
        /// Uses the same full-deck-or-debug rule as OnClickCheckJumpSect. A short deck gets
        /// SaveError instead of a report.
        /// </summary>
        public void Save()
        {
            if ((CDeckEdit.m_bActionFlg || (null != CDeckEditDragDropItem.s_cGrabbed)) || m_cDeckEdit.m_bFadeNow)
            {
                return;
            }
            CCLConnect.Instance.m_bConnectError = false;
            CDeckEditUnitDebug component = m_cDeckEdit.gameObject.GetComponent<CDeckEditUnitDebug>();
            if ((CDeckEditDragDropItem.s_dtInDeck.Count == CDeckEdit.TROOPSUNIT_MAX) || component.b_DebugFlg)
            {
                m_cDeckEdit.TroopsReport();
            }
            else
            {
                m_cDeckEdit.SaveError();
            }
        }

        public void Sort()
        {
            if (m_cDeckEdit.m_bFadeNow)
            {
                return;
            }
            // Jumps to the sort sub-section only when SortButtonTap returns true.
            if (m_cDeckEdit.SortButtonTap())
            {
                m_bChild = true;
                this.OnClickJumpSect("CSect_DeckOrganize_Sort");
            }
        }

        public void TeamChange()
        {
            // Unlike the other handlers, this one also blocks during zoom and does not check for a
            // grabbed item.
            if ((!m_cDeckEdit.m_bZoomAct && !CDeckEdit.m_bActionFlg) && !m_cDeckEdit.m_bFadeNow)
            {
                m_bChild = true;
                CUnitStatusData.NoShineDisp();
                m_cDeckEdit.TeamChangeButtonTap();
                this.OnClickJumpSect("CSect_DeckOrganize_TeamChange");
            }
        }

        public void Training()
        {
            if ((CDeckEdit.m_bActionFlg || (null != CDeckEditDragDropItem.s_cGrabbed)) || m_cDeckEdit.m_bFadeNow)
            {
                return;
            }
            // OnClickCheckJumpSect may clear m_bChild again when the deck is not full.
            m_bChild = true;
            m_cDeckEdit.TrainingModeInit();
            this.OnClickCheckJumpSect("CSect_DeckOrganize_Training");
        }

        public override void Update()
        {
            base.Update();
            // On the frame the component is first fetched, the rest of the update is skipped.
            if (null == m_cDeckEdit)
            {
                m_cDeckEdit = m_oMyPrefabs[0].GetComponent<CDeckEdit>();
            }
            else
            {
                // During a tutorial, every listed button is disabled again on each frame;
                // otherwise all are re-enabled.
                if (CTutorial.Instance.m_bTutorialPlay)
                {
                    for (int i = 0; i < m_pData.Length; i++)
                    {
                        m_pData[i].m_cButton.enabled = false;
                    }
                }
                else
                {
                    for (int j = 0; j < m_pData.Length; j++)
                    {
                        m_pData[j].m_cButton.enabled = true;
                    }
                }
                // A failed asset load is sent to the error screen with RETURN_HOME_TOWN.
                // CSect_ErrorDisplay turns that into a jump to CSect_HomeTown.
                if (m_cDeckEdit.m_bAssetLoadFalse)
                {
                    CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CLIENT, eERROR_ISSUE_B.ASSET_BUNDLE_NONE, eERROR_PROCESS_B.RETURN_HOME_TOWN);
                }
                else if ((m_cDeckEdit != null) && m_cDeckEdit.BackHome())
                {
                    CLocalSaveData.SaveRelayPoint("HomeTown");
                    this.OnClickJumpSect(CSect_Base.Sect_MainMenu);
                }
            }
        }

        public void Zoom()
        {
            if (null != CDeckEditDragDropItem.s_cGrabbed)
            {
                return;
            }
            m_cDeckEdit.DeskZoom();
        }
    }
}
