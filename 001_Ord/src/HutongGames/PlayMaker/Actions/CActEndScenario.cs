/*
 * PlayMaker action that stops its own FSM instead of calling Finish; during a quest it first sets
 * QuestSetting.m_bBattleAutoShutDown.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("現在再生中のシナリオFSMを終了")]
    public class CActEndScenario : CActBase
    {
        public override void OnEnter()
        {
            if (Ord.Client.Menu.CMenuMan.Instance.IsQuest())
            {
                Ord.Client.Menu.CMenuMan.Instance.QuestSetting.m_bBattleAutoShutDown = true;
            }

            this.Fsm.Stop();
        }
    }
}
