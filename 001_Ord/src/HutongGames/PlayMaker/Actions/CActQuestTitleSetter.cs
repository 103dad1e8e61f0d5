/*
 * PlayMaker action that shows or hides the quest title panel and fills in its quest title and area
 * name, then finishes. It looks up master data for the quest in CQuest.s_ChallengeQuestID and then
 * for that quest's map. If either lookup gives null, the panel is left untouched, and the state
 * still finishes.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("マップ名描画 ON/OFF")]
    public class CActQuestTitleSetter : CActBase
    {
        public bool m_isRender;

        public override void OnEnter()
        {
            Ord.Common.MQuestMasterData questMasterData;
            Ord.Common.MQuestMaster.Instance.TryGetMasterData(Ord.Client.Menu.CQuest.s_ChallengeQuestID, out questMasterData);

            if (questMasterData != null)
            {
                Ord.Common.MMapMasterData mapMasterData;
                Ord.Common.MMapMaster.Instance.TryGetMasterData(questMasterData.Id_map, out mapMasterData);

                if (mapMasterData != null)
                {
                    // Visibility is set before the names, on the CQuestTitleSetter of the
                    // QuestTitle child under the theater UI root.
                    Ord.Client.Render.UI.SharePanel.CUITheater.Instance.m_tUIRoot.FindChild("QuestTitle").GetComponent<CQuestTitleSetter>().isRender = m_isRender;
                    Ord.Client.Render.UI.SharePanel.CUITheater.Instance.m_tUIRoot.FindChild("QuestTitle").GetComponent<CQuestTitleSetter>().SetMapName(
                        Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.QUEST_TITLE, questMasterData.ID),
                        Ord.Common.TextManager.Instance.GetText(Ord.Common.eTEXT.AREA_NAME, mapMasterData.Name_map)
                    );
                }

            }

            Finish();
        }
    }
}
