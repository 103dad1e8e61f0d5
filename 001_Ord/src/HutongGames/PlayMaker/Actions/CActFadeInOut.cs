/*
 * PlayMaker action that starts a fade in or a fade out over m_FadeTime through CFadeManager, with
 * both extra arguments null, and finishes at once without waiting for the fade.
 */
using UnityEngine;
using Ord.Client;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("フェードイン／アウト")]
    public class CActFadeInOut : CActBase
    {
        public bool m_FadeIn = false;
        public float m_FadeTime = 0.5f;

        public override void OnEnter()
        {
            if(true == m_FadeIn)
            {
                CFadeManager.FadeIn(m_FadeTime, null, null);
            }
            else
            {
                CFadeManager.FadeOut(m_FadeTime, null, null);
            }

            Finish();
        }
    }
}
