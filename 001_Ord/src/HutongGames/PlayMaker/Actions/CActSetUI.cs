/*
 * PlayMaker action that switches battle UI rendering on or off from m_UIView, which defaults to
 * shown, then finishes.
 */
using Ord.Client.Menu;
using Ord.Client.Render;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("UI表示／非表示")]
    public class CActSetUI : CActBase
    {
        public bool m_UIView = true;

        public override void OnEnter()
        {
            CRenderManager.BattleUIRender(m_UIView);
            Finish();
        }
    }
}
