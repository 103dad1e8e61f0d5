/*
 * PlayMaker action that calls Finalize_PlayMaker on CQuestMan's m_cTheater on entry; unlike the
 * other actions here, it carries no ActionCategory attribute.
 */
using UnityEngine;
using Ord.Client.Menu;
using Ord.Client.Render;
using Ord.Client.Sound;
using Ord.Client;

namespace HutongGames.PlayMaker.Actions
{
    public class CActFinalizePlayMaker : CActBase
    {
        void Start()
        {

        }

        void Update()
        {

        }

        public override void OnEnter()
        {
            CQuestMan.Instance.m_cTheater.Finalize_PlayMaker();
        }
    }
}
