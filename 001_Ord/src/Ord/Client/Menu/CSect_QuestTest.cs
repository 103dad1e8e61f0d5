/*
 * Opens the quest window and starts the quest state machine for the current QuestPlayID on bind,
 * and tears both down on leave.
 */
namespace Ord.Client.Menu
{
    using Ord.Client;
    using System.Runtime.CompilerServices;

    [OrdStartUpResist("CSect_QuestTest", 0x1770), OrdMenuResist("CSect_QuestTest")]
    public class CSect_QuestTest : CSect_Base
    {
        protected override void GUITable()
        {
            this.m_pData = null;
        }

        public override string Caption()
        {
            return CTrs.T("芝居テスト");
        }

        public override void OnBind()
        {
            base.OnBind();
            CMenuMan.Instance.SetQuestWindow(true);
            CQuestMan.Instance.StartQuestFSM(CQuestMan.Instance.QuestPlayID);
        }

        public override void OnSeparate()
        {
            // When StopPlaymode is set, the quest machine and window are left running.
            if (!CMenuMan.Instance.StopPlaymode)
            {
                CQuestMan.Instance.EndQuestFSM(null);
                CMenuMan.Instance.SetQuestWindow(false);
            }
            base.OnSeparate();
        }
    }
}
