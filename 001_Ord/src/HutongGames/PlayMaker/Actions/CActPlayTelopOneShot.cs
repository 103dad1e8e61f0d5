/*
 * PlayMaker action that fires any mix of one-shot telops on CRenderManager.Telop, each gated by
 * its own flag, then finishes in the same frame. The flags are independent, so several telops can
 * start from one entry. They start in a fixed order: time count, game start, left gauge, victory,
 * mission, chain. Reset turns every gated play flag off and defaults the kinds to FRIEND_70,
 * VICTORY, OCCURRENCE and LEVEL1.
 */
using Ord.Client.Render;
using Ord.Client;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("テロップ再生(OneShot)")]
    public class CActPlayTelopOneShot : CActBase
    {
        public bool m_bTimeCountPlay;
        public int m_TimeCount;
        public bool m_bGameStartPlay;
        public bool m_bLeftGuagePlay;
        public eTELOP_LEFTGUAGE m_eLeftGuageTelop;
        public bool m_bTowerGetPlay;
        public eBELONGPARTY m_eTowerGetTeam;
        public int m_TowerNo;
        public bool m_bVictoryPlay;
        public eTELOP_VICTORYTYPE m_eVictoryTelop;
        public bool m_bMissionPlay;
        public eTELOP_MISSION m_eMissionTelop;
        public bool m_bChainPlay;
        public eTELOP_CHAINLEVEL m_eChainLvTelop;

        public override void Reset()
        {
            m_bTimeCountPlay = false;
            m_TimeCount = 10;
            m_bGameStartPlay = false;
            m_bLeftGuagePlay = false;
            m_eLeftGuageTelop = eTELOP_LEFTGUAGE.FRIEND_70;
            m_eTowerGetTeam = eBELONGPARTY.FRIEND;
            m_TowerNo = 0;
            m_bVictoryPlay = false;
            m_eVictoryTelop = eTELOP_VICTORYTYPE.VICTORY;
            m_bMissionPlay = false;
            m_eMissionTelop = eTELOP_MISSION.OCCURRENCE;
            m_bChainPlay = false;
            m_eChainLvTelop = eTELOP_CHAINLEVEL.LEVEL1;
        }

        public override void OnEnter()
        {
            if(m_bTimeCountPlay)
            {
                // The time count is set by assigning a value rather than by a play call; after
                // Reset it is 10.
                CRenderManager.Telop.TimeCount = m_TimeCount;
            }
            if(m_bGameStartPlay)
            {
                CRenderManager.Telop.PlayGameStartEffect();
            }
            if (m_bLeftGuagePlay)
            {
                // The gauge telop kind comes from m_eLeftGuageTelop, for example FRIEND_70 after
                // Reset.
                CRenderManager.Telop.CreateOverGuageTelop(m_eLeftGuageTelop);
            }
            if(m_bVictoryPlay)
            {
                CRenderManager.Telop.PlayVictoryEffect(m_eVictoryTelop);
            }
            if(m_bMissionPlay)
            {
                CRenderManager.Telop.PlayMissionTelop(m_eMissionTelop);
            }
            if(m_bChainPlay)
            {
                CRenderManager.Telop.PlayChainTelop(m_eChainLvTelop);
            }
            Finish();
        }
    }
}
