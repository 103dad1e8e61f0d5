/*
 * PlayMaker action that lowers the subjugation gauge's remaining target count by one, read from
 * CRenderData.VictoryGuageData, then finishes; for example, 5 left becomes 4.
 */
using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Client.Render.Data;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("殲滅ゲージ減少")]
    public class CActMinusSubjugationCount : CActBase
    {
        public override void OnEnter()
        {
            CRenderManager.UpdateSubjugationGaugeLeftNum(CRenderData.VictoryGuageData.m_LeftTargetNum - 1);
            Finish();
        }
    }
}
