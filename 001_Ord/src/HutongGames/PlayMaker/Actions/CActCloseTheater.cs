/*
 * PlayMaker action that closes the theater window through CQuestMan and then finishes; when
 * IsSafety() is false it returns before doing either.
 */
using UnityEngine;
using Ord.Client.Menu;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("OrdWars")]
    [Tooltip("芝居ウインドウのクローズ")]
    public class CActCloseTheater : CActBase
    {
        public override void OnEnter()
        {
            if(IsSafety() == false )
            {
                return;
            }

            CQuestMan.Instance.OpenTheaterWindow(false);

            Finish();
        }
    }
}
