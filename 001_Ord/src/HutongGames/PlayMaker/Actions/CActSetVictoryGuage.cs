/*
 * PlayMaker action that configures the victory gauge in one step: its type, condition text, boss
 * HP gauge target icon and subjugation gauge maximum, applied in that order, then finishes.
 * m_MaxTargetNum defaults to 0.
 */
using Ord.Client.Render;
using Ord.Client;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("勝利ゲージ変更")]
    public class CActSetVictoryGuage : CActBase
    {
        public eBATTLECONDITION m_GuageType;
        public string m_ConditionText;
        public string m_TargetIconName;
        public int m_MaxTargetNum=0;

        public override void OnEnter()
        {
            CRenderManager.SetVictoryGuageType(m_GuageType);
            CRenderManager.SetConditionText(m_ConditionText);
            CRenderManager.SetBossHpGuageTargetIcon(m_TargetIconName);
            CRenderManager.SetSubjugationGaugeMaxNum(m_MaxTargetNum);
            Finish();
        }
    }
}
