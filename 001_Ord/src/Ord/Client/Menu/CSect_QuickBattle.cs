/*
 * Sets up a quick battle, then moves on to CSect_QuickBattle2. On bind it sets the battle mode
 * from debug parameters, connects unless in offline mode, and records the current map's quest ID.
 */
namespace Ord.Client.Menu
{
    using Ord.Client;
    using Ord.Common;
    using System.Runtime.CompilerServices;

    [OrdStartUpResist("CSect_QuickBattle", 0x1b56), OrdMenuResist("CSect_QuickBattle")]
    public class CSect_QuickBattle : CSect_Base
    {
        private int m_iTimer;

        protected override void GUITable()
        {
            this.m_pData = null;
        }

        public override string Caption()
        {
            return CTrs.T("WAITING...");
        }

        public override void OnBind()
        {
            base.OnBind();
            this.m_iTimer = 0;
            CMenuMan.Instance.BattleMode = CDebugParam.Instance.QuickBattleMode;
            if (!CDebugParam.Instance.OfflineGamerServer)
            {
                CCLConnect.Instance.ConnectSetUp();
            }
            MMapMasterData data;
            // If the map has no master entry, s_ChallengeQuestID keeps its previous value.
            MMapMaster.Instance.TryGetMasterData(CSceneMerger.Instance.CurrentMapID, out data);
            if (data != null)
            {
                CQuest.s_ChallengeQuestID = data.Quest_id;
            }
        }

        public override void Update()
        {
            base.Update();
            this.m_iTimer++;
            // Offline mode jumps on the first Update. Otherwise the jump needs the listener to be
            // offline and more than 60 updates, so it fires on the 61st. While online, this check
            // never jumps.
            if (CDebugParam.Instance.OfflineGamerServer || (!CCLConnect.Listener.IsOnLine && (this.m_iTimer > 60)))
            {
                base.OnClickJumpSect("CSect_QuickBattle2");
            }
        }
    }
}
