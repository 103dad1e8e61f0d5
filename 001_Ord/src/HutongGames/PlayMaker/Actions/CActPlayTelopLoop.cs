/*
 * PlayMaker action that sets the looping telop states on CRenderManager.Telop (the blood effect,
 * the last-tower telop with its team color, and the respawn telop) and then finishes.
 */
using Ord.Client.Render;
using Ord.Client;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("テロップ再生(Loop)")]
    public class CActPlayTelopLoop : CActBase
    {
        public bool m_bBloodEffect;
        public bool m_bLastTower;
        public eBELONGPARTY m_eLastTowerTeam;
        public bool m_bRespawn;

        public override void Reset()
        {
            m_bBloodEffect = false;
            m_bLastTower = false;
            m_eLastTowerTeam = eBELONGPARTY.FRIEND;
            m_bRespawn = false;
        }

        public override void OnEnter()
        {
            CRenderManager.Telop.BloodEffect = m_bBloodEffect;
            // The color is set before the render switch, so the last-tower telop already has the
            // chosen team's color when it turns on.
            CRenderManager.Telop.SetLastTowerTelopColor(m_eLastTowerTeam);
            CRenderManager.Telop.SetLastTowerTelopRender(m_bLastTower);
            CRenderManager.Telop.RespawnTelop = m_bRespawn;
            Finish();
        }
    }
}
