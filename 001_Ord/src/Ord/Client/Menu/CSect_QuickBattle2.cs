/*
 * Runs a quick battle and checks each FixedUpdate whether the game has shut down. It stops the
 * game once for a game log or for an ended replay. It goes to CSect_Wait when looping is on, and
 * to the network error section after a network error. Leaving resets the battle mode and turns the
 * battle scene off.
 */
namespace Ord.Client.Menu
{
    using Ord.Client;
    using Ord.Client.Battle;
    using System.Runtime.CompilerServices;

    [OrdMenuResist("CSect_QuickBattle2")]
    public class CSect_QuickBattle2 : CSect_BattleWorld
    {
        /// <summary>
        /// Each flag lets its GameStop call run once per visit, and OnBind clears them.
        /// </summary>
        private bool m_bEndReplay;
        private bool m_bSaveGameLog;

        /// <summary>
        /// Shutdown is allowed only when replays are being saved.
        /// </summary>
        protected override bool CanShutdown()
        {
            return CDebugParam.Instance.SaveReplay;
        }

        public override string Caption()
        {
            return string.Empty;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!this.m_bSaveGameLog && (CDebugParam.Instance.WriteGameLog && CMapMan.Instance.IsShutdownGame()))
            {
                CMapMan.Instance.GameStop();
                this.m_bSaveGameLog = true;
            }
            if (!this.m_bEndReplay && (CCLConnect.Instance.IsReplaying() && CMapMan.Instance.IsShutdownGame()))
            {
                ConsoleInput.AddText("Replay End.");
                CMapMan.Instance.GameStop();
                this.m_bEndReplay = true;
            }
            if (CDebugParam.Instance.LoopQuickBattle && CMapMan.Instance.IsShutdownGame())
            {
                // CSect_Wait jumps back here after its timer, which makes a repeating cycle.
                CMenuMan.Instance.ChangeSect("CSect_Wait");
            }
            if (CCLConnect.Instance.IsNetworkError() && CMapMan.Instance.IsShutdownGame())
            {
                ConsoleInput.AddText("Network Error! QuickBattle End.");
                CMenuMan.Instance.ChangeSect("CSect_NetworkError");
            }
        }

        protected override void GUITable()
        {
            this.m_pData = null;
        }

        public override void OnBind()
        {
            base.OnBind();
            this.m_bEndReplay = false;
            this.m_bSaveGameLog = false;
        }

        public override void OnSeparate()
        {
            base.OnSeparate();
            CMenuMan.Instance.BattleMode = eBATTLEMODE.UNKNOWN;
            CMenuMan.Instance.SetBattleScene(false);
        }
    }
}
